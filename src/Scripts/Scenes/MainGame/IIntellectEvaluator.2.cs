/*
 * Maps a word to an integer value.
 */
namespace Assets.Scripts.Scenes.MainGame
{
    public interface IIntellectEvaluator
    {
        int GetValue(string word);
    }
}
