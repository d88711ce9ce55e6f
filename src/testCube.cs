/*
 * On the server only, keeps this object rigidly attached to platt. Each frame it reapplies the
 * position and rotation stored in platt's space and then stores them again. Clients leave the
 * transform alone.
 */
using UnityEngine;
using Mirror;

public class testCube : NetworkBehaviour
{
    public Transform platt;

    Vector3 lastLocalPos;
    Quaternion diffRotation;

    void Start()
    {
        lastLocalPos = platt.InverseTransformPoint(transform.position);

        diffRotation = Quaternion.Inverse(platt.rotation) * transform.rotation;
    }

    void Update()
    {
      

        if (isServer)
        {
            transform.position = platt.TransformPoint(lastLocalPos);
           transform.rotation = platt.rotation * diffRotation;

            lastLocalPos = platt.InverseTransformPoint(transform.position);

            diffRotation = Quaternion.Inverse(platt.rotation) * transform.rotation;
        }
    }
}
