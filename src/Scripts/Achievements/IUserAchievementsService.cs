/*
 * Requests several views of the user's achievements. Each Get method returns void, so callers
 * subscribe to the event named after it, such as NewAchievementsReceived for GetNewAchievements,
 * before calling. HasNewAchievements is the only member that answers directly.
 */
using System;

namespace Assets.Scripts.Achievements
{
    public interface IUserAchievementsService
    {
        event EventHandler<UserAchievementsReceivedEventArgs> AllAchievementsReceived;
        event EventHandler<UserAchievementsReceivedEventArgs> AchievementsProgressReceived;
        event EventHandler<UserAchievementsReceivedEventArgs> NewAchievementsReceived;
        event EventHandler<UserAchievementsReceivedEventArgs> LatestAchievementsReceived;
        event EventHandler<UserAchievementsReceivedEventArgs> UpdatedAchievementsReceived;
        event EventHandler<UserAchievementsStateChangedEventArgs> AchievementsStateChanged;

        void GetAllAchievements();
        void GetAchievementsProgress();
        void GetNewAchievements();
        void GetLatestAchievements();
        void GetUpdatedAchievements();
        /// <summary>
        /// Resets the state of one achievement by id; AchievementsStateChanged is the event
        /// declared for state changes.
        /// </summary>
        void ResetAchievementState(string id);
        void ResetAllAchievementsState();
        bool HasNewAchievements();
    }
}
