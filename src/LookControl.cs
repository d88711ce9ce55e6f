/*
 * Turns the look controller from look and lean input and keeps it attached to a moving surface.
 * While snapped, the last world rotation is made relative to the surface's previous rotation and
 * then reapplied to its current one, so a turning surface carries the view with it. Last, forward
 * is realigned to this object's up before pitch, yaw and lean are applied.
 */
using UnityEngine;

public class LookControl : MonoBehaviour
{
    [HideInInspector]
    public Hub _hub;
    public bool isActive = true;

    private float basicSpeed = 30;

    [Header("Snap Data")]
    public Transform last_MovingSurface;
    private Quaternion last_Look_WorldRotation;
    private Quaternion last_Surface_WorldRotation;
    private Quaternion new_Look_LocalRotation;

    void Start()
    {
        
    }

    void FixedUpdate()
    {
            
    }

    void Update()
    {
        


    }

    public void PlayerLookController(float lookUpDown, float lookLeftRight, float leanLeftRight)
    {
        // LOOK CONTROLLER ------------------------------------------------------------------
        if (_hub._snap.isActive)
        {
            if (last_MovingSurface != _hub._snap.onSnapped)
            {
                // On a new surface the stored look is taken relative to that surface's current
                // rotation, so the switch itself adds no turn.
                new_Look_LocalRotation = Quaternion.Inverse(_hub._snap.onSnapped.rotation) * last_Look_WorldRotation;
                last_MovingSurface = _hub._snap.onSnapped;
            }
            else if (last_MovingSurface == _hub._snap.onSnapped)
            {
                // On the same surface, last frame's surface rotation is the reference. If the
                // surface yawed 5 degrees since then, the view yaws 5 degrees too.
                new_Look_LocalRotation = Quaternion.Inverse(last_Surface_WorldRotation) * last_Look_WorldRotation;
            }

            _hub.lookController.rotation = _hub._snap.onSnapped.rotation * new_Look_LocalRotation;
            last_Surface_WorldRotation = _hub._snap.onSnapped.rotation;
        }

        if (_hub._fly.isActive)
        {
            // In flight the previous world rotation is kept unchanged, free of any surface, and the
            // next snap takes its surface as a new one.
            _hub.lookController.rotation = last_Look_WorldRotation;
            last_MovingSurface = null;
        }

        // Rebuilding from forward with transform.up as the up axis removes any roll, so lean does
        // not build up from call to call.
        _hub.lookController.rotation = Quaternion.LookRotation(_hub.lookController.forward, transform.up);
        // Pitch and yaw turn at 30 degrees per second per unit of input. Lean is a fixed 10
        // degrees per unit on each call and is not scaled by time.
        _hub.lookController.Rotate(-lookUpDown * Time.deltaTime * basicSpeed,
            lookLeftRight * Time.deltaTime * basicSpeed, leanLeftRight * 10, Space.Self);

        last_Look_WorldRotation = _hub.lookController.rotation;
    }
}
