using System.Collections;
using UnityEngine;
using Controller;

/// <summary>
/// Leads level 1 through the tutorial: phase 1 until the song reaches the checkpoint, phase 2 until
/// Game_C ends the tutorial, then phase 3, the level played for real.
/// </summary>
public class TutorialControl : MonoBehaviour
{
    private static TutorialControl instance;

    private const float checkpointTime = 22.38f;    // Where Game_C restarts phase 2
    public float messageTime = 4f;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        CancelCoroutines();

        if (Overlord.Instance.currentLevel == 1 && Overlord.Instance.tutorialPhase < 3)
        {
            StartCoroutine(ExecuteTutorial());
        }
    }

    public void CancelCoroutines()
    {
        StopAllCoroutines();
    }

    private IEnumerator ExecuteTutorial()
    {
        ShowPhaseMessage();

        // The song's own clock, which a restart has already set back.
        while (Overlord.Instance.tutorialPhase == 1 && Game_C.Instance.compAudio.time < checkpointTime)
        {
            yield return null;
        }

        if (Overlord.Instance.tutorialPhase == 1)
        {
            Overlord.Instance.tutorialPhase = 2;
            ShowPhaseMessage();
        }

        while (Overlord.Instance.inTutorial)
        {
            yield return null;
        }

        // Phase 3 counts combos, and later starts skip the tutorial.
        Overlord.Instance.tutorialPhase = 3;
        ShowPhaseMessage();
        Game_C.Instance.isCountingCombos = true;
        GUI_C.Instance.ShowStreakLabel();

        SaveLoad.Instance.gameData.needsTutorialAtBeginning = false;
        SaveLoad.Instance.Save();
    }

    private void ShowPhaseMessage()
    {
        GUI_C.Instance.ShowMessage(Translations.GetTextByID("tutorial_" + Overlord.Instance.tutorialPhase), messageTime);
    }

    public static TutorialControl Instance
    {
        get { return instance; }
    }
}
