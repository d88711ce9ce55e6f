/*
 * Tracks lifepoints and the eliminated flag, and on a death caused by another player tells the
 * killer who died. Each Update, a held selfKill input forces lifepoints to 0. Positive lifepoints
 * clear eliminated, while zero or below sets it once.
 */
using UnityEngine;
using Mirror;

public class Life : NetworkBehaviour
{
    [HideInInspector]
    public Hub _hub;
    public int lifepoints_base = 100;
    public int lifepoints_current = 100;
    public bool eliminated;

    public bool yourDataToKiller;
    public uint yourKillerID;

    void Start()
    {
        
    }

    
    void Update()
    {

        if (_hub._userInput.pinput.selfKill)
        {
            this.lifepoints_current = 0;
            Debug.Log("Player " + this.GetComponent<NetworkIdentity>().netId + " killed himself");
        }

        // eliminated works as an edge latch: the death branch below runs once per drop to zero,
        // and lifepoints restored elsewhere re-arm it.
        if (lifepoints_current > 0)
        {
            if (eliminated == true)
            {
                if (_hub._networkPlayerSetup.debugDamage)
                {
                    Debug.Log("Debug Damage // LIFE " + this.GetComponent<NetworkIdentity>().netId + ": available Lifepoints NOT eliminated");
                }
                eliminated = false;
            }
        }

        if (lifepoints_current <= 0)
        {
            if (eliminated == false)
            {
                if (_hub._networkPlayerSetup.debugDamage)
                {
                    Debug.Log("Debug Damage // LIFE " + this.GetComponent<NetworkIdentity>().netId + ": eliminated by " + _hub._networkInputDamage.hitByNetId);
                }
                // On a self-kill no killer is reported, so hitByNetId is only read for deaths
                // caused by damage.
                if (!_hub._userInput.pinput.selfKill) // Death by Player
                {
                    YourIDforKiller();
                }
                eliminated = true;
            }
        }
    }

    void YourIDforKiller()
    {
        if (_hub._networkPlayerSetup.debugDamage)
        {
            Debug.Log("Debug Damage // NIC " + this.GetComponent<NetworkIdentity>().netId + " : give killer " + _hub._networkInputDamage.hitByNetId + " your netid " + this.GetComponent<NetworkIdentity>().netId);
        }

        // Looks up the killer by hitByNetId in Mirror's spawned table. The id must be present
        // there, because the dictionary indexer throws for an unknown key.
        GameObject killer = NetworkIdentity.spawned[_hub._networkInputDamage.hitByNetId].gameObject;

        if (_hub._networkPlayerSetup.debugDamage)
        {
            Debug.Log("Debug Damage // NIC " + this.GetComponent<NetworkIdentity>().netId + " : your killer is " + killer);
        }

        // This writes straight into the killer's component as it exists on this peer; nothing here
        // sends it over the network.
        killer.GetComponent<NetworkInputDamage>().youKilledNetId = this.GetComponent<NetworkIdentity>().netId;

        if (_hub._networkPlayerSetup.debugDamage)
        {
            Debug.Log("Debug Damage // NIC " + this.GetComponent<NetworkIdentity>().netId + " : your killers got your netid " + killer.GetComponent<NetworkInputDamage>().youKilledNetId);
        }
    }
}
