/*
 * How a game process ended: Normal = 0 or Background = 1.
 */
namespace Assets.Scripts.Scenes.MainGame
{
    public enum GameProcessFinishedType
    {
        Normal,
        Background
    }
}
