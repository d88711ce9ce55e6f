/*
 * Editor-only diagnostics for a character built around a Hub: it logs errors when the Hub's
 * references or the settings of its snap, fly, root-follow-look and control-center parts don't
 * hold the values the checks expect, and it draws snapping and IK rays in the scene view. Start
 * first resolves hub from character, then, if checkComponents is set, runs each check once. The
 * starttime and runtime flags choose which half of each settings check runs. Update repeats only
 * the RootFollowLook check every frame, and FixedUpdate draws rays when snappingRaycasts or
 * iKRaycasts is set.
 */
using UnityEngine;

public class CharacterDebugger : MonoBehaviour {

  /// <summary>
  /// The object whose Hub is checked and whose transform the snap checks and rays compare against;
  /// Awake and Start read it without a null check, so it has to be assigned in the Inspector.
  /// </summary>
  public GameObject character;
  /// <summary>
  /// Replaced in Start by the character's Hub whenever it has one, so an Inspector value is only
  /// kept when character carries no Hub.
  /// </summary>
  public Hub hub;
  /// <summary>
  /// Turns on the configuration half of each settings check, the values expected before anything
  /// has moved.
  /// </summary>
  public bool starttime;
  /// <summary>
  /// Turns on the live half of each settings check and also gates both ray-drawing methods; both
  /// flags may be set together.
  /// </summary>
  public bool runtime;

  public bool checkComponents;

  /// <summary>
  /// Logs the snap surface and RootFollowLook normal once in Awake, as they stand before any Start
  /// has run.
  /// </summary>
  public bool checkSnappingOnStart;
  public bool snappingRaycasts;
  /// <summary>
  /// Latch for the snapshot: forced back to false while snapping is off, set true once the first
  /// active frame is copied, so later frames keep showing the first contact.
  /// </summary>
  private bool snapOnce;
  /// <summary>
  /// The four snapShot fields hold the surface and the character pose from the frame snapping
  /// turned on, drawn next to the live values for comparison.
  /// </summary>
  private Vector3 snapShotSnapPosition;
  private Vector3 snapShotSnapNormal;
  private Vector3 snapShotCharacterPosition;
  private Vector3 snapShotCharacterNormal;

  public bool iKRaycasts;

  /// <summary>
  /// Prefix on every log line so the debugger's messages can be filtered in the console.
  /// </summary>
  string debugMsg = "Character Debugger: ";
  
	void Awake () {

    // Awake runs before Start, so this branch takes the character's Hub the way Start does.
    if (checkSnappingOnStart)
    {
      if (character.GetComponent<Hub>()) hub = character.GetComponent<Hub>();
      // These are Snap's fields as they are at Awake, which can be before Snap has run any cast
      // this session.
      Debug.Log("Snap Position: " + hub._snap.surfacePosition);
      Debug.Log("Snap Normal: " + hub._snap.surfaceNormal);
      Debug.Log("RootFollowLook myNewNormal: " + hub._rootFollowLook.myNewNormal);
    }
  }
  

  void Start () {

    //if it's not a Editor Build, just disabled the Debugger
    if (!Application.isEditor)
    {
      // Disabling stops Update and FixedUpdate, but the rest of Start still runs, so the one-time
      // checks below also execute outside the Editor.
      enabled = false;
    }

    //When not Added Hub in the Inspector, than try this one
    if (character.GetComponent<Hub>())
    {
      hub = character.GetComponent<Hub>();
    } else {
      //if there is no Hub - throw an error
      Debug.LogError(debugMsg + "Missing Hub component");
    }

    #region Check Components
    // The two Hub checks run first so missing references are logged before the settings checks
    // read through them. Every check method returns true after logging, so each "check complete"
    // line prints whatever was found.
    if (checkComponents)
    {
      //=================================================================
      if (Hub_Transforms_Debug())
        Debug.Log(debugMsg + "... Hub Transforms check complete");
      //=================================================================
      if (Hub_Component_Debug())
        Debug.Log(debugMsg + "... Hub Components check complete");
      //=================================================================
      if (CharacterControlCenter_Settings_Debug())
        Debug.Log(debugMsg + "... CharacterControlCenter Variables check complete");
      //=================================================================
      if (RootFollowLook_Settings_Debug())
        Debug.Log(debugMsg + "... RootFollowLook Variables check complete");
      //=================================================================
      if (Fly_Settings_Debug())
        Debug.Log(debugMsg + "... Fly Variables check complete");
      //=================================================================
      if (Snap_Settings_Debug())
        Debug.Log(debugMsg + "... Snap Variables check complete");
      //=================================================================
    }
    #endregion

  }


