/*
 * Configures a networked player object once per instance, based on its role on this machine. Start
 * appends the netId to the GameObject name and then calls PlayerCCCSetup. PlayerCCCSetup picks one
 * of four Inspector flag groups: owning client that is not host, server copy of a player it does
 * not own, remote copy on a pure client, or host-owned player. It copies that group onto the
 * character control center, animation, GUI, gun and jump components reached through _hub.
 * PlayerRagdoll.Alive calls PlayerCCCSetup again, so the same role flags come back after death
 * clears them.
 */
using UnityEngine;
using Mirror;

public class NetworkPlayerSetup : NetworkBehaviour
{
  /// <summary>
  /// Must be assigned before Start runs, because PlayerCCCSetup reads every target component
  /// through it.
  /// </summary>
  [HideInInspector] public Hub _hub;

  /// <summary>
  /// Overwritten in Start with the GameObject name as it was before the netId suffix was added.
  /// </summary>
  public string playerBaseName;

  [Space]
  [Header("Active Debug Lines")]
  public bool debugShot;
  public bool debugDamage;
  /// <summary>
  /// Gates the role log in Start and the "setup done" log at the end of each PlayerCCCSetup branch.
  /// </summary>
  public bool debugNPS;
  public bool debugGUI;
  public bool debugMagnetSwitch;
  public bool debugLife;

  /// <summary>
  /// isServer, isLocalPlayer and netId are read here, so this logs whatever role Mirror reports for
  /// this object when Start runs.
  /// </summary>
  private void Start()
  {
    if (debugNPS)
    {
      Debug.Log("NPS: is Server: " + isServer + "/ is LocalPlayer: " + isLocalPlayer);
    }

    PlayerGameObjectNameByNetID();
    PlayerCCCSetup();
  }

  // subfunctions:
  private void PlayerGameObjectNameByNetID()
  {
    // Saves the unsuffixed name first, so the base name can still be read after the rename below.
    playerBaseName = gameObject.name;
    // Appends the network id so each player copy gets its own name, e.g. "Player" with netId 7
    // becomes "Player7".
    gameObject.name = gameObject.name + netId;
  }

