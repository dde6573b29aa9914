/*
 * A custom-level select screen, with screens 64 units apart along x: screen 0 is the tutorial and
 * screen n shows the custom level at list index n-1. Start loads the level list through
 * CustomLevelsInfo and jumps to the remembered screen. SetScreens, called back from Initialize,
 * then closes the wall and hides the right arrow after the last level. Moving between screens
 * hides the GUI and tweens goScreens, and on completion restores the arrows and the name, rank or
 * best-time label. MoveUpArrow stores the chosen screen in Overlord for the game scene.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CustomScreen : Screen_C
{
	public GameObject goLeftArrow;
	public GameObject goRightArrow;
	public GameObject goUpArrow;
	public GameObject goDownArrow;
	public GameObject goScreens;
	public GameObject goFirstScreen;

	public Sprite sprWallTopBot;
	public Sprite sprWallLeftRightBot;
	public Sprite sprWallLeftTopBot;

	public GameObject goLoading;

	public GameObject goDone;
	public Sprite sprDoneC;
	public Sprite sprDoneB;
	public Sprite sprDoneA;
	public Sprite sprDoneAPlus;

	public int currentScreen;

	public bool isTweeningScreen;

	public Text textTimer;
	public Text levelName;

	Sprite[] numberSprites;

	static CustomScreen instance;

	int numScreens = 21;

    /// <summary>
    /// Highest reachable screen index; it also caps how many custom levels are shown.
    /// </summary>
    int lastScreen = 20;

	int numberOfLevels;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		isTweeningScreen = false;
		
		// Loading must come before FinishScreenTweening, whose label lookup reads the level list.
		CustomLevelsInfo.instance.StartLoadingLevels();
		currentScreen = Overlord.Instance.currentCustomLevel;

		// Placed directly, without a tween; e.g. screen 3 puts goScreens at x = -192.
		goScreens.transform.SetPositionX(-1 * currentScreen * 64);
		FinishScreenTweening ();

		CustomLevelsInfo.instance.Initialize();
	}

	void Update ()
	{

	}

	public void SetScreens(int numOfLevels)
    {
		// Caps at 20, so 25 level files still give 20 screens, and the closing wall goes on Screen
		// 20.
		numberOfLevels = numOfLevels > lastScreen ? lastScreen : numOfLevels;

		if (numOfLevels == 0) 
		{
			goFirstScreen.transform.Find("Wall").GetComponent<SpriteRenderer>().sprite = this.sprWallTopBot;
			goRightArrow.SetActive(false);
		}
		else
		{
			GameObject go = GameObject.Find("Screen " + numberOfLevels);
            go.transform.Find("Wall").GetComponent<SpriteRenderer>().sprite = this.sprWallLeftTopBot;

			// Start showed the arrows before the levels were counted, so the remembered screen may
			// be the last one.
			goRightArrow.SetActive(currentScreen != numberOfLevels);
		}
    }

	public void MoveUpArrow()
	{
		goUpArrow.GetComponent<Animator>().SetTrigger("moveUp");

		Overlord.Instance.isCustomLevel = true;
		// currentScreen itself is the level key used for best times and ranks; only the path
		// lookup subtracts one. On the tutorial screen the stored path is left unchanged.
		Overlord.Instance.currentCustomLevel = currentScreen;
		if (currentScreen != 0)
		{
			Overlord.Instance.customLevelPath = CustomLevelsInfo.instance.GetCustomLevelNameWithFullPath(currentScreen - 1);
		}
	}

	public void MoveDownArrow()
	{
		goDownArrow.GetComponent<Animator>().SetTrigger("moveDown");
		
	}

	public new void OpenTutorial()
    {
		Application.OpenURL("https://www.youtube.com/watch?v=ZZ5LpwO-An4");
    }

	public void GoToGameScreen()
    {
		HideGUI();

        goLoading.SetActive(true);

		SceneManager.LoadSceneAsync("Game Screen");
    }

	public void ReturnToMenuScreen()
    {
		goLoading.SetActive(true);
        SceneManager.LoadSceneAsync("Menu Screen");
    }

	public void NextScreen()
	{
		// Clamped to lastScreen, not numberOfLevels; the right arrow is hidden on the last level's
		// screen.
		currentScreen = currentScreen < lastScreen ? currentScreen + 1 : lastScreen;

		StartScreenTweening();
	}

	public void PreviousScreen()
	{
		currentScreen = currentScreen > 0 ? currentScreen - 1 : 0;

		StartScreenTweening();
	}
	
	void HideGUI ()
	{
		goLeftArrow.SetActive(false);
		goRightArrow.SetActive(false);
		goUpArrow.SetActive(false);
		goDownArrow.SetActive(false);
		goDone.SetActive(false);
		textTimer.text = string.Empty;
	}

	void ShowIndicationsAndArrows ()
	{
		goUpArrow.SetActive(true);
        
        if (currentScreen == 0)
		{
			goLeftArrow.SetActive(false);
			goUpArrow.SetActive(true);
			goRightArrow.SetActive(true);
			goDownArrow.SetActive(true);
			
		}
		else
		{
			goLeftArrow.SetActive(true);
			goDownArrow.SetActive(true);
			
			if ( currentScreen != numberOfLevels)
            {
                goRightArrow.SetActive(true);
            }
		}
	}

	/// <summary>
	/// HideGUI runs first so no arrow is shown while goScreens moves for 0.2 s.
	/// </summary>
	void StartScreenTweening ()
	{
		isTweeningScreen = true;
		HideGUI();

		goScreens.transform.DOMoveX(-1 * currentScreen * 64, 0.2f).SetEase(Ease.InOutCubic).OnComplete(FinishScreenTweening);
	}

	void FinishScreenTweening ()
	{
		isTweeningScreen = false;
		ShowIndicationsAndArrows();

		ShowLevelLabel();
	}

	void ShowLevelLabel ()
	{
		if (currentScreen != 0)
	    {
	        string levelName = CustomLevelsInfo.instance.GetCustomLevelName(currentScreen - 1);

	        // Names longer than 15 characters are cut, e.g. a 20-character name shows only its
	        // first 15.
	        if (levelName.Length > 15)
	        {
	            levelName = levelName.Substring(0, 15);
	        }

	        this.levelName.text = levelName;
	    }
	    else
	    {
	        this.levelName.text = Translations.GetTextByID("tutorial");
	    }

		if (currentScreen == 0)
		{
			textTimer.text = string.Empty;
		}
		else
		{
			SetTimerInfo();
		}
	}

	void SetTimerInfo ()
	{
		// Completed levels show a rank sprite (0 C, 1 B, 2 A, 3 A+; any other rank keeps the
		// previous sprite). Otherwise a best time under 64 s is shown as e.g. 07.5, and nothing is
		// shown at 64 or more.
		if (SaveLoad.Instance.GetCompletedStatusFromCustomLevel(currentScreen))
		{
			goDone.SetActive(true);
			SpriteRenderer spr = goDone.GetComponent<SpriteRenderer>();
			switch (SaveLoad.Instance.GetRank(currentScreen, true))
			{
				case 0:
					spr.sprite = this.sprDoneC;
				break;

				case 1:
					spr.sprite = this.sprDoneB;
				break;

				case 2:
					spr.sprite = this.sprDoneA;
				break;

				case 3:
					spr.sprite = this.sprDoneAPlus;
				break;
			}
			textTimer.text = string.Empty;
		}
		else if (SaveLoad.Instance.GetBestTime(currentScreen, true) < 64f)
		{
			textTimer.text = SaveLoad.Instance.GetBestTime(currentScreen, true).ToString("00.0");
		}
		else
		{
			textTimer.text = string.Empty;
		}
	}

	public static CustomScreen Instance
	{
		get
		{
			return instance;
		}
	}
}
