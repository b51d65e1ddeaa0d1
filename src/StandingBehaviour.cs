/*
 * On entering its state, sets the animator's Standing bool to this behaviour's inspector value.
 */
using UnityEngine;
using Camelot.Entities;

public class StandingBehaviour : StateMachineBehaviour
{
    [SerializeField]
    private bool standing = false;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool(Character.Animations.Standing.ToString(), standing);
    }
}
