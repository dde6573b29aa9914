/*
 * Talks to a single Steam leaderboard through the Steamworks.NET call-result API. Each Update runs
 * CheckForInitialization, which creates the three CallResult handlers once Steam is up. On the
 * first Update only, it then asks Steam to find the leaderboard. The find callback stores the
 * handle and downloads the global top entry, whose player name and score are cached for
 * GetFirstPlaceInfo. DownloadScoresFromLeaderboard and UploadScore reuse the stored handle, so
 * they depend on the find having completed.
 */
using Steamworks;
using UnityEngine;

public class SteamLeaderboards : MonoBehaviour
{
    private static SteamLeaderboards instance;

    private CGameID gameID;
    private SteamLeaderboard_t leaderboard;
    private LeaderboardID leaderboardName;
    private SteamLeaderboardEntries_t leaderboardEntries;
    private LeaderboardEntry_t firstPlaceEntry;

    private CallResult<LeaderboardFindResult_t> leaderboardFound;
    private CallResult<LeaderboardScoresDownloaded_t> leaderboardScoresDownloaded;
    private CallResult<LeaderboardScoreUploaded_t> leaderboardScoreUploaded;

    private bool hasSteamInitialized;
    private bool hasRequestedLeaderboard;
    private string firstPlaceEntryUserName;
    /// <summary>
    /// -1 means there is no first-place data; GetFirstPlaceInfo returns an empty string while it
    /// holds.
    /// </summary>
    private int firstPlaceEntryUserScore = -1;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        CheckForInitialization();
    }

    private void CheckForInitialization()
    {
        // Runs while Steam is down, recording false, and once more on the first call after Steam
        // is up; after that hasSteamInitialized is true and the block is skipped. For the sequence
        // down, down, up, up, the handlers are created only on the third call.
        if (!SteamManager.Initialized || SteamManager.Initialized && !hasSteamInitialized)
        {
            hasSteamInitialized = SteamManager.Initialized;
            if (!SteamManager.Initialized)
            {
                return;
            }
            gameID = new CGameID(SteamUtils.GetAppID());
            InitializeCallbacks();
        }
    }

    private void Update()
    {   
        CheckForInitialization();

        // The flag is set on both branches, so the find is tried at most once; if Steam is not
        // initialized on the first Update, no lookup is made later.
        if (!hasRequestedLeaderboard)
        {
            if (!SteamManager.Initialized)
            {
                hasRequestedLeaderboard = true;
                return;
            }
            else
            {
                // The leaderboard is looked up by the name of the leaderboardName enum value.
                SteamAPICall_t handle = SteamUserStats.FindLeaderboard(leaderboardName.ToString());
                leaderboardFound.Set(handle);
                hasRequestedLeaderboard = true;
            }
        }
    }

    private void InitializeCallbacks()
    {
        // Each CallResult sends a completed async call to its handler once Set has been given that
        // call's handle.
        leaderboardFound = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFoundResult);
        leaderboardScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardScoresDownloaded);
        leaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);
    }

    private void OnLeaderboardFoundResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        // m_bLeaderboardFound is 0 when Steam has no leaderboard with that name.
        if (pCallback.m_bLeaderboardFound == 0 || bIOFailure)
        {
            Debug.LogError("Leaderboard could not be found");
        }
        else
        {
            Debug.Log("Leaderboard found");

            leaderboard = pCallback.m_hSteamLeaderboard;

            // Requests global ranks 1 through 1, which is only the top entry.
            SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntries(leaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 1);
            leaderboardScoresDownloaded.Set(handle);
        }
    }

    private void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        if (!bIOFailure)
        {
            Debug.Log("Scores downloaded");

            leaderboardEntries = pCallback.m_hSteamLeaderboardEntries;

            // Reads index 0 of the downloaded set, the first-place entry, without extra details.
            bool success = SteamUserStats.GetDownloadedLeaderboardEntry(leaderboardEntries, 0, out firstPlaceEntry, null, 0);
            if (!success)
            {
                Debug.LogError("Error getting your leaderboard entry");
                // A failed read resets the cache to its no-data state, while an IO failure below
                // leaves the previous cache untouched.
                firstPlaceEntryUserName = string.Empty;
                firstPlaceEntryUserScore = -1;
            }
            else
            {
                firstPlaceEntryUserName = SteamFriends.GetFriendPersonaName(firstPlaceEntry.m_steamIDUser);
                firstPlaceEntryUserScore = firstPlaceEntry.m_nScore;
            }
        }
        else
        {
            Debug.LogError("Error getting your scores");
        }
    }

    private void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        if (!bIOFailure)
        {
            Debug.Log("Success. Score uploaded " + pCallback.m_nScore);
        }
    }

    public void DownloadScoresFromLeaderboard()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntries(leaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 1);
        leaderboardScoresDownloaded.Set(handle);
    }

    public void UploadScore(float seconds)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        // Rounds to one decimal through a string round trip, then stores milliseconds, so 12.5
        // seconds becomes 12500; if parsing fails, the unrounded value is used.
        bool success = float.TryParse(seconds.ToString("0.0"), out float roundedSeconds);
        Debug.Log("parsing " + success);
        int score = success ? (int)(roundedSeconds * 1000) : (int)(seconds * 1000);

        // KeepBest tells Steam to replace the stored score only when the new one is better under
        // this leaderboard's sort order.
        SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(leaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0);
        leaderboardScoreUploaded.Set(handle);
    }

    public string GetFirstPlaceInfo()
    {
        if (firstPlaceEntryUserScore == -1)
        {
            return string.Empty;
        }

        float calculatedScore = firstPlaceEntryUserScore / 1000f;
        // Names longer than 14 characters are cut to 14; with a score of 12500 the result reads
        // "1° - name - 12.5".
        string shownName = firstPlaceEntryUserName.Length > 14 ? firstPlaceEntryUserName.Substring(0, 14) : firstPlaceEntryUserName;
        return "1° - " + shownName + " - " + calculatedScore.ToString("00.0");
    }

    public static SteamLeaderboards Instance { get { return instance; } }
}
