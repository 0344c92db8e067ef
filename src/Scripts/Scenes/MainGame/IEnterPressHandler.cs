/*
 * Handler called with a CharController when enter is pressed.
 */
namespace Assets.Scripts.Scenes.MainGame
{
    public interface IEnterPressHandler
    {
        void OnEnterPressed(CharController charController);
    }
}
