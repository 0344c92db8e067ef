/*
 * Animator state behaviour that sends ShowHide_OnShown to the Animator's GameObject when its state
 * is entered and ShowHide_OnHide when it is left. Those calls reach handlers such as
 * ShowHideAnimationStateHandler by method name. SendMessage's default option logs an error if no
 * component on that object has the method.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    public class VisibleAnimationState : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            animator.SendMessage("ShowHide_OnShown");
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SendMessage("ShowHide_OnHide");
        }

    }
}
