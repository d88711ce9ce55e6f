using UnityEngine;
using Mirror;

/// <summary>
/// Only the server simulates this body; on other peers it is made kinematic so physics does not
/// move it there.
/// </summary>
public class physicalNetObject : NetworkBehaviour
{


    void Start()
    {
      
        if (!isServer)
        {
            GetComponent<Rigidbody>().isKinematic = true;
        }

    }

    // Update is called once per frame
    void Update()
    {
     
    }
}
