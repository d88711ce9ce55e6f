using UnityEngine;

public class relativeLerp : MonoBehaviour
{
    public bool rotateSurface;
    public Transform platt;
    public Transform targetCube;
    public Transform testCube;
    public Vector3 rotateAxis;
    // Start is called before the first frame update
    void Start()
    {
        platt = this.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if(rotateSurface)
        {


            // rotateAxis is applied as Euler degrees every frame, so the spin speed depends on
            // frame rate.
            platt.Rotate(rotateAxis, Space.Self);
        }
      

            // Each frame closes a deltaTime fraction of the gap. At 60 fps that is about 1.7% per
            // frame.
            this.testCube.right = Vector3.Lerp(this.testCube.right, targetCube.right, 1.0f * Time.deltaTime);
        

        platt.TransformDirection(targetCube.right);
        platt.TransformDirection(this.testCube.right);

    }
}
