/*
 * Start gives the match object to the three network input components. For non-local players,
 * Update replaces pinput with the replicated _playerKeyMap and applies lookRotation to the look
 * controller.
 */
using UnityEngine;
using Mirror;

[RequireComponent(typeof(NetworkInputShot))]
[RequireComponent(typeof(NetworkInputDamage))]
[RequireComponent(typeof(NetworkInputRespawn))]
public class NetworkInputControl : NetworkBehaviour
{
    [HideInInspector]
    public Hub _hub;
    public GameObject match;

    [Space]
    public Quaternion lookRotation;

    public PlayerInputMap _playerKeyMap;

    void Start()
    {
        match = GameObject.Find("Match(Clone)");
        _hub._networkInputShot.match = match;
        _hub._networkInputDamage.match = match;
        _hub._networkInputRespawn.match = match;
    }

    void FixedUpdate()
    {
        
    }

    private void Update()
    {
        if (!isLocalPlayer)
        {
            _hub._userInput.pinput = _playerKeyMap;
        }

        // Other player can see
        if (!isLocalPlayer && _hub.lookController.rotation != lookRotation)
        {
            _hub.lookController.rotation = lookRotation;
        }
    }
}