  void Update () {

    #region Constant Debugging Check
    // Repeats the RootFollowLook check every frame; if starttime is also set, its start-time part
    // repeats too, so those errors are logged once per frame.
    if(checkComponents)
      RootFollowLook_Settings_Debug();
    #endregion
  }

  private void FixedUpdate()
  {

    #region Snapping Debug via Raycasts

    // Both ray methods test runtime themselves, so setting these flags alone draws nothing.
    if (snappingRaycasts)
    {
      SnapCheck_Debug();
    }

    if (iKRaycasts)
    {
      SnapIKToSurface_Debug();
    }
    #endregion
  }

  /// <summary>
  /// Draws the reach of the IK rays. The arm rays start at the humanoid upper-arm bones and point
  /// sideways along the character's left and right axes, scaled by rangeHands. The foot rays use
  /// the IK component's fly ray origins and directions, scaled by rangeFeet. GetBoneTransform
  /// returns null for an Animator without a humanoid avatar, and the position read after it then
  /// throws.
  /// </summary>
  private void SnapIKToSurface_Debug()
  {

    if (runtime)
    {

      Debug.DrawRay(hub._animator.GetBoneTransform(HumanBodyBones.LeftUpperArm).transform.position, -character.transform.right * hub._characterIK.rangeHands, Color.magenta);
      Debug.DrawRay(hub._animator.GetBoneTransform(HumanBodyBones.RightUpperArm).transform.position, character.transform.right * hub._characterIK.rangeHands, Color.magenta);

      Debug.DrawRay(hub._characterIK.leftFoot_Fly_Ray.position, hub._characterIK.leftFoot_Fly_RayDirection * hub._characterIK.rangeFeet, Color.magenta);
      Debug.DrawRay(hub._characterIK.rightFoot_Fly_Ray.position, hub._characterIK.rightFoot_Fly_RayDirection * hub._characterIK.rangeFeet, Color.magenta);
    }
  }

  /// <summary>
  /// Draws the snap state: the snapshot from the moment snapping began in green and cyan, the live
  /// surface normal and both cast shapes, and the look controller's right axis in yellow.
  /// </summary>
  private void SnapCheck_Debug()
  {

    if (runtime)
    {
      //Set the First Raycasts variables once
      if (!hub._snap.isActive)
      {
        // While snapping is off this always writes false, re-arming the snapshot for the next time
        // snapping turns on.
        snapOnce = hub._snap.isActive;

      }

      // Runs only on the first active frame after re-arming. For example, if snap turns on at
      // frame 10, frame 10's values stay drawn until snap goes off and on again.
      if (hub._snap.isActive && !snapOnce)
      {
        snapShotSnapPosition = hub._snap.surfacePosition;
        snapShotSnapNormal = hub._snap.surfaceNormal;
        snapShotCharacterPosition = character.transform.position;
        snapShotCharacterNormal = character.transform.up;
        snapOnce = true;
      }

      //Show First Position and First Normal Information
      Debug.DrawRay(snapShotSnapPosition, snapShotSnapNormal, Color.green);

      //Show Second Position and Second Normal Information
      Debug.DrawRay(hub._snap.surfacePosition, hub._snap.surfaceNormal * hub._snap.lineCastRange, Color.green);

      // The snapshot surface normal above is drawn at its own length, one unit for a RaycastHit
      // normal, while the snapshot character up ray is stretched to lineCastRange.
      Debug.DrawRay(snapShotCharacterPosition, snapShotCharacterNormal * hub._snap.lineCastRange, Color.cyan);

      // These read the origins and directions Snap stored during its last SurfaceCheck, so they
      // show the casts as Snap actually set them up rather than recomputing them here.
      Debug.DrawRay(hub._snap.rayCastOrigin, hub._snap.rayCastDirection * hub._snap.lineCastRange, Color.cyan);
      Debug.DrawRay(hub._snap.sphereCastOrigin, hub._snap.sphereCastDirection * hub._snap.sphereCastRange, Color.cyan);

      // The look controller's right axis is drawn at the cast origin and at the surface point so
      // the sideways orientation at both places can be compared.
      Debug.DrawRay(hub._snap.rayCastOrigin, hub.lookController.right, Color.yellow);
      Debug.DrawRay(hub._snap.surfacePosition, hub.lookController.right, Color.yellow);
    }
  }

