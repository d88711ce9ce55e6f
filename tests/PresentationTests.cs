/*
 * Reads what the player shows after scripted play: HUD texts, bars, markers and colours, the
 * animator's parameters and IK weights, the defaults of the rotation limits, the particle effects,
 * the clip names recorded by AudioSource.played, and the colour regions. StabilizerColor finds the
 * stabilizer label by its path under the player's canvas. Each check follows one state change, so
 * the order of the presses inside a test matters.
 */
using Example;
using Mirror;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The HUD, the animator and IK, the effects and sounds, and the player's colours.</summary>
    public class PresentationTests
    {
        static Color StabilizerColor(GameObject player) =>
            player.transform.Find("EventSystem/Canvas/Panel_CharacterStats/Left/Stabilizer/Text").GetComponent<Text>().color;

        [Fact]
        public void The_hud_shows_mode_stabilizer_speed_snap_marker_crosshair_and_target()
        {
            Game game = Play.HostWithJoined();
            GameObject player = game.LocalPlayer;
            PlayerGUI gui = player.Hub()._playerGUI;
            // At full life the health bar is 200 wide; it drops to 0 once the player is
            // eliminated.
            Assert.Equal(200, gui.healthbar.GetComponent<RectTransform>().sizeDelta.x);
            Assert.Equal("Fly Mode", player.Hud("Panel_CharacterStats/Left/Mode/Text"));
            Assert.Equal(Color.green, StabilizerColor(player));
            Assert.True(gui.snapSurfacePoint.GetComponent<MeshRenderer>().enabled);
            // In this scene the snap surface marker starts at the origin.
            Assert.Equal(Vector3.zero, gui.snapSurfacePoint.transform.position);
            Assert.True(gui.crosshairGun.GetComponent<MeshRenderer>().enabled);
            // Only the local player's gun crosshair is drawn, not the one on the joined copy.
            Assert.False(game.Joined.Hub()._playerGUI.crosshairGun.GetComponent<MeshRenderer>().enabled);

            // A player behind the camera is not targeted.
            GameObject ahead = game.Joined;
            // A third player joins behind at z -10, so Fire2 has to pick the player ahead of the
            // camera.
            game.Join(new Vector3(0, 1, -10));
            game.Run("press Fire2");
            Assert.True(gui.target.activeSelf);
            Assert.Equal("NetId " + ahead.NetId(), player.Hud("Target/Text"));

            game.Run("hold MoveFrontBack=1 20");
            // The height of the speed bar is the body's speed times 5.
            Assert.Equal(player.Hub()._rigidbody.velocity.magnitude * 5, gui.speedbar.GetComponent<RectTransform>().sizeDelta.y, 3);
            game.Run("press tab");
            // The stabilizer label is gray while the stabilizers are off and green while they are
            // on.
            Assert.Equal(Color.gray, StabilizerColor(player));
            game.Run("press Snapping");
            Assert.Equal("Walk Mode", player.Hud("Panel_CharacterStats/Left/Mode/Text"));
            Assert.False(gui.snapSurfacePoint.GetComponent<MeshRenderer>().enabled);

            // The target leaves the game: Mirror forgets and destroys its object; the marker goes.
            NetworkIdentity.spawned.Remove(ahead.NetId());
            Object.Destroy(ahead);
            // Two frames run after the target is gone without any exception in the log, and the
            // target marker is hidden.
            Assert.DoesNotContain("Exception", game.Log("wait 2"));
            Assert.False(gui.target.activeSelf);
        }

        [Fact]
        public void The_hud_shows_the_banners_and_the_countdown()
        {
            Game game = Play.HostWithJoined();
            GameObject player = game.LocalPlayer;
            game.Log("press Fire1", "press Fire1", "press Fire1", "press Fire1", "wait 1");
            // The shooter's banner names the player it eliminated.
            Assert.Equal("You eliminated " + game.Joined.NetId(), player.Hud("Elimination/Text"));

            game.Log("wait 300", "press k");
            Assert.Equal(0, player.Hub()._playerGUI.healthbar.GetComponent<RectTransform>().sizeDelta.x);
            // After k the banner names killer 0, because nobody gets the credit.
            Assert.Equal("Eliminated by 0", player.Hud("Elimination/Text"));
            Assert.Equal("respawn in 09.98", player.Hud("Respawn/Text"));
        }

        [Fact]
        public void The_animator_knows_walking_and_jumping_and_the_feet_and_hand_get_ik_near_surfaces()
        {
            Game game = Play.Start();
            Hub hub = game.LocalPlayer.Hub();
            game.Run("press Snapping");
            // While snapped, both feet carry full IK weight.
            Assert.Equal(1, hub._animator.GetIKPositionWeight(AvatarIKGoal.LeftFoot));
            Assert.Equal(1, hub._animator.GetIKPositionWeight(AvatarIKGoal.RightFoot));

            Input.SetAxis("MoveFrontBack", 1);
            game.Frames(1);
            // The moving flag follows the axis frame by frame, on with input and off without it.
            Assert.True(hub._animator.GetBool("moving"));
            Input.SetAxis("MoveFrontBack", 0);
            game.Frames(1);
            Assert.False(hub._animator.GetBool("moving"));

            game.Run("press Jump");
            Assert.True(hub._animator.GetBool("jump"));
            // The Jump state is entered in the same frame as the press, and the jump flag is
            // cleared one frame later.
            Assert.True(hub._animator.GetCurrentAnimatorStateInfo(0).IsName("Jump"));
            game.Run("wait 1");
            Assert.False(hub._animator.GetBool("jump"));

            // Beside the wall the left hand finds it and blends in.
            Input.SetAxis("MoveLeftRight", -1);
            // The player strafes left until the hand touches the wall, then 10 frames let the IK
            // weight blend in.
            game.Until(() => hub._characterIK.leftHand_grounded);
            Input.SetAxis("MoveLeftRight", 0);
            game.Run("wait 10");
            Assert.True(hub._animator.GetIKPositionWeight(AvatarIKGoal.LeftHand) > 0);
            // The wall stands at x -2.5, and the hand's IK target sits 0.03 away from it.
            Assert.Equal(-2.5f + 0.03f, hub._animator.GetIKPosition(AvatarIKGoal.LeftHand).x, 3);
        }

        [Fact]
        public void The_rotation_limits_take_their_default_rotation_each_frame()
        {
            Game game = Play.Start();
            Hub hub = game.LocalPlayer.Hub();

            // The spine is turned by hand, and after one frame the rotation limit's default
            // rotation must equal that turn.
            hub.spine.localRotation = Quaternion.Euler(10, 20, 0);
            game.Run("wait 1");

            Assert.True(hub._aimIK.solver.bones[0].rotationLimit.defaultLocalRotation == Quaternion.Euler(10, 20, 0));
        }

        [Fact]
        public void Flying_forward_plays_the_jetpack_moving_on_a_surface_the_friction_and_snapping_its_sounds()
        {
            Game game = Play.Start();
            Hub hub = game.LocalPlayer.Hub();
            AudioSource jetpack = hub._characterSFX._jetpack_AudioSource, suit = hub._characterSFX._suit_AudioSource;

            Input.SetAxis("MoveFrontBack", 1);
            // Thirty frames of thrust run the engine and both foot friction effects, and play the
            // start clip followed by the looping clip.
            game.Frames(30);
            Assert.True(hub._characterVFX.jetpack_Engine.isPlaying);
            Assert.True(hub._characterVFX.leftFoot_Friction.isPlaying && hub._characterVFX.rightFoot_Friction.isPlaying);
            Assert.Equal(new[] { "jetpack_Start (blank)", "jetpack_Loop (blank)" }, jetpack.played);
            Assert.True(jetpack.isPlaying && jetpack.loop);

            Input.SetAxis("MoveFrontBack", 0);
            game.Frames(1);
            // Releasing thrust stops the engine and the audio, and the end clip is the third one
            // played.
            Assert.False(hub._characterVFX.jetpack_Engine.isPlaying || jetpack.isPlaying);
            Assert.Equal("jetpack_End (blank)", jetpack.played[2]);

            game.Log("press Snapping", "press Snapping");
            // Snapping and then letting go play the suit's two clips in that order.
            Assert.Equal(new[] { "snap (blank)", "unSnap (blank)" }, suit.played);
        }

        [Fact]
        public void Both_colour_regions_take_the_colour_and_blink_between_white_and_black_while_dead()
        {
            Game game = Play.Start();
            PlayerColor color = game.LocalPlayer.Hub()._playerColor;
            Material region1 = color.ColorRegion1.GetComponent<Renderer>().material, region2 = color.ColorRegion2.GetComponent<Renderer>().material;
            Assert.Equal(color.color, region1.color);
            Assert.Equal(color.color, region2.color);

            // After k both regions show greys, with r, g and b equal, and two reads five frames
            // apart must differ.
            game.Run("press k");
            Color first = region1.color;
            game.Run("wait 5");
            Color later = region1.color;

            Assert.NotEqual(first, later);
            foreach (Color c in new[] { first, later, region2.color })
            {
                Assert.True(c.r == c.g && c.g == c.b);
            }
        }
    }
}
