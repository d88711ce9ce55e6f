using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Mirror;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host's part: builds a scene, starts TestNetworkSetup in a role, runs frames for typed lines
    /// and prints the screen. See README.md for the line syntax.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// Fixed frame step in seconds, handed to Engine.Reset; 0.02 s per frame means 50 frames
        /// make one second of Time.time.
        /// </summary>
        public const float FrameTime = 0.02f;

        public readonly Scene scene;
        /// <summary>
        /// One of "server", "host" or "client", checked in the constructor; only the Screen header
        /// prints it.
        /// </summary>
        readonly string role;
        /// <summary>
        /// Null until Join runs; Remote throws while it is null, and Debugger only falls back to
        /// it.
        /// </summary>
        GameObject joined;
        // The joined player's own machine: the sender its NetworkOutputUserInputMap would be there.
        NetworkOutputUserInputMap remoteSender;
        /// <summary>
        /// Number of the joined player's last sent shot, kept above the gun's own shotCounter so
        /// that every CmdShot number grows.
        /// </summary>
        int remoteShots;

        public Game(string role, string sceneName = "main", int lobbyPort = 7778)
        {
            // The role is checked before anything is reset or built, so a bad role leaves the
            // engine untouched.
            if (role != "server" && role != "host" && role != "client") throw new ArgumentException("role must be server, host or client: " + role);
            this.role = role;
            Engine.Reset(FrameTime);
            // Any scene name other than "lab" builds the main scene; lobbyPort only ends up in the
            // lobby clients' addresses.
            scene = sceneName == "lab" ? Scene.BuildLab(role, lobbyPort) : Scene.BuildMain(role, lobbyPort);
        }

        /// <summary>
        /// Null when no spawned player with a Hub is local, as on a dedicated server or in the lab,
        /// whose player has no Hub.
        /// </summary>
        public GameObject LocalPlayer => Players.FirstOrDefault(p => p.GetComponent<NetworkIdentity>().isLocalPlayer);
        public GameObject Joined => joined;
        /// <summary>
        /// Skips spawned entries that are null and any identity without a Hub, so props and the
        /// match never count as players.
        /// </summary>
        public IEnumerable<GameObject> Players => NetworkIdentity.spawned.Values.Where(i => i != null && i.GetComponent<Hub>() != null).Select(i => i.gameObject);

        public void Frames(int count)
        {
            // A count of zero or less runs no frame.
            for (int i = 0; i < count; i++) Engine.Frame();
        }

        /// <summary>Runs one typed line. Returns false when the line is not understood.</summary>
        public bool Run(string line)
        {
            // Text from a '#' on is a comment.
            string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A blank or comment-only line counts as understood and runs no frame.
            if (words.Length == 0) return true;
            string[] args = words.Skip(1).ToArray();
            switch (words[0])
            {
                case "wait":
                    // "wait" alone runs one frame; a count that is not an integer throws from
                    // int.Parse.
                    Frames(args.Length > 0 ? int.Parse(args[0]) : 1);
                    return true;
                case "hold":
                case "press":
                    Hold(args);
                    return true;
                case "join":
                    // Only exactly three numbers give a position, read with Number, so "1.5"
                    // always takes a dot; any other count uses (0, 1, 10).
                    Join(args.Length == 3 ? new Vector3(Number(args[0]), Number(args[1]), Number(args[2])) : new Vector3(0, 1, 10));
                    return true;
                case "remote":
                    Remote(args);
                    return true;
                case "menu":
                    // Menu's own result is returned, so an unknown menu button reports the line as
                    // not understood.
                    return Menu(args);
                case "debugger":
                    Debugger();
                    return true;
            }
            return false;
        }

        // Axes given as Name=value and buttons or keys given by name are held for the frames, then
        // released for one more frame. An underscore stands for a space ("Mouse_X=5"). A line with a
        // value that is not a number holds nothing.
        void Hold(string[] args)
        {
            // A trailing integer is the frame count: "hold Jump 10" holds for 10 frames, and the
            // release adds an 11th; with no trailing integer it holds for 1.
            int frames = args.Length > 0 && int.TryParse(args[^1], out int n) ? n : 1;
            // Every word that parses as an integer is dropped, not only the last one. "Mouse_X=5"
            // becomes the axis "Mouse X" with value 5, and "Jump" becomes a button with a null
            // value.
            var specs = args.Where(a => !int.TryParse(a, out _)).Select(a => a.Replace('_', ' ').Split('='))
                .Select(spec => (name: spec[0], value: spec.Length == 2 ? Number(spec[1]) : (float?)null)).ToList();
            foreach (var spec in specs)
            {
                if (spec.value is float value) Input.SetAxis(spec.name, value);
                else Input.SetButton(spec.name, true);
            }
            Frames(frames);
            foreach (var spec in specs)
            {
                // Axes go back to 0 and buttons up, and the extra frame lets the release take
                // effect before the next line.
                if (spec.value != null) Input.SetAxis(spec.name, 0);
                else Input.SetButton(spec.name, false);
            }
            Frames(1);
        }

        public GameObject Join(Vector3 position)
        {
            // The new player is remembered so Remote, SendRemote and Debugger can reach it.
            joined = scene.networkManager.AddRemotePlayer(position);
            var machine = new GameObject("RemoteMachine" + joined.GetComponent<NetworkIdentity>().netId);
            // Deactivated before the component is added, so Unity runs none of its Awake or
            // Update, and the sender only acts when SendRemote calls it.
            machine.SetActive(false);
            remoteSender = machine.AddComponent<NetworkOutputUserInputMap>();
            // Pointed at the joined player's Hub, so what it sends speaks for that player.
            remoteSender._hub = joined.GetComponent<Hub>();
            // One frame runs before returning, so the joined player exists in the scene for the
            // next line.
            Frames(1);
            return joined;
        }

        // Controls of the joined player's key map (field=value for the axes, the name for a flag),
        // held for the frames as its own machine would send them, then released for one more frame.
        void Remote(string[] args)
        {
            // Checked before any parsing, since SendRemote reads components of the joined player.
            if (joined == null) throw new InvalidOperationException("nobody has joined");
            int frames = args.Length > 0 && int.TryParse(args[^1], out int n) ? n : 1;
            // Held in an object variable so every reflected SetValue lands on this one instance,
            // which each frame casts back.
            object map = new PlayerInputMap();
            foreach (string[] spec in args.Where(a => !int.TryParse(a, out _)).Select(a => a.Split('=')))
            {
                // The name must match a public field of PlayerInputMap exactly; otherwise the line
                // throws and nothing is sent.
                FieldInfo field = typeof(PlayerInputMap).GetField(spec[0]) ?? throw new ArgumentException("no such control: " + spec[0]);
                // A bool control is set true whatever follows '='; any other control takes the
                // float after '=', and a name without '=' has no value and throws.
                field.SetValue(map, field.FieldType == typeof(bool) ? (object)true : Number(spec[1]));
            }
            // Sends once before each frame: "remote fire1 3" sends the map 3 times over 3 frames,
            // then an empty map and one more frame.
            for (int i = 0; i < frames; i++)
            {
                SendRemote((PlayerInputMap)map);
                Engine.Frame();
            }
            // A fresh PlayerInputMap has every control off, which releases what was held.
            SendRemote(new PlayerInputMap());
            Engine.Frame();
        }

        /// <summary>
        /// Sends one frame of the joined player's controls, as its own machine would. A Command runs
        /// where it is called, so on a client it sets what the server would hand on to the copy.
        /// </summary>
        public void SendRemote(PlayerInputMap map)
        {
            var hub = joined.GetComponent<Hub>();
            // That machine reads no input while its player is eliminated.
            if (map.fire1 && !hub._life.eliminated)
            {
                // The owner's gun casts from the same muzzle and reports the shot before its input.
                var ray = new Ray(hub._gun.muzzle.position, hub._gun.muzzle.forward);
                // On a miss, hit keeps its default value, so the normal passed below is the zero
                // vector.
                bool anyHit = Physics.Raycast(ray, out RaycastHit hit);
                // With remoteShots 2 and shotCounter 5 the shot is numbered 6; the number is
                // always above both.
                remoteShots = Math.Max(remoteShots, hub._gun.shotCounter) + 1;
                // A miss reports the point 30 units along the muzzle ray instead of a hit point.
                hub._networkOutputControl.CmdShot(remoteShots, anyHit ? hit.point : ray.GetPoint(30.0f), hit.normal, anyHit);
                // A hit on a player not yet eliminated is handed on as its Gun does, and the copy's
                // NetworkOutputControl sends the damage at the end of the frame.
                if (anyHit && hit.collider.tag == "Player" && !hit.collider.transform.root.GetComponent<Life>().eliminated)
                {
                    // The target's netId comes from the root of the collider that was hit, so
                    // hitting a child collider of a player still names that player.
                    hub._networkInputDamage.hitOnNetId = hit.collider.transform.root.GetComponent<NetworkPlayerSetup>().netId;
                    hub._networkOutputControl.sendDamage = true;
                }
            }
            // The input map goes out on every call, even when the player is eliminated or not
            // firing.
            remoteSender.LocalPlayerSendInput(map);
        }

        // The menu's buttons: the quit window, Refresh, a click on a row, Join.
        bool Menu(string[] args)
        {
            // With no argument FirstOrDefault gives null, which falls to default and reports the
            // line as not understood.
            switch (args.FirstOrDefault())
            {
                case "quit":
                    // Each "menu quit" flips the window, so two in a row leave it as it was.
                    scene.menu.quitWindow.SetActive(!scene.menu.quitWindow.activeSelf);
                    break;
                case "refresh":
                    scene.serverBrowser.RefereshServerList();
                    break;
                case "select":
                    // Rows count from 1 as Screen prints them, so "menu select 1" marks
                    // serverSelection[0]; 0 or a number past the end throws. Other rows keep their
                    // flags.
                    scene.serverBrowser.serverSelection[int.Parse(args[1]) - 1].selected = true;
                    break;
                case "join":
                    scene.serverBrowser.JoinSelectedServer();
                    break;
                default:
                    return false;
            }
            // Every known button runs one frame, so its effect appears in the next Screen.
            Frames(1);
            return true;
        }

        // Puts a CharacterDebugger on the local player, as on a character in the editor.
        void Debugger()
        {
            // The local player is tried first and the joined player second; with neither the line
            // throws.
            GameObject player = LocalPlayer ?? joined ?? throw new InvalidOperationException("no character to check");
            var debugger = player.AddComponent<CharacterDebugger>();
            debugger.character = player;
            debugger.starttime = true;
            debugger.checkComponents = true;
            // One frame lets the new CharacterDebugger run once before the next line.
            Frames(1);
        }

        /// <summary>
        /// Invariant culture, so "0.5" parses the same on any machine locale; text that is not a
        /// number throws FormatException.
        /// </summary>
        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>What a player would see: the local player and its HUD, the other players, the
        /// shots, the menu and the props.</summary>
        public string Screen()
        {
            var s = new StringBuilder();
            // Example header: "-- frame 50, 1.00 s, host --".
            s.AppendLine($"-- frame {Time.frameCount}, {Time.time:0.00} s, {role} --");
            GameObject local = LocalPlayer;
            // Only a local player with a Hub gets the full description and HUD.
            if (local != null) Describe(s, local, true);
            else if (NetworkIdentity.spawned.Values.FirstOrDefault(i => i.isLocalPlayer) is NetworkIdentity prototype)
            {
                // A local identity without a Hub, such as the lab's Spieler, gets only position,
                // rotation and velocity, which needs a Rigidbody on it.
                s.AppendLine($"{prototype.name} (netId {prototype.netId}, local player): position {prototype.transform.position}"
                    + $" rotation {prototype.transform.eulerAngles} velocity {prototype.GetComponent<Rigidbody>().velocity}");
            }
            else s.AppendLine("no local player");
            foreach (GameObject other in Players.Where(p => p != local)) Describe(s, other, false);
            // Found by the name Unity gives a spawned copy of the "Match" prefab.
            if (GameObject.Find("Match(Clone)") is GameObject match)
            {
                var deathmatch = match.GetComponent<Deathmatch>();
                s.AppendLine($"match: {match.name} points {string.Join(", ", deathmatch.playersPoints.Select(p => p.Key + ":" + p.Value))}"
                    + $" winner at {deathmatch.winnerPoints} game over {deathmatch.gameOver}");
            }
            foreach (LaserBullet bullet in UnityEngine.Object.FindObjectsOfType<LaserBullet>())
            {
                var line = bullet.GetComponent<LineRenderer>();
                s.AppendLine($"laser {line.GetPosition(0)} -> {line.GetPosition(1)} width {line.startWidth:0.000}");
            }
            foreach (ShotHit hit in UnityEngine.Object.FindObjectsOfType<ShotHit>())
            {
                s.AppendLine($"hit effect at {hit.transform.position} sound {hit.audioSource?.clip?.name}");
            }
            // Draining happens in Sounds, so hit effect clips reported here are not reported again
            // by the next Screen.
            Sounds(s, "hit effect", UnityEngine.Object.FindObjectsOfType<ShotHit>().Select(h => h.GetComponent<AudioSource>()));
            // Children of the server list except the titles panel, in child order, which is the
            // numbering "menu select" uses.
            var rows = scene.serverBrowser.serverList.transform.Cast<Transform>().Where(t => t.name != "Panel_Titles").Select(t => t.GetComponent<ServerSelection>()).ToList();
            s.AppendLine($"menu: quit window {(scene.menu.quitWindow.activeSelf ? "open" : "closed")}, slider {scene.menu.mainSlider.value},"
                + $" server rows {string.Join(" | ", rows.Select((r, i) => $"{i + 1} {r.servername} {r.region} {r.ping}{(r.selected ? " (selected)" : "")}"))}");
            s.AppendLine($"texts: \"{scene.fpsText.text}\" \"{scene.pingText.text}\"");
            // Destroyed props compare equal to null in Unity and are skipped.
            foreach (GameObject prop in scene.props.Where(p => p != null))
            {
                s.AppendLine($"{prop.name}: position {prop.transform.position} rotation {prop.transform.eulerAngles}" + PropState(prop));
            }
            return s.ToString();
        }

        static string PropState(GameObject prop)
        {
            // The first match wins: a prop with a Rigidbody reports its body, plus its animator if
            // it has one, even if it also holds fbtest or testest.
            if (prop.GetComponent<Rigidbody>() is Rigidbody body) return $" kinematic {body.isKinematic} velocity {body.velocity}"
                + (prop.GetComponent<Animator>() is Animator animator ? $" animator {(animator.enabled ? "on" : "off")}" : "");
            if (prop.GetComponent<fbtest>() is fbtest fb) return $" worldPos {fb.worldPos}";
            if (prop.GetComponent<testest>() is testest rig) return $" hips {rig.hips.position} {rig.hips.eulerAngles}";
            // A prop with none of these parts adds nothing after its position and rotation.
            return "";
        }

        static void Describe(StringBuilder s, GameObject player, bool local)
        {
            var hub = player.GetComponent<Hub>();
            var identity = player.GetComponent<NetworkIdentity>();
            // Local on the server is the host's own player, and local elsewhere is the owning
            // client's. A non-local player on the server is a remote player's server copy,
            // anywhere else another client's copy.
            string kind = local ? (identity.isServer ? "host's own player" : "owning client's player")
                : identity.isServer ? "server copy of a remote player" : "other client's copy";
            s.AppendLine($"{player.name} (netId {identity.netId}, {kind}): life {hub._life.lifepoints_current}{(hub._life.eliminated ? " ELIMINATED" : "")}"
                + $", {(hub._snap.isActive ? "walking" : hub._fly.isActive ? "flying" : "no mode")}, controls {(hub._characterConrolCenter.allowFlyMovement ? "on" : "off")}");
            s.AppendLine($"  position {player.transform.position} velocity {hub._rigidbody.velocity} body {player.transform.eulerAngles} look {hub.lookController.eulerAngles} hip {hub.oneAxisHip.localEulerAngles}");
            // A disabled animator is reported as a limp ragdoll.
            s.AppendLine($"  drag {hub._rigidbody.drag:0.##} rotation locked {hub._rigidbody.freezeRotation}, stabilized {hub._fly.isStabilized}, surface found {hub._snap.foundHit}"
                + $", ragdoll {(hub._animator.enabled ? "off" : "limp")}, respawn timer {hub._networkInputRespawn.respawnTimer:0.00}");
            s.AppendLine($"  cameras: {(hub.tpsCam.enabled ? "TPSCamera on" : "TPSCamera off")}, {(hub.fpsCam.enabled ? "FPSCamera on" : "FPSCamera off")}"
                + $"; animator moving {hub._animator.GetBool("moving")} jump {hub._animator.GetBool("jump")} state {(hub._animator.GetCurrentAnimatorStateInfo(0).IsName("Jump") ? "Jump" : "-")}"
                + $"; IK feet {hub._animator.GetIKPositionWeight(AvatarIKGoal.LeftFoot):0.00}/{hub._animator.GetIKPositionWeight(AvatarIKGoal.RightFoot):0.00}"
                + $" left hand {hub._animator.GetIKPositionWeight(AvatarIKGoal.LeftHand):0.00} at {hub._animator.GetIKPosition(AvatarIKGoal.LeftHand)}"
                + $" hand layer {hub._animator.GetLayerWeight(hub._animator.GetLayerIndex("HandL_Fingers")):0}; spine limit default {hub._aimIK.solver.bones[0].rotationLimit.defaultLocalRotation.eulerAngles}");
            var vfx = hub._characterVFX;
            s.AppendLine($"  effects: jetpack {(vfx.jetpack_Engine.isPlaying ? "on" : "off")}, friction"
                + $" {string.Join(" ", new[] { vfx.leftHand_Friction, vfx.rightHand_Friction, vfx.leftFoot_Friction, vfx.rightFoot_Friction }.Where(p => p.isPlaying).Select(p => p.name).DefaultIfEmpty("none"))}"
                + $"; colours {hub._playerColor.ColorRegion1.GetComponent<Renderer>().material.color} {hub._playerColor.ColorRegion2.GetComponent<Renderer>().material.color}");
            // The player's two AudioSources plus the gun's, drained as they are read.
            Sounds(s, "  sounds", player.GetComponents<AudioSource>().Append(hub._gun.weapon.GetComponent<AudioSource>()));
            // The HUD lines appear only while PlayerGUI is active.
            if (hub._playerGUI.isActive) Hud(s, hub);
        }

        // The clips played since the last screen.
        static void Sounds(StringBuilder s, string label, IEnumerable<AudioSource> sources)
        {
            // Each source's played list is copied, then cleared inside SelectMany, and ToList
            // forces this at once. The lists are emptied even when nothing gets printed.
            var played = sources.SelectMany(a => { var p = a.played.ToList(); a.played.Clear(); return p; }).ToList();
            if (played.Count > 0) s.AppendLine($"{label} played: {string.Join(", ", played)}");
        }

        /// <summary>
        /// Exact colour equality, so a colour that is only close to green prints its components.
        /// </summary>
        static string ColorName(Color c) => c == Color.green ? "green" : c == Color.red ? "red" : c == Color.gray ? "grey" : c.ToString();

        static void Hud(StringBuilder s, Hub hub)
        {
            // These paths match what Scene.BuildHud builds; a missing child makes Find return null
            // and the line throws.
            Transform canvas = hub.transform.Find("EventSystem/Canvas");
            string Text(string path) => canvas.Find(path).GetComponent<Text>().text;
            // Gives " (hidden)" for an inactive object and nothing for an active one.
            string Shown(string path) => canvas.Find(path).gameObject.activeSelf ? "" : " (hidden)";
            var gui = hub._playerGUI;
            Transform scores = canvas.Find("Score");
            // Width for the health bar, height for the speed bar; a fresh HUD shows health bar
            // 200.
            s.AppendLine($"  HUD: health bar {gui.healthbar.GetComponent<RectTransform>().sizeDelta.x:0}, \"{Text("Panel_CharacterStats/Left/Mode/Text")}\","
                + $" \"{Text("Panel_CharacterStats/Left/Stabilizer/Text")}\" ({ColorName(canvas.Find("Panel_CharacterStats/Left/Stabilizer/Text").GetComponent<Text>().color)}),"
                + $" speed bar {gui.speedbar.GetComponent<RectTransform>().sizeDelta.y:0.0}");
            s.AppendLine($"  HUD: scores {string.Join(" | ", scores.Cast<Transform>().Select(t => t.GetComponent<Text>().text))}");
            s.AppendLine($"  HUD: banner \"{Text("Elimination/Text")}\"{Shown("Elimination")}, game over \"{Text("GameOver/Text")}\"{Shown("GameOver")},"
                + $" respawn \"{Text("Respawn/Text")}\", target \"{Text("Target/Text")}\"{Shown("Target")}");
            s.AppendLine($"  HUD: snap marker {(gui.snapSurfacePoint.GetComponent<MeshRenderer>().enabled ? "at " + gui.snapSurfacePoint.transform.position : "hidden")},"
                + $" crosshair {(gui.crosshairGun.GetComponent<MeshRenderer>().enabled ? "on" : "off")}");
        }
    }
}
