/// <summary>
/// Holds the last shot the server got from this player's owner (shotCount, hitPoint, hitNormal,
/// anyHit). A copy whose Gun makes no hit data draws its laser from them, so it ends where the
/// shooter's ray ended.
/// </summary>
public class NetworkInputShot : ServerNetworkInputControl
{
    /// <summary>
    /// Runs before the Gun's LateUpdate draws the shot of this frame.
    /// </summary>
    void Update()
    {
        if (_hub._gun.makeHitData == false)
        {
            _hub._gun.hitPoint = hitPoint;
            _hub._gun.hitNormal = hitNormal;
            _hub._gun.anyHit = anyHit;
        }
    }
}
