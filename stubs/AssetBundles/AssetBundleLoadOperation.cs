// Stand-in for the asset-bundle manager's operation base (manager not available here): an operation a coroutine can wait on.
using System.Collections;

namespace AssetBundles
{
    /// <summary>
    /// A coroutine that yields this waits, a frame at a time, until IsDone().
    /// </summary>
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current => null;

        public bool MoveNext()
        {
            return !IsDone();
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Advances the operation; returns true while it is still in progress.
        /// </summary>
        public abstract bool Update();

        public abstract bool IsDone();
    }
}
