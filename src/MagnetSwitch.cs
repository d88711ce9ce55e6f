/*
 * Switches the character between snap and fly modes by setting the isActive flags on Snap and Fly.
 * Update measures this object's speed and direction from its change in position each frame.
 * OnTriggerChangeMode hands that motion to the rigidbody when the character leaves a surface.
 * OnAutoChangeMode turns on fly when both flags match or when snap has lost its hit.
 */
using UnityEngine;

public class MagnetSwitch : MonoBehaviour
{
    [HideInInspector]
    public Hub _hub;

    float speed;
    Vector3 direction;
    Vector3 mLastPosition;

    void Start()
    {
        
    }

    
    void FixedUpdate()
    {
            

        
    }

    private void Update()
    {
        // Gives speed in units per second: moving 0.1 units in a 0.02 s frame gives 5.
        // mLastPosition starts at the origin, so the first value is measured from there.
        speed = ((transform.position - mLastPosition).magnitude) / Time.deltaTime;

        direction = (transform.position - mLastPosition).normalized;

        mLastPosition = transform.position;
    }

    public void OnTriggerChangeMode(bool input)
    {
            if (input)
            {
                if (_hub._snap.isActive == true)
                {
                    if (_hub._networkPlayerSetup.debugMagnetSwitch)
                    {
                        Debug.Log(Time.frameCount + " MagnetSwitch: Snap OFF ^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^");
                    }

                    _hub._snap.isActive = false;
                    _hub._fly.isActive = true;

                    // Setting velocity to the measured motion makes a character that was riding a
                    // surface leave it at its real speed.
                    _hub._rigidbody.velocity = direction * speed;
                }
                else if (_hub._fly.isActive == true && _hub._snap.foundHit == true)
                {
                    if (_hub._networkPlayerSetup.debugMagnetSwitch)
                    {
                        Debug.Log(Time.frameCount + " MagnetSwitch: Snap ON vvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvv");
                    }

                    _hub._snap.isActive = true;
                    _hub._fly.isActive = false;
                }
            }
    }

    public void OnAutoChangeMode()
    {
        // Both flags true or both false resolves to fly.
        if (_hub._fly.isActive == _hub._snap.isActive)
        {
            _hub._snap.isActive = false;
            _hub._fly.isActive = true;
            if (_hub._networkPlayerSetup.debugMagnetSwitch)
            {
                Debug.LogWarning(Time.frameCount + " CCC: Fly and Snap is equal! -> Change to True Fly / False Snap ========================================================");
            }
        }

        if (_hub._snap.isActive && _hub._snap.foundHit == false)
        {
            if (_hub._networkPlayerSetup.debugMagnetSwitch)
            {
                Debug.Log(Time.frameCount + " MagnetSwitch: Lost surface connection -> Change to True Fly / False Snap xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
            }
            _hub._snap.isActive = false;
            _hub._fly.isActive = true;
        }
    }
}
