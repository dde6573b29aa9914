/*
 * Scales the title label and loading indicator in three pulse steps: shrink to 0.98, grow to 1.03
 * with a small title-screen camera shake, then settle back to 1. Start picks the desktop or mobile
 * pair from Overlord's platform flag, so no pulse method may run before Start.
 */
using UnityEngine;

public class LabelPulsing : MonoBehaviour
{
    public GameObject goLabelDesktop;
    public GameObject goLabelMobile;
    public GameObject goLoadingDesktop;
    public GameObject goLoadingMobile;

    private GameObject goLabel;
    private GameObject goLoading;

    private float firstPulseFactor;
    private float secondPulseFactor;
    private float thirdPulseFactor;
    /// <summary>
    /// Base scale that each factor multiplies; it stays 1, so each factor is the final scale, e.g.
    /// 1 × 1.03 = 1.03.
    /// </summary>
    private float labelScale;

	// Use this for initialization
	void Start ()
	{
	    firstPulseFactor = 0.98f;
        secondPulseFactor = 1.03f;
        thirdPulseFactor = 1;
	    labelScale = 1;

	    if (!Overlord.Instance.isDesktop)
	    {
	        goLabel = goLabelMobile;
            goLoading = goLoadingMobile;
	    }
	    else
	    {
	        goLabel = goLabelDesktop;
	        goLoading = goLoadingDesktop;
	    }
        
	}

    public void DoFirstPulse()
    {
        goLabel.transform.localScale = Vector3.one*labelScale*firstPulseFactor;
        goLoading.transform.localScale = Vector3.one*labelScale*firstPulseFactor;
    }

    public void DoSecondPulse()
    {
        goLabel.transform.localScale = Vector3.one * labelScale * secondPulseFactor;
        goLoading.transform.localScale = Vector3.one * labelScale * secondPulseFactor;

        CameraShake.Instance.Small_Shake_In_Titlescreen();
    }

    public void DoThirdPulse()
    {
        goLabel.transform.localScale = Vector3.one*labelScale*thirdPulseFactor;
        goLoading.transform.localScale = Vector3.one * labelScale * thirdPulseFactor;
    }
}
