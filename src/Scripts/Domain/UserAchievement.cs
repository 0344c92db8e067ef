namespace Assets.Scripts.Domain
{
    /// <summary>
    /// Progress of one achievement; texts and images are given by resource ids.
    /// </summary>
    public class UserAchievement
    {
        public string Id { get; set; }
        public int GoalAmount { get; set; }
        public int CurrentAmount { get; set; }
        public string TitleId { get; set; }           // resource id
        public string DescriptionId { get; set; }     // resource id
        public string IconId { get; set; }            // resource id
        public string BackgroundId { get; set; }      // resource id
        public bool IsNew { get; set; }
        public string ProgressType { get; set; }
        public int Order { get; set; }
        public bool Completed { get; set; }
        public bool IsFirstStage { get; set; }        // whether this achievement is the first stage of group
    }
}
