/*
 * Passes four animation callbacks on to UnityEvents that can be set in the inspector. The private
 * ShowHide_* methods are reached by name through SendMessage on the Animator's GameObject;
 * VisibleAnimationState sends ShowHide_OnShown and ShowHide_OnHide. Renaming these methods breaks
 * that link without any compile error.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.UI.Utils
{
    [RequireComponent(typeof(Animator))]
    public class ShowHideAnimationStateHandler : MonoBehaviour
    {
        public UnityEvent onShow = new UnityEvent();
        public UnityEvent onShown = new UnityEvent();
        public UnityEvent onHide = new UnityEvent();
        public UnityEvent onHidden = new UnityEvent();

        private void ShowHide_OnShow()
        {
            onShow.Invoke();
        }

        private void ShowHide_OnShown()
        {
            onShown.Invoke();

        }
        private void ShowHide_OnHide()
        {
            onHide.Invoke();
        }

        private void ShowHide_OnHidden()
        {
            onHidden.Invoke();
        }
    }
}
