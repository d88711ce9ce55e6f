/*
 * Drives three transforms as a test. This object spins slowly, c turns with the mouse, and b, when
 * ground lies within one unit below it, aligns its up to the hit normal with its right taken from
 * c. Debug rays draw the forward of b and c, and c's right from b's position.
 */
using UnityEngine;

public class rotationTest : MonoBehaviour
{
    public Transform a;
    public Transform b;
    public Transform c;

    public Quaternion rot;

    Ray ray;

    private Vector3 worldDirection;
    private Vector3 newLocalDirection;

    private float lookUpDown;
    private float lookLeftRight;
    private float mouseSensitivity = 10f;

    Quaternion rotDiffrence;
    Color color;

    public Transform referenceRot;


    public bool onLimit;

    private Vector3 onLimitForward;
    private Vector3 newB_Forward;

    private Quaternion baseRot;

    private RaycastHit raycastHit;

    private Vector3 relativeLocPos;
    // Start is called before the first frame update
    void Start()
    {
        // Because a is this transform, relativeLocPos becomes (0,0,0), and the position line in
        // Update returns the current position.
        a = this.transform;

        color = Color.green;

    
        rot = Quaternion.identity;

        relativeLocPos = a.InverseTransformPoint(transform.position);
    }

    // Update is called once per frame
    void Update()
    {

        transform.position = a.TransformPoint(relativeLocPos);

        // This turns 0.1 degrees per frame about local Y, so the speed depends on frame rate: 6
        // degrees per second at 60 fps.
        transform.Rotate(0,0.1f,0);

        lookUpDown = Input.GetAxis("Mouse Y") * mouseSensitivity;
        lookLeftRight = Input.GetAxis("Mouse X") * mouseSensitivity;


        // Pitch is negated so an upward mouse move tilts c up; c must be assigned in the
        // Inspector.
        c.Rotate(-lookUpDown * Time.deltaTime, lookLeftRight * Time.deltaTime, 0, Space.Self);


        Debug.DrawRay(b.transform.position, b.forward * 10 , color);
        Debug.DrawRay(c.transform.position, c.forward * 10, color);
        Vector3 crossRight = c.right;
        Debug.DrawRay(b.transform.position, crossRight * 10, Color.blue);









        ray = new Ray(b.position, -b.up);

        if (Physics.Raycast(ray, out raycastHit, 1.0f))
        {

            Vector3 bodyNormal = raycastHit.normal;
            // If c's right is parallel to the normal, this cross is zero and LookRotation has no
            // forward to use.
            Vector3 crossDir = Vector3.Cross(crossRight, bodyNormal);


            Quaternion targetRotation = Quaternion.LookRotation(crossDir, bodyNormal);
            b.rotation = targetRotation;
            rotDiffrence = Quaternion.FromToRotation(a.forward, b.forward);
        }
    }
}
