using System;

namespace Assets.Scripts.Scenes.Start
{
    /// <summary>
    /// Carries how a Facebook login attempt ended.
    /// </summary>
    public class FbLoginArgs : EventArgs
    {
        public FbService.FbLoginResult LoginResult { get; private set; }

        public FbLoginArgs(FbService.FbLoginResult loginResult)
        {
            LoginResult = loginResult;
        }
    }
}
