/*
 * Runs the lab scene's props and prototype rigs, and measures their motion where it can be
 * measured exactly: positions in the turning platform's space, angles tied to the frame count, and
 * the kinematic switch when there is no server. Each test starts its own game and finds props by
 * name through Prop. Motion on the server is checked against values taken before the frames ran,
 * while on a client the same props must stay still.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The lab: the scene props and the surface-movement prototypes.</summary>
    public class LabTests
    {
        /// <summary>
        /// Single throws if no prop or more than one prop has the name, so a renamed or duplicated
        /// prop fails the test at once.
        /// </summary>
        static GameObject Prop(Game game, string name) => game.scene.props.Single(p => p.name == name);

        [Fact]
        public void On_the_server_the_props_turn_ride_spin_drift_and_animate()
        {
            // The Game is built directly so that the cube can be turned before the first frame
            // runs.
            var game = new Game("host", "lab", Play.FreePort());
            Transform platform = Prop(game, "TurningPlatform").transform, cube = Prop(game, "RidingCube").transform;
            // The cube stands turned on the platform.
            cube.rotation = Quaternion.Euler(0, 30, 0);
            game.Frames(1);
            // A rider that moves with the platform keeps this platform-space point, so it is
            // recorded before the platform starts turning.
            Vector3 cubeOnPlatform = platform.InverseTransformPoint(cube.position);
            Vector3 enemy = Prop(game, "Enemy").transform.position;
            Animator animator = Prop(game, "AnimatedProp").GetComponent<Animator>();

            // The animated prop switches its animator off by itself within 100 frames, and it must
            // be back on one frame later.
            game.Until(() => !animator.enabled, 100);
            game.Run("wait 1");
            Assert.True(animator.enabled);
            game.Run("wait 50");

            // The platform turns 0.5 degrees every frame since the start, so at frame 100 its yaw
            // is 50 degrees, checked to one decimal.
            Assert.Equal(0.5f * Time.frameCount, platform.eulerAngles.y, 1);
            Assert.True((platform.InverseTransformPoint(cube.position) - cubeOnPlatform).magnitude < 0.01f);
            // The cube keeps the 30 degree turn it was given, measured relative to the platform's
            // rotation.
            Assert.Equal(30, (Quaternion.Inverse(platform.rotation) * cube.rotation).eulerAngles.y, 1);
            Assert.True(Prop(game, "Spinner").transform.eulerAngles.y > 90);
            Assert.NotEqual(enemy, Prop(game, "Enemy").transform.position);
            Assert.False(Prop(game, "PhysicsBall").GetComponent<Rigidbody>().isKinematic);
            Assert.True(Prop(game, "AnimatedProp").GetComponent<Rigidbody>().velocity.magnitude > 0);

            // A limited tilt swings between -45 and 45 degrees.
            var tilt = platform.GetComponent<rotateCollider>();
            platform.rotation = Quaternion.identity;
            tilt.rotationAxis = new Vector3(0, 0, -0.5f);
            tilt.limitRotation = true;
            // Unity reads negative tilts as 300 to 320 degrees, so the first wait sees the tilt
            // swing to the negative side and the second, within 200 frames, sees it come back to
            // between 30 and 45 degrees.
            game.Until(() => platform.eulerAngles.z > 300 && platform.eulerAngles.z < 320);
            game.Until(() => platform.eulerAngles.z > 30 && platform.eulerAngles.z < 45, 200);
        }

        [Fact]
        public void Off_the_server_bodies_are_kinematic_and_the_platform_stays()
        {
            // A client only, with no server, so the physics bodies stay kinematic and the platform
            // does not turn.
            Game game = Play.Start("client", "lab");
            game.Run("wait 10");

            Assert.True(Prop(game, "PhysicsBall").GetComponent<Rigidbody>().isKinematic);
            Assert.Equal(0, Prop(game, "TurningPlatform").transform.eulerAngles.y);
        }

        [Fact]
        public void The_rigs_keep_their_place_on_their_turning_platforms()
        {
            Game game = Play.Start("host", "lab");
            Transform platform = Prop(game, "TurningPlatform").transform;
            // Both rigs must stay within 0.01 of the platform-space point they started at, and the
            // rig's name is shown when one fails.
            var riders = new[] { "relativPosition", "relativeToObject" }.Select(n => Prop(game, n).transform).ToArray();
            Vector3[] onPlatform = riders.Select(r => platform.InverseTransformPoint(r.position)).ToArray();

            game.Run("wait 100");

            Assert.True(platform.eulerAngles.y > 45);
            for (int i = 0; i < riders.Length; i++)
            {
                Assert.True((platform.InverseTransformPoint(riders[i].position) - onPlatform[i]).magnitude < 0.01f, riders[i].name);
            }
            // relativeLerp's yaw must equal twice the yaw of testest's platt.
            Assert.Equal(Prop(game, "relativeLerp").transform.eulerAngles.y, Prop(game, "testest").GetComponent<testest>().platt.eulerAngles.y * 2, 1);
            Assert.Equal(new Vector3(-14, 1, 8), Prop(game, "fbtest").GetComponent<fbtest>().worldPos);
        }

        [Fact]
        public void The_rigs_move_as_their_input_says()
        {
            Game game = Play.Start("host", "lab");
            // spieler is the player prefab, so comparing against it shows how far the spawned
            // player moved from where the prefab starts.
            Transform testest = Prop(game, "testest").transform, spieler = game.scene.networkManager.playerPrefab.transform;
            Transform player = Mirror.NetworkIdentity.spawned.Values.Single(i => i.isLocalPlayer).transform;
            Vector3 start = testest.position;
            Transform c = Prop(game, "rotationTest").GetComponent<rotationTest>().c;

            // One command holds the vertical axis, w and Mouse_X together for 10 frames.
            game.Log("hold Vertical=0.1 w Mouse_X=1 10");

            Assert.True((testest.position - start).magnitude > 0.4f);
            Assert.True(player.position.z > spieler.position.z + 0.1f);
            Assert.True(c.localEulerAngles.y > 0.5f);
            // b stands on the floor facing along c.
            Transform b = Prop(game, "rotationTest").GetComponent<rotationTest>().b;
            Assert.Equal(c.eulerAngles.y, b.eulerAngles.y, 1);

            // testest walks off its platform and stays at its edge, one unit above it.
            game.Log("hold Vertical=1 30");
            // After walking off its platform, testest stays at height 2.
            Assert.Equal(2, testest.position.y, 3);
        }
    }
}