  // Named PlayerSETUP so PlayerSETUP is done for that GO right when Spawn "Start" > Setup is not run on Player Prefab!!!
  public void PlayerCCCSetup()
  {
    // If is not a server, but is a localplayer; is an owned client but NOT HOST
    if (isLocalPlayer && !isServer)
    {
      // Owning client that is not host. The four branches test isLocalPlayer, isServer and
      // isClient so that at most one matches. If an instance is neither server nor client, no
      // branch runs and the components keep their current values.
      _hub._characterConrolCenter.allowRagdoll = localRagdoll;
      _hub._characterConrolCenter.allowMagnetSwitch = localMagnetSwitch;
      _hub._characterConrolCenter.allowFlyMovement = localFlyMovement;
      _hub._characterConrolCenter.allowSnapMovement = localSnapMovement;
      _hub._characterConrolCenter.allowCollisionDamper = localCollisionDamper;
      _hub._characterConrolCenter.allowLookControl = localLookControl;
      _hub._characterConrolCenter.allowGun = localGun;
      _hub._characterConrolCenter.allowRootFollowLook = localRootFollowLook;
      _hub._characterConrolCenter.allowTPSCamera = localTPSCamera;
      _hub._characterConrolCenter.allowJump = localJump;
      _hub._characterConrolCenter.allowSnap = localSnap;
      _hub._characterConrolCenter.allowSurfaceCheck = localSurfaceCheck;
      // The last five assignments in each branch go to components other than the control center:
      // animation and GUI activation, bullet rendering, hit data creation, and render-only
      // jumping.
      _hub._animationCenter.isActive = isLocalAnimActive;
      _hub._playerGUI.isActive = isLocalGUIActive;
      _hub._gun.renderBullet = localRenderBullet;
      _hub._gun.makeHitData = localHitInfoBullet;
      _hub._jump.onlyRender = localOnlyRender;

      if (debugNPS) { Debug.Log(netId + " NPS Script: Localplayer setup done"); }
    }
    // If is a server, but not a localplayer; is NO OWNED CLIENT but is a server/host
    else if (isServer && !isLocalPlayer)
    {
      // Server-side copy of a player it does not own. This covers other players' objects on a
      // dedicated server or on a host.
      _hub._characterConrolCenter.allowRagdoll = serverRagdoll;
      _hub._characterConrolCenter.allowMagnetSwitch = serverMagnetSwitch;
      _hub._characterConrolCenter.allowFlyMovement = serverFlyMovement;
      _hub._characterConrolCenter.allowSnapMovement = serverSnapMovement;
      _hub._characterConrolCenter.allowCollisionDamper = serverCollisionDamper;
      _hub._characterConrolCenter.allowLookControl = serverLookControl;
      _hub._characterConrolCenter.allowGun = serverGun;
      _hub._characterConrolCenter.allowRootFollowLook = serverRootFollowLook;
      _hub._characterConrolCenter.allowTPSCamera = serverTPSCamera;
      _hub._characterConrolCenter.allowJump = serverJump;
      _hub._characterConrolCenter.allowSnap = serverSnap;
      _hub._characterConrolCenter.allowSurfaceCheck = serverSurfaceCheck;
      _hub._animationCenter.isActive = isServerAnimActive;
      _hub._playerGUI.isActive = isServerGUIActive;
      _hub._gun.renderBullet = serverRenderBullet;
      _hub._gun.makeHitData = serverHitInfoBullet;
      _hub._jump.onlyRender = serverOnlyRender;

      if (debugNPS) { Debug.Log(netId + " NPS Script: Server setup done"); }
    }
    // If is a client, is not a local player on instance or the instance is not the server; is a REMOTE CLIENT
    else if (isClient && !isLocalPlayer && !isServer)
    {
      // Copy of another player's character on a client that is not the server. Only replicated
      // state drives it, so most movement and control flags default to off in its group.
      _hub._characterConrolCenter.allowRagdoll = otherClientRagdoll;
      _hub._characterConrolCenter.allowMagnetSwitch = otherClientMagnetSwitch;
      _hub._characterConrolCenter.allowFlyMovement = otherClientFlyMovement;
      _hub._characterConrolCenter.allowSnapMovement = otherClientSnapMovement;
      _hub._characterConrolCenter.allowCollisionDamper = otherClientCollisionDamper;
      _hub._characterConrolCenter.allowLookControl = otherClientLookControl;
      _hub._characterConrolCenter.allowGun = otherClientGun;
      _hub._characterConrolCenter.allowRootFollowLook = otherClientRootFollowLook;
      _hub._characterConrolCenter.allowTPSCamera = otherClientTPSCamera;
      _hub._characterConrolCenter.allowJump = otherClientJump;
      _hub._characterConrolCenter.allowSnap = otherClientSnap;
      _hub._characterConrolCenter.allowSurfaceCheck = otherClientSurfaceCheck;
      _hub._animationCenter.isActive = isOtherClientServerAnimActive;
      _hub._playerGUI.isActive = isOtherClientServerGUIActive;
      _hub._gun.renderBullet = otherClientRenderBullet;
      _hub._gun.makeHitData = otherClientHitInfoBullet;
      _hub._jump.onlyRender = otherClientOnlyRender;

      if (debugNPS) { Debug.Log(netId + " NPS Script: Other Clients setup done"); }
    }
    // If is a server and a localplayer at the same time; is an owned client and HOST
    else if (isServer && isLocalPlayer)
    {
      // Host-owned player, with server and local player true at once. It is tested last, but
      // because the first two branches require one of those flags to be false, the order does not
      // change which branch runs.
      _hub._characterConrolCenter.allowRagdoll = isHostRagdoll;
      _hub._characterConrolCenter.allowMagnetSwitch = isHostMagnetSwitch;
      _hub._characterConrolCenter.allowFlyMovement = isHostFlyMovement;
      _hub._characterConrolCenter.allowSnapMovement = isHostSnapMovement;
      _hub._characterConrolCenter.allowCollisionDamper = isHostCollisionDamper;
      _hub._characterConrolCenter.allowLookControl = isHostLookControl;
      _hub._characterConrolCenter.allowGun = isHostGun;
      _hub._characterConrolCenter.allowRootFollowLook = isHostRootFollowLook;
      _hub._characterConrolCenter.allowTPSCamera = isHostTPSCamera;
      _hub._characterConrolCenter.allowJump = isHostJump;
      _hub._characterConrolCenter.allowSnap = isHostSnap;
      _hub._characterConrolCenter.allowSurfaceCheck = isHostSurfaceCheck;
      _hub._animationCenter.isActive = isHostServerAnimActive;
      _hub._playerGUI.isActive = isHostServerGUIActive;
      _hub._gun.renderBullet = isHostRenderBullet;
      _hub._gun.makeHitData = isHostHitInfoBullet;
      _hub._jump.onlyRender = isHostOnlyRender;

      if (debugNPS) { Debug.Log(netId + "NPS Script: HOST setup done"); }
    }
  }


  [Space]
  [Header("Local Player")]
  // LOCALPLAYER -/BALLend- - - - - - - - - - - - - - - - - - - - - - - - /

  // - CCC - for properties /* auto active by its own scripts, not deactivateable by any user input */
  public bool localRagdoll = true;
  /// <summary>
  /// Used only by the first branch of PlayerCCCSetup. The initializers are defaults, and values
  /// serialized on the prefab take precedence.
  /// </summary>
  public bool localMagnetSwitch = true;
  public bool localFlyMovement = true;
  public bool localSnapMovement = true;
  public bool localCollisionDamper = true;
  public bool localLookControl = true;
  public bool localGun = true;
  public bool localRootFollowLook = true;
  public bool localTPSCamera = true;
  public bool localJump = true;
  /// <summary>
  /// Defaults to false, unlike the rest of the control flags in this group.
  /// </summary>
  public bool localSnap;
  public bool localSurfaceCheck = true;

