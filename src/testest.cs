/*
 * Walks a hips transform across a platt surface that can spin, storing the hips position in
 * platt's space so it rides along. Each frame it applies keyboard translation, casts down from
 * this object, lifts the hips one unit along the hit normal, and aligns them to that normal using
 * a right vector kept in platt space. The spine is then restored from its platt-relative rotation,
 * levelled to the hips' up, turned by the mouse and stored back.
 */
using UnityEngine;
using Mirror;

public class testest : MonoBehaviour
{
  
    public Vector3 plattRotation = new Vector3(0, 0, 0);
    public bool turnSurface;

    public bool useLerp;
    public bool setHipsVector;

    public Transform platt;
    public Transform hips;
    public Transform spine;

   

    float mouseSensitivity = 10f;
    public float moveSpeed = 0.5f;
    private float forwardBackward;
    private float leftRight;

    private float lookUpDown;
    private float lookLeftRight;

    private Vector3 crossRight;
    private Quaternion targetRotation;


    public float angle;

    private Vector3 hipsPosLocal;
    private RaycastHit rayHit1, rayHit2;

    bool wait;

    public Transform lerpCube;
    private Quaternion lerpRot;
    private Vector3 relative_LerpDir;
    public Transform targetCube;
    private Quaternion targetRot;
    private Vector3 relative_TargetDir;
    private Quaternion rot;
    private Vector3 localDir;
    private Vector3 localLerpDir;
    public Transform beforeRayCube;

    // Start is called before the first frame update
    void Start()
    {

        lerpRot = Quaternion.identity;
        targetRot = Quaternion.identity;

        // localDir gives the hips their right vector until the spine first twists more than 30
        // degrees.
        hipsPosLocal = platt.InverseTransformPoint(hips.position);
        localDir = platt.InverseTransformDirection(spine.right);

    }

    // Update is called once per frame
    void Update()
    {


        if (turnSurface)
        {


            // plattRotation is in degrees per frame, so the spin speed follows the frame rate.
            platt.Rotate(plattRotation, Space.Self);
        }




        hips.position = platt.TransformPoint(hipsPosLocal);

        forwardBackward = Input.GetAxisRaw("Vertical");
        leftRight = Input.GetAxisRaw("Horizontal");


        // There is no deltaTime here, so a moveSpeed of 0.5 moves half a unit per frame while a
        // key is held.
        hips.Translate(leftRight * moveSpeed, 0, forwardBackward * moveSpeed, Space.Self);
        Debug.DrawRay(hips.position, -hips.up, Color.cyan);


        // Casts from this object along the hips' down. A second ray then follows the hit normal.
        // On a miss rayHit1 is empty and nothing below has ground to place the hips on.
        if (Physics.Raycast(transform.position, -hips.up, out rayHit1, 1.1f))
        {
            Debug.Log("ray 1 hitted");
            Debug.DrawRay(rayHit1.point, rayHit1.normal, Color.red);

            if (Physics.Raycast(transform.position, -rayHit1.normal, out rayHit2, 1.1f))
            {
                Debug.Log("ray 2 hitted");
                Debug.DrawRay(transform.position, -rayHit2.normal, Color.green);

            }

        }
        // hipsPosLocal is updated only after a hit, so translation made on a miss frame is undone
        // when the next frame restores the stored position.
        if (rayHit1.collider == null) return;



        hipsPosLocal = platt.InverseTransformPoint(rayHit1.point + rayHit1.normal);
        hips.position = platt.TransformPoint(hipsPosLocal);

        angle = Vector3.SignedAngle(hips.forward, spine.forward, hips.up);

        // Only a spine yaw beyond 30 degrees either way replaces the stored right vector. Within
        // that range the last direction is kept, so the hips lag behind the upper body.
        if (angle > 30)
        {
            localDir = platt.InverseTransformDirection(spine.right);
        }
        if (angle < -30)
        {
            localDir = platt.InverseTransformDirection(spine.right);  //be carefull with wrong values
        }

        // This draws last frame's direction, because relative_TargetDir is assigned on the next
        // line.
        Debug.DrawRay(platt.TransformPoint(0, 0.55f, 0), relative_TargetDir * 10, Color.red);


        relative_TargetDir = platt.TransformDirection(localDir);
        crossRight = relative_TargetDir;




        Vector3 bodyNormal = rayHit1.normal;
        Vector3 crossDir = Vector3.Cross(crossRight, bodyNormal);

        targetRotation = Quaternion.LookRotation(crossDir, bodyNormal);


        hips.rotation = targetRotation;


        // targetRot starts as identity, so on the first frame the spine takes platt's rotation.
        // After that it is the spine rotation saved at the end of the previous frame.
        spine.rotation = platt.rotation * targetRot;
        spine.rotation = Quaternion.LookRotation(spine.forward, hips.up);

        lookUpDown = Input.GetAxis("Mouse Y") * mouseSensitivity;
        lookLeftRight = Input.GetAxis("Mouse X") * mouseSensitivity;

        spine.Rotate(-lookUpDown * Time.deltaTime, lookLeftRight * Time.deltaTime, 0, Space.Self);

        // Storing the rotation relative to platt lets the spine turn with the surface next frame
        // while keeping its mouse turns.
        targetRot = Quaternion.Inverse(platt.rotation) * spine.rotation;
    }
}
