/*
 * Refreshes the player's profile after each finished game: every GameProcessFinished event calls
 * the user info provider's GetUserProfile with false, and any returned value is discarded. Dispose
 * detaches the handler and clears the reference, so repeated calls do nothing more.
 */
namespace Assets.Scripts.Scenes
{
    using System;
    using Assets.Scripts.Network.DataProviders;
    using Assets.Scripts.Scenes.MainGame;

    public class PlayerInfoUpdater : IDisposable
    {
        private IGameProcessController _gameProcessController;

        private readonly IAsyncUserInfoProvider _userInfoProvider;

        public PlayerInfoUpdater(IGameProcessController gameProcessController, IAsyncUserInfoProvider userInfoProvider)
        {
            this._userInfoProvider = userInfoProvider;

            this._gameProcessController = gameProcessController;
            this._gameProcessController.GameProcessFinished += this.OnGameProcessFinished;
        }

        private void OnGameProcessFinished(object sender, EventArgs eventArgs)
        {
            this._userInfoProvider.GetUserProfile(false);
        }

        public void Dispose()
        {
            if (this._gameProcessController != null)
            {
                this._gameProcessController.GameProcessFinished -= this.OnGameProcessFinished;
                this._gameProcessController = null;
            }
        }
    }

}
