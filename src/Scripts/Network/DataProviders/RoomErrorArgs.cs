/*
 * Event arguments that carry a room error description to JoinRoomError and StartRoomError
 * subscribers.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Network.DataProviders
{
    public class RoomErrorArgs : EventArgs
    {
        public RoomErrorInfo Error { get; private set; }

        public RoomErrorArgs(RoomErrorInfo error)
        {
            Error = error;
        }
    }
}