  #region Runtime Check Methods


  /// <summary>
  /// Compares Snap's fields with what its SurfaceCheck writes: the cast origins should equal the
  /// character position, the directions its forward and down, and targetPosition one normal-length
  /// off the surface. Returns true whatever it finds.
  /// </summary>
  private bool Snap_Settings_Debug()
  {

    if (starttime)
    {
      // Logs only when both modes are off; either snap or fly being active passes.
      if (!hub._snap.isActive && !hub._fly.isActive)
      {
        Debug.LogError(debugMsg + "Snap |isActive| is not Active");
      }

      if (hub._snap.lineCastRange == 0f)
      {
        Debug.LogError(debugMsg + "Snap |isActive| is not Active");
      }

      // Logged as the raw bitmask. Snap.Start inverts this mask, so the number printed depends on
      // whether Snap.Start has run before this check.
      Debug.Log(debugMsg + "Snap |ignoreScanLayers.value| int " + hub._snap.ignoreScanLayers.value);

      if (hub._snap.sphereRadius == 0f)
      {
        Debug.LogError(debugMsg + "Snap |sphereRadius| is 0");
      }

      // These comparisons use character's transform, wherever the debugger sits. Vector3 ==
      // compares with a small tolerance, not exact equality.
      if (hub._snap.rayCastOrigin != character.transform.position)
      {
        Debug.LogError(debugMsg + "Snap |rayCastOrigin| should be transform.position");
      }

      if (hub._snap.rayCastDirection != character.transform.forward)
      {
        Debug.LogError(debugMsg + "Snap |rayCastDirection| should be transform.forward");
      }

      if (hub._snap.sphereCastOrigin != character.transform.position)
      {
        Debug.LogError(debugMsg + "Snap |sphereCastOrigin| should be transform.position");
      }

      if (hub._snap.sphereCastDirection != -character.transform.up)
      {
        Debug.LogError(debugMsg + "Snap |shpereCastDirection| should be -transform.up");
      }

      if (hub._snap.snapSpeed == 0f)
      {
        Debug.LogError(debugMsg + "Snap |snapSpeed| is 0");
      }
    }

    if (runtime)
    {
      // A Ray normalises its direction, so it can be compared directly with transform.forward,
      // which is already unit length.
      if (hub._snap.ray.origin != character.transform.position)
      {
        Debug.LogError(debugMsg + "Snap |origin| should be -transform.up");
      }

      if (hub._snap.ray.direction != character.transform.forward)
      {
        Debug.LogError(debugMsg + "Snap |isActive| is not Active");
      }

      // This tests the castHit array reference itself, not the hit stored in it.
      if (hub._snap.castHit == null)
      {
        Debug.LogError(debugMsg + "Snap |isActive| is not Active");
      }

      // Only checked when the downward sphere cast reported a hit; a zero vector is then logged as
      // an unset normal or position.
      if (hub._snap.surfaceNormal == new Vector3(0, 0, 0) && hub._snap.foundHitOnDown)
      {
        Debug.LogError(debugMsg + "Snap |surfaceNormal| found hit but its 0");
      }

      if (hub._snap.surfacePosition == new Vector3(0, 0, 0) && hub._snap.foundHitOnDown)
      {
        Debug.LogError(debugMsg + "Snap |surfacePosition| found hit but its 0");
      }

      // For example, with the surface at (0,0,0) and normal (0,1,0), targetPosition is expected to
      // be exactly (0,1,0).
      if (hub._snap.targetPosition != hub._snap.surfacePosition + hub._snap.surfaceNormal)
      {
        Debug.LogError(debugMsg + "Snap |targetPosition| is not the same as surfacePosition + surfaceNormal");
      }
    }

    return true;
  }

