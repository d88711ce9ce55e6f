using UnityEngine;

public class lookctrltest : MonoBehaviour
{
    public Transform platt;
    private Quaternion rotation;
    private float mouseSensitivity = 10f;

    private float lookUpDown;
    private float lookLeftRight;
    public Transform uppperBody;

    void Start()
    {
        rotation = transform.rotation * Quaternion.Inverse(platt.rotation);
    }

    // Update is called once per frame
    void Update()
    {
        
        lookUpDown    = Input.GetAxis("Mouse Y") * mouseSensitivity;
	    lookLeftRight = Input.GetAxis("Mouse X") * mouseSensitivity;


        transform.rotation = rotation * platt.rotation;  //origin rotation
                                                                    
        // Adds the object's forward to the target's forward, so it turns halfway between the two,
        // with the root's up as up.
        transform.rotation = Quaternion.LookRotation(transform.forward + platt.forward, transform.root.up  ); //output not normalized 

        // The input is scaled by the sensitivity of 10 and by deltaTime, so the turn rate depends
        // on mouse movement per frame.
        transform.Rotate(-lookUpDown * Time.deltaTime, lookLeftRight * Time.deltaTime, 0, Space.Self);

        // Stored without the target's rotation, which the next frame multiplies back in, so the
        // object turns along with the target.
        rotation = transform.rotation * Quaternion.Inverse(platt.rotation); // store rotation
    }
}
