/*
 * Handler called with the CharController whose character was pressed.
 */
namespace Assets.Scripts.Scenes.MainGame
{
    public interface ICharPressHandler
    {
        void OnCharPressed(CharController charController);
    }
}
