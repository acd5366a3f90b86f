using UnityEngine;
using Steamworks;



/// <summary>
/// Mirrors the app's achievements and the "NumWins" stat. Area and win-count unlocks are polled
/// each frame; win-condition unlocks are checked in EndGame.
/// </summary>
class SteamStatsAndAchievements : MonoBehaviour {
   public static SteamStatsAndAchievements Main;
   
   void Awake() {
      Main = this;
   }

   private CGameID m_GameID;
   private bool m_bRequestedStats;
   private bool m_bStatsValid;
   private bool m_bStoreStats;

   private int m_nTotalNumWins;

   /// <summary>
   /// Member names are sent through ToString() as the Steam API names, so renaming a member changes
   /// which achievement is set or read.
   /// </summary>
   private enum Achievement : int {
      ACH_LEAVE_HOME = 0,
      ACH_REACH_SKY = 1,
      ACH_REACH_SPACE = 2,
      ACH_REACH_KINGDOM = 3,
      ACH_WIN_1_GAME = 4,
      ACH_WIN_7_GAMES = 5,
      ACH_WIN_GAME_PLUS = 6,
      ACH_WIN_WITHOUT_ABILITY = 7,
      ACH_WIN_WITHOUT_SILVER = 8,
      ACH_WIN_WITH_30_SILVER = 9,
      ACH_LEVEL_WITHOUT_DAMAGE = 10
   }

   private class Achievement_t {
      public Achievement m_eAchievementID;
      public string m_strName;
      public string m_strDescription;
      public bool m_bAchieved;

      public Achievement_t(Achievement achievementID, string name, string desc) {
         m_eAchievementID = achievementID;
         m_strName = name;
         m_strDescription = desc;
         m_bAchieved = false;
      }
   }

   private Achievement_t[] m_Achievements = new Achievement_t[]
   {
      new Achievement_t(Achievement.ACH_LEAVE_HOME, "Out of the House", ""),
      new Achievement_t(Achievement.ACH_REACH_SKY, "Into The Sky", ""),
      new Achievement_t(Achievement.ACH_REACH_SPACE, "Then Space", ""),
      new Achievement_t(Achievement.ACH_REACH_KINGDOM, "To The Kingdom", ""),
      new Achievement_t(Achievement.ACH_WIN_1_GAME, "Winner", ""),
      new Achievement_t(Achievement.ACH_WIN_7_GAMES, "A Productive Week", ""),
      new Achievement_t(Achievement.ACH_WIN_GAME_PLUS, "Winner +1", ""),
      new Achievement_t(Achievement.ACH_WIN_WITHOUT_ABILITY, "No Handicap", ""),
      new Achievement_t(Achievement.ACH_WIN_WITHOUT_SILVER, "Impoverished", ""),
      new Achievement_t(Achievement.ACH_WIN_WITH_30_SILVER, "\"Friend\"", ""),
      new Achievement_t(Achievement.ACH_LEVEL_WITHOUT_DAMAGE, "Perfect Form", "")
   };

   protected Callback<UserStatsReceived_t> m_UserStatsReceived;
   protected Callback<UserStatsStored_t> m_UserStatsStored;
   protected Callback<UserAchievementStored_t> m_UserAchievementStored;

   /// <summary>
   /// Without Steam nothing is registered here and m_GameID keeps its default, so no callback is
   /// handled.
   /// </summary>
   void OnEnable() {
      if (!SteamManager.Initialized){
         return;
      }
         

      // Cache the GameID for use in the Callbacks
      m_GameID = new CGameID(SteamUtils.GetAppID());

      // The handles live in fields so they are not collected while the component is enabled.
      m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
      m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
      m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

      // These need to be reset to get the stats upon an Assembly reload in the Editor.
      m_bRequestedStats = false;
      // Forces a fresh RequestCurrentStats on the next Update.
      m_bStatsValid = false;
   }

