// Stand-in for UnityEngine.Networking's UnityWebRequestAsyncOperation (engine not available here): done when the HTTP call has finished.
using System.Threading;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private int _done;

        /// <summary>
        /// Set from the thread pool, read by the coroutine runner on the frame loop.
        /// </summary>
        public override bool isDone
        {
            get { return Volatile.Read(ref _done) == 1; }
        }

        internal void Complete()
        {
            SetDone();
            Volatile.Write(ref _done, 1);
        }
    }
}
