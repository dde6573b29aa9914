using UnityEngine;
using Controller;

/// <summary>
/// Pulses the object's scale to the beat of the song: it grows to pulseScale on each beat and
/// shrinks back before the next one. The player pulses with it too.
/// </summary>
public class WallPulsing : MonoBehaviour
{
    public float secondsPerBeat = 0.5f;
    public float pulseScale = 1.05f;

    private bool isPulsing = true;

    void Update()
    {
        if (isPulsing)
        {
            float beat = Game_C.Instance.songPosition / secondsPerBeat;
            transform.localScale = Vector3.one * Mathf.Lerp(pulseScale, 1f, beat - (int)beat);
        }
    }

    public void StopPulsing()
    {
        isPulsing = false;
        transform.localScale = Vector3.one;
    }

    public void ResumePulsing()
    {
        isPulsing = true;
    }
}
