/*
 * Character cell states, implicitly Enabled = 0, Empty = 1 and Enter = 2.
 */
namespace Assets.Scripts.Scenes.MainGame
{
    public enum CharState
    {
        Enabled,
        Empty,
        Enter
    }
}
