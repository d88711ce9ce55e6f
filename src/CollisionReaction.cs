using UnityEngine;

/// <summary>
/// Copies body velocity into inspector-visible fields once per frame.
/// </summary>
public class CollisionReaction : MonoBehaviour
{
    [HideInInspector] public Hub _hub;
    public Vector3 rigidbodyVelocity;
    public float rigidbodyVelocityMagnitude;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        rigidbodyVelocity = _hub._rigidbody.velocity;
        rigidbodyVelocityMagnitude = _hub._rigidbody.velocity.magnitude;
    }
}
