/*
 * On leaving its state, invokes the parent CharacterAnimation callback registered under the
 * configured tag's hash with OnTwoPartAnimationFinished. The callback can therefore be keyed by a
 * tag other than this state's own.
 */
using UnityEngine;
using Camelot.Controls;
using Camelot.Entities;

public class SecondPartAnimationBehaviour : StateMachineBehaviour
{
    [SerializeField]
    string tag;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var controller = animator.GetComponentInParent<CharacterAnimation>();
        if (controller.OnAnimationFinished.ContainsKey(Animator.StringToHash(tag)))
            controller.OnAnimationFinished[Animator.StringToHash(tag)]?.Invoke(CharacterAnimation.AnimationExitEvent.OnTwoPartAnimationFinished);

    }
}
