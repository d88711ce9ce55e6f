/*
 * Empty MonoBehaviour; its Start and Update hooks do nothing.
 */
using UnityEngine;

public class InputMap : MonoBehaviour
{

    void Start()
    {

    }
    void Update()
    {

    }
}
