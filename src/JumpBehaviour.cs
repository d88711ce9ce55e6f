/*
 * Animator state behaviour that clears the jump bool whenever the state's move callback runs.
 */
using UnityEngine;

public class JumpBehaviour : StateMachineBehaviour
{  
	override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		animator.SetBool("jump",false);
	}
}
