/*
 * Raises events that announce a long operation starting, finishing or being canceled.
 * StartLongOperation and FinishLongOperation send Delayed true, StartLongOperationImmediately
 * sends false, and a cancel carries no operation type. The service keeps no state, so it neither
 * checks that a finish matches an earlier start nor counts overlapping operations.
 */
#region using

using System;

#endregion

namespace Assets.Scripts.Scenes.LongOperation
{
    public class LongOperationService : ILongOperationService
    {
        public event EventHandler<LongOperationArgs> LongOperationStarted;
        public event EventHandler LongOperationCanceled;
        public event EventHandler<LongOperationArgs> LongOperationFinished;
        
        public void StartLongOperation(LongOperationType operationType)
        {
            OnLongOperationStarted(new LongOperationArgs(operationType));
        }

        public void StartLongOperationImmediately(LongOperationType operationType)
        {
            OnLongOperationStarted(new LongOperationArgs(operationType, false));
        }

        public void FinishLongOperation(LongOperationType operationType)
        {
            OnLongOperationFinished(new LongOperationArgs(operationType));
        }

        public void CancelLongOperation()
        {
            OnLongOperationCanceled(new EventArgs());
        }

        protected virtual void OnLongOperationStarted(LongOperationArgs e)
        {
            // The event is copied to a local before the null check, so a handler removed between
            // the check and the call cannot lead to a call on null; the other two raisers do the
            // same.
            var handler = LongOperationStarted;
            if (handler != null) 
                handler(this, e);
        }

        protected virtual void OnLongOperationCanceled(EventArgs e)
        {
            var handler = LongOperationCanceled;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnLongOperationFinished(LongOperationArgs e)
        {
            var handler = LongOperationFinished;
            if (handler != null)
                handler(this, e);
        }
    }
}
