using Mirror;
using UnityEngine;

/// <summary>
/// Turns the character root toward the look direction. In fly mode it is smoothed, and in walk mode
/// it is set directly on the surface.
/// </summary>
public class RootFollowLook : NetworkBehaviour
{
  [HideInInspector] public Hub _hub;

  public bool isActive = true;

  /// <summary>
  /// Not set here. The caller must supply it before CharacterTurn. Example: with 0.02 and turnSpeed
  /// 10, each call covers 20% of the remaining turn.
  /// </summary>
  public float deltaTime;

  [Space]
  [Header("Root Rotation")]
  public float turnSpeed = 10f;
  private float lookUpDown;
  private float lookLeftRight;
  private float leanLeftRight;

  public float angle;
  public float angleTrigger;

  public Vector3 lastForward;
  public Vector3 lastRight;
  public bool doFollowLeft;
  public bool doFollowRight;
  public Vector3 crossRight;
  [HideInInspector] public Vector3 myNewNormal;
  private Quaternion targetRotation;

  public bool goesForward;
  public bool goesBackward;
  public bool goesSideward;


  #region PublicFunctions
  [Header("Input Data")]

  public bool isFollow_Constant;
  public bool isFollow_Limit;
  public bool isFollow_Input;

  // lookRotation must be a public variables!!! - used in tpsc and rfl
  public Quaternion lookRotation;

  // These booleans may be Public or Private.  However, for convenience,
  // I am making them Public so that their values are visible from the
  // Inspector Window during Play in the Editor!
  public bool forward;
  public bool backward;
  public bool left;
  public bool right;
  #endregion

  private Quaternion lerpRot;
  private Quaternion targetRot;
  private Vector3 relative_LerpDir;
  private Vector3 relative_TargetDir;

  public Quaternion rot;
  #region Properties
  /// <summary>
  /// Assigning only on change gives the same result as a plain assignment.
  /// </summary>
  public float LookUpDown
  {
    get
    {
      return lookUpDown;
    }
    set
    {
      if (lookUpDown != value)
      {
        lookUpDown = value;
      }
    }
  }

  #endregion

  // Start is called before the first frame update
  void Start()
  {
    lerpRot = Quaternion.identity;
    targetRot = Quaternion.identity;
  }

  // Update is called once per frame
  void Update()
  {
  }

  #region LateUpdateMaster
  /// <summary>
  /// LateUpdate runs after every Update, so the hip takes the look yaw of this frame.
  /// </summary>
  void LateUpdate()
  {
    if (!isActive) { return; }

    LockHelperRotationAxis();
  }
  #endregion

  #region FlyOrWalkMode
  public void CharacterTurn()
  {
    if (!isActive) { return; }

    // If fly and snap are both active, both branches run. The walk result wins because it is
    // assigned last and without smoothing.
    if (_hub._fly.isActive)
    {
      GetCrossRight_FlyMode();
      GetTargetRotation_FlyMode();
      SetTargetRotation_FlyMode();
    }
    if (_hub._snap.isActive)
    {
      GetCrossRight_WalkMode();
      GetTargetRotation_WalkMode();
      SetTargetRotation_WalkMode();
    }
  }
  #endregion

  #region BasicHipLogic
  private void LockHelperRotationAxis()
  {
    if (!isActive) { return; }

    // Only yaw is kept. Example: a look rotation of (30, 45, 0) gives the hip (0, 45, 0).
    _hub.oneAxisHip.localRotation = Quaternion.Euler(0, _hub.lookController.localEulerAngles.y, 0);
  }
  #endregion

  // ######################################## FlyingMode ##################################################
  #region FlyingModeRootRotationLogic
  private void GetCrossRight_FlyMode()
  {
    crossRight = _hub.lookController.right;
  }

  private void GetTargetRotation_FlyMode()
  {
    targetRotation = _hub.lookController.rotation;
  }
  #endregion

  // ######################################## WalkingMode #################################################

  #region CharacterTurn_Walkmode
  private void GetCrossRight_WalkMode()
  {
    // right-axis that will compute dripping on the 2 next axis
    crossRight = _hub.lookController.right;

    // This value will be manipulated. the holder must be available over all functions
    angle = Vector3.SignedAngle(_hub.transform.forward, _hub.oneAxisHip.forward, _hub.transform.up);
  }
  private void GetTargetRotation_WalkMode()
  {
    myNewNormal = _hub._snap.surfaceNormal;
    // Forward is perpendicular to both right and the normal. Example: right (1,0,0) and normal
    // (0,1,0) give (0,0,1). If right is parallel to the normal, the result is a zero vector.
    Vector3 rigForward = Vector3.Cross(crossRight, myNewNormal);
    targetRotation = Quaternion.LookRotation(rigForward, myNewNormal);
  }

  private void SetTargetRotation_FlyMode()
  {
    // default speed with no critical angle
    _hub.transform.rotation = Quaternion.Lerp(_hub.transform.rotation, targetRotation, deltaTime * turnSpeed);
  }

  private void SetTargetRotation_WalkMode()
  {
    // default speed with no critical angle
    _hub.transform.rotation = targetRotation;
  }
  #endregion

  // Use snaping
  public void KeepRelativeRotation()
  {
    // Restore rotation relative to my snaip
    if (_hub._snap.onSnapped != null)
    {
      // rot is applied in the snapped object's frame, so the character follows that object's
      // turning. This acts on this component's transform, not _hub.transform.
      transform.rotation = _hub._snap.onSnapped.rotation * rot;
    }
    else
    {
      Debug.LogWarning("RFL: Trying to GET relative rotation, but there is no object found to be relative on!");
    }
  }

  public void ForNextUpdate_RelativeRotation()
  {
    // Store rotation relative to my snap
    if (_hub._snap.onSnapped != null)
    {
      // rot is the inverse of KeepRelativeRotation's product and persists between calls. Without a
      // snapped object, it keeps its previous value.
      rot = Quaternion.Inverse(_hub._snap.onSnapped.rotation) * transform.rotation;
    }
    else
    {
      Debug.LogWarning("RFL: Trying to SET relative rotation, but there is no object found to be relative on!");
    }
  }
}
