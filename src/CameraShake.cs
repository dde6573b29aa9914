/*
 * Shakes the object it is on by random offsets around a rest position for a short time.
 * ActivateShake has to run first to record that rest position; until then
 * Small_Shake_In_Titlescreen does nothing. Instance returns whichever CameraShake woke last.
 */
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    private static CameraShake instance;

    public float smallShakeStrength = 0.5f;
    public float smallShakeDuration = 0.2f;

    private bool isActive;
    private Vector3 restPosition;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Called once the camera is placed: shakes start from where it now rests and end there.
    /// </summary>
    public void ActivateShake()
    {
        restPosition = transform.localPosition;
        isActive = true;
    }

    public void Small_Shake_In_Titlescreen()
    {
        if (isActive)
        {
            // Stopping the running shake first keeps two shakes from writing the position at once,
            // and the new one starts again from the rest position.
            StopAllCoroutines();
            StartCoroutine(Shake(smallShakeStrength, smallShakeDuration));
        }
    }

    IEnumerator Shake(float strength, float duration)
    {
        for (float elapsed = 0; elapsed < duration; elapsed += Time.deltaTime)
        {
            transform.localPosition = restPosition + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength));
            yield return null;
        }

        transform.localPosition = restPosition;
    }

    public static CameraShake Instance
    {
        get { return instance; }
    }
}
