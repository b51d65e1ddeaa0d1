/*
 * Animator state behaviour that reports animation progress to the CharacterAnimation above the
 * animator, through callbacks keyed by the state's tag hash. OnStateUpdate fires OnFinished once,
 * when the layer begins transitioning away from this state. OnStateExit fires
 * OnNoTransitionOrFullyFinished and then clears the flag so the next run can report again.
 */
using Camelot.Controls;
using System;
using UnityEngine;

public class AnimationBehaviour : StateMachineBehaviour
{
    bool finishedReported = false;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetComponentInParent<CharacterAnimation>().OnAnimationFinished.ContainsKey(stateInfo.tagHash))
        {
            Action<CharacterAnimation.AnimationExitEvent> animationEvent = animator.GetComponentInParent<CharacterAnimation>().OnAnimationFinished[stateInfo.tagHash];
            if (animationEvent != null)
            {
                animationEvent.Invoke(CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished);
                finishedReported = false;
            }
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Requiring the current state to be this one means the transition is leaving this state,
        // not entering it.
        if (animator.IsInTransition(layerIndex) && stateInfo.fullPathHash == animator.GetCurrentAnimatorStateInfo(layerIndex).fullPathHash)
        {
            if (animator.GetComponentInParent<CharacterAnimation>().OnAnimationFinished.ContainsKey(stateInfo.tagHash))
            {
                Action<CharacterAnimation.AnimationExitEvent> animationEvent = animator.GetComponentInParent<CharacterAnimation>().OnAnimationFinished[stateInfo.tagHash];
                if(animationEvent != null && !finishedReported)
                {
                    finishedReported = true;
                    animationEvent.Invoke(CharacterAnimation.AnimationExitEvent.OnFinished);
                }
            }
        }
    }
}
