/*
 * Collects string identifiers for achievements and one leaderboard as constants in a static class,
 * with the missing XML documentation warning turned off for this file. Each AchievementCode member
 * has one constant named after it in snake case, and LeaderboardCode.Top has leaderboard_top.
 */
#pragma warning disable 1591


public static class GPGSIds
{
    /// <summary>
    /// These are not in AchievementCode order, so pairing enum members with constants by position
    /// would mismatch them; pair them by name.
    /// </summary>
    public const string achievement_supreme_intelligence = "ACHIEVEMENT_SUPREME_INTELLIGENCE_ID";
    public const string achievement_word_catcher = "ACHIEVEMENT_WORD_CATCHER_ID";
    public const string achievement_superstar = "ACHIEVEMENT_SUPERSTAR_ID";
    public const string achievement_life_of_the_party = "ACHIEVEMENT_LIFE_OF_THE_PARTY_ID";
    public const string achievement_welcome_aboard = "ACHIEVEMENT_WELCOME_ABOARD_ID";
    public const string achievement_beginner = "ACHIEVEMENT_BEGINNER_ID";
    public const string achievement_clockmaker = "ACHIEVEMENT_CLOCKMAKER_ID";
    public const string achievement_grandmaster = "ACHIEVEMENT_GRANDMASTER_ID";
    public const string achievement_director = "ACHIEVEMENT_DIRECTOR_ID";
    public const string achievement_collector = "ACHIEVEMENT_COLLECTOR_ID";
    public const string achievement_rising_star = "ACHIEVEMENT_RISING_STAR_ID";
    public const string achievement_triumphant = "ACHIEVEMENT_TRIUMPHANT_ID";
    public const string achievement_master = "ACHIEVEMENT_MASTER_ID";
    public const string achievement_pathfinder = "ACHIEVEMENT_PATHFINDER_ID";
    /// <summary>
    /// The only leaderboard identifier, placed among the achievement ones.
    /// </summary>
    public const string leaderboard_top = "LEADERBOARD_TOP_ID";
    public const string achievement_giant_slayer = "ACHIEVEMENT_GIANT_SLAYER_ID";
    public const string achievement_oracle = "ACHIEVEMENT_ORACLE_ID";
    public const string achievement_all_seeing = "ACHIEVEMENT_ALL_SEEING_ID";
}
