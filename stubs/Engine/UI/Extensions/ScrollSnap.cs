// Stand-in for the UI Extensions library's ScrollSnap (library not available here): pages are the children of this object; holds the current page.
namespace UnityEngine.UI.Extensions
{
    public class ScrollSnap : MonoBehaviour
    {
        private int _currentPage;

        public int CurrentPage
        {
            get { return _currentPage; }
        }

        /// <summary>
        /// Moves to the given page; a page outside the children is ignored.
        /// </summary>
        public void ChangePage(int page)
        {
            if (page < 0 || page >= transform.childCount)
            {
                return;
            }
            _currentPage = page;
        }
    }
}
