/*
 * Base for components that show a filtered subset of registered items in a horizontal scroll snap.
 * Subclasses decide which items pass and in what order newly passing items are added, and they
 * call Filter to apply the rule. Filter compares the current result with the list of visible
 * items: items that stop passing are removed from the snap and reparented under _contentRoot, then
 * items that now pass are added in sorted order. Items that stay visible are not moved.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    public abstract class ScrollSnapContentFilterBase : MonoBehaviour
    {
        [SerializeField]
        private UnityEngine.UI.Extensions.HorizontalScrollSnap _scrollSnap;

        [SerializeField]
        public Transform _contentRoot;

        private List<GameObject> _items = new List<GameObject>();

        private readonly List<GameObject> _visibleItems = new List<GameObject>();

        public void AddItems(IEnumerable<GameObject> items)
        {
           // Replaces the whole candidate list instead of appending to it; the visible list is
           // left as it is.
           _items = items.ToList(); 
        }

        public void AddItem(GameObject item)
        {
            _items.Add(item);
        }

        protected void Filter()
        {
            // Changes are gathered first and applied after the loop, so neither list is changed
            // while it is being enumerated.
            var itemsToDelete = new List<GameObject>();
            var itemsToAdd = new List<GameObject>();

            foreach (var item in _items)
            {
                if(FilterPredicate(item))
                {
                    if(!_visibleItems.Contains(item))
                    {
                        itemsToAdd.Add(item);
                    }
                }
                else if(_visibleItems.Contains(item))
                {
                    itemsToDelete.Add(item);
                }
            }

            foreach (var itemToDelete in itemsToDelete)
            {
                MakeInvisible(itemToDelete);
            }

            // Sorting covers only the items added in this pass; items already visible are not
            // reordered.
            foreach (var item in SortFunction(itemsToAdd))
            {
                MakeVisible(item);
            }
        }

        protected abstract IEnumerable<GameObject> SortFunction(IEnumerable<GameObject> itemsToAdd);
        protected abstract bool FilterPredicate(GameObject item);

        private void MakeInvisible(GameObject item)
        {
            _visibleItems.Remove(item);

            GameObject removedItem;
            // The snap child is found by the item's current sibling index, and the object it
            // returns is moved back under _contentRoot.
            _scrollSnap.RemoveChild(item.transform.GetSiblingIndex(), out removedItem);
            removedItem.transform.SetParent(_contentRoot);
        }

        private void MakeVisible(GameObject item)
        {
            _visibleItems.Add(item);
            _scrollSnap.AddChild(item);
            // Scale is set back to 1 after the item is added to the snap.
            item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }
}
