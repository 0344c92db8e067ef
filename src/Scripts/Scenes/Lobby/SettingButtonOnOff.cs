/*
 * Polls the public On flag each frame. When it differs from the last seen value, it shows or hides
 * the off icon and raises Changed once, so Toggle and direct edits of On both take effect on the
 * next frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.Lobby
{
    public class SettingButtonOnOff : MonoBehaviour
    {
        public bool On;
        [SerializeField]
        private Image _offIcon;

        public Toggle.ToggleEvent Changed;

        private bool _last;

        void Awake()
        {
            _last = On;
            _offIcon.enabled = !On;
        }

        void Update()
        {
            if (_last == On)
                return;

            _offIcon.enabled = !On;
            _last = On;

            if (Changed != null)
                Changed.Invoke(On);
        }

        public void Toggle()
        {
            On = !On;
        }
    }
}
