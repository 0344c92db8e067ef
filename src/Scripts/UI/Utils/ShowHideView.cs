using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    /// <summary>
    /// Shows or hides a screen or dialog by its active state. The time is the fade's length; no fade plays here, so
    /// the change is at once.
    /// </summary>
    public class ShowHideView : MonoBehaviour
    {
        public void Show(float time)
        {
            gameObject.SetActive(true);
        }

        public void Hide(float time = 0f)
        {
            gameObject.SetActive(false);
        }
    }
}
