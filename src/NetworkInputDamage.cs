/// <summary>
/// The damage fields of this player: whom its gun hit (hitOnNetId), who hit it last (hitByNetId)
/// and whom it eliminated (youKilledNetId, shown by PlayerGUI and counted by Deathmatch).
/// </summary>
public class NetworkInputDamage : ServerNetworkInputControl
{
}
