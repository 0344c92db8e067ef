/*
 * Adapts achievement and leaderboard codes to GoogleService calls. Two static tables translate
 * each enum code to the string identifier that GoogleService receives. Each public method follows
 * the same order: return silently when the user is not logged in, log a warning and return for a
 * code with no table entry, and otherwise log and forward the call. Nothing is queued, so progress
 * reported while logged out is dropped.
 */
using System.Collections.Generic;
using Assets.Scripts.Scenes.Start;
using UnityEngine;

namespace Achievements
{
    public class GooglePlayAchievementsProvider : IAchievementsProvider
    {
        /// <summary>
        /// Code-to-identifier table for achievements. An AchievementCode without an entry here is
        /// only logged as unknown and is never sent.
        /// </summary>
        private static readonly Dictionary<AchievementCode, string> _achievements = new Dictionary<AchievementCode, string> {
            { AchievementCode.WelcomeAboard, "ACHIEVEMENT_ID_WELCOME_ABOARD" },
            { AchievementCode.Beginner, "ACHIEVEMENT_ID_BEGINNER" },
            { AchievementCode.Master, "ACHIEVEMENT_ID_MASTER" },
            { AchievementCode.Grandmaster, "ACHIEVEMENT_ID_GRANDMASTER" },
            { AchievementCode.Superstar, "ACHIEVEMENT_ID_SUPERSTAR" },
            { AchievementCode.SupremeIntelligence, "ACHIEVEMENT_ID_SUPREME_INTELLIGENCE" },
            { AchievementCode.WordCatcher, "ACHIEVEMENT_ID_WORD_CATCHER" },
            { AchievementCode.AllSeeing, "ACHIEVEMENT_ID_ALL_SEEING" },
            { AchievementCode.Clockmaker, "ACHIEVEMENT_ID_CLOCKMAKER" },
            { AchievementCode.Oracle, "ACHIEVEMENT_ID_ORACLE" },
            { AchievementCode.Pathfinder, "ACHIEVEMENT_ID_PATHFINDER" },
            { AchievementCode.LifeOfTheParty, "ACHIEVEMENT_ID_LIFE_OF_THE_PARTY" },
            { AchievementCode.Director, "ACHIEVEMENT_ID_DIRECTOR" },
            { AchievementCode.Collector, "ACHIEVEMENT_ID_COLLECTOR" },
            { AchievementCode.GiantSlayer, "ACHIEVEMENT_ID_GIANT_SLAYER" },
            { AchievementCode.RisingStar, "ACHIEVEMENT_ID_RISING_STAR" },
            { AchievementCode.Triumphant, "ACHIEVEMENT_ID_TRIUMPHANT" },
        }; 
        
        /// <summary>
        /// The table holds one entry, so ReportScore rejects any LeaderboardCode other than Top.
        /// </summary>
        private static readonly Dictionary<LeaderboardCode, string> _leaderboards = new Dictionary<LeaderboardCode, string> {
            { LeaderboardCode.Top, "LEADERBOARD_ID_TOP" },
        };

        private readonly GoogleService _googleService;

        public GooglePlayAchievementsProvider(GoogleService googleService)
        {
            _googleService = googleService;
        }

        public void UnlockAchievement(AchievementCode achievementCode)
        {
            // The login check comes before the lookup, so an unknown code produces no warning
            // while the user is logged out.
            if (!_googleService.IsLoggedIn)
            {
                return;
            }
            
            if (!_achievements.ContainsKey(achievementCode))
            {
                Debug.LogWarningFormat("GooglePlayAchievementsProvider: unknown achievement {0}", achievementCode);
                return;
            }
            
            Debug.LogFormat("GooglePlayAchievementsProvider: achievement {0} unlocked", achievementCode);
            // The key was checked just above, and this private static table is not modified
            // anywhere in the class, so the indexer finds the entry.
            _googleService.UnlockAchievement(_achievements[achievementCode]);
        }

        public void IncrementAchievement(AchievementCode achievementCode, int steps)
        {
            if (!_googleService.IsLoggedIn)
            {
                return;
            }
            
            if (!_achievements.ContainsKey(achievementCode))
            {
                Debug.LogWarningFormat("GooglePlayAchievementsProvider: unknown achievement {0}", achievementCode);
                return;
            }
            
            Debug.LogFormat("GooglePlayAchievementsProvider: achievement {0} incremented by {1}", achievementCode, steps);
            // steps is passed through unchanged, so the caller decides how far one event advances
            // the achievement.
            _googleService.IncrementAchievement(_achievements[achievementCode], steps);
        }

        public void ReportScore(LeaderboardCode leaderboardCode, long score)
        {
            if (!_googleService.IsLoggedIn)
            {
                return;
            }
            
            if (!_leaderboards.ContainsKey(leaderboardCode))
            {
                Debug.LogWarningFormat("GooglePlayAchievementsProvider: unknown leaderboard {0}", leaderboardCode);
                return;
            }
            
            Debug.LogFormat("GooglePlayAchievementsProvider: reported score {0} to leaderboard {1}", score, leaderboardCode);
            // score is forwarded as given, and no comparison with earlier scores happens here.
            _googleService.ReportScore(_leaderboards[leaderboardCode], score);
        }
    }
}
