// Stand-in for the UI Extensions library's HorizontalScrollSnap (library not available here): adds and removes pages as children of this object.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : ScrollSnapBase
    {
        public void AddChild(GameObject child)
        {
            child.transform.SetParent(transform, false);
        }

        /// <summary>
        /// Takes the page at index out of the pages (it is left without a parent); an index outside
        /// the pages removes nothing and gives null.
        /// </summary>
        public void RemoveChild(int index, out GameObject childRemoved)
        {
            childRemoved = null;
            if (index < 0 || index >= transform.childCount)
            {
                return;
            }
            childRemoved = transform.GetChild(index).gameObject;
            childRemoved.transform.SetParent(null);
            ClampCurrentPage();
        }
    }
}
