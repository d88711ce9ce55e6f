/*
 * On the server, turns the object each frame by rotationAxis degrees in world space, with no
 * deltaTime scaling. With limitRotation set, the axis is negated when the local z angle leaves the
 * band around zero.
 */
using UnityEngine;
using Mirror;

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
                // z is a readout of the world angle; the checks below read the local angle
                // instead.
                z = transform.eulerAngles.z;
                // Past 45 degrees either way the axis flips, so the tilt swings between -45 (315)
                // and 45.
                if (transform.localEulerAngles.z > 45 && transform.localEulerAngles.z < 180)
                {
                    rotationAxis *= -1;
                }
                if (transform.localEulerAngles.z < 315 && transform.localEulerAngles.z >= 180)
                {
                    rotationAxis *= -1;
                }
            }
            // This frame's step already uses any flipped axis: with axis (0,0,1) and a local z of
            // 46, the object turns by (0,0,-1).
            transform.Rotate(rotationAxis,Space.World);
        }
    }
}
