/*
 * Only Movement acts: it logs and adds a one-off impulse of 10 along the look controller's forward
 * to the hub's rigidbody. The jump flags and raycast fields are not read here.
 */
using UnityEngine;

public class Jump : MonoBehaviour
{
    public Hub _hub;
    public bool onlyRender;

    public bool isJumpAim;
    public bool isJump;

    Ray ray;
    RaycastHit rayHit;
    public LayerMask ignoreScanLayers;

    public Vector3 jumpPoint;
    public Vector3 jumpNormal;
    public bool isJumpMovement;
    public Vector3 jumpDirection;

    public bool aim;
    public bool move;

    // Start is called before the first frame update
    void Start()
    {
        // Inverting the mask makes it select every layer except the ones picked in the inspector.
        this.ignoreScanLayers = ~ignoreScanLayers;
    }

    // Update is called once per frame
    void Update()
    {
        
            
             
    }

    void FixedUpdate()
    {
        
            
    }

    public void Movement()
    {
            Debug.Log("Jump");
            _hub._rigidbody.AddForce(_hub.lookController.forward * 10, ForceMode.Impulse);
        
            
        
    }
}
