// Stand-in for Steamworks.NET (Steamworks): one in-memory stand-in account for stats, achievements and leaderboards; each request is answered through its callback on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public enum EResult { k_EResultOK = 1, k_EResultInvalidParam = 8 }
    public enum ELeaderboardSortMethod { k_ELeaderboardSortMethodNone, k_ELeaderboardSortMethodAscending, k_ELeaderboardSortMethodDescending }
    public enum ELeaderboardDisplayType { k_ELeaderboardDisplayTypeNone, k_ELeaderboardDisplayTypeNumeric, k_ELeaderboardDisplayTypeTimeSeconds, k_ELeaderboardDisplayTypeTimeMilliSeconds }
    public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodNone, k_ELeaderboardUploadScoreMethodKeepBest, k_ELeaderboardUploadScoreMethodForceUpdate }

    public struct AppId_t { public uint m_AppId; public AppId_t(uint value) { m_AppId = value; } }
    public struct SteamAPICall_t { public ulong m_SteamAPICall; public SteamAPICall_t(ulong value) { m_SteamAPICall = value; } }
    public struct SteamLeaderboard_t { public ulong m_SteamLeaderboard; public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; } }

    public struct CGameID
    {
        public ulong m_GameID;
        public CGameID(AppId_t appId) { m_GameID = appId.m_AppId; }
        public static explicit operator ulong(CGameID id) => id.m_GameID;
    }

    public struct UserStatsReceived_t { public ulong m_nGameID; public EResult m_eResult; }
    public struct UserStatsStored_t { public ulong m_nGameID; public EResult m_eResult; }
    public struct UserAchievementStored_t { public ulong m_nGameID; public string m_rgchAchievementName; public uint m_nCurProgress, m_nMaxProgress; }
    public struct LeaderboardFindResult_t { public SteamLeaderboard_t m_hSteamLeaderboard; public byte m_bLeaderboardFound; }
    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess, m_bScoreChanged;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore, m_nGlobalRankNew, m_nGlobalRankPrevious;
    }

    public static class SteamAPI
    {
        static readonly List<(int frame, Action run)> pending = new List<(int, Action)>();
        static ulong lastCall;

        internal static void post(Action run) => pending.Add((Time.frameCount, run));

        // Sends a call's result to the CallResult set on it, on a later frame.
        internal static SteamAPICall_t postResult<T>(T result)
        {
            ulong id = ++lastCall;
            post(() => CallResult<T>.deliver(id, result));
            return new SteamAPICall_t(id);
        }

        // SteamManager.Update: answers the requests made on earlier frames.
        public static void RunCallbacks()
        {
            List<(int frame, Action run)> due = pending.FindAll(p => p.frame < Time.frameCount);
            pending.RemoveAll(p => p.frame < Time.frameCount);
            foreach ((int frame, Action run) p in due)
                p.run();
        }
    }

    public static class SteamUtils
    {
        // The stand-in account's app: Steam's public test app.
        public static AppId_t GetAppID() => new AppId_t(480);
    }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);
        static readonly List<Callback<T>> registered = new List<Callback<T>>();
        readonly DispatchDelegate func;

        Callback(DispatchDelegate func) { this.func = func; }

        public static Callback<T> Create(DispatchDelegate func)
        {
            Callback<T> c = new Callback<T>(func);
            registered.Add(c);
            return c;
        }

        internal static void dispatch(T param)
        {
            foreach (Callback<T> c in registered.ToArray())
                c.func(param);
        }
    }

    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);
        static readonly Dictionary<ulong, CallResult<T>> waiting = new Dictionary<ulong, CallResult<T>>();
        APIDispatchDelegate func;

        public static CallResult<T> Create(APIDispatchDelegate func = null) => new CallResult<T> { func = func };

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null)
                this.func = func;
            waiting[hAPICall.m_SteamAPICall] = this;
        }

        internal static void deliver(ulong id, T result)
        {
            if (waiting.Remove(id, out CallResult<T> r))
                r.func?.Invoke(result, false);
        }
    }

    public static class SteamUserStats
    {
        class Board { public string name; public ELeaderboardSortMethod sort; public int? score; }

        // The account as stored, and the copy this session reads and changes (valid once requested).
        static readonly Dictionary<string, int> storedStats = new Dictionary<string, int>(), stats = new Dictionary<string, int>();
        static readonly HashSet<string> storedAchievements = new HashSet<string>(), achievements = new HashSet<string>();
        static readonly List<Board> boards = new List<Board>();
        static bool received;

        static ulong gameID => (ulong)new CGameID(SteamUtils.GetAppID());

        public static bool RequestCurrentStats()
        {
            SteamAPI.post(() =>
            {
                received = true;
                stats.Clear();
                foreach (KeyValuePair<string, int> s in storedStats)
                    stats[s.Key] = s.Value;
                achievements.Clear();
                achievements.UnionWith(storedAchievements);
                Callback<UserStatsReceived_t>.dispatch(new UserStatsReceived_t { m_nGameID = gameID, m_eResult = EResult.k_EResultOK });
            });
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            // Any name is accepted here and an unknown one reads as 0 with true returned; Steam
            // returns false for a stat the app does not define.
            pData = received && stats.TryGetValue(pchName, out int v) ? v : 0;
            return received;
        }

        public static bool SetStat(string pchName, int nData)
        {
            // Any name is stored here, creating it if new; Steam's SetStat returns false for a
            // stat name the app does not define.
            if (received)
                stats[pchName] = nData;
            return received;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = received && achievements.Contains(pchName);
            return received;
        }

        public static bool SetAchievement(string pchName)
        {
            // Any name unlocks here, so a misspelt name still succeeds; Steam returns false for an
            // achievement the app does not define.
            if (received)
                achievements.Add(pchName);
            return received;
        }

        // The stand-in account holds no display names or descriptions.
        public static string GetAchievementDisplayAttribute(string pchName, string pchKey) => "";

        // Stores this session's stats and achievements in the account; the answer comes on a later frame.
        public static bool StoreStats()
        {
            if (!received)
                return false;
            foreach (KeyValuePair<string, int> s in stats)
                storedStats[s.Key] = s.Value;
            List<string> unlocked = new List<string>();
            foreach (string a in achievements)
                if (storedAchievements.Add(a))
                    unlocked.Add(a);
            SteamAPI.post(() =>
            {
                Callback<UserStatsStored_t>.dispatch(new UserStatsStored_t { m_nGameID = gameID, m_eResult = EResult.k_EResultOK });
                foreach (string a in unlocked)
                    Callback<UserAchievementStored_t>.dispatch(new UserAchievementStored_t { m_nGameID = gameID, m_rgchAchievementName = a });
            });
            return true;
        }

        public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
        {
            int i = boards.FindIndex(b => b.name == pchLeaderboardName);
            if (i < 0)
            {
                boards.Add(new Board { name = pchLeaderboardName, sort = eLeaderboardSortMethod });
                i = boards.Count - 1;
            }
            return SteamAPI.postResult(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)i + 1), m_bLeaderboardFound = 1 });
        }

        // The account's one entry on the board; KeepBest keeps the better of the old and new score.
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            ulong h = hSteamLeaderboard.m_SteamLeaderboard;
            LeaderboardScoreUploaded_t result = new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore };
            if (h >= 1 && h <= (ulong)boards.Count)
            {
                Board b = boards[(int)h - 1];
                bool better = b.score == null || eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate
                    || (b.sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? nScore < b.score : nScore > b.score);
                result.m_nGlobalRankPrevious = b.score == null ? 0 : 1;
                if (better && nScore != b.score)
                {
                    b.score = nScore;
                    result.m_bScoreChanged = 1;
                }
                result.m_bSuccess = 1;
                // The new rank is always 1 and the previous one is 1 or 0, because this account
                // holds the board's only entry; Steam reports the player's rank among all players.
                result.m_nGlobalRankNew = 1;
                Debug.Log($"[steam] leaderboard {b.name}: uploaded {nScore}, best {b.score}");
            }
            return SteamAPI.postResult(result);
        }
    }
}
