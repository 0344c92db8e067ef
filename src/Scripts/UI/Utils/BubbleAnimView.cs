using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    /// <summary>
    /// The little pop a value or badge gives when something lands on it: the animator's "Play" trigger.
    /// </summary>
    public class BubbleAnimView : MonoBehaviour
    {
        [SerializeField] private Animator _animator;

        public void PlayAnim()
        {
            _animator.SetTrigger("Play");
        }
    }
}
