using UnityEngine;

/// <summary>
/// The respawn countdown of this player. RespawnDeadPlayers starts it on the server; when it runs
/// out, respawn is set until RespawnDeadPlayers.TimerOver has moved the player back.
/// </summary>
public class NetworkInputRespawn : ServerNetworkInputControl
{
    void Update()
    {
        if (isServer && respawnTimer > 0)
        {
            respawnTimer -= Time.deltaTime;

            if (respawnTimer <= 0)
            {
                respawn = true;
            }
        }
    }
}
