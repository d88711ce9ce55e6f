/*
 * Walks NetworkIdentity.spawned, the table of spawned network objects keyed by netId. SetTimer
 * arms the respawn countdown of eliminated players, and TimerOver uses the Respawn component to
 * move players flagged for respawn to a start position, then clears their flag.
 */
using System.Collections.Generic;
using Mirror;
using UnityEngine;

public class RespawnDeadPlayers : NetworkBehaviour
{
    public Deathmatch _deathmatch;
    public Respawn _respawn;

    void Start()
    {
        _respawn = GetComponent<Respawn>();
    }

    public void SetTimer()
    {
        foreach (KeyValuePair<uint, NetworkIdentity> item in NetworkIdentity.spawned)
        {
            if (item.Value.gameObject.GetComponent<Life>())
            {
                if (item.Value.gameObject.GetComponent<Life>().eliminated == true)
                {
                    // The timer is armed only when it has run down to zero or below and no respawn
                    // is pending, so repeated calls do not restart a running countdown.
                    if (item.Value.gameObject.GetComponent<NetworkInputRespawn>().respawnTimer <= 0)
                    {
                        if (item.Value.gameObject.GetComponent<NetworkInputRespawn>().respawn == false)
                        {
                            item.Value.gameObject.GetComponent<NetworkInputRespawn>().respawnTimer = respawnTimeStart;
                        }
                    }
                }
            }
        }
    }

    public void TimerOver()
    {
        foreach (KeyValuePair<uint, NetworkIdentity> item in NetworkIdentity.spawned)
        {
            if (item.Value.gameObject.GetComponent<Life>())
            {
                if (item.Value.gameObject.GetComponent<NetworkInputRespawn>().respawn == true)
                {
                    // Moves the player by its netId key, then clears the flag so the move happens
                    // only once.
                    _respawn.PlayerToStartPosition(item.Key);
                    item.Value.gameObject.GetComponent<NetworkInputRespawn>().respawn = false;
                }
            }
        }
    }

    public float respawnTimeStart = 10;
}
