/*
 * Queues registered client errors and raises ErrorReceived for at most one queued error on each
 * Tick. Errors registered from anywhere therefore reach handlers from the Zenject tick loop, one
 * per frame.
 */
using Assets.Scripts.Errors.Exceptions;

using System.Collections.Generic;
using Zenject;
using System;

namespace Assets.Scripts.Errors {
    /// <summary>
    /// Все исключения с сервера в этот сервис,
    /// сервис будет решать, как отреагировать.
    /// </summary>
    public class ErrorService : IErrorService, IErrorDispatcher, ITickable {
        private readonly Queue<ErrorReceivedArgs> _exceptions = new Queue<ErrorReceivedArgs>();

        public void RegisterError(ClientException error, bool isRestartNeeded) {
            _exceptions.Enqueue(new ErrorReceivedArgs(error, isRestartNeeded));
        }

        public event EventHandler<ErrorReceivedArgs> ErrorReceived;

        protected virtual void OnErrorReceived(ErrorReceivedArgs e) {
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot cause a null invocation.
            var handler = ErrorReceived;
            if (handler != null) handler(this, e);
        }

        public void Tick() {
            // A backlog of three errors takes three ticks to drain.
            if (_exceptions.Count > 0) {
                OnErrorReceived(_exceptions.Dequeue());
            }
        }
    }
}
