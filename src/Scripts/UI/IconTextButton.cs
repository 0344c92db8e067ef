/*
 * Holds the references for a button with text and an icon. Awake takes the Button from the same
 * GameObject when none is assigned, and TextInt writes an integer to the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class IconTextButton : MonoBehaviour
    {
        public Button Button = null;
        public TMPro.TextMeshProUGUI Text = null;
        public Image Icon = null;

        private void Awake()
        {
            Button = Button ?? GetComponent<Button>();
        }

        public int TextInt
        {
            set
            {
                // The D format writes plain decimal digits, e.g. -42 becomes "-42".
                Text.text = $"{value:D}";
            }
        }
    }
}
