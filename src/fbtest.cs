using UnityEngine;

public class fbtest : MonoBehaviour
{
    public Transform child;
    public Vector3 worldPos;
    void Start()
    {
        // Computed only once at Start, so it goes stale if either object moves.
        worldPos = transform.TransformPoint(child.localPosition);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
