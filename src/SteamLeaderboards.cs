using System.Collections.Generic;
using UnityEngine;
using Steamworks;

/// <summary>
/// Uploads end-of-run scores to the Steam leaderboards of the same name, keeping each player's
/// best.
/// </summary>
public class SteamLeaderboards : MonoBehaviour
{
    public static SteamLeaderboards main;

    // Steam answers the finds later; their call results are kept alive here until it has.
    readonly List<CallResult<LeaderboardFindResult_t>> pending = new List<CallResult<LeaderboardFindResult_t>>();

    void Awake()
    {
        main = this;
    }

    /// <summary>
    /// Finds (or creates) the leaderboard, then uploads the score. "Time" ranks the lowest first,
    /// the others the highest.
    /// </summary>
    public void updateLeaderboard(string leaderboardName, int score)
    {
        if (!SteamManager.Initialized)
            return;

        bool isTime = leaderboardName == "Time";
        SteamAPICall_t call = SteamUserStats.FindOrCreateLeaderboard(leaderboardName,
            isTime ? ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending : ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending,
            isTime ? ELeaderboardDisplayType.k_ELeaderboardDisplayTypeTimeSeconds : ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);

        CallResult<LeaderboardFindResult_t> found = null;
        found = CallResult<LeaderboardFindResult_t>.Create((result, ioFailure) => {
            pending.Remove(found);
            if (ioFailure || result.m_bLeaderboardFound == 0)
            {
                Debug.LogWarning("Leaderboard " + leaderboardName + " not found");
                return;
            }
            // Steam keeps the better of this and the stored score; nothing waits for the answer.
            SteamUserStats.UploadLeaderboardScore(result.m_hSteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0);
        });
        found.Set(call);
        pending.Add(found);
    }
}
