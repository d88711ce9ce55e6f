/*
 * Switches a character between ragdoll and animated control. Dead clears most control flags, lets
 * every child rigidbody except the main one simulate freely, stops fly and snap, and disables the
 * animator. Alive reapplies the role flags from NetworkPlayerSetup and reverses those steps.
 */
using UnityEngine;

public class PlayerRagdoll : MonoBehaviour
{
  [HideInInspector] public Hub _hub;

  public Rigidbody[] rigidbodys;
  void Start()
  {
    // GetComponentsInChildren includes the object's own Rigidbody, which is why Dead and Alive
    // skip the main body by name.
    rigidbodys = GetComponentsInChildren<Rigidbody>();
  }

  void Update()
  {
  }


  public void Dead()
  {


    // allowRagdoll and allowTPSCamera are left untouched, so the camera keeps following.
    _hub._characterConrolCenter.allowMagnetSwitch = false;
    _hub._characterConrolCenter.allowFlyMovement = false;
    _hub._characterConrolCenter.allowSnapMovement = false;
    _hub._characterConrolCenter.allowCollisionDamper = false;
    _hub._characterConrolCenter.allowLookControl = false;
    _hub._characterConrolCenter.allowGun = false;
    _hub._characterConrolCenter.allowRootFollowLook = false;
    _hub._characterConrolCenter.allowJump = false;
    _hub._characterConrolCenter.allowSnap = false;
    _hub._characterConrolCenter.allowSurfaceCheck = false;

    foreach (Rigidbody r in rigidbodys)
    {
      // Matched by name: any child body with the same name as the main rigidbody is also skipped.
      if (r.name != _hub._rigidbody.name)
        r.isKinematic = false;
    }

    _hub._fly.ModeStabilizers(false);
    _hub._fly.isActive = false;
    _hub._snap.isActive = false;

    _hub._animator.enabled = false;

    Debug.Log("Player " + _hub._networkPlayerSetup.netId + " is dead");
  }

  
  public void Alive()
  {
    // Restores the role-specific control flags that Dead cleared, instead of setting them all to
    // true.
    _hub._networkPlayerSetup.PlayerCCCSetup();

    foreach (Rigidbody r in rigidbodys)
    {
      if (r.name != _hub._rigidbody.name)
        r.isKinematic = true;
    }

    _hub._fly.isActive = true;
    // Only fly mode is switched back on after respawn. Snap stays off.
    _hub._snap.isActive = false;

    _hub._fly.ModeStabilizers(true);

    _hub._animator.enabled = true;

    Debug.Log("Player " + _hub._networkPlayerSetup.netId + " is alive");
  }

}
