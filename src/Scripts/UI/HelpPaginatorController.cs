/*
 * Connects the help page buttons to a horizontal scroll snap, so selecting a button's page calls
 * GoToScreen with that page. Listeners are added in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace Assets.Scripts.UI
{
    public class HelpPaginatorController : MonoBehaviour
    {
        [SerializeField]
        private HorizontalScrollSnap _pages;

        [SerializeField]
        private HelpPageButton[] _buttons;

        private void Start()
        {
            foreach (var button in _buttons)
            {
                button.onPageSelected.AddListener(OnPageSelected);
            }
        }

        private void OnDestroy()
        {
            foreach (var button in _buttons)
            {
                button.onPageSelected.RemoveListener(OnPageSelected);
            }
        }

        private void OnPageSelected(int page)
        {
            // The page index is passed as-is, with no range check.
            _pages.GoToScreen(page);
        }
    }
}
