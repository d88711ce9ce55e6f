/*
 * Checks startup in each network role and the pieces around it: what each role spawns, the flags
 * set on owned and remote copies, per-frame input and its cleared flags, the quit window, the
 * camera toggle, the server browser, the lobby upload and download, the fps and ping texts, and
 * the character debugger. Each test starts its own game through Play or a Game built with a free
 * port, so no two games share a port. Log returns the captured log text of its commands, and
 * several tests search that text for messages that must or must not appear.
 */
using System.Linq;
using Example;
using Lobby;
using Mirror;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Starting in a role, the role setup, input, the menu, the lobby and the texts.</summary>
    public class StartTests
    {
        [Theory]
        [InlineData("host", true, true)]
        [InlineData("server", false, true)]
        [InlineData("client", true, false)]
        public void Each_role_spawns_its_player_and_the_server_spawns_the_match(string role, bool hasPlayer, bool hasMatch)
        {
            Game game = Play.Start(role);

            Assert.Equal(hasPlayer, game.LocalPlayer != null);
            if (hasPlayer) Assert.Equal("Player" + game.LocalPlayer.NetId(), game.LocalPlayer.name);
            Assert.Equal(hasMatch, GameObject.Find("Match(Clone)") != null);
        }

        [Fact]
        public void Each_network_role_gets_its_own_flags_and_remote_copies_turn_their_cameras_off()
        {
            var host = new Game("host", "main", Play.FreePort());
            // A slider value set before the first frame becomes the player's mouse sensitivity.
            host.scene.menu.mainSlider.value = 2.5f;
            host.Frames(1);
            GameObject own = host.LocalPlayer, serverCopy = host.Join(new Vector3(0, 1, 10));

            // On the host, its own player only renders jumps, makes hit data, shows its GUI and is
            // registered with the menu.
            Assert.True(own.Hub()._jump.onlyRender && own.Hub()._gun.makeHitData && own.Hub()._playerGUI.isActive);
            Assert.Equal(2.5f, own.Hub()._characterConrolCenter.mouseSensibility);
            Assert.Same(own, host.scene.menu.localPlayerCharacter);
            Assert.True(serverCopy.Hub()._characterConrolCenter.allowFlyMovement);
            // The server's copy of another player flies, but it does not look around, make hit
            // data, show a GUI or keep its cameras on.
            Assert.False(serverCopy.Hub()._characterConrolCenter.allowLookControl || serverCopy.Hub()._gun.makeHitData || serverCopy.Hub()._playerGUI.isActive);
            Assert.False(serverCopy.Hub().tpsCam.enabled || serverCopy.Hub().fpsCam.enabled);

            Game client = Play.Start("client");
            own = client.LocalPlayer;
            GameObject otherCopy = client.Join(new Vector3(0, 1, 10));

            // On a client its own player makes the hit data and flies without snapping, while a
            // copy of another player does the reverse.
            Assert.True(own.Hub()._gun.makeHitData && own.Hub()._characterConrolCenter.allowFlyMovement);
            Assert.False(own.Hub()._jump.onlyRender || own.Hub()._characterConrolCenter.allowSnap);
            Assert.False(otherCopy.Hub()._characterConrolCenter.allowFlyMovement || otherCopy.Hub()._gun.makeHitData);
            Assert.True(otherCopy.Hub()._jump.onlyRender && otherCopy.Hub()._characterConrolCenter.allowSnap);
            Assert.False(otherCopy.Hub().tpsCam.enabled || otherCopy.Hub().fpsCam.enabled);
        }

        [Fact]
        public void Held_input_reaches_the_frame_and_one_shot_flags_are_cleared_at_its_end()
        {
            Game game = Play.Start();
            Hub hub = game.LocalPlayer.Hub();
            Input.SetAxis("MoveFrontBack", 1);
            Input.SetButton("Fire1", true);
            // A single frame with the axis and the fire button both held.
            game.Frames(1);

            Assert.True(hub._characterConrolCenter.input_physic_forward);
            Assert.Equal(1, hub._gun.shotCounter);
            Assert.Equal(1, hub._userInput.pinput.forwardBackward);
            // The held axis value stays, while the one-shot forward and fire1 flags are already
            // cleared when the frame ends.
            Assert.False(hub._userInput.pinput.forward || hub._userInput.pinput.fire1);
        }

        [Fact]
        public void No_input_is_read_while_the_quit_window_is_open_or_while_eliminated()
        {
            Game game = Play.Start();
            Hub hub = game.LocalPlayer.Hub();
            // The first menu quit opens the quit window and the second closes it, so input is read
            // neither while it is open nor while eliminated.
            game.Run("menu quit");
            game.Run("hold MoveFrontBack=1 Fire1 5");
            Assert.Equal(0, hub._gun.shotCounter);
            Assert.Equal(0, hub._rigidbody.velocity.magnitude);

            game.Run("menu quit");
            game.Run("press k");
            game.Run("hold MoveFrontBack=1 Fire1 5");
            Assert.Equal(0, hub._gun.shotCounter);
            Assert.Equal(0, hub._userInput.pinput.forwardBackward);
        }

        [Fact]
        public void Input_of_a_joined_player_sent_as_its_machine_would_moves_the_server_copy()
        {
            Game game = Play.HostWithJoined();

            // Thirty frames of remote forward input carry the joined copy past z 11, while the
            // host stays at 0 and exactly two connections exist.
            game.Run("remote forward forwardBackward=1 30");

            Assert.True(game.Joined.transform.position.z > 11);
            Assert.Equal(0, game.LocalPlayer.transform.position.z);
            Assert.Equal(2, NetworkServer.connections.Count);
            // The server forwarded the release to the other connections too.
            Assert.False(game.Joined.GetComponent<NetworkOutputUserInputMap>().last_forward);
        }

        [Fact]
        public void V_switches_between_the_third_and_the_first_person_camera()
        {
            Game game = Play.Start();
            Hub hub = game.LocalPlayer.Hub();
            Assert.True(hub.tpsCam.enabled && !hub.fpsCam.enabled);

            // Each press of v swaps which of the two cameras is on.
            game.Run("press v");
            Assert.True(hub.fpsCam.enabled && !hub.tpsCam.enabled);
            game.Run("press v");
            Assert.True(hub.tpsCam.enabled && !hub.fpsCam.enabled);
        }

        [Fact]
        public void Refresh_builds_the_rows_beside_the_titles_and_join_logs_the_selected_one()
        {
            Game game = Play.Start();
            Transform list = game.scene.serverBrowser.serverList.transform;
            game.Run("menu refresh");
            game.Run("menu refresh");
            // After two refreshes the list holds the title panel and exactly three server rows.
            Assert.Equal(new[] { "Panel_Titles", "Panel_Server(Clone)", "Panel_Server(Clone)", "Panel_Server(Clone)" },
                list.Cast<Transform>().Select(t => t.name));

            // Join logs nothing until a row is selected, and after selecting row 2 it logs the
            // join.
            Assert.DoesNotContain("join server", game.Log("menu join"));
            Assert.Contains("join server: placeholder", game.Log("menu select 2", "menu join"));
        }

        [Fact]
        public void Lobby_upload_and_download_go_to_the_lobby_and_log_an_error_without_one()
        {
            int port = Play.FreePort();
            // A lobby runs on a free port and is disposed at the end of the block; a host started
            // on that port logs a finished upload and the downloaded data.
            using (var lobby = new LobbyServer(port))
            {
                lobby.Start();
                string log = new Game("host", "main", port).Log("wait 1");
                Assert.Contains("Upload complete!", log);
                Assert.Contains("Download Result!: This is some test data", log);
            }

            // With no lobby on a fresh port, both requests log that they cannot connect.
            string offline = new Game("host", "main", Play.FreePort()).Log("wait 1");
            Assert.Contains("Upload Data: Cannot connect to destination host", offline);
            Assert.Contains("Download Error: Cannot connect to destination host", offline);
        }

        [Fact]
        public void The_texts_show_the_frame_rate_and_the_ping()
        {
            Game game = Play.Start();
            game.Run("wait 100");

            // Locally the text reads 50 fps and 0ms ping.
            Assert.Equal("50 fps", game.scene.fpsText.text);
            Assert.Equal("0ms ping", game.scene.pingText.text);
        }

        [Fact]
        public void The_character_debugger_logs_the_missing_hub_parts()
        {
            Game game = Play.Start();

            string log = game.Log("debugger");

            Assert.Contains("Error: Character Debugger: Hub missing |_simpleIKSolver| Component", log);
            Assert.Contains("Character Debugger: ... Snap Variables check complete", log);

            // On an object of its own, with the Hub left to Start, a set-up ray logs no snap error.
            var holder = new GameObject("Debugger");
            // The holder stays inactive until its fields are set, so the debugger's Start sees
            // them when it is activated.
            holder.SetActive(false);
            var debugger = holder.AddComponent<CharacterDebugger>();
            debugger.character = game.LocalPlayer;
            debugger.checkSnappingOnStart = debugger.starttime = debugger.runtime = debugger.checkComponents = true;
            // Capture collects the log while the holder is turned on and one frame runs.
            log = Play.Capture(() => { holder.SetActive(true); game.Frames(1); });

            Assert.Contains("Snap Position: ", log);
            Assert.DoesNotContain("Exception", log);
            Assert.DoesNotContain("should be transform", log);
            Assert.DoesNotContain("should be -transform", log);
            Assert.DoesNotContain("is not Active", log);
        }
    }
}