   private void Update() {
      // more info
      // @doc https://partner.steamgames.com/doc/api/ISteamUserStats
      
      if (!SteamManager.Initialized) {
         return;
      }

      if (!m_bRequestedStats) {
         // Is Steam Loaded? if no, can't get stats, done
         if (!SteamManager.Initialized) {
            m_bRequestedStats = true;
            return;
         }

         // If yes, request our stats
         bool bSuccess = SteamUserStats.RequestCurrentStats();

         // This function should only return false if we weren't logged in, and we already checked that.
         // But handle it being false again anyway, just ask again later.
         m_bRequestedStats = bSuccess;
      }

      // Nothing is evaluated or stored until OnUserStatsReceived succeeds, so Update never stores
      // the win count before it has been loaded.
      if (!m_bStatsValid) {
         return;
      }

      // Evaluate achievements
      foreach (Achievement_t achievement in m_Achievements) {
         // UnlockAchievement runs at most once per achievement until the next load from Steam.
         if (achievement.m_bAchieved){
            continue;
         }

            switch (achievement.m_eAchievementID) {
               case Achievement.ACH_LEAVE_HOME:
                  // The strings "Level1" to "Level4" must match the area names exactly.
                  // AreaController.Main and its currentArea are read every frame once stats are
                  // valid.
                  if (AreaController.Main.currentArea.areaName == "Level1") {
                     UnlockAchievement(achievement);
                  }
                  break;
               case Achievement.ACH_REACH_SKY:
                  if (AreaController.Main.currentArea.areaName == "Level2") {
                     UnlockAchievement(achievement);
                  }
                  break;
               case Achievement.ACH_REACH_SPACE:
                  if (AreaController.Main.currentArea.areaName == "Level3") {
                     UnlockAchievement(achievement);
                  }
                  break;
               case Achievement.ACH_REACH_KINGDOM:
                  if (AreaController.Main.currentArea.areaName == "Level4") {
                     UnlockAchievement(achievement);
                  }
                  break;
               //achievements you get based on total wins counter
               case Achievement.ACH_WIN_1_GAME:
                  // Any win counts, including wins loaded from Steam, so an account that has
                  // already won unlocks this on the first valid frame.
                  if (m_nTotalNumWins != 0) {
                     UnlockAchievement(achievement);
                  }
                  break;
               case Achievement.ACH_WIN_7_GAMES:
                  // With 6 loaded wins, the seventh EndGame call raises the count to 7 and this
                  // unlocks on the following frame.
                  if (m_nTotalNumWins >= 7) {
                     UnlockAchievement(achievement);
                  }
                  break;
            }
         }

      // Set by UnlockAchievement and EndGame, and kept true while StoreStats returns false, so a
      // failed store is retried every frame.
      if (m_bStoreStats) {
         // The stat name must match the one registered for the app and read back in
         // OnUserStatsReceived.
         SteamUserStats.SetStat("NumWins", m_nTotalNumWins);    //<-used to store the number of wins as an int
         
         // already set any achievements in UnlockAchievement

         // Store stats in the Steam database
         bool bSuccess = SteamUserStats.StoreStats();

         // If this failed, we never sent anything to the server, try
         // again later.
         m_bStoreStats = !bSuccess;
      }
   }

   /// <summary>
   /// Counts one win per call and checks the win-condition achievements against the run's current
   /// state, so call it once per won game, before that state is reset.
   /// </summary>
   public void EndGame() {
      //update total wins count
      if (!SteamManager.Initialized){
         return;
      }

      m_nTotalNumWins += 1;
      
      //if game is won
      SteamUserStats.SetStat("NumWins", m_nTotalNumWins);
      m_bStoreStats = true;

      // check win-triggered achievements
      foreach (Achievement_t achievement in m_Achievements) {
         if (achievement.m_bAchieved) {
            continue;
         }
         
         switch (achievement.m_eAchievementID) {
            case Achievement.ACH_WIN_WITHOUT_ABILITY:
               if (!PlayerController.Main.hasHadAnAbility) {
                  UnlockAchievement(achievement);
               }
               break;
            case Achievement.ACH_WIN_WITHOUT_SILVER:
               if (PlayerSilver.Main.totalCollected == 0) {
                  UnlockAchievement(achievement);
               }
               break;
            case Achievement.ACH_WIN_WITH_30_SILVER:
               // Only exactly 30 unlocks this; 29 or 31 does not.
               if (PlayerSilver.Main.amount == 30) {
                  UnlockAchievement(achievement);
               }
               break;
             case Achievement.ACH_LEVEL_WITHOUT_DAMAGE:
               if (Crumb.Main.stats.totalDamageTaken == 0) {
                  UnlockAchievement(achievement);
               }
               break;
            case Achievement.ACH_WIN_GAME_PLUS:
               // Any loop count above zero qualifies.
               if (LoopController.Main.loopCount > 0) {
                  UnlockAchievement(achievement);
               }
               break;

         }
      }
   }

