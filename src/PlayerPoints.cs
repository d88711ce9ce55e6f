/*
 * Holds a kill count and a setPoints flag for the player; Start and Update change neither.
 */
using Mirror;
using UnityEngine;

public class PlayerPoints : MonoBehaviour
{
    [HideInInspector]
    public Hub _hub;

    public int kills;
    public bool setPoints;

    private void Start()
    {
    }

    private void Update()
    {
        if (_hub._networkPlayerSetup.isServer) ;
    }
}
