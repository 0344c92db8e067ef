// Stand-in for UnityEngine's Animator (engine not available here): records the triggers it is given and plays nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly List<string> _triggers = new List<string>();

        public float speed { get; set; } = 1f;

        // Every trigger set so far, in order (for the host and tests).
        public IList<string> Triggers
        {
            get { return _triggers; }
        }

        public void SetTrigger(string name)
        {
            _triggers.Add(name);
        }
    }

    public struct AnimatorStateInfo
    {
    }
}
