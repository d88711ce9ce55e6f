/*
 * While spin is set, this turns the object, or its parent, about the up axis every frame by speed
 * times direction degrees per second. clockwise picks the positive or negative axis. When
 * direction is below 1 it climbs back toward 1, so lowering it from outside gives an eased return
 * to full speed.
 */
using UnityEngine;

public class SpinFree : MonoBehaviour
{
    public float speed = 10.0f;
    [Tooltip("Spin: Yes or No")]
    public bool spin = false;
    [HideInInspector]
    public bool clockwise = true;

    [Tooltip("Spin the parent object instead of the object this script is attached to")]
    public bool spinParent = false;

    [HideInInspector]
    public float direction = 1.0f;
    [HideInInspector]
    public float directionChangeSpeed = 2.0f;

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        // RotateUpdate
        if (direction < 1.0f)
        {
            // The rate is 2 / directionChangeSpeed per second, so with the default of 2, direction
            // goes from -1 to 1 in about two seconds. The last step can overshoot 1 slightly.
            direction += Time.deltaTime / (directionChangeSpeed / 2);
        }

        if (spin == true)
        {
            if (clockwise == true)
            {
                if (spinParent == true)
                {
                    // spinParent needs a parent transform. Rotate with no space argument uses
                    // Space.Self, so the axis is the parent's own up.
                    this.transform.parent.transform.Rotate(
                    Vector3.up, speed * direction * Time.deltaTime
                    );
                }
                else
                {
                    transform.Rotate(
                    Vector3.up, speed * direction * Time.deltaTime
                    );
                }
            }
            else
            {
                // Negating the axis reverses the turn while keeping the same speed and easing.
                if (spinParent == true)
                {
                    transform.parent.transform.Rotate(
                    -Vector3.up, speed * direction * Time.deltaTime
                    );
                }
                else
                {
                    transform.Rotate(
                     -Vector3.up, speed * direction * Time.deltaTime
                     );
                }

            }
        }
    }
}
