/*
 * A credits scene that returns to the menu on the first key press. Update loads the menu scene
 * asynchronously, and isLoadingScene stops later presses from starting more loads while the text
 * fades and shows the loading message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Credits_C : MonoBehaviour
{
    public Text textCredits;
    bool isLoadingScene;
        
    void Start ()
    {
        isLoadingScene = false;

        StartCoroutine(ExecuteCredits());
    }
    void Update ()
    {
        if (Input.anyKeyDown && !isLoadingScene)
        {
            GoBackToMenu();
        }
    }
    IEnumerator ExecuteCredits()
    {
        yield return null;
    }

    void GoBackToMenu ()
    {
        isLoadingScene = true;

        textCredits.DOFade(0f, 0.2f);
        textCredits.text = Translations.GetTextByID("loading");

        SceneManager.LoadSceneAsync("Menu Screen");
    }
}
