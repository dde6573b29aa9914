/*
 * On Start, sets the camera's position, orthographic size and aspect for a desktop or mobile
 * layout, then starts any CameraShake.
 */
using UnityEngine;

public class CameraSetter : MonoBehaviour {


	// Use this for initialization
	void Start () {
		// Without an Overlord instance, the camera keeps its scene settings and no shake starts.
		if(Overlord.Instance != null)
        {
            if (Overlord.Instance.isDesktop)
            {
                transform.SetPositionY(0);
                GetComponent<Camera>().orthographicSize = 32;
                GetComponent<Camera>().aspect = 1.0f / 1.0f;
            }
            else
            {
                // Mobile uses a lower, portrait 9:16 view with a larger orthographic size.
                transform.SetPositionY(-25f);
                GetComponent<Camera>().orthographicSize = 57f;
                GetComponent<Camera>().aspect = 9.0f / 16.0f;
            }

            if (GetComponent<CameraShake>() != null)
                GetComponent<CameraShake>().ActivateShake();
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
