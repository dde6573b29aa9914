/*
 * Drives a horizontal level-select menu of nine screens, numbered 0 to 8, laid side by side under
 * goScreens and 64 units apart. NextScreen and PreviousScreen clamp currentScreen and call
 * StartScreenTweening, which hides the arrows and timer, stops the audio preview and slides
 * goScreens. When the slide completes, FinishScreenTweening rebuilds the arrows, level label,
 * timer or rank badge, stats line and preview clip for the new screen. Start jumps straight to
 * Overlord's current level without a slide. MoveUpArrow copies the chosen screen into Overlord
 * before GoToGameScreen or GoToCustomScreen starts the async scene load.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu_C : Screen_C
{
    private static Menu_C instance;

    public GameObject goLeftArrow;
    public GameObject goRightArrow;
    public GameObject goUpArrow;
    public GameObject goLocked2;
    public GameObject goLocked3;

    public GameObject goScreens;
    public GameObject goLoading;
    public GameObject goCredits;
    public GameObject goCustom;
    public GameObject goEndless;

    public int currentScreen;
    /// <summary>
    /// Screen n sits at x = -64n, so screen 3 puts goScreens at -192; Start and StartScreenTweening
    /// both use this spacing.
    /// </summary>
    private const int widthForAnimation = 64;

    // Level Label
    public GameObject goLevelLabel;
    public GameObject goLevelLabelTens;
    public GameObject goLevelLabelUnits;
    private SpriteRenderer rndLabelTens;
    private SpriteRenderer rndLabelUnits;

    /// <summary>
    /// True from StartScreenTweening until the tween's OnComplete runs FinishScreenTweening.
    /// </summary>
    public bool isTweeningScreen;
    /// <summary>
    /// Special screen indices: 6 shows the endless mode and the leaderboard leader, 7 the
    /// custom-levels entry, and 8 is the final screen, with credits and no right arrow.
    /// </summary>
    private int endlessScreen = 6;
    private int lastScreen = 8;
    private int customScreen = 7;

    // Timer screen
    public GameObject goDone;
    public Sprite sprDoneC;
    public Sprite sprDoneB;
    public Sprite sprDoneA;
    public Sprite sprDoneAPlus;
    public GameObject goNope;
    public Text textTimer;

    /// <summary>
    /// Digit sprites for 0 to 9, indexed by value; filled by LoadSprites and read by
    /// ShowLevelLabel.
    /// </summary>
    private Sprite[] numberSprites;

    // Demo audio
    public AudioSource compAudioPreview;
    public AudioClip clipPreview1;
    public AudioClip clipPreview2;
    public AudioClip clipPreview3;
    public AudioClip clipPreview4;
    public AudioClip clipPreview5;
    public AudioClip clipPreview6;

    //Stats
    public Text statsLevel;
    
    private void Awake()
    {
        // The last component to wake becomes the one returned by Instance.
        instance = this;
    }

    void Start()
    {
        isTweeningScreen = false;

        rndLabelTens = goLevelLabelTens.GetComponent<SpriteRenderer>();
        rndLabelUnits = goLevelLabelUnits.GetComponent<SpriteRenderer>();

        // Must run before FinishScreenTweening below, since ShowLevelLabel indexes numberSprites.
        LoadSprites();

        statsLevel.text = string.Empty;

        // The menu reopens on the level last chosen, and the value has to be within 0 to 8 for the
        // arrow, label and preview switches to match a screen.
        currentScreen = Overlord.Instance.currentLevel;
        goScreens.transform.SetPositionX(-1 * currentScreen * widthForAnimation);

        goCustom.GetComponent<Text>().text = Translations.GetTextByID("custom");

        if (SteamLeaderboards.Instance != null)
        {
            SteamLeaderboards.Instance.DownloadScoresFromLeaderboard();
        }

        // Called directly rather than through a tween, so the first screen's GUI, label and
        // preview appear at once.
        FinishScreenTweening();
    }

    private void LoadSprites()
    {
        numberSprites = new Sprite[10];
        for (int i = 0; i < 10; i++)
        {
            // Resources.Load returns null for a missing sprite, which leaves that digit blank.
            numberSprites[i] = Resources.Load<Sprite>("Sprites/Global/Numbers/spr_" + i);
        }
    }

    /// <summary>
    /// These keys toggle the tutorial flag and, in development builds, award the achievements for
    /// levels 1-5 and reset all stats and achievements.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            Overlord.Instance.showTutorial = !Overlord.Instance.showTutorial;
        }

        // The tutorial toggle above works in every build; only the achievement keys below are
        // limited to development builds.
        if (!Debug.isDebugBuild)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_LEVEL_1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_LEVEL_2);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_LEVEL_3);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_LEVEL_4);
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_LEVEL_5);
        }
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            SteamStatsAchievements.Instance.ResetAchievementsAndStats();
        }
    }

    /// <summary>
    /// Stores the viewed screen as the level to play and marks it as a built-in level. Only level 1
    /// touches the tutorial state: with showTutorial on it starts at phase 1 inside the tutorial,
    /// otherwise at phase 3 outside it. Other levels leave those fields as they were.
    /// </summary>
    public void MoveUpArrow()
    {
        goUpArrow.GetComponent<Animator>().SetTrigger("moveUp");

        Overlord.Instance.currentLevel = currentScreen;
        Overlord.Instance.isCustomLevel = false;

        if (currentScreen == 1)
        {
            if (Overlord.Instance.showTutorial)
            {
                Overlord.Instance.tutorialPhase = 1;
                Overlord.Instance.inTutorial = true;
            }
            else
            {
                Overlord.Instance.tutorialPhase = 3;
                Overlord.Instance.inTutorial = false;
            }
        }
    }

    /// <summary>
    /// Hides the controls and shows goLoading, then starts loading the scene without waiting; Unity
    /// switches scenes when the load finishes.
    /// </summary>
    public void GoToGameScreen()
    {
        HideGUI();
        goLoading.SetActive(true);

        SceneManager.LoadSceneAsync("Game Screen");
    }

    /// <summary>
    /// Same sequence as GoToGameScreen, but it loads the custom levels scene.
    /// </summary>
    public void GoToCustomScreen()
    {
        HideGUI();
        goLoading.SetActive(true);

        SceneManager.LoadSceneAsync("Custom Levels Screen");
    }

    public static Menu_C Instance
    {
        get
        {
            return instance;
        }
    }

    public void NextScreen()
    {
        // Clamps at 8; pressing next on screen 8 keeps 8 but still replays the tween and the GUI
        // rebuild.
        currentScreen = (currentScreen < lastScreen) ? currentScreen + 1 : lastScreen;

        StartScreenTweening();
    }

    public void PreviousScreen()
    {
        // Clamps at 0, so on screen 0 it stays 0 and re-runs the tween to the same x.
        currentScreen = (currentScreen > 0) ? currentScreen - 1 : 0;

        StartScreenTweening();
    }

    /// <summary>
    /// Turns off every per-screen control and the timer; ShowIndicationsAndArrows turns only some
    /// of them back on, so it relies on this having run first.
    /// </summary>
    private void HideGUI()
    {
        goLeftArrow.SetActive(false);
        goRightArrow.SetActive(false);
        goUpArrow.SetActive(false);

        textTimer.text = string.Empty;
        goDone.SetActive(false);
        goNope.SetActive(false);
    }

    private void ShowIndicationsAndArrows()
    {
        goUpArrow.SetActive(true);

        goCredits.SetActive(false);
        goCustom.SetActive(false);
        goEndless.SetActive(false);
        // Screen 0 has nothing to its left and nothing to play, so only the right arrow shows.
        if (currentScreen == 0)
        {
            goLeftArrow.SetActive(false);
            goUpArrow.SetActive(false);
            goRightArrow.SetActive(true);
        }
        else
        {
            goLeftArrow.SetActive(true);
            // The right arrow is only ever switched on here; on screen 8 it stays off because
            // HideGUI disabled it before the tween.
            if (currentScreen != lastScreen)
            {
                goRightArrow.SetActive(true);
            }
            // Locked levels hide the play arrow and show goNope instead.
            goUpArrow.SetActive(LevelsInfo.Instance.IsLevelUnlocked(currentScreen));

            goNope.SetActive(!LevelsInfo.Instance.IsLevelUnlocked(currentScreen));

            // At most one of the credits, custom and endless objects is on, chosen by screen
            // index.
            goCredits.SetActive(currentScreen == lastScreen);
            goCustom.SetActive(currentScreen == customScreen);
            goEndless.SetActive(currentScreen == endlessScreen);
        }
    }

    private void StartScreenTweening()
    {
        isTweeningScreen = true;

        HideGUI();
        StopPreview();

        // A 0.2 second DOTween slide; FinishScreenTweening is registered as OnComplete, so the GUI
        // returns only once the new screen is in place.
        goScreens.transform.DOMoveX(-1 * currentScreen * widthForAnimation, 0.2f).SetEase(Ease.InOutCubic).OnComplete(FinishScreenTweening);
    }

    private void FinishScreenTweening()
    {
        isTweeningScreen = false;

        ShowIndicationsAndArrows();
        ShowLevelLabel();
        PlayPreview();
    }

    private void ShowLevelLabel()
    {
        // Always true for screens 0 to 8, so only the units digit is drawn and the tens renderer
        // stays hidden. The local x positions work out to 1.5 for the label and 5 for the digit,
        // and screen 4 shows spr_4.
        if (currentScreen < 10)
        {
            goLevelLabelTens.HideSprite();
            goLevelLabelUnits.ShowSprite();

            goLevelLabel.SetLocalPositionX(5f - 3.5f);
            goLevelLabelUnits.SetLocalPositionX(8f - 3);
            rndLabelUnits.sprite = numberSprites[currentScreen];
        }

        goDone.SetActive(false);

        // Screens 0, 7 and 8 have no timer. Locked levels keep whatever timer text was already
        // there, which HideGUI clears during tweens. Unlocked levels 1 to 6 go to SetTimerInfo.
        if (currentScreen == 0 || currentScreen == lastScreen || currentScreen == customScreen)
        {
            textTimer.text = string.Empty;
        }
        else if (LevelsInfo.Instance.IsLevelUnlocked(currentScreen))
        {
            SetTimerInfo();
        }

        // The level label is shown on screens 0 to 5 and hidden on 6, 7 and 8.
        if (currentScreen == lastScreen || currentScreen == customScreen || currentScreen == endlessScreen)
        {
            goLevelLabel.SetActive(false);
        }
        else
        {
            goLevelLabel.SetActive(true);
        }

        // Screens 0 and 8 get an empty stats line. Screen 6 shows the leaderboard leader, which
        // stays empty until the top score has downloaded.
        if (currentScreen == 0 || currentScreen == endlessScreen || currentScreen == lastScreen)
        {
            statsLevel.text = string.Empty;

            if (currentScreen == endlessScreen && SteamLeaderboards.Instance != null)
            {
                statsLevel.text = SteamLeaderboards.Instance.GetFirstPlaceInfo();
            }
        }
        else if (SteamStatsAchievements.Instance != null)
        {
            // Reached on screens 1 to 5 and 7 only when the stats singleton exists; otherwise the
            // stats line keeps its previous text.
            long playerCount = 0;

            // Screens 1-5 read the global per-level player stat, and screen 7 reads this user's
            // custom-levels-played count. Any other screen, or a stat missing while Steam is not
            // running, leaves the count at 0.
            switch (currentScreen)
            {
                case 1:
                    playerCount = SteamStatsAchievements.Instance.GetStatFromID(StatID.ST_GLOBAL_INT_PLAYERS_LEVEL_1)?.currentLongValue ?? 0;
                    break;
                case 2:
                    playerCount = SteamStatsAchievements.Instance.GetStatFromID(StatID.ST_GLOBAL_INT_PLAYERS_LEVEL_2)?.currentLongValue ?? 0;
                    break;
                case 3:
                    playerCount = SteamStatsAchievements.Instance.GetStatFromID(StatID.ST_GLOBAL_INT_PLAYERS_LEVEL_3)?.currentLongValue ?? 0;
                    break;
                case 4:
                    playerCount = SteamStatsAchievements.Instance.GetStatFromID(StatID.ST_GLOBAL_INT_PLAYERS_LEVEL_4)?.currentLongValue ?? 0;
                    break;
                case 5:
                    playerCount = SteamStatsAchievements.Instance.GetStatFromID(StatID.ST_GLOBAL_INT_PLAYERS_LEVEL_5)?.currentLongValue ?? 0;
                    break;
                case 7:
                    playerCount = SteamStatsAchievements.Instance.GetStatFromID(StatID.ST_USER_INT_CUSTOM_LEVELS_PLAYED)?.currentIntValue ?? 0;
                    break;
            }

            if (currentScreen == customScreen)
            {
                // The count is put in front of a translated suffix, for example 120 followed by
                // the "AmountOfPlayers" text.
                statsLevel.text = playerCount + Translations.GetTextByID("CustomLevelsPlayed");
            }
            else
            {
                statsLevel.text = playerCount + Translations.GetTextByID("AmountOfPlayers");
            }

            // Replaces the count line whenever Steam is not initialized, whatever count was read.
            if (!SteamManager.Initialized)
            {
                statsLevel.text = "Steam not Initialized";
            }
        }
    }

    public void PlayPreview()
    {
        // Screens 0, 7 and 8 clear the clip, and an index outside 0 to 8 keeps the previous clip;
        // Play is called in every case.
        switch (currentScreen)
        {
            case 0:
                compAudioPreview.clip = null;
                break;
            case 1:
                compAudioPreview.clip = clipPreview1;
                break;
            case 2:
                compAudioPreview.clip = clipPreview2;
                break;
            case 3:
                compAudioPreview.clip = clipPreview3;
                break;
            case 4:
                compAudioPreview.clip = clipPreview4;
                break;
            case 5:
                compAudioPreview.clip = clipPreview5;
                break;
            case 6:
                compAudioPreview.clip = clipPreview6;
                break;
            case 7:
                compAudioPreview.clip = null;
                break;
            case 8:
                compAudioPreview.clip = null;
                break;
        }

        compAudioPreview.Play();
    }

    public void StopPreview()
    {
        compAudioPreview.Stop();
    }

    private void SetTimerInfo()
    {
        // There are three outcomes. A completed level shows the rank badge. An uncompleted level
        // with a best time under 64 shows that time. Anything else shows goDone with its current
        // sprite and no text.
        if (SaveLoad.Instance.GetCompletedStatusFromOriginalLevel(currentScreen))
        {
            goDone.SetActive(true);

            SpriteRenderer rndDone = goDone.GetComponent<SpriteRenderer>();

            // Ranks 0 to 3 map to C, B, A and A+; any other value leaves the sprite from the
            // previous screen.
            switch (SaveLoad.Instance.GetRank(currentScreen, false))
            {
                case 0:
                    rndDone.sprite = sprDoneC;
                    break;
                case 1:
                    rndDone.sprite = sprDoneB;
                    break;
                case 2:
                    rndDone.sprite = sprDoneA;
                    break;
                case 3:
                    rndDone.sprite = sprDoneAPlus;
                    break;
            }
            textTimer.text = string.Empty;
        }
        else if (SaveLoad.Instance.GetBestTime(currentScreen, false) < 64f)
        {
            // Formatted with two integer digits and one decimal, so 5 becomes "05.0" and 12.3
            // stays "12.3".
            textTimer.text = SaveLoad.Instance.GetBestTime(currentScreen, false).ToString("00.0");
        }
        else
        {
            goDone.SetActive(true);
            textTimer.text = string.Empty;
        }
    }
}