  // - activate flags
  [Space]
  public bool isLocalAnimActive = true;
  public bool isLocalGUIActive = true;

  // - other settings
  public bool localRenderBullet = true;
  /// <summary>
  /// Passed to _gun.makeHitData. Together with localRenderBullet it sets whether this copy draws
  /// bullets and whether it produces hit data.
  /// </summary>
  public bool localHitInfoBullet = true;
  /// <summary>
  /// Passed to _jump.onlyRender. It defaults to false here, while the server and other-client
  /// groups default to true.
  /// </summary>
  public bool localOnlyRender;

  // LOCALPLAYER END - - - - - - - - - - - - - - - - - - - - - - - - - - -/



  // SERVERPLAYER -/BALLend- - - - - - - - - - - - - - - - - - - - - - - /

  // - CCC
  [Space]
  [Header("Server Player")]
  public bool serverRagdoll = true;
  /// <summary>
  /// Used by the second branch, for server copies of players the server does not own.
  /// </summary>
  public bool serverMagnetSwitch = true;
  public bool serverFlyMovement = true;
  public bool serverSnapMovement = true;
  public bool serverCollisionDamper = true;
  /// <summary>
  /// Look control, TPS camera and jump default to off, because a server copy of another player has
  /// no local input or camera.
  /// </summary>
  public bool serverLookControl;
  public bool serverGun = true;
  public bool serverRootFollowLook = true;
  public bool serverTPSCamera;
  public bool serverJump;
  public bool serverSnap = true;
  public bool serverSurfaceCheck = true;
  // - activate flags
  [Space]
  public bool isServerAnimActive = true;
  /// <summary>
  /// The GUI defaults to inactive for server copies of players.
  /// </summary>
  public bool isServerGUIActive;
  public bool isServerCharacterIKActive = true;

  // - other settings
  public bool serverRenderBullet = true;
  /// <summary>
  /// Hit data creation defaults to off for server copies. Rendering and render-only jumping default
  /// to on.
  /// </summary>
  public bool serverHitInfoBullet;
  public bool serverOnlyRender = true;

  // SERVERPLAYER END - - - - - - - - - - - - - - - - - - - - - - - - - -/



  // OTHER CLIENTPLAYER -/BALLend- - - - - - - - - - - - - - - - - - - - /

  // - CCC
  [Space]
  [Header("Other Clients Player")]
  public bool otherClientRagdoll = true;
  /// <summary>
  /// Used by the third branch, for copies of other players shown on a pure client.
  /// </summary>
  public bool otherClientMagnetSwitch = true;
  /// <summary>
  /// Fly and snap movement, look control, root follow, camera, jump and surface check all default
  /// to off for remote copies.
  /// </summary>
  public bool otherClientFlyMovement;
  public bool otherClientSnapMovement;
  public bool otherClientCollisionDamper = false;     // critical because, OtherClientCollisionNumbers based jitterish, dann auch local
  public bool otherClientLookControl;
  public bool otherClientGun = true;
  public bool otherClientRootFollowLook;
  public bool otherClientTPSCamera;
  public bool otherClientJump;
  public bool otherClientSnap = true;
  public bool otherClientSurfaceCheck;
  // - activate flags
  [Space]
  public bool isOtherClientServerAnimActive = true;
  /// <summary>
  /// Passed to _playerGUI.isActive for remote copies. It defaults to off.
  /// </summary>
  public bool isOtherClientServerGUIActive;
  public bool isOtherClientCharacterIKActive = true;


  // - other settings
  public bool otherClientRenderBullet = true;
  /// <summary>
  /// Remote copies render bullets by default but do not produce hit data.
  /// </summary>
  public bool otherClientHitInfoBullet;
  public bool otherClientOnlyRender = true;

  // CLIENTPLAYER END - - - - - - - - - - - - - - - - - - - - - - - - - -/



  // HOSTPLAYER -/BALLend- - - - - - - - - - - - - - - - - - - - - - - - /

  // - CCC
  [Space]
  [Header("Host Player")]
  public bool isHostRagdoll = true;
  /// <summary>
  /// Used by the fourth branch, for the host's own player. Every flag in this group defaults to
  /// true.
  /// </summary>
  public bool isHostMagnetSwitch = true;
  public bool isHostFlyMovement = true;
  public bool isHostSnapMovement = true;
  public bool isHostCollisionDamper = true;
  public bool isHostLookControl = true;
  public bool isHostGun = true;
  public bool isHostRootFollowLook = true;
  public bool isHostTPSCamera = true;
  public bool isHostJump = true;
  public bool isHostSnap = true;
  public bool isHostSurfaceCheck = true;
  // - activate flags
  [Space]
  public bool isHostServerAnimActive = true;
  public bool isHostServerGUIActive = true;
  // - other settings
  public bool isHostRenderBullet = true;
  public bool isHostHitInfoBullet = true;
  /// <summary>
  /// Passed to _jump.onlyRender for the host player. It defaults to true, while localOnlyRender
  /// defaults to false.
  /// </summary>
  public bool isHostOnlyRender = true;

  // HOST END - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -/
}
