using UnityEngine;

/// <summary>
/// Holds settings and control flags, and stays loaded across scene changes after Start.
/// </summary>
public class Overlord : MonoBehaviour
{
    //This script will be persistant between scenes and we'll be storing all control and config variables

    private static Overlord instance;

    public TargetType target;
    public bool isDesktop;

    //Tutorial:
    public int tutorialPhase;
    public bool inTutorial;

    //Game story-mode:
    public int currentLevel;
    public bool godMode;
    
    //Options
    public bool showTutorial;
    public bool isMuted;

	//Custom Level Variables
	public bool isCustomLevel;
	public int currentCustomLevel;
	public string customLevelPath;

	public bool forceLanguageGlobally;
	public SystemLanguage languageToTest;

	public bool hasCompletedThirdLevelFirstPhase;

    //Demo:
    public int levelBeingPlayed; //Demo: What level number is being played, 0 = not playing a level
    public int numberOfTimesBeingPlayed;

    void Awake()
    {
        // currentLevel, tutorialPhase and inTutorial are reset each time one of these wakes.
        instance = this;
        currentLevel = 0;
		// SaveLoad must sit on the same GameObject.
		GetComponent<SaveLoad> ().Initialize ();

        Translations.Initialize();

        tutorialPhase = 1;
        inTutorial = true;

        levelBeingPlayed = 0; //Demo
        numberOfTimesBeingPlayed = 0; //Demo
    }
    
    // Use this for initialization
    void Start()
    {
        // Keeps this object through later scene loads.
        DontDestroyOnLoad(gameObject);

        //Mute or unmute
        AudioListener.volume = isMuted ? 0 : 1f;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static Overlord Instance
    {
        get { return instance; }
    }
}
