using UnityEngine;
using Mirror;

/// <summary>
/// Only the server rotates the object; clients see the result through whatever syncs the transform.
/// </summary>
public class rotateCollider : NetworkBehaviour
{
    public Vector3 rotationAxis;
    public float z;
    public bool limitRotation;

    void Start()
    {
        
    }

    void FixedUpdate()
    {
        
        
    }

    void Update()
    {
        if (isServer)
        {
            
            
            if (limitRotation)
            {
                z = transform.eulerAngles.z;
                if (transform.localEulerAngles.z > 45)
                {
                    // Flips direction every frame while above 45 degrees, so the axis can
                    // oscillate.
                    rotationAxis *= -1;
                }
                if (transform.localEulerAngles.z < 315)
                {
                    // Multiplying by 1 leaves the axis unchanged.
                    rotationAxis *= 1;
                }
            }
            transform.Rotate(rotationAxis,Space.World);
        }
    }
}
