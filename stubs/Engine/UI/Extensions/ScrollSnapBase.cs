// Stand-in for the UI Extensions library's ScrollSnapBase (library not available here): pages are the children of this object; holds the current page and raises its page events.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class ScrollSnapBase : MonoBehaviour
    {
        [Serializable]
        public class SelectionPageChangedEvent : UnityEvent<int>
        {
        }

        [Serializable]
        public class SelectionChangeEndEvent : UnityEvent<int>
        {
        }

        private int _currentPage;
        private SelectionPageChangedEvent _onSelectionPageChangedEvent = new SelectionPageChangedEvent();
        private SelectionChangeEndEvent _onSelectionChangeEndEvent = new SelectionChangeEndEvent();

        public int CurrentPage
        {
            get { return _currentPage; }
        }

        public SelectionPageChangedEvent OnSelectionPageChangedEvent
        {
            get { return _onSelectionPageChangedEvent; }
            set { _onSelectionPageChangedEvent = value; }
        }

        public SelectionChangeEndEvent OnSelectionChangeEndEvent
        {
            get { return _onSelectionChangeEndEvent; }
            set { _onSelectionChangeEndEvent = value; }
        }

        /// <summary>
        /// Moves to the page at screenIndex; an index outside the pages is ignored. There is no
        /// scrolling animation, so the move ends at once.
        /// </summary>
        public void GoToScreen(int screenIndex)
        {
            if (screenIndex < 0 || screenIndex >= transform.childCount)
            {
                return;
            }
            _currentPage = screenIndex;
            _onSelectionPageChangedEvent.Invoke(screenIndex);
            _onSelectionChangeEndEvent.Invoke(screenIndex);
        }

        /// <summary>
        /// Keeps the current page on an existing page after pages were removed.
        /// </summary>
        protected void ClampCurrentPage()
        {
            var lastPage = Math.Max(transform.childCount - 1, 0);
            if (_currentPage > lastPage)
            {
                _currentPage = lastPage;
                _onSelectionPageChangedEvent.Invoke(_currentPage);
            }
        }
    }
}
