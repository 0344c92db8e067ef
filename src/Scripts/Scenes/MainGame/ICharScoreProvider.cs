/*
 * Returns an integer score for a letter within a locale.
 */
namespace Assets.Scripts.Scenes.MainGame
{
    public interface ICharScoreProvider
    {
        int GetScore(string locale, char letter);
    }
}
