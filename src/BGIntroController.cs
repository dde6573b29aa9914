/*
 * Reveals each of four colored mover sprites on demand by enabling its renderer and playing one
 * shared sound. Nothing here hides them again, and Start and Update do nothing.
 */
using UnityEngine;
using Enums;
using Steamworks;

public class BGIntroController : MonoBehaviour {

    public SpriteRenderer sprRendRedMover;
    public SpriteRenderer sprRendBlueMover;
    public SpriteRenderer sprRendYellowMover;
    public SpriteRenderer sprRendGreenMover;
    /// <summary>
    /// All four Show methods play this one source, so a reveal during playback restarts the same
    /// clip.
    /// </summary>
    public AudioSource compAudio;


    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }

    void ShowRedMover()
    {
        sprRendRedMover.enabled = true;
        compAudio.Play();
    }

    void ShowBlueMover()
    {
        sprRendBlueMover.enabled = true;
        compAudio.Play();
    }

    void ShowYellowMover()
    {
        sprRendYellowMover.enabled = true;
        compAudio.Play();
    }

    void ShowGreenMover()
    {
        sprRendGreenMover.enabled = true;
        compAudio.Play();
    }
    

}