  /// <summary>
  /// The start part expects fly to be active and turbo off. The runtime part checks that each held
  /// direction input leaves a non-zero component in driveDirection: forward and backward against z,
  /// left and right against x and then against y. Returns true unconditionally.
  /// </summary>
  private bool Fly_Settings_Debug()
  {

    if (starttime)
    {
      if (!hub._fly.isActive)
      {
        Debug.LogError(debugMsg + "Fly |isActive| is not Active");
      }

      if (hub._fly.turbo == true)
      {
        Debug.LogError(debugMsg + "Fly |turbo| is true but is never set back to false");
      }
    }

    if (runtime)
    {
      if (hub._userInput.pinput.forward && hub._fly.driveDirection.z == 0f)
      {
        Debug.LogError(debugMsg + "Fly |driveDirection.z| user input but is 0");
      }

      if (hub._userInput.pinput.backward && hub._fly.driveDirection.z == 0f)
      {
        Debug.LogError(debugMsg + "Fly |driveDirection.z| user input but is 0");
      }

      if (hub._userInput.pinput.left && hub._fly.driveDirection.x == 0f)
      {
        Debug.LogError(debugMsg + "Fly |driveDirection.x| user input but is 0");
      }

      if (hub._userInput.pinput.right && hub._fly.driveDirection.x == 0f)
      {
        Debug.LogError(debugMsg + "Fly |driveDirection.x| user input but is 0");
      }

      if (hub._userInput.pinput.left && hub._fly.driveDirection.y == 0f)
      {
        Debug.LogError(debugMsg + "Fly |driveDirection.y| user input but is 0");
      }

      if (hub._userInput.pinput.right && hub._fly.driveDirection.y == 0f)
      {
        Debug.LogError(debugMsg + "Fly |driveDirection.y| user input but is 0");
      }
    }

    return true;
  }

  /// <summary>
  /// Checks that RootFollowLook is active with a positive turnSpeed, both at start and every
  /// runtime frame, and while snapped that its stored angle matches the live angle between the
  /// character and the look controller.
  /// </summary>
  private bool RootFollowLook_Settings_Debug()
  {

    if (starttime)
    {
      if (!hub._rootFollowLook.isActive)
      {
        Debug.LogError(debugMsg + "RootFollowLook |RootFollowLook| is not Active");
      }

      if (hub._rootFollowLook.turnSpeed <= 0)
      {
        Debug.LogError(debugMsg + "RootFollowLook |turnSpeed| is 0");
      }
    }

    if (runtime)
    {
      if (!hub._rootFollowLook.isActive)
      {
        Debug.LogError(debugMsg + "RootFollowLook |RootFollowLook| is not Active");
      }

      if (hub._rootFollowLook.turnSpeed <= 0)
      {
        Debug.LogError(debugMsg + "RootFollowLook |turnSpeed| is 0");
      }
      // Vector3.Angle gives unsigned degrees from 0 to 180, and != on floats needs the stored
      // angle to equal that result exactly. This is only tested while snap is active.
      if (Vector3.Angle(hub.transform.forward, hub.lookController.forward) != hub._rootFollowLook.angle && hub._snap.isActive == true)
      {
        Debug.LogError(debugMsg + "RootFollowLook |distanceAngle| is not right set");
      }
    }

    return true;
  }

