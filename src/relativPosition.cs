/*
 * Moves a networked body over a surface and, when makeRelative is set, stores its position and
 * rotation in the surface's local space so it rides along as the surface moves or turns. The local
 * player reads keyboard and mouse axes and sends them to the server by command. Every instance
 * then runs the same movement from the input values it holds. Each frame the body is translated,
 * optionally snapped one unit along the ground normal below, and turned so its up matches that
 * normal. A spine transform is then turned by the mouse, and the relative values are saved for the
 * next frame.
 */
using UnityEngine;
using Mirror;

public class relativPosition : NetworkBehaviour
{


    public bool makeRelative;
    public bool doRayCast;

    public float moveSpeed = 1f;

    /// <summary>
    /// This is kept between frames. After a missed raycast it holds an empty hit with a zero point
    /// and normal.
    /// </summary>
    RaycastHit rayHit;
    Vector3 localPos;
    public bool moveSurface = false;
    public Transform movingSurface;
    public Vector3 rotationAxis;

    public float forwardBackward;
    public float leftRight;
    public float lookUpDown;
    public float lookLeftRight;
    private float mouseSensitivity = 20f;
    /// <summary>
    /// This is written only at the end of BasicRelativeMovement; until then it is an all-zero
    /// quaternion, not identity.
    /// </summary>
    Quaternion rot;
    public Transform spine;
    Quaternion spineRot;
    float angle;
    Vector3 crossRight;

    // Start is called before the first frame update
    void Start()
    {
        // Takes whatever collider lies within 1.5 units below as the surface. If nothing is hit,
        // movingSurface must already be assigned for the next lines.
        if (Physics.Raycast(transform.position, -transform.up, out rayHit, 1.5f))
        {
            Debug.DrawRay(rayHit.point, rayHit.normal, Color.yellow);
            movingSurface = rayHit.collider.transform;
        }


        localPos = movingSurface.InverseTransformPoint(transform.position);
        // Keeping the spine rotation in surface space lets later surface turns carry the spine
        // with them.
        spineRot = makeRelative ? Quaternion.Inverse(movingSurface.rotation) * spine.rotation : spine.rotation;



    }

    // Update is called once per frame
    void Update()
    {


        if (isLocalPlayer)
        {
            UserInput();



            SendUserInput();
        }

              // This runs on every instance. Each one moves the body using the input fields it
              // holds locally.
              BasicRelativeMovement();

    }

    void UserInput()
    {
        forwardBackward = Input.GetAxisRaw("Vertical");
        leftRight = Input.GetAxisRaw("Horizontal");

        lookUpDown = Input.GetAxis("Mouse Y") * mouseSensitivity;
        lookLeftRight = Input.GetAxis("Mouse X") * mouseSensitivity;


    }
    void SendUserInput()
    {
        Debug.Log("send input");
        CmdUserInput(forwardBackward,leftRight,lookUpDown, lookLeftRight);
    }

    /// <summary>
    /// This runs on the server with the client's values. These are plain fields, so only the
    /// server's copy changes.
    /// </summary>
    [Command]
    public void CmdUserInput(float fB, float lR, float lUD, float lLR)
    {

        forwardBackward = fB;
        leftRight = lR;
        lookUpDown = lUD;
        lookLeftRight = lLR;
        Debug.Log("recieved input");
  
    }

    void BasicRelativeMovement()
    {

        if (makeRelative)
        {
            // Reapplying the stored local pose makes the body follow any surface motion since the
            // last frame.
            transform.position = movingSurface.TransformPoint(localPos);
            transform.rotation = movingSurface.rotation * rot;


        }
        Debug.DrawRay(transform.position, -transform.up, Color.red);

        if (doRayCast)
        {



            if (Physics.Raycast(transform.position, -transform.up, out rayHit, 1.5f))
            {
                Debug.DrawRay(rayHit.point, rayHit.normal, Color.yellow);

            }
            if (makeRelative)
            {

                // Puts the body one unit along the hit normal; a hit at (0,0,0) on flat ground
                // gives (0,1,0).
                localPos = movingSurface.InverseTransformPoint(rayHit.point + rayHit.normal);
                transform.position = movingSurface.TransformPoint(localPos);
            }
            else
            {

                transform.position = rayHit.point + rayHit.normal;
            }
        }

        transform.Translate(leftRight * moveSpeed * Time.deltaTime, 0, forwardBackward * moveSpeed * Time.deltaTime, Space.Self);

        



        if (makeRelative)
        {
            var inverseLocalRight = movingSurface.InverseTransformDirection(transform.right);
            crossRight = movingSurface.TransformDirection(inverseLocalRight);

        }
        else
        {
            crossRight = transform.right;

        }

        // This is the signed yaw of the spine against the body about the body's up. Beyond 30
        // degrees either way, the body's right is drawn toward the spine's right, so the body
        // turns only after the upper body twists far enough.
        angle = Vector3.SignedAngle(transform.forward, spine.forward, transform.up);

        if (angle > 30)
        {


            Vector3 inverseLocalLook;

            if (makeRelative)
            {
                inverseLocalLook = movingSurface.InverseTransformDirection(spine.right);
                Vector3 relative_LookDir = movingSurface.TransformDirection(inverseLocalLook);
                // A factor of deltaTime closes roughly 1/60 of the gap per frame at 60 fps, which
                // gives a gradual turn. The non-relative branch below snaps at once.
                crossRight = Vector3.Lerp(crossRight, relative_LookDir, 1.0f * Time.deltaTime);
            }
            else
            {
                crossRight = spine.right;
            }





        }
        if (angle < -30)
        {



            Vector3 inverseLocalLook;

            if (makeRelative)
            {
                inverseLocalLook = movingSurface.InverseTransformDirection(spine.right);
                Vector3 relative_LookDir = movingSurface.TransformDirection(inverseLocalLook);
                crossRight = Vector3.Lerp(crossRight, relative_LookDir, 1.0f * Time.deltaTime);
            }
            else
            {
                crossRight = spine.right;
            }

        }

        Debug.DrawRay(rayHit.point, crossRight, Color.cyan);
        Vector3 bodyNormal = rayHit.normal;
        // Crossing right with the normal gives a forward lying in the ground plane, so
        // LookRotation puts the body's up on the normal and its right near crossRight.
        Vector3 crossDir = Vector3.Cross(crossRight, bodyNormal);

        Quaternion targetRotation = Quaternion.LookRotation(crossDir, bodyNormal);
        transform.rotation = targetRotation;



        if (makeRelative)
        {
            // Restoring the spine from its saved rotation before the mouse turn makes turns
            // accumulate from the last frame's result.
            spine.rotation = movingSurface.rotation * spineRot;

        }
        else
        {
            spine.rotation = spineRot;

        }





        // This keeps the spine's forward but makes its up the body's up, which removes any roll.
        spine.rotation = Quaternion.LookRotation(spine.forward, transform.up);
        // Pitch is negated so that an upward mouse move tilts the spine up.
        spine.Rotate(-lookUpDown * Time.deltaTime, lookLeftRight * Time.deltaTime, 0, Space.Self);



      

        if (makeRelative)
        {
            spineRot = Quaternion.Inverse(movingSurface.rotation) * spine.rotation;

        }
        else
        {
            spineRot = spine.rotation;

        }


        if (makeRelative)
        {
            // These are saved for the reapply at the top of this method on the next frame.
            rot = Quaternion.Inverse(movingSurface.rotation) * transform.rotation;
            localPos = movingSurface.InverseTransformPoint(transform.position);
        }
    }
}
