/*
 * Requests achievement progress or achievements, both reported with AchievementsReceivedEventArgs.
 * The achievements request takes ignoreCache, which defaults to false.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface IUserAchievementsProvider : IApiDataProvider
    {
        event EventHandler<AchievementsReceivedEventArgs> ProgressReceived;
        event EventHandler<AchievementsReceivedEventArgs> AchievementsReceived;

        void GetProgress();

        void GetAchievements(bool ignoreCache = false);
    }
}