  /// <summary>
  /// Start-time checks of the IK solver: it must be active, have at least three joints and a
  /// target, and each joint needs an object and a restriction with x off, y and z on, y limits
  /// above zero and z limits not above zero.
  /// </summary>
  private bool SimpleIKSolver_Settings_Debug()
  {
    if (starttime)
    {
      if (!hub._simpleIKSolver.IsActive)
      {
        Debug.LogError(debugMsg + "SimpleIKSolver |IsActive| is not Active");
      }

      // Fewer than three joints only logs; the loop below still checks every joint that exists.
      if (hub._simpleIKSolver.JointEntities.Length < 3)
      {
        Debug.LogError(debugMsg + "SimpleIKSolver |JointEntities| are not 3");
      }

      if (hub._simpleIKSolver.Target == null)
      {
        Debug.LogError(debugMsg + "SimpleIKSolver |Target| Transform not set");
      }

      for (int i = 0; i < hub._simpleIKSolver.JointEntities.Length; i++ )
      {

        if (hub._simpleIKSolver.JointEntities[i].Joint == null)
        {
          Debug.LogError(debugMsg + "SimpleIKSolver |Joint| " + i + " has no object");
        }

        if (hub._simpleIKSolver.JointEntities[i].AngleRestrictionRange.xAxis == true)
        {
          Debug.LogError(debugMsg + "SimpleIKSolver |xAxis| should be false");
        }
        if (hub._simpleIKSolver.JointEntities[i].AngleRestrictionRange.yAxis == false)
        {
          Debug.LogError(debugMsg + "SimpleIKSolver |yAxis| should be true");
        }
        if (hub._simpleIKSolver.JointEntities[i].AngleRestrictionRange.zAxis == false)
        {
          Debug.LogError(debugMsg + "SimpleIKSolver |zAxis| should be true");
        }

        if (hub._simpleIKSolver.JointEntities[i].AngleRestrictionRange.yMin <= 0)
        {
          Debug.LogError(debugMsg + "SimpleIKSolver |yMin| limit should not be 0");
        }
        if (hub._simpleIKSolver.JointEntities[i].AngleRestrictionRange.yMax <= 0)
        {
          Debug.LogError(debugMsg + "SimpleIKSolver |yMax| limit should not be 0");
        }

        // Any zMin or zMax greater than zero logs; zero and negative values pass. For example,
        // zMin -15 passes and zMin 5 logs.
        if (hub._simpleIKSolver.JointEntities[i].AngleRestrictionRange.zMin > 0 )
        {
          Debug.LogError(debugMsg + "SimpleIKSolver |zMin| limit should not be -15");
        }
        if (hub._simpleIKSolver.JointEntities[i].AngleRestrictionRange.zMax > 0)
        {
          Debug.LogError(debugMsg + "SimpleIKSolver |zMax| limit should not be 15");
        }
      }
    }
    return true;
  }

  /// <summary>
  /// Start checks that the control center links back to a hub, that every force and speed is
  /// positive, and that the character is at rest. Runtime checks that walk, run and turbo speeds
  /// are strictly ordered and that currentSpeed matches the speed the held input selects.
  /// </summary>
  private bool CharacterControlCenter_Settings_Debug()
  {

    if (starttime)
    {
      #region Start Checks

      if (hub._characterConrolCenter._hub == null)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter missing |_hub| Variable");
      }

      if (hub._characterConrolCenter.turboSpawnPower <= 0)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |turboSpawnPower| is 0");
      }

