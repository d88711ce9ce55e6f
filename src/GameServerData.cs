/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class GameServerData : MonoBehaviour
{
    private void Start() {
        
    }
    void Update()
    {
    }
}
