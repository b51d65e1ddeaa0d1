/*
 * Animator state behaviour that turns root motion on when its state is entered and off when it is
 * left, each only when its inspector flag is set. The update override does nothing.
 */
using UnityEngine;

public class ResetPivotBehaviour : StateMachineBehaviour
{
    [SerializeField]
    private bool disableOnExit = false;
    [SerializeField]
    private bool enableOnEnter = false;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (enableOnEnter)
            animator.applyRootMotion = true;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        if (disableOnExit)
            animator.applyRootMotion = false;


    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
