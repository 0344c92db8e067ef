/*
 * Character input control: simulated enter and word typing, mixing, resets, cleanup, and a
 * bonus-char flag.
 */
namespace Assets.Scripts.Scenes.MainGame
{
    public interface ICharInputController
    {
        void SimulateEnter();

        void SimulateWordType(string word);

        void CheckedMix();

        void ResetCharSet();

        void Cleanup();

        bool IsBonusCharOpened { get; }
    }
}
