/*
 * Animator state behaviour that arms a four-second timer on entering its state. After the timer
 * expires, it sets the Put trigger on each update while the parent Character holds no item.
 * Exiting the state sets start to zero, which disables the check.
 */
using Camelot.Entities;
using UnityEngine;

public class HoldingBehaviour : StateMachineBehaviour
{
    float delay = 4;
    float start = 0;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        start = Time.time + delay;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        start = 0;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (start > 0 && start < Time.time && !animator.GetComponentInParent<Character>().IsHoldingItem())
            animator.SetTrigger(Character.Animations.Put.ToString());
    }
}
