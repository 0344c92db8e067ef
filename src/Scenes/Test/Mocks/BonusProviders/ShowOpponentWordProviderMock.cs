/*
 * Test double for the opponent-word provider. OnShowWordsActivated forwards the given args to
 * ShowWordsActivated subscribers and does nothing when none are attached, so raising it with no
 * listeners is harmless.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using System;

namespace Assets.Scenes.Test.Mocks.BonusProviders
{
    public class ShowOpponentWordProviderMock : IShowOpponentWordProvider, IGameDataProvider
    {
        public event EventHandler<ShowWordsActivatedArgs> ShowWordsActivated;
        public event EventHandler ShowWordsRequested;

        public void ActivateShowWords()
        {
        }

        protected virtual void OnShowWordsActivated(ShowWordsActivatedArgs e)
        {
            ShowWordsActivated?.Invoke(this, e);
        }
    }
}
