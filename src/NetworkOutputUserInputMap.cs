/*
 * Mirrors one player's input state across the network so that every copy of this player object
 * ends up with the same key map. Each frame, LateUpdate chooses a path by role. On a client that
 * owns the object and is not the server, changed inputs go to the server as Commands. On the
 * server, including a host, changed inputs go as TargetRpcs to every other connection. Both paths
 * read `_hub._userInput.pinput`, compare it against the shared `last_*` fields so that most inputs
 * are only sent when they change, and write into `_hub._networkInputControl._playerKeyMap` on the
 * receiving copy.
 */
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class NetworkOutputUserInputMap : NetworkBehaviour
{
    /// <summary>
    /// Shared access point used for the input source (`_userInput.pinput`), the gun's `shotCounter`
    /// and the receiving `_playerKeyMap`. It must be assigned before the first LateUpdate, because
    /// every path dereferences it and would throw on null.
    /// </summary>
    [HideInInspector] public Hub _hub;
    /// <summary>
    /// The `last_*` fields hold the value most recently sent for each input. Both send paths read
    /// and update the same fields, and only one path runs per frame on a given instance. Because
    /// they start at 0 or false, an input that is still at its default is never sent. For example,
    /// `forwardBackward` is first sent when it moves from 0 to something like 0.5.
    /// </summary>
    public float last_forwardBackward = 0;
    public float last_leftRight = 0;
    public bool last_fire1 = false;
    public bool last_fire2 = false;
    public bool last_forward = false;
    public bool last_backward = false;
    public bool last_fast = false;
    public bool last_right = false;
    public bool last_left = false;
    public bool last_rightPitch = false;
    public bool last_leftPitch = false;
    public bool last_snap = false;
    public bool last_up = false;
    public bool last_down = false;
    public bool last_walk = false;
    public bool last_run = false;
    public bool last_turbo = false;
    public bool last_jumpAim = false;
    public bool last_jump = false;
    public bool last_crouch = false;
    public bool last_slide = false;
    public bool last_toTPose = false;
    public bool last_changeCam = false;
    public bool last_selfKill = false;

    // Update is called once per frame   
    private void LateUpdate()
    {
        //Проверка,если мы клиент,то с помощью команд отправляем значения на сервер, где после изменяем значения нашей модели
        if (isLocalPlayer && !isServer)
        {
            // Owning client without server rights: the input can only reach the server through
            // Commands, which run on the server's copy of this object.
            LocalPlayerSendInput(_hub._userInput.pinput);
        }
        //Проверка, является ли наш сервер(как локальный,так и не локальный) с помощью rpc-команд отправляем изменения всем клиентам на копии 
        else if (isServer || isServer && isLocalPlayer)
        {
            // Runs on a dedicated server and on a host, for every player object the server holds,
            // not only the host's own.
            ServerPlayerSendInput(_hub._userInput.pinput);
        }
    }

    /// <summary>
    /// Walks the input fields in a fixed order. For change-tracked fields, it sends a Command only
    /// when the value differs from its `last_*` field and then records the new value, so a held key
    /// costs one message on press and one on release. The server-side key map keeps the last
    /// received value in between.
    /// </summary>
    public void LocalPlayerSendInput(PlayerInputMap playerNetInput)
    {
        // This is an exact float comparison, so any change in the axis, even from 0.50 to 0.51,
        // produces a message.
        if (playerNetInput.forwardBackward != last_forwardBackward)
        {
            Cmd_Input_forwardBackward(playerNetInput.forwardBackward);
            last_forwardBackward = playerNetInput.forwardBackward;
        }
        if (playerNetInput.leftRight != last_leftRight)
        {
            Cmd_Input_leftRight(playerNetInput.leftRight);
            last_leftRight = playerNetInput.leftRight;
        }
        // `fire1` is not change-tracked. A Command goes out on every frame it is true and none is
        // sent when it is false. Holding it for 30 frames sends 30 Commands.
        if (playerNetInput.fire1)
        {
            // The gun's current `shotCounter` is read at send time and travels with the flag.
            Cmd_Input_fire1(playerNetInput.fire1, _hub._gun.shotCounter);
        }
        // Same level-only rule as `fire1`: sent each frame while true, never sent as false.
        if (playerNetInput.fire2)
        {
            Cmd_Input_fire2(playerNetInput.fire2);
        }
        // From here to the jump block, each input follows the change-tracked pattern: send, then
        // record.
        if (playerNetInput.forward != last_forward)
        {
            Cmd_Input_forward(playerNetInput.forward);
            last_forward = playerNetInput.forward;
        }
        if (playerNetInput.backward != last_backward)
        {
            Cmd_Input_backward(playerNetInput.backward);
            last_backward = playerNetInput.backward;
        }
        if (playerNetInput.left != last_left)
        {
            Cmd_Input_left(playerNetInput.left);
            last_left = playerNetInput.left;
        }
        if (playerNetInput.right != last_right)
        {
            Cmd_Input_right(playerNetInput.right);
            last_right = playerNetInput.right;
        }
        if (playerNetInput.fast != last_fast)
        {
            Cmd_Input_fast(playerNetInput.fast);
            last_fast = playerNetInput.fast;
        }
        if (playerNetInput.leftPitch != last_leftPitch)
        {
            Cmd_Input_leftPitch(playerNetInput.leftPitch);
            last_leftPitch = playerNetInput.leftPitch;
        }
        if (playerNetInput.rightPitch != last_rightPitch)
        {
            Cmd_Input_rightPitch(playerNetInput.rightPitch);
            last_rightPitch = playerNetInput.rightPitch;
        }
        if (playerNetInput.up != last_up)
        {
            Cmd_Input_up(playerNetInput.up);
            last_up = playerNetInput.up;
        }
        if (playerNetInput.down != last_down)
        {
            Cmd_Input_down(playerNetInput.down);
            last_down = playerNetInput.down;
        }
        if (playerNetInput.crouch != last_crouch)
        {
            Cmd_Input_crouch(playerNetInput.crouch);
            last_crouch = playerNetInput.crouch;
        }
        if (playerNetInput.slide != last_slide)
        {
            Cmd_Input_slide(playerNetInput.slide);
            last_slide = playerNetInput.slide;
        }
        if (playerNetInput.walk != last_walk)
        {
            Cmd_Input_walk(playerNetInput.walk);
            last_walk = playerNetInput.walk;
        }
        if (playerNetInput.run != last_run)
        {
            Cmd_Input_run(playerNetInput.run);
            last_run = playerNetInput.run;
        }
        if (playerNetInput.turbo != last_turbo)
        {
            Cmd_Input_turbo(playerNetInput.turbo);
            last_turbo = playerNetInput.turbo;
        }
        if (playerNetInput.jumpAim != last_jumpAim)
        {
            Cmd_Input_jumpAim(playerNetInput.jumpAim);
            last_jumpAim = playerNetInput.jumpAim;
        }
        if (playerNetInput.jump != last_jump)
        {
            Cmd_Input_jump(playerNetInput.jump);
            last_jump = playerNetInput.jump;
        }
        // `stabilizers` is level-only like the fire inputs: repeated every frame while true and
        // never sent as false.
        if (playerNetInput.stabilizers)
        {
            Cmd_Input_stabilizers(playerNetInput.stabilizers);
        }
        // `toTPose` and `selfKill` are change-tracked, so both the press and the release reach the
        // server.
        if (playerNetInput.toTPose != last_toTPose)
        {
            Cmd_Input_toTPose(playerNetInput.toTPose);
            last_toTPose = playerNetInput.toTPose;
        }
        if (playerNetInput.selfKill != last_selfKill)
        {
            Cmd_Input_selfKill(playerNetInput.selfKill);
            last_selfKill = playerNetInput.selfKill;
        }
        // `snap` is level-only: sent each frame while true, with no release message.
        if (playerNetInput.snap)
        {
            Cmd_Input_snap(playerNetInput.snap);
        }
    }
    /// <summary>
    /// In Mirror, a Command is invoked on the owning client and executed on the server's instance
    /// of this object. By default, only the client with authority over the object may call it. Each
    /// of these handlers just overwrites one field of the server-side `_playerKeyMap`.
    /// </summary>
    [Command]
    void Cmd_Input_forwardBackward(float input)
    {
        _hub._networkInputControl._playerKeyMap.forwardBackward = input;
    }
    [Command]
    void Cmd_Input_leftRight(float input)
    {
        _hub._networkInputControl._playerKeyMap.leftRight = input;
    }
    /// <summary>
    /// Receives the fire flag together with the sender's shot counter. Only the flag is written
    /// into the key map.
    /// </summary>
    [Command]
    void Cmd_Input_fire1(bool input, int shotcount)
    {
        _hub._networkInputControl._playerKeyMap.fire1 = input;
    }
    /// <summary>
    /// Like the other handlers, it stores the value as received, with no range or rate checks.
    /// </summary>
    [Command]
    void Cmd_Input_fire2(bool input)
    {
        _hub._networkInputControl._playerKeyMap.fire2 = input;
    }
    [Command]
    void Cmd_Input_forward(bool input)
    {
        _hub._networkInputControl._playerKeyMap.forward = input;
    }
    [Command]
    void Cmd_Input_backward(bool input)
    {
        _hub._networkInputControl._playerKeyMap.backward = input;
    }
    [Command]
    void Cmd_Input_left(bool input)
    {
        _hub._networkInputControl._playerKeyMap.left = input;
    }
    [Command]
    void Cmd_Input_right(bool input)
    {
        _hub._networkInputControl._playerKeyMap.right = input;
    }
    [Command]
    void Cmd_Input_fast(bool input)
    {
        _hub._networkInputControl._playerKeyMap.fast = input;
    }
    [Command]
    void Cmd_Input_leftPitch(bool input)
    {
        _hub._networkInputControl._playerKeyMap.leftPitch = input;
    }
    [Command]
    void Cmd_Input_rightPitch(bool input)
    {
        _hub._networkInputControl._playerKeyMap.rightPitch = input;
    }
    [Command]
    void Cmd_Input_up(bool input)
    {
        _hub._networkInputControl._playerKeyMap.up = input;
    }
    [Command]
    void Cmd_Input_down(bool input)
    {
        _hub._networkInputControl._playerKeyMap.down = input;
    }
    /// <summary>
    /// The movement-state handlers from here on are the same one-field writes. The server copy's
    /// key map holds whatever the owning client last sent for each field.
    /// </summary>
    [Command]
    void Cmd_Input_crouch(bool input)
    {
        _hub._networkInputControl._playerKeyMap.crouch = input;
    }
    [Command]
    void Cmd_Input_slide(bool input)
    {
        _hub._networkInputControl._playerKeyMap.slide = input;
    }
    [Command]
    void Cmd_Input_walk(bool input)
    {
        _hub._networkInputControl._playerKeyMap.walk = input;
    }
    [Command]
    void Cmd_Input_run(bool input)
    {
        _hub._networkInputControl._playerKeyMap.run = input;
    }
    [Command]
    void Cmd_Input_turbo(bool input)
    {
        _hub._networkInputControl._playerKeyMap.turbo = input;
    }
    [Command]
    void Cmd_Input_jumpAim(bool input)
    {
        _hub._networkInputControl._playerKeyMap.jumpAim = input;
    }
    [Command]
    void Cmd_Input_jump(bool input)
    {
        _hub._networkInputControl._playerKeyMap.jump = input;
    }
    /// <summary>
    /// Because stabilizers is only ever sent while true, this handler only ever receives true from
    /// `LocalPlayerSendInput`.
    /// </summary>
    [Command]
    void Cmd_Input_stabilizers(bool input)
    {
        _hub._networkInputControl._playerKeyMap.stabilizers = input;
    }
    [Command]
    void Cmd_Input_toTPose(bool input)
    {
        _hub._networkInputControl._playerKeyMap.toTPose = input;
    }
    [Command]
    void Cmd_Input_selfKill(bool input)
    {
        _hub._networkInputControl._playerKeyMap.selfKill = input;
    }
    /// <summary>
    /// Receives snap while it is held on the client, once per client frame.
    /// </summary>
    [Command]
    void Cmd_Input_snap(bool input)
    {
        _hub._networkInputControl._playerKeyMap.snap = input;
    }
    /// <summary>
    /// Server-side counterpart of `LocalPlayerSendInput`. It uses the same change test and the same
    /// level-only rules for `fire1`, `fire2`, `stabilizers` and `snap`. Instead of one Command, it
    /// sends one TargetRpc to each connection except the object's owner. With connections for ids
    /// 0, 1 and 2 and the object owned by 1, a change in jump sends two TargetRpcs: one to 0 and
    /// one to 2.
    /// </summary>
    public void ServerPlayerSendInput(PlayerInputMap playerNetInput)
    {
        // Each changed field re-enumerates `NetworkServer.connections`, so the number of messages
        // per frame is the number of changed fields times the number of other connections.
        if (playerNetInput.forwardBackward != last_forwardBackward) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                // Skips the connection that owns this object, because that client already has the
                // input locally. For a host's own player, `connectionToClient` is the host's local
                // connection, so only remote clients receive it.
                if (connectionToClient != conn.Value) {
                    Target_Input_forwardBackward(conn.Value, playerNetInput.forwardBackward);
                }
            }
            // The new value is recorded even when no other connections exist. A change made while
            // alone is not resent to clients that join later until it changes again.
            last_forwardBackward = playerNetInput.forwardBackward;
        }
        if (playerNetInput.leftRight != last_leftRight) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_leftRight(conn.Value, playerNetInput.leftRight);
                }
            }
            last_leftRight = playerNetInput.leftRight;
        }
        // Level-only like the client path: while `fire1` is true, every other connection receives
        // a TargetRpc on every server frame.
        if (playerNetInput.fire1) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_fire1(conn.Value, playerNetInput.fire1, _hub._gun.shotCounter);
                }
            }
        }
        if (playerNetInput.fire2) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    // Unlike the client path, `fire2` here also carries the gun's `shotCounter`.
                    Target_Input_fire2(conn.Value, playerNetInput.fire2, _hub._gun.shotCounter);
                }
            }
        }
        // The movement inputs below use the same send-to-others-then-record pattern as the two
        // axes above.
        if (playerNetInput.forward != last_forward) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_forward(conn.Value, playerNetInput.forward);
                }
            }
            last_forward = playerNetInput.forward;
        }
        if (playerNetInput.backward != last_backward) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_backward(conn.Value, playerNetInput.backward);
                }
            }
            last_backward = playerNetInput.backward;
        }
        if (playerNetInput.left != last_left) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_left(conn.Value, playerNetInput.left);
                }
            }
            last_left = playerNetInput.left;
        }
        if (playerNetInput.right != last_right) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_right(conn.Value, playerNetInput.right);
                }
            }
            last_right = playerNetInput.right;
        }
        if (playerNetInput.fast != last_fast) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_fast(conn.Value, playerNetInput.fast);
                }
            }
            last_fast = playerNetInput.fast;
        }
        if (playerNetInput.leftPitch != last_leftPitch) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_leftPitch(conn.Value, playerNetInput.leftPitch);
                }
            }
            last_leftPitch = playerNetInput.leftPitch;
        }
        if (playerNetInput.rightPitch != last_rightPitch) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_rightPitch(conn.Value, playerNetInput.rightPitch);
                }
            }
            last_rightPitch = playerNetInput.rightPitch;
        }
        if (playerNetInput.up != last_up) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_up(conn.Value, playerNetInput.up);
                }
            }
            last_up = playerNetInput.up;
        }
        if (playerNetInput.down != last_down) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_down(conn.Value, playerNetInput.down);
                }
            }
            last_down = playerNetInput.down;
        }
        if (playerNetInput.crouch != last_crouch) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_crouch(conn.Value, playerNetInput.crouch);
                }
            }
            last_crouch = playerNetInput.crouch;
        }
        if (playerNetInput.slide != last_slide) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_slide(conn.Value, playerNetInput.slide);
                }
            }
            last_slide = playerNetInput.slide;
        }
        if (playerNetInput.walk != last_walk) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_walk(conn.Value, playerNetInput.walk);
                }
            }
            last_walk = playerNetInput.walk;
        }
        if (playerNetInput.run != last_run) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_run(conn.Value, playerNetInput.run);
                }
            }
            last_run = playerNetInput.run;
        }
        if (playerNetInput.turbo != last_turbo) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_turbo(conn.Value, playerNetInput.turbo);
                }
            }
            last_turbo = playerNetInput.turbo;
        }
        if (playerNetInput.jumpAim != last_jumpAim) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_jumpAim(conn.Value, playerNetInput.jumpAim);
                }
            }
            last_jumpAim = playerNetInput.jumpAim;
        }
        if (playerNetInput.jump != last_jump) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_jump(conn.Value, playerNetInput.jump);
                }
            }
            last_jump = playerNetInput.jump;
        }
        // `stabilizers` is fanned out every frame while true and never sent as false, matching the
        // client path.
        if (playerNetInput.stabilizers) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_stabilizers(conn.Value, playerNetInput.stabilizers);
                }
            }
        }
        // `toTPose` and `selfKill` are change-tracked, so other clients see both the start and the
        // end.
        if (playerNetInput.toTPose != last_toTPose) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_toTPose(conn.Value, playerNetInput.toTPose);
                }
            }
            last_toTPose = playerNetInput.toTPose;
        }
        if (playerNetInput.selfKill != last_selfKill) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_selfKill(conn.Value, playerNetInput.selfKill);
                }
            }
            last_selfKill = playerNetInput.selfKill;
        }
        // `snap` is the last level-only input. Others receive it each frame while true and get no
        // release message.
        if (playerNetInput.snap) {
            foreach (KeyValuePair<int, NetworkConnectionToClient> conn in NetworkServer.connections) {
                if (connectionToClient != conn.Value) {
                    Target_Input_snap(conn.Value, playerNetInput.snap);
                }
            }
        }
    }
    /// <summary>
    /// In Mirror, a TargetRpc with a leading connection parameter is sent from the server to that
    /// one client. It runs on that client's copy of this object. The connection only selects the
    /// recipient and is not used in the body. Each handler overwrites one field of the recipient's
    /// `_playerKeyMap`, so remote copies replay this player's input.
    /// </summary>
    [TargetRpc]
    void Target_Input_forwardBackward(NetworkConnection connection, float input)
    {
        _hub._networkInputControl._playerKeyMap.forwardBackward = input;
    }
    [TargetRpc]
    void Target_Input_leftRight(NetworkConnection connection, float input)
    {
        _hub._networkInputControl._playerKeyMap.leftRight = input;
    }
    /// <summary>
    /// Receives the fire flag and shot counter. Only the flag is stored in the recipient's key map.
    /// </summary>
    [TargetRpc]
    void Target_Input_fire1(NetworkConnection connection, bool input, int shotcount)
    {
        _hub._networkInputControl._playerKeyMap.fire1 = input;
    }
    /// <summary>
    /// Counterpart of the `fire1` handler for the second fire input, carrying the same shot counter
    /// value sent by the server.
    /// </summary>
    [TargetRpc]
    void Target_Input_fire2(NetworkConnection connection, bool input, int shotcount)
    {
        _hub._networkInputControl._playerKeyMap.fire2 = input;
    }
    [TargetRpc]
    void Target_Input_forward(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.forward = input;
    }
    [TargetRpc]
    void Target_Input_backward(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.backward = input;
    }
    [TargetRpc]
    void Target_Input_left(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.left = input;
    }
    [TargetRpc]
    void Target_Input_right(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.right = input;
    }
    [TargetRpc]
    void Target_Input_fast(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.fast = input;
    }
    [TargetRpc]
    void Target_Input_leftPitch(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.leftPitch = input;
    }
    [TargetRpc]
    void Target_Input_rightPitch(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.rightPitch = input;
    }
    [TargetRpc]
    void Target_Input_up(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.up = input;
    }
    [TargetRpc]
    void Target_Input_down(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.down = input;
    }
    /// <summary>
    /// Crouch, slide, walk, run, turbo, jumpAim and jump arrive only on change, so the recipient's
    /// value persists until the next change message.
    /// </summary>
    [TargetRpc]
    void Target_Input_crouch(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.crouch = input;
    }
    [TargetRpc]
    void Target_Input_slide(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.slide = input;
    }
    [TargetRpc]
    void Target_Input_walk(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.walk = input;
    }
    [TargetRpc]
    void Target_Input_run(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.run = input;
    }
    [TargetRpc]
    void Target_Input_turbo(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.turbo = input;
    }
    [TargetRpc]
    void Target_Input_jumpAim(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.jumpAim = input;
    }
    [TargetRpc]
    void Target_Input_jump(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.jump = input;
    }
    /// <summary>
    /// Arrives only as true, once per server frame while held on the source player.
    /// </summary>
    [TargetRpc]
    void Target_Input_stabilizers(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.stabilizers = input;
    }
    [TargetRpc]
    void Target_Input_toTPose(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.toTPose = input;
    }
    [TargetRpc]
    void Target_Input_selfKill(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.selfKill = input;
    }
    /// <summary>
    /// Final handler: `snap` arrives only as true, once per server frame while the source keeps it
    /// set.
    /// </summary>
    [TargetRpc]
    void Target_Input_snap(NetworkConnection connection, bool input)
    {
        _hub._networkInputControl._playerKeyMap.snap = input;
    }
}
