/*
 * Filters tile resource items in the scroll snap by category. Setting Category runs the base
 * Filter again. Items pass when their TileResourceView data category equals Category, or always
 * when Category is empty, and newly shown items are added in ascending order id. Every item must
 * have a TileResourceView and a Collider2D somewhere among its children.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain.Extensions;
using Assets.Scripts.Scenes.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    class TileResourceFilter : ScrollSnapContentFilterBase
    {
        private string _category = string.Empty;

        public string Category
        {
            get { return _category; }
            set
            {
                _category = value;
                // Filtering runs on every set, even when the value has not changed.
                Filter();
            }
        }

        protected override IEnumerable<GameObject> SortFunction(IEnumerable<GameObject> itemsToAdd)
        {
            // OrderBy is stable, so items with equal order ids keep their registration order.
            return itemsToAdd.OrderBy(i => i.GetComponentInChildren<TileResourceView>().Data.GetOrderId());
        }

        protected override bool FilterPredicate(GameObject item)
        {
            if (string.IsNullOrEmpty(_category))
            {
                item.GetComponentInChildren<Collider2D>().enabled = true;
                return true;
            }

            // The category must match exactly, compared as ordinal and case-sensitive.
            var result = string.Equals(item.GetComponentInChildren<TileResourceView>().Data.Category, Category);
            // Hidden tiles also lose their collider so they stop taking input; with no category
            // set, colliders are enabled again.
            item.GetComponentInChildren<Collider2D>().enabled = result;
            return result;

        }
    }
}
