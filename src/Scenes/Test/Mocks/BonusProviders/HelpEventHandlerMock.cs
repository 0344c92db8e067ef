/*
 * Test double for the help-word handler. OnHelpWordActivated passes the given args to
 * HelpWordActivated subscribers, and the null-conditional call makes it a no-op when nobody has
 * subscribed.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using System;

namespace Assets.Scenes.Test.Mocks.BonusProviders
{
    public class HelpEventHandlerMock : IHelpEventHandler, IGameDataProvider
    {
        public event EventHandler<HelpWordArgs> HelpWordActivated;
        public event EventHandler HelpWordRequested;

        public void ActivateHelpWord()
        {
        }

        protected virtual void OnHelpWordActivated(HelpWordArgs e)
        {
            HelpWordActivated?.Invoke(this, e);
        }
    }
}
