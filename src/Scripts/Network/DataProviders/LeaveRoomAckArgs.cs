/*
 * Event data wrapping a LeaveRoomAck; the value is set in the constructor and read-only to
 * subscribers.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Network.DataProviders
{
    public class LeaveRoomAckArgs : EventArgs
    {
        public LeaveRoomAck LeaveRoomAck { get; private set; }

        public LeaveRoomAckArgs(LeaveRoomAck leaveRoomAck)
        {
            LeaveRoomAck = leaveRoomAck;
        }
    }
}
