/*
 * Game provider for the bonus character power-up: one activation call, with requested and
 * activated events.
 */
using System;

namespace Assets.Scripts.Network.DataProviders.PowerupsProviders
{
    public interface IBonusCharDataProvider : IGameDataProvider
    {
        event EventHandler BonusCharRequested;

        event EventHandler<BonusCharActivatedArgs> BonusCharActivated;

        void ActivateBonusChar();
    }
}
