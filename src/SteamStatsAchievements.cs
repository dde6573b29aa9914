using UnityEngine;
using Steamworks;

/// <summary>
/// Bridges the Steam user stats API to the game: one GameAchievement per AchievementID and one
/// GameStat per StatID, filled in from Steam callbacks and written back through SetStat,
/// SetAchievement and StoreStats.
/// </summary>
public class SteamStatsAchievements : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last enabled instance wins; there is no duplicate guard.
    /// </summary>
    private static SteamStatsAchievements instance;

    //Our GameID
    private CGameID gameID;

    //Set in Game
    [SerializeField]
    private GameAchievement[] achievements;

    [SerializeField]
    private GameStat[] stats;

    //Game Stats & Achievements Variables
    protected Callback<UserStatsReceived_t> userStatsReceived;
    /// <summary>
    /// A CallResult rather than a Callback because RequestGlobalStats returns a call handle that
    /// must be bound with Set before the result is delivered.
    /// </summary>
    protected CallResult<GlobalStatsReceived_t> globalStatsReceived;
    protected Callback<UserStatsStored_t> userStatsStored;
    protected Callback<UserAchievementStored_t> userAchievementStored;

    public bool hasRequestedStats;
    /// <summary>
    /// Records the SteamManager state seen on the last check, so arrays and callbacks are built
    /// once, on the first frame Steam reports initialized.
    /// </summary>
    private bool hasSteamInitialized;

    public static SteamStatsAchievements Instance
    {
        get { return instance; }
    }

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
        // True while Steam is down, or on the first check after it comes up; only the second case
        // gets past the early return below.
        if (!SteamManager.Initialized || (SteamManager.Initialized && !hasSteamInitialized))
        {
            hasSteamInitialized = SteamManager.Initialized;

            if(!SteamManager.Initialized)
            {
                return;
            }

            // Kept for comparing against m_nGameID in every callback, so events for other games
            // are ignored.
            gameID = new CGameID(SteamUtils.GetAppID());

            // Replaces any arrays set in the Inspector with fresh entries named after the enums.
            InitializeAchievements();
            InitializeStats();
            InitializeCallbacks();

        }
    }

    // Update is called once per frame
    private void Update()
    {
        //If we don't have init steam properly try again
        CheckForInitialization();

        //Sanity Check when we've not initialized and not requested the stats
        if (!hasRequestedStats)
        {
            //Be sure steam is intialized before we request our stats
            if (!SteamManager.Initialized)
            {
                // Not marked as requested while Steam is down, so the request is sent once Steam
                // initializes.
                return;
            }

            // If this returns false, hasRequestedStats stays false and both requests are sent
            // again next frame.
            bool bResult = SteamUserStats.RequestCurrentStats();

            //Request Global Stats
            SteamAPICall_t hSteamAPICall = SteamUserStats.RequestGlobalStats(60);
            // Binding a new handle replaces any pending global request, so only the latest result
            // is handled.
            globalStatsReceived.Set(hSteamAPICall);
            hasRequestedStats = bResult;
        }
    }

    //Called at each start for resetting stats
    private void InitializeAchievements()
    {
        // Entry i takes the name of enum member i, so AchievementID names must match the API names
        // configured on Steam.
        int iTotalLength = System.Enum.GetNames(typeof(AchievementID)).Length;

        achievements = new GameAchievement[iTotalLength];

        for(int i = 0; i < achievements.Length; i++)
        {
            string strAchievementName = System.Enum.GetNames(typeof(AchievementID))[i];
            achievements[i] = new GameAchievement(strAchievementName);
        }
    }

    //Called at each start for resetting stats
    private void InitializeStats()
    {
        // Same naming rule as for achievements: each StatID name is used as the Steam stat API
        // name.
        int iTotalLength = System.Enum.GetNames(typeof(StatID)).Length;
        stats = new GameStat[iTotalLength];

        for (int i = 0; i < stats.Length; i++)
        {
            string strStatName = System.Enum.GetNames(typeof(StatID))[i];
            stats[i] = new GameStat(strStatName);
        }
    }

    // Initialize Callbacks
    private void InitializeCallbacks()
    {
        // Each Create keeps a registration alive only as long as these fields hold it.
        userStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        globalStatsReceived = CallResult<GlobalStatsReceived_t>.Create(OnGlobalStatsReceived);
        userStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        userAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
    }

    // Callback Methods
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        Debug.Log("Receieved stats");

        //If manager wasn't initialized exit out. Sanity Check
        if (!SteamManager.Initialized)
        {
            return;
        }

        //Ensure its for this game
        if ((ulong)gameID == pCallback.m_nGameID)
        {
            // Achievement and stat values are read from the local Steam cache only after a
            // successful receive; before that, Get calls fail.
            if (pCallback.m_eResult == EResult.k_EResultOK)
            {
                GetAchievementDataFromServer();

                GetUserStatsDataFromServer();
            }
            else
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    private void OnGlobalStatsReceived(GlobalStatsReceived_t pCallback, bool bIOFailure)
    {
        Debug.Log("Receieved global stats");

        //If manager wasn't initialized exit out. Sanity Check
        if (!SteamManager.Initialized)
        {
            return;
        }

        //Ensure its for this game
        if ((ulong)gameID == pCallback.m_nGameID)
        {
            // An IO failure can come with an unfilled result, so it counts as a failure even when
            // the result reads OK.
            if (pCallback.m_eResult != EResult.k_EResultOK || bIOFailure)
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
            else
            {
                GetGlobalStatsDataFromServer();
            }
        }
    }

    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        //Ensures its for this game
        if ((ulong)gameID == pCallback.m_nGameID)
        {
            if (pCallback.m_eResult == EResult.k_EResultOK)
            {
                Debug.Log("StoreStats - success");
            }
            else if (pCallback.m_eResult == EResult.k_EResultInvalidParam)
            {
                // A rejected value has been reverted by Steam, so the local copies no longer match
                // until they are reloaded.
                Debug.Log("StoreStats - some failed to validate");

                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                //Fake up a callback here so that we re-load the values.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = (ulong)gameID;
                OnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        //We may get callbacks for other games' stats arriving, ignore them
        if ((ulong)gameID == pCallback.m_nGameID)
        {
            // A max progress of 0 marks a full unlock rather than a progress notice.
            if (pCallback.m_nMaxProgress == 0)
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }

    public void GetAchievementDataFromServer()
    {
        foreach (GameAchievement achievement in achievements)
        {
            bool bAchieved = false;

            // Get achievement status
            bool bSuccess = SteamUserStats.GetAchievement(achievement.ID, out bAchieved);

            if (bSuccess)
            {
                achievement.isAchieved = bAchieved;

                // "name" and "desc" are the Steam display attribute keys for the achievement's
                // localized title and description.
                achievement.title = SteamUserStats.GetAchievementDisplayAttribute(achievement.ID, "name");
                achievement.description = SteamUserStats.GetAchievementDisplayAttribute(achievement.ID, "desc");
            }
            else
            {
                Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + achievement.ID + "\nIs it registered in the Steam Partner site?");
            }
        }
    }

    public void GetUserStatsDataFromServer()
    {
        foreach(GameStat stat in stats)
        {
            // Global stats are skipped here; they are filled only from the global stats result.
            if(!stat.isGlobal)
            {
                if(stat.type == StatType.INT)
                {
                    SteamUserStats.GetStat(stat.ID, out stat.currentIntValue);
                }
                else if(stat.type == StatType.FLOAT)
                {
                    SteamUserStats.GetStat(stat.ID, out stat.currentFloatValue);
                }
            }
        }
    }

    public void GetGlobalStatsDataFromServer()
    {
        //If manager wasn't initialized exit out. Sanity Check
        if (!SteamManager.Initialized)
        {
            return;
        }

        //Gets all our global stats values
        foreach (GameStat stat in stats)
        {
            if (stat.isGlobal)
            {
                if (stat.type == StatType.INT)
                {
                    // Global stats come back as 64-bit long or double, unlike the 32-bit per-user
                    // values.
                    SteamUserStats.GetGlobalStat(stat.ID, out stat.currentLongValue);
                }
                else if (stat.type == StatType.FLOAT)
                {
                    SteamUserStats.GetGlobalStat(stat.ID, out stat.currentDoubleValue);
                }
            }
        }
    }

    public void ModifyStat(StatID ID, int modification)
    {
        //If manager wasn't initialized exit out. Sanity Check
        if (!SteamManager.Initialized)
        {
            return;
        }

        GameStat stat = GetStatFromID(ID);
        bool statUpdatedSuccessful = false;

        if (stat != null)
        {
            if (stat.type == StatType.INT)
            {
                if (stat.isGlobal)
                {
                    stat.currentLongValue += modification;
                    // The global total sums every player's own stat, so only this user's own value
                    // changes.
                    SteamUserStats.GetStat(stat.ID, out int ownValue);
                    statUpdatedSuccessful = SteamUserStats.SetStat(stat.ID, ownValue + modification);
                }
                else
                {
                    stat.currentIntValue += modification;
                    statUpdatedSuccessful = SteamUserStats.SetStat(stat.ID, stat.currentIntValue);
                }

                // Send Stat to Server
                SteamUserStats.StoreStats();
            }
        }

        // stat is null when the ID is unknown, so this line throws in that case.
        Debug.Log("Stat " + stat.ID + "/" + statUpdatedSuccessful);
    }

    public void ModifyStat(StatID ID, float modification)
    {
        //If manager wasn't initialized exit out. Sanity Check
        if (!SteamManager.Initialized)
        {
            return;
        }

        GameStat stat = GetStatFromID(ID);
        bool statUpdatedSuccessful = false;

        if (stat != null)
        {
            if (stat.type == StatType.FLOAT)
            {
                if (stat.isGlobal)
                {
                    stat.currentDoubleValue += modification;
                    SteamUserStats.GetStat(stat.ID, out float ownValue);
                    statUpdatedSuccessful = SteamUserStats.SetStat(stat.ID, ownValue + modification);
                }
                else
                {
                    stat.currentFloatValue += modification;
                    statUpdatedSuccessful = SteamUserStats.SetStat(stat.ID, stat.currentFloatValue);
                }
            }
        }

        Debug.Log("Stat " + stat.ID + "/" + statUpdatedSuccessful);
    }

    public void SaveStatsToServer()
    {
        //If manager wasn't initialized exit out. Sanity Check
        if (!SteamManager.Initialized)
        {
            return;
        }

        SteamUserStats.StoreStats();
    }

    public void AwardAchievement(AchievementID ID)
    {
        //If manager wasn't initialized exit out. Sanity Check
        if (!SteamManager.Initialized)
        {
            return;
        }

        GameAchievement achievement = GetAchievementFromID(ID);

        // The local flag stops repeated SetAchievement and StoreStats calls for an achievement
        // already unlocked.
        if (achievement != null && !achievement.isAchieved)
        {
            achievement.isAchieved = true;
            SteamUserStats.SetAchievement(achievement.ID);
            SteamUserStats.StoreStats();
        }
    }

    public GameAchievement GetAchievementFromID(AchievementID ID)
    {
        // If manager wasn't initialized, return null
        if (!SteamManager.Initialized)
        {
            return null;
        }

        foreach (GameAchievement achievement in achievements)
        {
            // Matches by enum name, the same string used when the entries were built.
            if (achievement.ID == ID.ToString())
            {
                return achievement;
            }
        }

        return null;
    }

    public GameStat GetStatFromID(StatID ID)
    {
        // If manager wasn't initialized, return null
        if (!SteamManager.Initialized)
        {
            return null;
        }

        foreach (GameStat stat in stats)
        {
            if (stat.ID == ID.ToString())
            {
                return stat;
            }
        }

        return null;
    }

    public void ResetAchievementsAndStats()
    {
        //If manager wasn't initialized exit out. Sanity Check
        if (!SteamManager.Initialized)
        {
            return;
        }

        //Resets all achievements back to false
        SteamUserStats.ResetAllStats(true);
        // Re-requesting makes OnUserStatsReceived refresh the local copies with the reset values.
        SteamUserStats.RequestCurrentStats();
    }
}
