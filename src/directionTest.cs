using UnityEngine;

/// <summary>
/// Holds a target and a direction; no logic uses them.
/// </summary>
public class directionTest : MonoBehaviour
{
    public Transform platt;
    public Vector3 direction;
    private void Start() {
        
    }

    // Update is called once per frame
    void Update()
    {
    }
}
