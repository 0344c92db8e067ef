/*
 * Names the achievements passed to IAchievementsProvider.UnlockAchievement and
 * IncrementAchievement; with no explicit values, each member's number follows declaration order
 * from zero.
 */
namespace Achievements
{
    public enum AchievementCode
    {
        WelcomeAboard,
        Beginner,
        Master,
        Grandmaster,
        Superstar,
        SupremeIntelligence,
        WordCatcher,
        AllSeeing,
        Clockmaker,
        Oracle,
        Pathfinder,
        LifeOfTheParty,
        Director,
        Collector,
        GiantSlayer,
        RisingStar,
        Triumphant,
    }
}
