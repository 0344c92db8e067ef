/*
 * Event data naming which long operation an event concerns and whether it is delayed; Delayed is
 * true unless false is passed.
 */
using System;

namespace Assets.Scripts.Scenes.LongOperation
{
    public class LongOperationArgs : EventArgs
    {
        public LongOperationType OperationId { get; private set; }
        public bool Delayed { get; private set; }

        
        public LongOperationArgs( LongOperationType operationId
                                , bool delayed = true)
        {
            OperationId = operationId;
            Delayed = delayed;
        }
    }
}
