/*
 * Event data pairing a token string with an error flag, both fixed at construction and read-only
 * afterwards.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public class TokenReceivedArgs : EventArgs
    {
        public bool IsError { get; private set; }
        public string Token { get; private set; }

        public TokenReceivedArgs(bool isError, string token)
        {
            IsError = isError;
            Token = token;
        }
    }
}
