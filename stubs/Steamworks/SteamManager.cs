// Stand-in for Steamworks.NET's SteamManager script: starts the Steam API when it wakes and runs its
// callbacks every frame.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get; private set; }

    private void Awake()
    {
        Initialized = SteamAPI.Init();
        if (!Initialized)
            Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed: Steam is not running.");
    }

    private void Update()
    {
        if (Initialized)
            SteamAPI.RunCallbacks();
    }
}
