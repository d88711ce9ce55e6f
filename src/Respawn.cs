/*
 * Moves a player, looked up by netId, to a randomly chosen start position and refills its life to
 * the base value.
 */
using Mirror;
using UnityEngine;

public class Respawn : NetworkBehaviour
{
  public Deathmatch _deathmatch;



  public void PlayerToStartPosition(uint playerID)
  {
    GameObject currentPlayer = NetworkIdentity.spawned[playerID].gameObject;

    // The integer Random.Range excludes its upper bound. With 4 children this picks 0 through 3,
    // so startPositions needs at least childCount entries.
    int randomChildIndice = Random.Range(0, _deathmatch.startpositionsGroup.transform.childCount);
    currentPlayer.transform.position = _deathmatch.startPositions[randomChildIndice].position;
    currentPlayer.transform.rotation = _deathmatch.startPositions[randomChildIndice].rotation;

    int currentPlayerLifeBase = currentPlayer.GetComponent<Life>().lifepoints_base;
    currentPlayer.GetComponent<Life>().lifepoints_current = currentPlayerLifeBase;
  }
}
