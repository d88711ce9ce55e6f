/*
 * Finds a surface for the character to attach to and moves the character relative to it.
 * SurfaceCheck casts a ray forward, and only if that misses, a sphere downward. Whichever cast
 * hits writes surfaceNormal, surfacePosition and onSnapped, the hit collider's transform. The
 * relative-position methods keep the character fixed in onSnapped's local space:
 * ForNextUpdate_RelativePosition stores localPos and KeepRelativePosition reapplies it, so the
 * character follows a moving surface. Update freezes Rigidbody rotation while active and clears
 * the alignment flags otherwise.
 */
using UnityEngine;
using Mirror;

public class Snap : NetworkBehaviour
{
  public bool isActive;

  [HideInInspector]
  public Hub _hub;

  //Raycast
  [Space]
  [Header("RayCast")]

  //Debug
  [HideInInspector]
  public Ray ray;
  [HideInInspector]
  public Vector3 rayCastOrigin;
  [HideInInspector]
  public Vector3 rayCastDirection;

  public bool foundHitOnFront;
  public bool foundHitOnDown;
  public bool foundHit;

  //Filter
  public LayerMask ignoreScanLayers;
  /// <summary>
  /// A single slot shared by both casts, so each cast overwrites the previous hit.
  /// </summary>
  public RaycastHit[] castHit = new RaycastHit[1];
  public float lineCastRange = 2f;

  //SphereCast
  [Header("SphereCast")]
  public float sphereRadius = 0.4f;
  public float sphereCastRange = 2f;
  [HideInInspector]
  public Vector3 sphereCastOrigin;
  [HideInInspector]
  public Vector3 sphereCastDirection;



  //Snap
  [Space]
  [Header("Snapping")]
  [HideInInspector]
  public Vector3 surfaceNormal;
  [HideInInspector]
  public Vector3 surfacePosition;
  [HideInInspector]
  public Vector3 targetPosition;

  public float leftRight;
  public float forwardBackward;
  public float speed;
  public float snapSpeed = 20;

  public Vector3 baseRelative = new Vector3(0, 0, 0);

  //StickTo
  public Transform onSnapped;
  public Vector3 onSnapped_LocalPosition;

  //Relative Position Setup
  public bool newSurfacePos;
  public Vector3 addWorldPos;
  Vector3 hipsPosLocal;
  Vector3 lastRelativeLocalPosition;
  public Vector3 localPos;
  public Vector3 worldPos;
  private bool skipOnce_RelativePosition = new bool();

  #region Align Things
  float align_Position_Distance = 0.1f;
  float align_Rotation_Distance = 10.0f;
  public float align_speed = 1.0f;

  public bool all_aligned = new bool();
  public bool pos_aligned = new bool();
  public bool rot_aligned = new bool();

  #endregion

  public bool test;

  /// <summary>
  /// The Inspector mask lists layers to skip, and inverting it gives the layers the casts may hit.
  /// For example, ignoring only layer 8 (mask 256) becomes every layer except 8.
  /// </summary>
  private void Start(){

    //Invert LayerFilter to find a surface
    ignoreScanLayers = ~ignoreScanLayers;
  }

  private void FixedUpdate()
  {

  }

  private void Update()
  {
    if (isActive)
    {
      // Frozen rotation keeps physics from rotating the body while it is held to a surface.
      if (_hub._rigidbody.freezeRotation == false)
      {
        _hub._rigidbody.freezeRotation = true;
      }
    }
    else
    {
      all_aligned = false;
      pos_aligned = false;
      rot_aligned = false;
    }
  }

