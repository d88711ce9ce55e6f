/*
 * Empty MonoBehaviour; its Start and Update hooks run but do nothing.
 */
using UnityEngine;

public class BackgroundCamera : MonoBehaviour
{
    void Start()
    {

    }
    void Update()
    {
        
    }
}
