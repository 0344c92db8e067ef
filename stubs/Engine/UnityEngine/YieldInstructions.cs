// Stand-in for UnityEngine's yield instructions (engine not available here): YieldInstruction, WaitForSeconds, Coroutine, AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }

        internal float Seconds { get; private set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            Stack = new Stack<IEnumerator>();
            Stack.Push(routine);
        }

        internal MonoBehaviour Owner { get; private set; }

        internal IEnumerator Routine { get; private set; }

        internal Stack<IEnumerator> Stack { get; private set; }

        internal bool Done { get; set; }

        // The frame in which the coroutine last yielded; it resumes in a later frame.
        internal int WaitFrame { get; set; }

        internal float ResumeTime { get; set; }

        internal object WaitingFor { get; set; }
    }

    public class AsyncOperation : YieldInstruction
    {
        private bool _isDone;

        public virtual bool isDone
        {
            get { return _isDone; }
        }

        // Marks the operation finished.
        protected internal void SetDone()
        {
            _isDone = true;
        }
    }
}
