/*
 * Moves a networked object on the server only, in modes chosen by inspector flags. FixedUpdate
 * applies rotationAxis and moveAxis as local impulses when physical movement is on. Update either
 * turns the Animator off and rotates the transform by rotationAxis each frame, or turns the
 * Animator on. The flags are not exclusive: with frame and animated movement both set, the
 * Animator ends each frame enabled.
 */
using UnityEngine;
using Mirror;

public class ClientAnimator : NetworkBehaviour
{
    [HeaderAttribute("Externals")] 

    public Animator animator;
    public Rigidbody rb;
    [Space]
    [Header("Movement Level")]
    public bool     useFrameMovement;
    public bool     useAnimatedMovement;
    public bool     usePhysicalMovement;
    [Space]
    [Header("Movement Vectors")]
    public Vector3 rotationAxis = new Vector3(0,0,0);
    public Vector3 moveAxis     = new Vector3(0,0,0);
    [Space]
    [Header("Waypoints")]
    public Transform waypoint_1;
    public Transform waypoint_2;
    public Transform waypoint_3;
    public Transform waypoint_4;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any inspector-assigned Animator and Rigidbody with this object's own
        // components.
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        // The Animator starts off, so nothing is animated until Update turns it on in animated
        // mode.
        animator.enabled = false;
    }
    void FixedUpdate()
    {
        if (isServer && usePhysicalMovement) 
        {
            rb.AddRelativeTorque(rotationAxis, ForceMode.Impulse);
            rb.AddRelativeForce(moveAxis, ForceMode.Impulse);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (isServer)
        {
            if (useFrameMovement)
            {
                animator.enabled = false;
                transform.Rotate(rotationAxis);
            }
            if (useAnimatedMovement)
            {
                animator.enabled = true;
            }
        }
        
    }
}
