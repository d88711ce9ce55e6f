using System.Collections.Generic;
using Mirror;
using UnityEngine;

/// <summary>
/// The match, on the object the server spawns as "Match(Clone)". On the server it keeps a points
/// entry for every spawned player, gives a killer one point for each elimination, ends the match
/// when a player reaches winnerPoints, and drives the respawn of eliminated players.
/// </summary>
public class Deathmatch : NetworkBehaviour
{
    public Dictionary<uint, int> playersPoints = new Dictionary<uint, int>();
    public int winnerPoints = 5;
    public bool gameOver;

    public GameObject startpositionsGroup;
    public Transform[] startPositions;

    public RespawnOnRestartPlayers _respawnOnRestartPlayers;
    public RespawnDeadPlayers _respawnDeadPlayers;

    // The victim each killer was last given a point for.
    Dictionary<uint, uint> countedKills = new Dictionary<uint, uint>();

    void Start()
    {
        _respawnDeadPlayers = GetComponent<RespawnDeadPlayers>();

        // Respawn draws its index from the group's child count, so the positions are its children.
        startPositions = new Transform[startpositionsGroup.transform.childCount];
        for (int i = 0; i < startPositions.Length; i++)
        {
            startPositions[i] = startpositionsGroup.transform.GetChild(i);
        }
    }

    /// <summary>
    /// Runs after every Update, when each player's Life has taken this frame's damage or revival.
    /// </summary>
    void LateUpdate()
    {
        if (!isServer) return;

        foreach (KeyValuePair<uint, NetworkIdentity> item in NetworkIdentity.spawned)
        {
            if (item.Value.gameObject.GetComponent<Life>())
            {
                if (!playersPoints.ContainsKey(item.Key))
                {
                    playersPoints[item.Key] = 0;
                }
                CountKill(item.Key, item.Value.gameObject.GetComponent<NetworkInputDamage>());
            }
        }

        foreach (int points in playersPoints.Values)
        {
            if (points >= winnerPoints)
            {
                gameOver = true;
            }
        }

        _respawnDeadPlayers.SetTimer();
        _respawnDeadPlayers.TimerOver();
    }

    /// <summary>
    /// Life writes the victim's netId into its killer's youKilledNetId; it stays there until
    /// PlayerGUI clears it after its banner, so a kill is counted when the id changes. A copy that
    /// shows no banner is cleared here instead.
    /// </summary>
    void CountKill(uint killerNetId, NetworkInputDamage damage)
    {
        countedKills.TryGetValue(killerNetId, out uint counted);
        if (damage.youKilledNetId != 0 && damage.youKilledNetId != counted)
        {
            playersPoints[killerNetId]++;
        }
        countedKills[killerNetId] = damage.youKilledNetId;

        if (damage._hub._playerGUI.isActive == false)
        {
            damage.youKilledNetId = 0;
        }
    }
}
