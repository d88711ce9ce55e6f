/*
 * Animator state behaviour that disables the whole Animator when its state exits.
 */
using UnityEngine;

public class HitShot_Stop : StateMachineBehaviour
{
    override public  void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.enabled = false;
    }
}
