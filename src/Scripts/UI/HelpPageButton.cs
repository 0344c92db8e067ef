/*
 * Button that raises onPageSelected with its page number when clicked. The click listener is added
 * in Start and removed in OnDestroy, and both steps are skipped if no button is assigned.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class HelpPageButton : MonoBehaviour
    {
        [SerializeField]
        private Button _button;

        public int page;

        /// <summary>
        /// A concrete subclass of UnityEvent&lt;int&gt;, so listeners receive the page index.
        /// </summary>
        public class PageSelectedEvent : UnityEvent<int>
        { }

        public PageSelectedEvent onPageSelected = new PageSelectedEvent();

        private void Start()
        {
            if (_button != null)
            {
                _button.onClick.AddListener(OnClick);
            }
        }

        private void OnDestroy()
        {
            if (_button != null)
            {
                _button.onClick.RemoveListener(OnClick);
            }
        }

        private void OnClick()
        {
            if (onPageSelected != null)
            {
                onPageSelected.Invoke(page);
            }
        }
    }
}
