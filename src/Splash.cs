/*
 * Starts loading the intro scene in the background but holds its activation, shows a timed logo
 * sequence with two sound cues, then lets the intro scene activate.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Splash : MonoBehaviour
{
    public Image logoImage;
    public Sprite sprSplashWithIcon;
    public Sprite sprSplashWithIconAndWords;
    public Sprite sprSplashWithWords;

    public AudioClip sndSplash;

    private AsyncOperation asyncOp;

    void Start()
    {
        asyncOp = SceneManager.LoadSceneAsync("Intro Screen");
        asyncOp.allowSceneActivation = false;

        StartCoroutine(WaitForSplashAnimation());
    }

    IEnumerator WaitForSplashAnimation()
    {
        logoImage.DOFade(0f, 0f);

        // Zero-duration fades set alpha instantly. The logo stays transparent for 0.5 s, then the
        // icon and the words appear 0.25 s apart, each with the sound. The scene is released 1.5 s
        // later, at least 2.25 s after Start.
        yield return new WaitForSeconds(.5f);

        logoImage.DOFade(1f, 0f);
        logoImage.sprite = sprSplashWithIcon;

        GetComponent<AudioSource>().PlayOneShot(sndSplash);

        yield return new WaitForSeconds(.25f);

        logoImage.sprite = sprSplashWithIconAndWords;
        GetComponent<AudioSource>().PlayOneShot(sndSplash);

        yield return new WaitForSeconds(1.5f);

        asyncOp.allowSceneActivation = true;
    }
}
