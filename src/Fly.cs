/*
 * Holds the flight mode's physics settings for the shared rigidbody. Starting up switches the
 * stabilizers on, which freezes rotation and applies the stabilized drag values. While active,
 * each frame forces the rigidbody out of kinematic mode. Thrust comes from outside through
 * JetpackAcceleration and one-shot Turbo pushes.
 */
using UnityEngine;

public class Fly : MonoBehaviour
{
    [HideInInspector] public Hub _hub;

    public bool			isActive = true;
	public bool			isStabilized = true;

	[Space]
	[Header("Drive Target")]
	public Vector3		driveDirection;
	[HideInInspector]	public bool turbo;

	public float		stabilizedDrag = 0.5f;
	public float		stabilizedAngularDrag = 0.5f;

	public float		notStabilizedDrag;
	public float		notStabilizedAngularDrag;

	public bool			forward;
	public bool			backward;
	public bool			left;
	public bool			right;
	public bool			up;
	public bool			down;

	// Use this for initialization
	void Start ()
	{
		ModeStabilizers (true);
	}
    
	// Update is called once per frame
	void Update ()
	{
        if (isActive == false) return;

        // This is re-asserted on every frame, so another component that makes the body kinematic
        // is overridden while flight is active.
        _hub._rigidbody.isKinematic = false;
    }

    void FixedUpdate ()
	{
        if (isActive == false) return;
    }

	/// <summary>
	/// This only toggles the flag and leaves the rigidbody untouched. ModeStabilizers is what
	/// applies the matching physics settings.
	/// </summary>
	public void SwitchStabilizers(bool active)
	{
		if (active)
		{
			isStabilized = !isStabilized;
		}
	}

	public void ModeStabilizers(bool active)
	{
		if (active) Stabilizers_ON();
		if (active == false) Stabilizers_OFF();
	}

	void Stabilizers_ON()
	{
		_hub._rigidbody.freezeRotation = true;
		_hub._rigidbody.drag = stabilizedDrag;
		_hub._rigidbody.angularDrag = stabilizedAngularDrag;
		isStabilized = true;
	}

	void Stabilizers_OFF()
	{
		_hub._rigidbody.freezeRotation = false;
		_hub._rigidbody.drag = notStabilizedDrag;
		_hub._rigidbody.angularDrag = notStabilizedAngularDrag;
		isStabilized = false;
	}

	/// <summary>
	/// Acts only while the turbo field is set. It pushes along this object's forward axis with
	/// power as a mass-dependent force, then clears turbo so one request gives a single push.
	/// </summary>
	public void Turbo(bool active, float power)
	{
		if (turbo)
		{
			_hub._rigidbody.AddForce(transform.forward * power, ForceMode.Force);
			turbo = false;
		}
	}

	public void JetpackAcceleration(Vector3 driveDir)
	{
		// Acceleration mode ignores mass, so driveDir is applied directly as an acceleration.
		_hub._rigidbody.AddForce(driveDir, ForceMode.Acceleration);
	}
}
