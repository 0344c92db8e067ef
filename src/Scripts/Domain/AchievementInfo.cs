/*
 * Holds an achievement's progress counters and reads its display data (order, title and
 * description ids, icon, frame) from the inherited Meta dictionary. Completed compares
 * CurrentAmount with GoalAmount. Updatable is true only for "incremental" progress whose Id starts
 * with none of the listed prefixes.
 */
using System.Linq;

namespace Assets.Scripts.Domain
{
    public class AchievementInfo : EntityBase
    {
        /// <summary>
        /// Cледующее достижение
        /// </summary>
        public string Next { get; set; }

        public int CurrentAmount { get; set; }

        public int GoalAmount { get; set; }

        public string ProgressType { get; set; }

        /// <summary>
        /// Id prefixes excluded from Updatable: an Id such as "achievement_video_2" matches by
        /// StartsWith, so it never counts as updatable even when ProgressType is incremental.
        /// </summary>
        private static readonly string[] NotUpdatable =
        {
            "achievement_tile",
            "achievement_video",
        };

        public int Order => GetMetaValueAsInt("order");

        public string TitleId => GetMetaValue("title_id");

        public string DescriptionId => GetMetaValue("description_id");

        public string IconId => GetMetaValue("icon_id");

        public string FrameId => GetMetaValue("frame_id");

        /// <summary>
        /// Достижение выполнено
        /// </summary>
        public bool Completed => CurrentAmount >= GoalAmount;

        /// <summary>
        /// Прогресс достижения должен обновляться
        /// </summary>
        public bool Updatable => ProgressType == "incremental" && !NotUpdatable.Any(a => Id.StartsWith(a));
    }
}
