/*
 * Checks the local player's motion under scripted input: thrust along the look, the stabilizer
 * toggle and the drag it sets, snapping onto surfaces and walking at a fixed speed per frame, the
 * speed order turbo, slide, run, walk with its snap ranges, riding the turning platform, mouse
 * look, and jumping off a surface. The expected numbers are derived at 50 frames a second, for
 * example a walk of 0.03 units a frame and a platform turn of 0.5 degrees a frame. Values set
 * directly on Input stay in place until they are reset, so a test that sets an axis or a button
 * clears it before going on.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Flying, snapping and walking, looking around and jumping, and the rules they rest on.</summary>
    public class MovementTests
    {
        [Fact]
        public void Thrust_moves_the_body_along_the_look_and_tab_toggles_the_stabilizers()
        {
            Game game = Play.Start();
            GameObject player = game.LocalPlayer;
            Hub hub = player.Hub();

            game.Run("hold MoveFrontBack=1 50");
            // Fifty frames of thrust carry the body past z 3, while x stays at 0.
            Assert.True(player.transform.position.z > 3);
            Assert.Equal(0, player.transform.position.x, 3);

            game.Run("press tab");
            // Tab turns both the stabilizer and the frozen rotation off, and a second press turns
            // them both back on.
            Assert.False(hub._fly.isStabilized || hub._rigidbody.freezeRotation);
            game.Run("press tab");
            Assert.True(hub._fly.isStabilized && hub._rigidbody.freezeRotation);
        }

        [Fact]
        public void Drag_follows_the_stabilizers_the_snap_and_limb_contact()
        {
            Game game = Play.Start();
            Hub hub = game.LocalPlayer.Hub();
            game.Run("wait 1");
            // Standing over the floor the feet touch, which adds the foot drag of 2.5.
            Assert.Equal(0.5f + 2.5f, hub._rigidbody.drag);
            // The base drag is 0.5 with the stabilizers on, 0 with them off and 2 while snapped,
            // and the 2.5 for the feet is added on top while they touch.
            game.Run("press tab");
            Assert.Equal(0 + 2.5f, hub._rigidbody.drag);
            game.Run("press Snapping");
            Assert.Equal(2 + 2.5f, hub._rigidbody.drag);

            // Snapping and the stabilizers are restored, then the body climbs for 40 frames until
            // neither foot touches, which leaves only the base drag of 0.5.
            game.Log("press Snapping", "press tab", "hold MoveUpDown=1 40");
            Assert.False(hub._characterIK.leftFoot_grounded || hub._characterIK.rightFoot_grounded);
            Assert.Equal(0.5f, hub._rigidbody.drag);
        }

        [Fact]
        public void Snapping_puts_the_body_one_unit_above_the_surface_and_it_walks_at_walk_speed_and_runs_straight()
        {
            Game game = Play.Start();
            GameObject player = game.LocalPlayer;
            // After rising for 10 frames and snapping, the body settles exactly one unit above the
            // floor.
            game.Log("hold MoveUpDown=1 10", "press Snapping");

            Assert.True(player.Hub()._snap.isActive);
            Assert.Equal(1, player.transform.position.y, 3);

            Vector3 start = player.transform.position;
            game.Run("hold MoveFrontBack=1 MoveLeftRight=1 10");
            // At 0.03 units a frame, 10 frames give 0.3 units on each axis; diagonal input is not
            // scaled down.
            Assert.Equal(10 * 0.03f, player.transform.position.z - start.z, 3);
            Assert.Equal(10 * 0.03f, player.transform.position.x - start.x, 3);

            // Running suppresses strafing.
            start = player.transform.position;
            // Sprinting moves forward faster than walking, while x stays where it was.
            game.Run("hold MoveFrontBack=1 MoveLeftRight=1 Sprint 10");
            Assert.True(player.transform.position.z - start.z > 10 * 0.03f);
            Assert.Equal(start.x, player.transform.position.x, 3);
        }

        [Fact]
        public void Walking_speed_and_snap_range_go_by_turbo_then_slide_then_run_then_walk()
        {
            Game game = Play.HostWithJoined();
            CharacterControlCenter local = game.LocalPlayer.Hub()._characterConrolCenter;
            Snap snap = game.LocalPlayer.Hub()._snap;
            game.Run("press Snapping");
            // Each frame adds one more input, so the speed and the snap range step through walk,
            // run and slide in turn.
            Input.SetAxis("MoveFrontBack", 1);

            game.Frames(1);
            Assert.Equal(local.walkSpeed, local.currentSpeed);
            // The snap range is 0 when walking, 2 when running, 3 when sliding and 4 with turbo.
            Assert.Equal(0, snap.lineCastRange);
            Input.SetButton("Sprint", true);
            game.Frames(1);
            Assert.Equal(local.runSpeed, local.currentSpeed);
            Assert.Equal(2, snap.lineCastRange);
            Input.SetAxis("Crouch", 1);
            game.Frames(1);
            Assert.Equal(local.slideSpeed, local.currentSpeed);
            Assert.Equal(3, snap.lineCastRange);

            // No key sets turbo; it comes in a joined player's key map.
            CharacterControlCenter joined = game.Joined.Hub()._characterConrolCenter;
            game.Run("remote snap");
            game.SendRemote(new PlayerInputMap { forward = true, forwardBackward = 1, run = true, slide = true, turbo = true });
            game.Frames(1);
            Assert.Equal(joined.turboSpeed, joined.currentSpeed);
            Assert.Equal(4, game.Joined.Hub()._snap.lineCastRange);
        }

        [Fact]
        public void The_body_keeps_its_place_on_the_turning_platform()
        {
            Game game = Play.Start();
            game.SnapOntoPlatform();
            // props[0] is the turning platform, and after SnapOntoPlatform the snap must record it
            // as the surface it holds.
            Transform player = game.LocalPlayer.transform, platform = game.scene.props[0].transform;
            Assert.True(game.LocalPlayer.Hub()._snap.isActive);
            Assert.Same(platform, game.LocalPlayer.Hub()._snap.onSnapped);

            Vector3 local = platform.InverseTransformPoint(player.position);
            float turned = platform.eulerAngles.y;
            game.Run("wait 50");

            // Fifty frames at 0.5 degrees a frame turn the platform 25 degrees.
            Assert.Equal(25, platform.eulerAngles.y - turned, 2);
            Assert.True((platform.InverseTransformPoint(player.position) - local).magnitude < 0.01f);
            // While riding, the body stays three units up, one unit above the platform's surface.
            Assert.Equal(3, player.position.y, 3);
        }

        [Fact]
        public void Snapping_switches_the_mode_both_ways_and_losing_the_surface_falls_back_to_flying()
        {
            Game game = Play.Start();
            Hub hub = game.LocalPlayer.Hub();
            game.Run("press Snapping");
            Assert.True(hub._snap.isActive && !hub._fly.isActive);

            // Letting go while walking carries the measured walking velocity into flight.
            Input.SetAxis("MoveFrontBack", 1);
            game.Frames(10);
            Input.SetButton("Snapping", true);
            game.Frames(1);
            Assert.True(hub._fly.isActive && !hub._snap.isActive);
            Assert.Equal(0.03f * 50, hub._rigidbody.velocity.z, 1);
            Input.SetAxis("MoveFrontBack", 0);
            Input.SetButton("Snapping", false);

            // A fresh game: strafing off the platform's edge switches to flying while the body is
            // still above 2.9, before it has dropped.
            game = Play.Start();
            hub = game.LocalPlayer.Hub();
            game.SnapOntoPlatform();
            Input.SetAxis("MoveLeftRight", 1);
            game.Until(() => hub._fly.isActive);
            Assert.False(hub._snap.isActive);
            Assert.True(game.LocalPlayer.transform.position.y > 2.9f);
        }

        [Fact]
        public void The_mouse_turns_the_look_the_body_follows_and_the_hip_keeps_only_the_yaw()
        {
            Game game = Play.Start();
            Hub hub = game.LocalPlayer.Hub();

            game.Run("hold Mouse_X=2 Mouse_Y=1 20");

            // 20 frames of 2 x 30 degrees per second yaw and half that pitch, at 50 frames a second.
            Assert.InRange(hub.lookController.eulerAngles.y, 23.5f, 25);
            // Half the yaw is 12 degrees of upward pitch, which Unity reads as 348, so the range
            // runs from 347.5 to 348.5.
            Assert.InRange(hub.lookController.eulerAngles.x, 360 - 12.5f, 360 - 11.5f);
            float body = game.LocalPlayer.transform.eulerAngles.y;
            // The body follows the look with a lag, so its yaw lies between 10 and 23.9 degrees.
            Assert.InRange(body, 10, 23.9f);
            Assert.Equal(0, hub.oneAxisHip.localEulerAngles.x, 3);
            Assert.Equal(0, hub.oneAxisHip.localEulerAngles.z, 3);
            // The hip turns only around y and makes up the difference between the look's yaw and
            // the body's yaw, within half a degree.
            Assert.InRange(hub.oneAxisHip.localEulerAngles.y - (hub.lookController.eulerAngles.y - body), -0.5f, 0.5f);

            // Snapping back onto the turning platform after a flight keeps the look where it was.
            game = Play.Start();
            hub = game.LocalPlayer.Hub();
            game.SnapOntoPlatform();
            // The player leaves the surface, flies for 20 frames and snaps back, and the look must
            // end within 1.5 degrees of where it was.
            game.Run("press Snapping");
            game.Run("wait 20");
            Vector3 look = hub.lookController.forward;
            game.Run("press Snapping");
            Assert.True(hub._snap.isActive);
            Assert.True(Vector3.Angle(look, hub.lookController.forward) < 1.5f);
        }

        [Fact]
        public void Releasing_jump_while_walking_leaves_the_surface_along_the_look()
        {
            Game game = Play.Start();
            Hub hub = game.LocalPlayer.Hub();
            // After snapping, 10 frames of Mouse_Y pitch the look away from the surface.
            game.Log("press Snapping", "hold Mouse_Y=2 10");
            Vector3 look = hub.lookController.forward;

            game.Log("press Jump", "wait 1");

            Assert.True(hub._fly.isActive && !hub._snap.isActive);
            // The take-off velocity points within one degree of the look and is faster than 9.
            Assert.True(Vector3.Angle(look, hub._rigidbody.velocity) < 1);
            Assert.True(hub._rigidbody.velocity.magnitude > 9);
        }
    }
}
