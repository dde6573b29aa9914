// Stand-in for the Steam client reached through Steamworks.NET (Steamworks): in process, with no
// server. It runs as Steam's test app and keeps this user's stats, achievements and leaderboard
// scores in memory, and answers only from what the game stored. Callbacks and call results arrive
// on the next SteamAPI.RunCallbacks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;
    }

    public struct CGameID
    {
        private readonly ulong id;

        public CGameID(AppId_t appId)
        {
            id = appId.m_AppId;
        }

        public static explicit operator ulong(CGameID gameId) => gameId.id;
    }

    public struct CSteamID
    {
        public ulong m_SteamID;
    }

    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;
    }

    public struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;
    }

    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultInvalidParam = 8
    }

    public enum ELeaderboardDataRequest
    {
        k_ELeaderboardDataRequestGlobal
    }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodKeepBest = 1
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct GlobalStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public int m_nScore;
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
    }

    internal interface ICallback
    {
        void Dispatch(object result);
    }

    internal interface ICallResult : ICallback
    {
        ulong Call { get; }
    }

    public class Callback<T> : ICallback
    {
        private Action<T> handler;

        public static Callback<T> Create(Action<T> handler)
        {
            Callback<T> callback = new Callback<T> { handler = handler };
            InProcessSteam.callbacks.Add(callback);
            return callback;
        }

        void ICallback.Dispatch(object result)
        {
            if (result is T t)
                handler(t);
        }
    }

    public class CallResult<T> : ICallResult
    {
        private Action<T, bool> handler;
        private ulong call;

        ulong ICallResult.Call => call;

        public static CallResult<T> Create(Action<T, bool> handler) => new CallResult<T> { handler = handler };

        // Binding another call replaces the one that was pending.
        public void Set(SteamAPICall_t hAPICall)
        {
            call = hAPICall.m_SteamAPICall;
            if (!InProcessSteam.callResults.Contains(this))
                InProcessSteam.callResults.Add(this);
        }

        void ICallback.Dispatch(object result)
        {
            call = 0;
            handler(result is T t ? t : default, !(result is T));
        }
    }

    /// <summary>
    /// What the Steam client holds for this user while the program runs.
    /// </summary>
    public static class InProcessSteam
    {
        internal const uint appId = 480;
        internal const ulong userId = 76561197960287930;
        internal static bool running;
        internal static readonly List<ICallback> callbacks = new List<ICallback>();
        internal static readonly List<ICallResult> callResults = new List<ICallResult>();
        internal static readonly List<object> posted = new List<object>();
        internal static readonly Dictionary<ulong, object> finishedCalls = new Dictionary<ulong, object>();
        internal static ulong lastCall;

        internal static readonly Dictionary<string, int> intStats = new Dictionary<string, int>();
        internal static readonly Dictionary<string, float> floatStats = new Dictionary<string, float>();
        internal static Dictionary<string, int> storedIntStats = new Dictionary<string, int>();
        internal static Dictionary<string, float> storedFloatStats = new Dictionary<string, float>();
        internal static readonly HashSet<string> achievements = new HashSet<string>();
        internal static readonly List<string> unstoredAchievements = new List<string>();
        internal static readonly List<string> leaderboards = new List<string>();
        internal static readonly List<Dictionary<ulong, int>> scores = new List<Dictionary<ulong, int>>();
        internal static readonly List<List<LeaderboardEntry_t>> downloads = new List<List<LeaderboardEntry_t>>();

        /// <summary>
        /// Starts the client afresh, with nothing stored; a client that is not running makes
        /// SteamAPI.Init fail.
        /// </summary>
        public static void Start(bool isRunning)
        {
            running = isRunning;
            callbacks.Clear();
            callResults.Clear();
            posted.Clear();
            finishedCalls.Clear();
            intStats.Clear();
            floatStats.Clear();
            storedIntStats = new Dictionary<string, int>();
            storedFloatStats = new Dictionary<string, float>();
            achievements.Clear();
            unstoredAchievements.Clear();
            leaderboards.Clear();
            scores.Clear();
            downloads.Clear();
        }

        // A result for the callbacks that listen for its type.
        internal static void Post(object result) => posted.Add(result);

        // A call whose result goes to the call result bound to it; null is an IO failure.
        internal static SteamAPICall_t Finish(object result)
        {
            finishedCalls[++lastCall] = result;
            return new SteamAPICall_t { m_SteamAPICall = lastCall };
        }

        internal static void RunCallbacks()
        {
            List<object> results = posted.ToList();
            posted.Clear();
            foreach (object result in results)
                foreach (ICallback callback in callbacks.ToList())
                    callback.Dispatch(result);

            foreach (ICallResult callResult in callResults.ToList())
            {
                if (finishedCalls.Remove(callResult.Call, out object result))
                    callResult.Dispatch(result);
            }
        }
    }

    public static class SteamAPI
    {
        public static bool Init() => InProcessSteam.running;

        public static void RunCallbacks() => InProcessSteam.RunCallbacks();
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID() => new AppId_t { m_AppId = InProcessSteam.appId };
    }

    public static class SteamFriends
    {
        /// <summary>
        /// Gives the operating system's user name, where Steam gives the signed-in user's Steam
        /// persona name.
        /// </summary>
        public static string GetPersonaName() => Environment.UserName;

        public static string GetFriendPersonaName(CSteamID steamIDFriend) => steamIDFriend.m_SteamID == InProcessSteam.userId ? Environment.UserName : "";
    }

    public static class SteamUserStats
    {
        private static ulong GameId => InProcessSteam.appId;

        public static bool RequestCurrentStats()
        {
            InProcessSteam.Post(new UserStatsReceived_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK });
            return true;
        }

        public static SteamAPICall_t RequestGlobalStats(int nHistoryDays) =>
            InProcessSteam.Finish(new GlobalStatsReceived_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK });

        /// <summary>
        /// Any name gives true here, with the flag set only for names passed to SetAchievement;
        /// Steam returns false for an achievement the app does not define.
        /// </summary>
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = InProcessSteam.achievements.Contains(pchName);
            return true;
        }

        // No titles or descriptions are configured here: the API name stands for the title.
        public static string GetAchievementDisplayAttribute(string pchName, string pchKey) => pchKey == "name" ? pchName : "";

        /// <summary>
        /// Any name is accepted and kept here, where Steam returns false for an achievement the app
        /// does not define.
        /// </summary>
        public static bool SetAchievement(string pchName)
        {
            if (InProcessSteam.achievements.Add(pchName))
                InProcessSteam.unstoredAchievements.Add(pchName);
            return true;
        }

        /// <summary>
        /// Both overloads return true and 0 for a stat never set, where Steam returns false for a
        /// stat the app does not define or before the current stats have arrived.
        /// </summary>
        public static bool GetStat(string pchName, out int pData) => InProcessSteam.intStats.TryGetValue(pchName, out pData) || true;

        public static bool GetStat(string pchName, out float pData) => InProcessSteam.floatStats.TryGetValue(pchName, out pData) || true;

        /// <summary>
        /// Any name is taken and kept here, where Steam rejects a stat name the app does not define
        /// and returns false.
        /// </summary>
        public static bool SetStat(string pchName, int nData)
        {
            InProcessSteam.intStats[pchName] = nData;
            return true;
        }

        public static bool SetStat(string pchName, float fData)
        {
            InProcessSteam.floatStats[pchName] = fData;
            return true;
        }

        // This user is the only one, so a global stat is what this user stored.
        public static bool GetGlobalStat(string pchStatName, out long pData)
        {
            pData = InProcessSteam.storedIntStats.TryGetValue(pchStatName, out int value) ? value : 0;
            return true;
        }

        public static bool GetGlobalStat(string pchStatName, out double pData)
        {
            pData = InProcessSteam.storedFloatStats.TryGetValue(pchStatName, out float value) ? value : 0;
            return true;
        }

        public static bool StoreStats()
        {
            InProcessSteam.storedIntStats = new Dictionary<string, int>(InProcessSteam.intStats);
            InProcessSteam.storedFloatStats = new Dictionary<string, float>(InProcessSteam.floatStats);
            InProcessSteam.Post(new UserStatsStored_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK });
            foreach (string achievement in InProcessSteam.unstoredAchievements)
                InProcessSteam.Post(new UserAchievementStored_t { m_nGameID = GameId, m_rgchAchievementName = achievement });
            InProcessSteam.unstoredAchievements.Clear();
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            InProcessSteam.intStats.Clear();
            InProcessSteam.floatStats.Clear();
            if (bAchievementsToo)
                InProcessSteam.achievements.Clear();
            return StoreStats();
        }

        // Leaderboards are made when first asked for, as if set up on the partner site.
        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            if (!InProcessSteam.leaderboards.Contains(pchLeaderboardName))
            {
                InProcessSteam.leaderboards.Add(pchLeaderboardName);
                InProcessSteam.scores.Add(new Dictionary<ulong, int>());
            }
            ulong handle = (ulong)InProcessSteam.leaderboards.IndexOf(pchLeaderboardName) + 1;
            return InProcessSteam.Finish(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t { m_SteamLeaderboard = handle }, m_bLeaderboardFound = 1 });
        }

        private static Dictionary<ulong, int> Scores(SteamLeaderboard_t board) =>
            board.m_SteamLeaderboard >= 1 && board.m_SteamLeaderboard <= (ulong)InProcessSteam.scores.Count ? InProcessSteam.scores[(int)board.m_SteamLeaderboard - 1] : null;

        /// <summary>
        /// The score details are not kept, so GetDownloadedLeaderboardEntry never fills pDetails,
        /// unlike Steam, which returns the details stored with each entry.
        /// </summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            Dictionary<ulong, int> scores = Scores(hSteamLeaderboard);
            if (scores == null)
                return InProcessSteam.Finish(null);
            // Keep best: a lower score than the one kept leaves it.
            if (!scores.TryGetValue(InProcessSteam.userId, out int kept) || nScore > kept)
                scores[InProcessSteam.userId] = nScore;
            return InProcessSteam.Finish(new LeaderboardScoreUploaded_t { m_nScore = nScore });
        }

        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            Dictionary<ulong, int> scores = Scores(hSteamLeaderboard);
            if (scores == null)
                return InProcessSteam.Finish(null);
            List<LeaderboardEntry_t> ranked = scores.OrderByDescending(s => s.Value)
                .Select((s, i) => new LeaderboardEntry_t { m_steamIDUser = new CSteamID { m_SteamID = s.Key }, m_nGlobalRank = i + 1, m_nScore = s.Value })
                .Where(e => e.m_nGlobalRank >= nRangeStart && e.m_nGlobalRank <= nRangeEnd).ToList();
            InProcessSteam.downloads.Add(ranked);
            return InProcessSteam.Finish(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t { m_SteamLeaderboardEntries = (ulong)InProcessSteam.downloads.Count }
            });
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            // A handle that no download returned, or a negative index, throws here, where Steam
            // returns false.
            List<LeaderboardEntry_t> entries = InProcessSteam.downloads[(int)hSteamLeaderboardEntries.m_SteamLeaderboardEntries - 1];
            pLeaderboardEntry = index < entries.Count ? entries[index] : default;
            return index < entries.Count;
        }
    }
}
