/*
 * Game provider for the help word power-up: an activation call plus requested and activated
 * events.
 */
using System;

namespace Assets.Scripts.Network.DataProviders.PowerupsProviders
{
    public interface IHelpEventHandler : IGameDataProvider
    {
        event EventHandler HelpWordRequested;

        event EventHandler<HelpWordArgs> HelpWordActivated;

        void ActivateHelpWord();
    }
}