   /// <summary>
   /// The local flag is set first so both loops skip this entry afterwards. SetAchievement only
   /// changes the local state; the store flag makes the next Update upload it.
   /// </summary>
   void UnlockAchievement(Achievement_t achievement) {
      achievement.m_bAchieved = true;
      SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());
      m_bStoreStats = true;
   }

   //-----------------------------------------------------------------------------
   // Purpose: We have stats data from Steam. It is authoritative, so update
   //          our data with those results now.
   //-----------------------------------------------------------------------------
   private void OnUserStatsReceived(UserStatsReceived_t pCallback) {
      if (!SteamManager.Initialized){
         return;
      }


      // we may get callbacks for other games' stats arriving, ignore them
      if ((ulong) m_GameID == pCallback.m_nGameID) {
         if (EResult.k_EResultOK == pCallback.m_eResult) {
            Debug.Log("Received stats and achievements from Steam\n");

            m_bStatsValid = true;

            // load achievements
            foreach (Achievement_t achievement in m_Achievements) {
               // The out argument writes the unlock state straight into the local entry, replacing
               // anything set this session.
               if (SteamUserStats.GetAchievement(achievement.m_eAchievementID.ToString(), out achievement.m_bAchieved)) {
                  achievement.m_strName = SteamUserStats.GetAchievementDisplayAttribute(
                     achievement.m_eAchievementID.ToString(),
                     "name");
                  achievement.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(
                     achievement.m_eAchievementID.ToString(),
                     "desc");
               } else {
                  Debug.LogWarning("SteamUserStats.GetAchievement failed " +
                     "for Achievement " + achievement.m_eAchievementID +
                     "\nIs it registered in the Steam Partner site?");
               }
            }

            // load stats
            SteamUserStats.GetStat("NumWins", out m_nTotalNumWins);
         } else {
            Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
         }
      }
   }

   //-----------------------------------------------------------------------------
   // Purpose: Our stats data was stored!
   //-----------------------------------------------------------------------------
   private void OnUserStatsStored(UserStatsStored_t pCallback) {
      // we may get callbacks for other games' stats arriving, ignore them
      if ((ulong) m_GameID == pCallback.m_nGameID) {
         if (EResult.k_EResultOK == pCallback.m_eResult) {
            Debug.Log("StoreStats - success");
         } else if (EResult.k_EResultInvalidParam == pCallback.m_eResult) {
            // One or more stats we set broke a constraint. They've been reverted,
            // and we should re-iterate the values now to keep in sync.
            Debug.Log("StoreStats - some failed to validate");
            // Fake up a callback here so that we re-load the values.
            UserStatsReceived_t callback = new UserStatsReceived_t();
            callback.m_eResult = EResult.k_EResultOK;
            callback.m_nGameID = (ulong) m_GameID;
            OnUserStatsReceived(callback);
         } else {
            Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
         }
      }
   }

   //-----------------------------------------------------------------------------
   // Purpose: An achievement was stored
   //-----------------------------------------------------------------------------
   private void OnAchievementStored(UserAchievementStored_t pCallback) {
      // We may get callbacks for other games' stats arriving, ignore them
      if ((ulong) m_GameID == pCallback.m_nGameID) {
         // A max progress of 0 means a full unlock rather than a progress notification.
         if (0 == pCallback.m_nMaxProgress) {
            Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
         }
         else {
            Debug.Log("Achievement '" + pCallback.m_rgchAchievementName
               + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
         }
      }
   }

}
