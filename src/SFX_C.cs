/*
 * Singleton that plays the shot clip and sets the volume on its own object's AudioSource; the
 * source is fetched in Start, so calls must come after that.
 */
using UnityEngine;

public class SFX_C : MonoBehaviour {
  
	private static SFX_C instance;

	private AudioSource audioSrc;

	public AudioClip shotSnd;

	private void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		audioSrc = this.gameObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Play_Shot_Sound(){
		audioSrc.PlayOneShot(shotSnd);
	}

	public void SetVolume(float v){
		audioSrc.volume = v;
	}

	public static SFX_C Instance{
		get{ return instance; }
	}
}
