/*
 * Runs the title screen: Start hides the cursor, caps the frame rate at 60 and shows the desktop
 * or mobile UI. The first key or mouse press slides the logo up, plays a sound, swaps the label
 * for a loading indicator and loads the next scene asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class TitleScreenController : MonoBehaviour
{

    public GameObject goLogo;
    public GameObject goLabelMobile;
    public GameObject goLoadingMobile;
    public GameObject goLabelDesktop;
    public GameObject goLoadingDesktop;

    private GameObject goLabel;
    private GameObject goLoading;
    private bool alreadyLoading;

    public GameObject goWalls;
    public Sprite sprBGRed;
    public Sprite sprBGYellow;
    public Sprite sprBGBlue;
    public Sprite sprBGGreen;
    
    // Use this for initialization
    void Start ()
	{
	    Cursor.visible = false;

	    Application.targetFrameRate = 60;

	    if (!Overlord.Instance.isDesktop)
	    {
	        goLabel = goLabelMobile;
	        goLoading = goLoadingMobile;
            // GameObject.Find only finds active objects, so both groups must be active in the
            // scene when Start runs.
            GameObject.Find("Mobile").SetActive(true);
            GameObject.Find("Desktop").SetActive(false);
	    }
	    else
	    {
	        goLabel = goLabelDesktop;
	        goLoading = goLoadingDesktop;
            GameObject.Find("Desktop").SetActive(true);
            GameObject.Find("Mobile").SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (Input.anyKeyDown && !alreadyLoading)
	    {
	        if (!Overlord.Instance.isDesktop)
	        {
                Vibration.Vibrate(45);
            }

	        // Set at once so further presses during the async load don't start a second load.
	        alreadyLoading = true;

	        goLogo.transform.DOMoveY(5, 0.3f)
                .SetEase(Ease.OutCubic);

            GetComponent<AudioSource>().Play();

	        goLabel.SetActive(false);
	        goLoading.SetActive(true);


	        // First-time players go straight to level 1 in tutorial phase 1; others go to the menu
	        // with level 0.
	        if (SaveLoad.Instance.gameData.needsTutorialAtBeginning)
	        {
	            SceneManager.LoadSceneAsync("Game Screen");
	            Overlord.Instance.currentLevel = 1;
	            Overlord.Instance.tutorialPhase = 1;
	        }
            else
	        {
	            SceneManager.LoadSceneAsync("Menu Screen");
	            Overlord.Instance.currentLevel = 0;
            }
        }
	
	}
}
