using System.Collections.Generic;
using Mirror;
using UnityEngine;

/// <summary>
/// After game over, counts restartTime down on the server; at its end every player stands at a start
/// position with full life, all points are 0 and the match goes on.
/// </summary>
public class RespawnOnRestartPlayers : NetworkBehaviour
{
    public Deathmatch _deathmatch;
    public Respawn _respawn;

    public float restartTimeStart = 10;
    public float restartTime = 10;

    void Start()
    {
        _respawn = GetComponent<Respawn>();
    }

    void Update()
    {
        if (!isServer) return;

        if (_deathmatch.gameOver == false)
        {
            restartTime = restartTimeStart;
            return;
        }

        restartTime -= Time.deltaTime;

        if (restartTime <= 0)
        {
            foreach (KeyValuePair<uint, NetworkIdentity> item in NetworkIdentity.spawned)
            {
                if (item.Value.gameObject.GetComponent<Life>())
                {
                    _respawn.PlayerToStartPosition(item.Key);
                    _deathmatch.playersPoints[item.Key] = 0;

                    // A countdown still running for an eliminated player would move it once more,
                    // and one would start this frame while its Life still reads eliminated.
                    item.Value.gameObject.GetComponent<Life>().eliminated = false;
                    item.Value.gameObject.GetComponent<NetworkInputRespawn>().respawnTimer = 0;
                    item.Value.gameObject.GetComponent<NetworkInputRespawn>().respawn = false;
                }
            }
            _deathmatch.gameOver = false;
        }
    }
}
