/*
 * Test double for the bonus-character provider. OnBonusCharActivated hands the given args to
 * BonusCharActivated subscribers and skips the call when none are attached, so raising it with no
 * listeners is harmless.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using System;

namespace Assets.Scenes.Test.Mocks.BonusProviders
{
    public class BonusCharDataProviderMock : IBonusCharDataProvider, IGameDataProvider
    {
        public event EventHandler<BonusCharActivatedArgs> BonusCharActivated;
        public event EventHandler BonusCharRequested;

        public void ActivateBonusChar()
        {
        }

        protected virtual void OnBonusCharActivated(BonusCharActivatedArgs e)
        {
            BonusCharActivated?.Invoke(this, e);
        }
    }
}
