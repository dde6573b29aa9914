/*
 * Plays a short timed intro that fades a text in and out, then loads the title scene
 * asynchronously; pressing any key twice loads it early.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IntroController : MonoBehaviour {

  public Text text1;

  private bool alreadyLoading;

  private int numTouches = 0;

  void Start(){
    StartCoroutine(ExecuteIntroSequence());
  }

  IEnumerator ExecuteIntroSequence(){
    text1.DOFade(1f, 1f).SetEase(Ease.InCubic);
    yield return new WaitForSeconds(3);
    text1.DOFade(0, 0.75f).SetEase(Ease.InCubic);
    yield return new WaitForSeconds(1);
    GoToTitleScreen();
  }

  /// <summary>
  /// alreadyLoading makes the scene load start only once, even when both the coroutine and key
  /// presses reach this method.
  /// </summary>
  void GoToTitleScreen(){
    if (!alreadyLoading){
      alreadyLoading = true;
      SceneManager.LoadSceneAsync("Title Screen");
    }
  }

  void Update(){
    //Delete data (debug)
    if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.P)){
      SaveLoad.Instance.DeleteData();
    }
    if (Input.anyKeyDown){
      // The first press is only counted; the second and later ones skip ahead to the title screen.
      numTouches++;
      if (numTouches > 1){
        GoToTitleScreen();
      }
    }
  }

}
