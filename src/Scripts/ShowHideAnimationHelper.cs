using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Shows and hides its object. No animation plays here: the object's active state is the shown state, and a
    /// ShowHideAnimationStateHandler on the object hears the show or hide steps at once. Showing a shown object or
    /// hiding a hidden one does nothing.
    /// </summary>
    public class ShowHideAnimationHelper : MonoBehaviour
    {
        public bool IsShown
        {
            get { return gameObject.activeSelf; }
            set
            {
                if (value)
                {
                    Show();
                }
                else
                {
                    Hide();
                }
            }
        }

        public void Show()
        {
            if (gameObject.activeSelf)
            {
                return;
            }
            gameObject.SetActive(true);
            Notify("ShowHide_OnShow");
            Notify("ShowHide_OnShown");
        }

        public void Hide()
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            Notify("ShowHide_OnHide");
            Notify("ShowHide_OnHidden");
            gameObject.SetActive(false);
        }

        private void Notify(string message)
        {
            if (GetComponent<ShowHideAnimationStateHandler>() != null)
            {
                SendMessage(message);
            }
        }
    }
}
