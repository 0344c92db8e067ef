/*
 * Game provider for showing opponent words: an activation call plus requested and activated
 * events.
 */
using System;

namespace Assets.Scripts.Network.DataProviders.PowerupsProviders
{
    public interface IShowOpponentWordProvider : IGameDataProvider
    {
        event EventHandler ShowWordsRequested;

        event EventHandler<ShowWordsActivatedArgs> ShowWordsActivated;

        void ActivateShowWords();
    }
}
