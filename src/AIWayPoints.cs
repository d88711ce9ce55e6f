using UnityEngine;

/// <summary>
/// Holds four waypoint references; no logic uses them.
/// </summary>
public class AIWayPoints : MonoBehaviour
{
    public Transform waypoint_1;
    public Transform waypoint_2;
    public Transform waypoint_3;
    public Transform waypoint_4;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