  public void SurfaceCheck()
  {

    //FOUND SURFACE CHECKER
    foundHitOnDown = false;
    // Cleared on every call so the flags describe only this check.
    foundHitOnFront = false;
    foundHit = false;

    //Make the Raycast follow the Characters position and Lookrotation
    rayCastOrigin = transform.position;
    rayCastDirection = transform.forward;

    sphereCastOrigin = transform.position;
    sphereCastDirection = -transform.up;

    //ray variable = ray construktor
    ray = new Ray(rayCastOrigin, rayCastDirection);

    //Throw Raycast
    if (ThrowLineCast(ray, lineCastRange, ignoreScanLayers))
    {
      if (_hub._networkPlayerSetup.debugMagnetSwitch)
      {
        Debug.Log(Time.frameCount + "SNAP: Linecast found surface -------------------------------------------------");
      }

      foundHitOnFront = true;
      foundHit = foundHitOnFront;

      // A forward hit while already snapped clears the alignment flags; ToSurfacePosition sets
      // all_aligned again.
      if (isActive)
      {
        all_aligned = false;
        pos_aligned = false;
        rot_aligned = false;
      }
    }
    else
    {
      // The sphere cast is only tried after a line-cast miss, so after one call foundHitOnFront
      // and foundHitOnDown are never both true.
      if (ThrowSphereCast(sphereCastOrigin, sphereRadius, sphereCastDirection, sphereCastRange, ignoreScanLayers))
      {
        if (_hub._networkPlayerSetup.debugMagnetSwitch)
        {
          Debug.Log(Time.frameCount + "SNAP: Spherecast found surface oooooooooooooooooooooooooooooooooooooooooooooooo");
        }

        foundHitOnDown = true;
        foundHit = foundHitOnDown;
      }
    }
  }

  #region RayCasts

  public bool ThrowLineCast(Ray ray, float range, LayerMask layer)
  {
    Debug.DrawRay(ray.origin, ray.direction * range, Color.cyan);

    if (Physics.Raycast(ray, out castHit[0], range, layer))
    {
      surfaceNormal = castHit[0].normal;
      surfacePosition = castHit[0].point;
      onSnapped = castHit[0].collider.transform;
      return true;
    }
    else
    {
      // A miss clears onSnapped. In SurfaceCheck, a line-cast miss clears it before the sphere
      // cast may set it again.
      if (onSnapped != null)
      {
        onSnapped = null;
      }
      return false;
    }
  }

  public bool ThrowSphereCast(Vector3 position, float sphereRadius, Vector3 direction, float range, LayerMask layer)
  {
    Debug.DrawRay(position, direction * range, Color.green);

    if (Physics.SphereCast(position, sphereRadius, direction, out castHit[0], range, layer))
    {
      surfaceNormal = castHit[0].normal;
      surfacePosition = castHit[0].point;
      onSnapped = castHit[0].collider.transform;
      return true;
    }
    else
    {
      if (onSnapped != null)
      {
        onSnapped = null;
      }

      return false;
    }
  }

  #endregion

  #region Snapping Methods

  //Set local-transform.position rotative to the object position and positon it stands on
  public void KeepRelativePosition() {
    // The test reads the Hub's _snap field while the move uses this component's onSnapped; they
    // are the same value when the Hub's _snap is this component.
    if (_hub._snap.onSnapped != null)
    {
      // For example, with localPos (0,1,0) on an unrotated, unscaled platform that has moved 5
      // units along x, the character lands 1 unit above the platform's origin, 5 units further
      // along x.
      transform.position = onSnapped.TransformPoint(localPos);
    }
    else
    {
      Debug.LogWarning("SNAP: Trying to GET relative position, but there is no object found to be relative on!");
    }
  }

  public void ForNextUpdate_RelativePosition() {
    if (_hub._snap.onSnapped != null)
    {
      localPos = _hub._snap.onSnapped.InverseTransformPoint(transform.position);
    }
    else
    {
      Debug.LogWarning("SNAP: Trying to SET relative position, but there is no object found to be relative on!");
    }
  }

  /// <summary>
  /// InverseTransformPoint followed by TransformPoint returns snapPoint, so the character lands on
  /// snapPoint while localPos is kept for KeepRelativePosition. onSnapped is not null-checked here.
  /// </summary>
  public void ToSurfacePosition(Vector3 snapPoint) {

    localPos = onSnapped.InverseTransformPoint(snapPoint);

    worldPos = onSnapped.TransformPoint(localPos);
    transform.position = worldPos;

    all_aligned = true;

  }

  #endregion

  /// <summary>
  /// Translate defaults to Space.Self, so the values move the character along its own axes, not
  /// world axes.
  /// </summary>
  public void Movement(float directionSpeed_X, float directionSpeed_Y, float directionSpeed_Z) {
    transform.Translate(directionSpeed_X, directionSpeed_Y, directionSpeed_Z);
  }

}