      if (hub._characterConrolCenter.mouseSensibility <= 0)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |mausSensibilitaet| is 0");
      }

      if (hub._characterConrolCenter.forwardForce <= 0)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |forwardForce| is 0");
      }

      if (hub._characterConrolCenter.backwardForce <= 0)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |backwardForce| is 0");
      }

      if (hub._characterConrolCenter.strafeForce <= 0)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |strafeForce| is 0");
      }

      if (hub._characterConrolCenter.pitchForce <= 0)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |pitchForce| is 0");
      }

      // At start moveDirection must be exactly zero on every axis, and currentSpeed must not be
      // positive.
      if (hub._characterConrolCenter.moveDirection.x != 0)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |moveDirection.x| is not 0");
      }

      if (hub._characterConrolCenter.moveDirection.y != 0)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |moveDirection.y| is not 0");
      }

      if (hub._characterConrolCenter.moveDirection.z != 0)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |moveDirection.z| is not 0");
      }

      if (hub._characterConrolCenter.currentSpeed > 0)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |currentSpeed| is not 0");
      }

      if (hub._characterConrolCenter.runSpeed <= 0)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |runSpeed| is 0");
      }

      if (hub._characterConrolCenter.walkSpeed <= 0)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |walkSpeed| is 0");
      }

      if (hub._characterConrolCenter.turboSpeed <= 0)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |turboSpeed| is 0");
      }
      #endregion
    }

    if (runtime)
    {
      #region Runtime Check

      // Equal values log as well: walkSpeed 3 with runSpeed 3 logs here, and walkSpeed 3 with
      // runSpeed 5 passes.
      if (hub._characterConrolCenter.runSpeed <= hub._characterConrolCenter.walkSpeed)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |runSpeed| value is same as walkSpeed");
      }

      if (hub._characterConrolCenter.turboSpeed <= hub._characterConrolCenter.runSpeed)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |turboSpeed| value is same as runSpeed");
      }

      // Exact equality is required, so any value between walk and run speed while run is held logs
      // every frame.
      if (hub._userInput.pinput.run && hub._characterConrolCenter.currentSpeed != hub._characterConrolCenter.runSpeed)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |currentSpeed| user input run but is not runSpeed value");
      }

      if (hub._userInput.pinput.turbo && hub._characterConrolCenter.currentSpeed == 0)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |currentSpeed| player running but speed is 0");
      }

      // With neither run nor turbo held, currentSpeed has to equal walkSpeed exactly, so standing
      // still at speed 0 also logs unless walkSpeed is 0.
      if (!hub._userInput.pinput.turbo && !hub._userInput.pinput.run && hub._characterConrolCenter.currentSpeed != hub._characterConrolCenter.walkSpeed)
      {
        Debug.LogError(debugMsg + "CharacterControlCenter |currentSpeed| value should be same as walkSpeed");
      }

      #endregion
    }

    return true;
  }

  /// <summary>
  /// Logs each Hub transform reference that is unset. Unity's == null also treats a destroyed
  /// object as missing.
  /// </summary>
  private bool Hub_Transforms_Debug()
  {

    if (hub.animated == null)
    {
      Debug.LogError(debugMsg + "Hub missing |animated| Transform");
    }

    if (hub.lookController == null)
    {
      Debug.LogError(debugMsg + "Hub missing |lookController| Transform");
    }

    if (hub.lookAtTarget == null)
    {
      Debug.LogError(debugMsg + "Hub missing |lookAtTarget| Transform");
    }

    if (hub.spine == null)
    {
      Debug.LogError(debugMsg + "Hub missing |spine| Transform");
    }

    if (hub.spine1 == null)
    {
      Debug.LogError(debugMsg + "Hub missing |spine1| Transform");
    }

    if (hub.hips == null)
    {
      Debug.LogError(debugMsg + "Hub missing |hips| Transform");
    }

    if (hub.oneAxisHip == null)
    {
      Debug.LogError(debugMsg + "Hub missing |oneAxisHip| Transform");
    }

    if (hub.oneAxisSpine1 == null)
    {
      Debug.LogError(debugMsg + "Hub missing |oneAxisSpine1| Transform");
    }
    return true;
  }

  /// <summary>
  /// Same pattern for the Hub's component references; each missing one logs its own line, and the
  /// method returns true either way.
  /// </summary>
  private bool Hub_Component_Debug()
  {

    if (hub._animator == null)
    {
      Debug.LogError(debugMsg + "Hub missing |_animator| Component");
    }

    if (hub._fly == null)
    {
      Debug.LogError(debugMsg + "Hub missing |_fly| Component");
    }

    if (hub._snap == null)
    {
      Debug.LogError(debugMsg + "Hub missing |_snap| Component");
    }

    if (hub._rigidbody == null)
    {
      Debug.LogError(debugMsg + "Hub missing |_rigidbody| Component");
    }

    if (hub._simpleIKSolver == null)
    {
      Debug.LogError(debugMsg + "Hub missing |_simpleIKSolver| Component");
    }

    if (hub._animationCenter == null)
    {
      Debug.LogError(debugMsg + "Hub missing |_animationCenter| Component");
    }

    if (hub._characterIK == null)
    {
      Debug.LogError(debugMsg + "Hub missing |_characterIK| Component");
    }

    if (hub._characterConrolCenter == null)
    {
      Debug.LogError(debugMsg + "Hub missing |_characterConrolCenter| Component");
    }
    return true;
  }
  #endregion

}
