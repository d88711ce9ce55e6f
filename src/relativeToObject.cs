/*
 * Pins this object to a point in relativeTo's local space, captured at Start, so it follows that
 * transform. When ground lies within one unit below, it also turns so its up matches the hit
 * normal and its right follows upperBody's right. On a miss the rotation stays unchanged.
 */
using UnityEngine;

public class relativeToObject : MonoBehaviour
{
    public Transform relativeTo;
    private Vector3 relativeLocPos;
    private RaycastHit raycastHit;
    private Ray ray;



    public Transform upperBody;
    // Start is called before the first frame update
    void Start()
    {
        relativeLocPos = relativeTo.InverseTransformPoint(transform.position);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 crossRight = upperBody.right;

        transform.position = relativeTo.TransformPoint(relativeLocPos);

        ray = new Ray(transform.position, -transform.up);

        if (Physics.Raycast(ray, out raycastHit, 1.0f))
        {


            Vector3 bodyNormal = raycastHit.normal;
            Vector3 crossDir = Vector3.Cross(crossRight, bodyNormal);


            Quaternion targetRotation = Quaternion.LookRotation(crossDir, bodyNormal);
            transform.rotation = targetRotation;


        }
    }
}
