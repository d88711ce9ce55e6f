using Mirror;
using UnityEngine;

/// <summary>
/// Sends what this player's gun did to the server: each new shot of a copy that makes hit data, and
/// the damage of a hit on another player, which the server takes from that player's life.
/// </summary>
public class NetworkOutputControl : NetworkBehaviour
{
    [HideInInspector] public Hub _hub;

    public bool sendDamage;
    int lastShotCounter;

    /// <summary>
    /// Runs after the Gun's LateUpdate, so the hit data of this frame's shot is in place.
    /// </summary>
    void LateUpdate()
    {
        if (_hub._gun.makeHitData && _hub._gun.shotCounter != lastShotCounter)
        {
            CmdShot(_hub._gun.shotCounter, _hub._gun.hitPoint, _hub._gun.hitNormal, _hub._gun.anyHit);
            lastShotCounter = _hub._gun.shotCounter;
        }

        // Cleared once sent, so one hit costs one damage.
        if (sendDamage)
        {
            CmdDamage(_hub._networkInputDamage.hitOnNetId, _hub._gun.damagePoints);
            sendDamage = false;
        }
    }

    /// <summary>
    /// Keeps the shot on the server copy, where copies that make no hit data draw it from.
    /// </summary>
    [Command]
    public void CmdShot(int shotCount, Vector3 hitPoint, Vector3 hitNormal, bool anyHit)
    {
        _hub._networkInputShot.shotCount = shotCount;
        _hub._networkInputShot.hitPoint = hitPoint;
        _hub._networkInputShot.hitNormal = hitNormal;
        _hub._networkInputShot.anyHit = anyHit;
    }

    [Command]
    void CmdDamage(uint hitOnNetId, int damagePoints)
    {
        GameObject hitPlayer = NetworkIdentity.spawned[hitOnNetId].gameObject;
        hitPlayer.GetComponent<Life>().lifepoints_current -= damagePoints;
        hitPlayer.GetComponent<NetworkInputDamage>().hitByNetId = netId;
    }
}
