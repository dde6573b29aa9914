/*
 * Keeps its object alive across scene loads and, when enabled while Steam is initialized, logs the
 * user's Steam persona name.
 */
using Steamworks;
using UnityEngine;

public class SteamController : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    private void OnEnable()
    {
        if (SteamManager.Initialized) {
            Debug.Log(SteamFriends.GetPersonaName());
        }
    }

    private void Update()
    {
    }
}
