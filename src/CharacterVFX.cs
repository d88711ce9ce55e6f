/*
 * Drives the character's particle effects from the state of other components reached through the
 * Hub. In Update, the jetpack emitter runs only while flight is active and forward input is held.
 * In LateUpdate, the emitter is moved to the jetpack nozzle. Then, when the rigidbody moves faster
 * than 1 unit per second, a friction emitter plays at each hand or foot handle whose CharacterIK
 * ray found a surface. This runs after the animation pass, so it sees that frame's grounded flags
 * and handle positions.
 */
using UnityEngine;

public class CharacterVFX : MonoBehaviour
{
    [HideInInspector] public Hub                _hub;
    public ParticleSystem                       leftHand_Friction;
    public ParticleSystem                       rightHand_Friction;
    public ParticleSystem                       leftFoot_Friction;
    public ParticleSystem                       rightFoot_Friction;
    /// <summary>
    /// Never read or written in the shown code.
    /// </summary>
    bool                                        doFriction;

    public ParticleSystem                       jetpack_Engine;
    public Transform                            jetpackEnd;

    void Update()
    {
        if (_hub._fly.isActive)
        {
            if (_hub._userInput.pinput.forward)
            {
                jetpack_Engine.Play();
            }
            else
            {
                jetpack_Engine.Stop();
            }
        }
        else
        {
            jetpack_Engine.Stop();
        }
    }

    void LateUpdate()
    {
        JetpackEngine();
        SurfaceFriction();
    }

    void JetpackEngine()
    {
        // Copies only the position each frame. The emitter's rotation is left as it is.
        jetpack_Engine.transform.position = jetpackEnd.position;
    }

    void SurfaceFriction()
    {
        // The speed threshold is compared against the velocity's magnitude, so friction shows only
        // while sliding faster than 1 unit per second. At or below that speed, all four emitters
        // are stopped.
        if (_hub._rigidbody.velocity.magnitude > 1.0f)
        {
            if (_hub._characterIK.leftHand_grounded)
            {
                // The emitter moves to the IK handle, which CharacterIK has already placed on the
                // hit surface.
                leftHand_Friction.transform.position = _hub._characterIK.leftHand_Handle.position;
                leftHand_Friction.Play();
            }
            else
            {
                leftHand_Friction.Stop();
            }

            if (_hub._characterIK.rightHand_grounded)
            {
                rightHand_Friction.transform.position = _hub._characterIK.rightHand_Handle.position;
                rightHand_Friction.Play();
            }
            else
            {
                rightHand_Friction.Stop();
            }

            if (_hub._characterIK.leftFoot_grounded)
            {
                leftFoot_Friction.transform.position = _hub._characterIK.leftFoot_Handle.position;
                leftFoot_Friction.Play();
            }
            else
            {
                leftFoot_Friction.Stop();
            }

            if (_hub._characterIK.rightFoot_grounded)
            {
                rightFoot_Friction.transform.position = _hub._characterIK.rightFoot_Handle.position;
                rightFoot_Friction.Play();
            }
            else
            {
                rightFoot_Friction.Stop();
            }
        }
        else
        {
            leftHand_Friction.Stop();
            rightHand_Friction.Stop();
            leftFoot_Friction.Stop();
            rightFoot_Friction.Stop();
        }
    }
}
