using UnityEngine;

/// <summary>
/// Sits on "Animated" beside the Animator and sets the parameters the other parts read: "moving"
/// while walking on a surface (CharacterIK), "jump" when a jump is released (JumpBehaviour clears it).
/// </summary>
public class AnimationCenter : MonoBehaviour
{
    [HideInInspector] public Hub _hub;

    public bool isActive = true;

    void Update()
    {
        if (isActive == false) return;

        _hub._animator.SetBool("moving", _hub._snap.isActive
            && (_hub._userInput.pinput.forwardBackward != 0 || _hub._userInput.pinput.leftRight != 0));

        // The jump flag only rises on the frame the button is released while walking.
        if (_hub._userInput.pinput.jump)
        {
            _hub._animator.SetBool("jump", true);
        }
    }
}
