/*
 * Records the elapsed scaled time of every frame with a key press into inputTimes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Rythm : MonoBehaviour {

	public List<float> inputTimes;
	private float timer;
	void Start () {
		inputTimes = new List<float>();
	}
	
	// Update is called once per frame
	void Update () {
		timer+=Time.deltaTime;
		if (Input.anyKeyDown) {
			inputTimes.Add(timer);
		}
	}
}
