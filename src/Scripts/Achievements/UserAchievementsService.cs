/*
 * Turns achievement and progress responses from a provider into UserAchievement events. It also
 * keeps per-user state for completed achievements (the first-seen date and a new flag) in
 * PlayerPrefs as JSON, keyed by the auth token. GetAllAchievements must come first: it clears the
 * caches, loads the saved state and requests achievements, and the response handler then reads
 * that state. Each achievements response refreshes progress, records newly completed achievements
 * and raises the all, latest and new events; a progress response only refreshes progress. Stored
 * progress lets later responses report which items advanced, and it is served from memory for 30
 * seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Achievements
{
    public class UserAchievementsService : IUserAchievementsService, IDisposable
    {
        public event EventHandler<UserAchievementsReceivedEventArgs> AllAchievementsReceived;
        public event EventHandler<UserAchievementsReceivedEventArgs> AchievementsProgressReceived;
        public event EventHandler<UserAchievementsReceivedEventArgs> NewAchievementsReceived;
        public event EventHandler<UserAchievementsReceivedEventArgs> LatestAchievementsReceived;
        public event EventHandler<UserAchievementsReceivedEventArgs> UpdatedAchievementsReceived;
        public event EventHandler<UserAchievementsStateChangedEventArgs> AchievementsStateChanged;

        /// <summary>
        /// Measured in seconds and compared against differences of Time.time.
        /// </summary>
        private const float CacheExpirationTime = 30;

        /// <summary>
        /// Holds the Time.time at which progress was last stored; 0 means there is no cached
        /// progress.
        /// </summary>
        private float _timeReceived;
        private IDictionary<string, AchievementInfo> _achievements;
        private IList<AchievementInfo> _progress;
        /// <summary>
        /// Maps an achievement id to its saved state, and only completed achievements get an entry.
        /// It stays null until LoadState runs.
        /// </summary>
        private Dictionary<string, UserAchievementState> _states;
        private readonly IUserAchievementsProvider _achievementsProvider;
        private readonly IAuthService _authService;

        public UserAchievementsService(IUserAchievementsProvider achievementsProvider, IAuthService authService)
        {
            _achievementsProvider = achievementsProvider;
            _authService = authService;
            _achievementsProvider.AchievementsReceived += OnAchievementsReceived;
            _achievementsProvider.ProgressReceived += OnProgressReceived;
        }

        public void Dispose()
        {
            _achievementsProvider.AchievementsReceived -= OnAchievementsReceived;
            _achievementsProvider.ProgressReceived -= OnProgressReceived;
        }

        private void OnAchievementsReceived(object sender, AchievementsReceivedEventArgs e)
        {
            // Must be assigned before ProcessProgress, because the stage filter looks up previous
            // stages here. Duplicate ids make ToDictionary throw.
            _achievements = e.Achievements.ToDictionary(a => a.Id);
            // Only current stages count as progress. The Where is lazy and is evaluated inside
            // ProcessProgress.
            ProcessProgress(e.Achievements.Where(IsCurrentAchievementStage));

            var newAchievements = new List<AchievementInfo>();
            foreach (var achievement in _achievements.Where(a => a.Value.Completed))
            {
                // there are some new achievements that completed while user was offline
                if (!_states.ContainsKey(achievement.Key))
                {
                    // A fresh state carries the current UTC time and IsNew set to true, so it
                    // sorts first among the latest and counts for HasNewAchievements.
                    _states[achievement.Key] = new UserAchievementState();
                    newAchievements.Add(achievement.Value);
                }
            }

            // Writes the updated states and raises AchievementsStateChanged before the three lists
            // go out.
            SaveState();

            // Takes the ten most recently completed achievements by saved date. It assumes each
            // saved id is among the achievements just received, because the lookup indexes
            // _achievements directly.
            var latestCompletedAchievements = _states
                .OrderByDescending(s => s.Value.Date)
                .Take(10)
                .Select(s => _achievements[s.Key]);

            // Listeners get the all, latest and new lists in that order, after the progress events
            // that ProcessProgress raised above.
            OnAllAchievementsReceived(new UserAchievementsReceivedEventArgs(e.Achievements.Select(CreateUserAchievement)));
            OnLatestAchievementsReceived(
                new UserAchievementsReceivedEventArgs(latestCompletedAchievements.Select(CreateUserAchievement)));
            OnNewAchievementsReceived(
                new UserAchievementsReceivedEventArgs(newAchievements.Select(CreateUserAchievement)));
        }

        protected virtual void OnAllAchievementsReceived(UserAchievementsReceivedEventArgs args)
        {
            var handler = AllAchievementsReceived;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnProgressReceived(object sender, AchievementsReceivedEventArgs e)
        {
            ProcessProgress(e.Achievements);
        }

        private void ProcessProgress(IEnumerable<AchievementInfo> progress)
        {
            // GetAllAchievements resets _progress, so the first progress of a session has nothing
            // to compare against and raises no update event.
            if (_progress != null)
            {
                var updatedProgress = GetAchievementProgressUpdates(_progress, progress);
                OnUpdatedAchievementsReceived(new UserAchievementsReceivedEventArgs(updatedProgress.Select(CreateUserAchievement)));
            }

            // Stored after the comparison so that the next response is compared with this one.
            _progress = progress.ToList();
            _timeReceived = Time.time;
            OnAchievementsProgressReceived(new UserAchievementsReceivedEventArgs(_progress.Select(CreateUserAchievement)));
        }

        /// <summary>
        /// Returns updatable, unfinished items that are missing from the saved progress or whose
        /// amount grew. Example: saved 3 and current 5 is reported, current 3 is not, and a
        /// completed item never is.
        /// </summary>
        private IEnumerable<AchievementInfo> GetAchievementProgressUpdates(IEnumerable<AchievementInfo> savedProgress, IEnumerable<AchievementInfo> currentProgress)
        {
            var updatedProgress = new List<AchievementInfo>();

            foreach (var cp in currentProgress.Where(a => a.Updatable && !a.Completed))
            {
                var savedProgressItem = savedProgress.FirstOrDefault(a => a.Id == cp.Id);
                if (savedProgressItem == null || savedProgressItem.CurrentAmount < cp.CurrentAmount)
                {
                    updatedProgress.Add(cp);
                }
            }

            return updatedProgress;
        }

        public void GetAchievementsProgress()
        {
            // Example: progress stored at Time.time 100 is replayed at 125 without a request, but
            // at 131 the provider is asked again.
            if (_progress != null && _timeReceived > 0 && Time.time - _timeReceived < CacheExpirationTime)
            {
                OnAchievementsProgressReceived(new UserAchievementsReceivedEventArgs(_progress.Select(CreateUserAchievement)));
            }
            else
            {
                _achievementsProvider.GetProgress();
            }
        }

        protected virtual void OnAchievementsProgressReceived(UserAchievementsReceivedEventArgs args)
        {
            var handler = AchievementsProgressReceived;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Clearing the caches forces fresh data. LoadState must run before the response arrives,
        /// because OnAchievementsReceived writes to _states.
        /// </summary>
        public void GetAllAchievements()
        {
            _achievements = null;
            _progress = null;
            _timeReceived = 0;

            LoadState();

            _achievementsProvider.GetAchievements(false);
        }

        /// <summary>
        /// Makes the same request as GetLatestAchievements. The response goes through
        /// OnAchievementsReceived, which raises every list event, so each caller relies on the
        /// event it listens to.
        /// </summary>
        public void GetNewAchievements()
        {
            _achievementsProvider.GetAchievements(true);
        }

        private void OnNewAchievementsReceived(UserAchievementsReceivedEventArgs args)
        {
            var handler = NewAchievementsReceived;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        public void GetLatestAchievements()
        {
            _achievementsProvider.GetAchievements(true);
        }

        protected virtual void OnLatestAchievementsReceived(UserAchievementsReceivedEventArgs args)
        {
            var handler = LatestAchievementsReceived;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// The response goes through OnProgressReceived, which raises the update event only when
        /// earlier progress exists.
        /// </summary>
        public void GetUpdatedAchievements()
        {
            _achievementsProvider.GetProgress();
        }

        protected virtual void OnUpdatedAchievementsReceived(UserAchievementsReceivedEventArgs args)
        {
            var handler = UpdatedAchievementsReceived;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Finds the stage whose Next points at this one. SingleOrDefault throws if two stages
        /// share the same Next.
        /// </summary>
        private AchievementInfo GetPreviousAchievementStage(AchievementInfo achievement)
        {
            return _achievements.Values.SingleOrDefault(a => a.Next == achievement.Id);
        }

        /// <summary>
        /// Standard achievements are always current. In a chain, a completed stage is current only
        /// if it is the last one, and an unfinished stage only if it is the first or its previous
        /// stage is done. Example: for A→B→C with A completed and B not, only B passes.
        /// </summary>
        private bool IsCurrentAchievementStage(AchievementInfo achievement)
        {
            if (achievement.ProgressType == "standard")
            {
                return true;
            }

            if (achievement.Completed)
            {
                return string.IsNullOrEmpty(achievement.Next);
            }

            var previous = _achievements.Values.SingleOrDefault(a => a.Next == achievement.Id);
            return previous == null || previous.Completed;
        }

        private UserAchievement CreateUserAchievement(AchievementInfo achievement)
        {
            var userAchievement = new UserAchievement
            {
                Id = achievement.Id,
                ProgressType = achievement.ProgressType,
                CurrentAmount = achievement.CurrentAmount,
                GoalAmount = achievement.GoalAmount,
                TitleId = achievement.TitleId,
                DescriptionId = achievement.DescriptionId,
                Completed = achievement.Completed,
                Order = achievement.Order
            };

            UserAchievementState userState;
            // An unfinished incremental stage takes its icon, frame and new flag from its previous
            // stage, because only completed achievements have saved state. A first stage keeps its
            // own icon and frame and is never marked new.
            if (achievement.ProgressType == "incremental" && !achievement.Completed)
            {
                var previous = GetPreviousAchievementStage(achievement);
                userAchievement.IsFirstStage = previous == null;
                userAchievement.IconId = previous == null ? achievement.IconId : previous.IconId;
                userAchievement.BackgroundId = previous == null ? achievement.FrameId : previous.FrameId;
                userAchievement.IsNew = previous != null && _states.TryGetValue(previous.Id, out userState) && userState.IsNew;
            }
            else
            {
                // IsFirstStage is true here only for standard achievements, so a completed
                // incremental stage never counts as first.
                userAchievement.IsFirstStage = achievement.ProgressType == "standard";
                userAchievement.IconId = achievement.IconId;
                userAchievement.BackgroundId = achievement.FrameId;
                userAchievement.IsNew = _states.TryGetValue(achievement.Id, out userState) && userState.IsNew;
            }

            return userAchievement;
        }

        public void ResetAchievementState(string id)
        {
            // An unknown id changes nothing, but the state is still saved and
            // AchievementsStateChanged is still raised.
            if (_states.ContainsKey(id))
            {
                _states[id].IsNew = false;
            }

            SaveState();
        }

        public void ResetAllAchievementsState()
        {
            foreach (var state in _states.Values)
            {
                state.IsNew = false;
            }

            SaveState();
        }

        public bool HasNewAchievements()
        {
            // Returns false until the state has been loaded.
            return _states != null && _states.Values.Any(s => s.IsNew);
        }

        private void LoadState()
        {
            // A missing key yields {}, which deserialises to an empty dictionary, so a new user
            // starts with no states.
            var json = PlayerPrefs.GetString("Achievements-" + _authService.Token, "{}");
            _states = JsonConvert.DeserializeObject<Dictionary<string, UserAchievementState>>(json);
            OnAchievementsStateChanged(new UserAchievementsStateChangedEventArgs(_states.Values));
        }

        private void OnAchievementsStateChanged(UserAchievementsStateChangedEventArgs args)
        {
            var handler = AchievementsStateChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void SaveState()
        {
            // Rewrites the whole dictionary under the current token's key each time.
            var json = JsonConvert.SerializeObject(_states);
            PlayerPrefs.SetString("Achievements-" + _authService.Token, json);
            OnAchievementsStateChanged(new UserAchievementsStateChangedEventArgs(_states.Values));
        }
    }

    public class UserAchievementState
    {
        /// <summary>
        /// Json.NET builds loaded states through this constructor and then overwrites Date and
        /// IsNew with the stored values. A property missing from the JSON keeps these defaults.
        /// </summary>
        public UserAchievementState()
        {
            Date = DateTime.UtcNow;
            IsNew = true;
        }

        public DateTime Date { get; set; }
        public bool IsNew { get; set; }
    }
}
