/*
 * Drives shots through the Game harness and checks what they leave behind: the laser line with its
 * hit effect and sounds, the destruction of an enemy, the shortened miss, damage applied on the
 * server until a player is eliminated, remote fire arriving as a joined machine's input,
 * elimination with k, and the limp body and its recovery. Each test starts a fresh game through
 * Play, feeds it scripted commands with Run or Log, and then reads the state directly off the
 * spawned components. Several expected numbers depend on the fixed scene layout, where the joined
 * player stands in the host's line of fire.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>Shooting, damage and elimination, replicated shots, the ragdoll.</summary>
    public class CombatTests
    {
        [Fact]
        public void Fire1_draws_a_laser_to_the_hit_with_a_hit_effect_and_the_sounds()
        {
            Game game = Play.HostWithJoined();
            Hub hub = game.LocalPlayer.Hub();

            game.Log("press Fire1", "wait 1");

            // Single requires exactly one LaserBullet after one press, so a shot that spawned two
            // bullets would fail here.
            LineRenderer laser = Object.FindObjectsOfType<LaserBullet>().Single().GetComponent<LineRenderer>();
            Assert.Equal(hub._gun.muzzle.position, laser.GetPosition(0));
            // The end point is where the ray meets the joined player in this scene layout, and the
            // hit effect must be placed exactly at that point.
            Assert.Equal(new Vector3(0.3f, 1.3f, 9.6f), laser.GetPosition(1));
            Assert.True(laser.startWidth < 0.1f);
            ShotHit hit = Object.FindObjectsOfType<ShotHit>().Single();
            Assert.Equal(laser.GetPosition(1), hit.transform.position);
            // played records clip names in order, so each list shows that one shot produced
            // exactly one hit sound and one shot sound.
            Assert.Equal(new[] { "laserHit_Player (blank)" }, hit.audioSource.played);
            Assert.Equal(new[] { "laserShot (blank)" }, hub._gun.weapon.GetComponent<AudioSource>().played);
        }

        [Fact]
        public void A_shot_destroys_an_enemy_and_a_miss_ends_thirty_units_ahead()
        {
            Game game = Play.Start();
            // props[1] is the enemy in this scene; Unity's overloaded == makes a destroyed object
            // compare equal to null.
            GameObject enemy = game.scene.props[1];

            game.Run("press Fire1");
            Assert.True(enemy == null);
            Assert.True(GameObject.Find("Explosion").GetComponent<ParticleSystem>().isPlaying);

            // Pitching the aim for 30 frames points the gun away from every collider, and the miss
            // is the bullet whose isColliderhitted is false.
            game.Log("hold Mouse_Y=5 30", "wait 20", "press Fire1");
            LineRenderer miss = Object.FindObjectsOfType<LaserBullet>().Single(b => b.isColliderhitted == false).GetComponent<LineRenderer>();
            // A miss is drawn from the muzzle to a point 30 units away, checked to 3 decimals.
            Assert.Equal(30, (miss.GetPosition(1) - miss.GetPosition(0)).magnitude, 3);
        }

        [Fact]
        public void Each_hit_takes_the_damage_through_the_server_and_the_killer_learns_whom_it_eliminated()
        {
            Game game = Play.HostWithJoined();
            Hub host = game.LocalPlayer.Hub(), joined = game.Joined.Hub();

            var lives = new List<int>();
            // Each press lands one hit, and life falls by 25 each time: 100, 75, 50, 25, then 0.
            for (int i = 0; i < 4; i++)
            {
                game.Run("press Fire1");
                lives.Add(joined._life.lifepoints_current);
            }

            Assert.Equal(new[] { 75, 50, 25, 0 }, lives);
            Assert.True(joined._life.eliminated);
            // The victim records who hit it, and the shooter records whom it eliminated.
            Assert.Equal(game.LocalPlayer.NetId(), joined._networkInputDamage.hitByNetId);
            Assert.Equal(game.Joined.NetId(), host._networkInputDamage.youKilledNetId);

            // An eliminated player takes no more damage.
            game.Run("press Fire1");
            // A fifth hit leaves life at 0 rather than taking it below zero.
            Assert.Equal(0, joined._life.lifepoints_current);
        }

        [Fact]
        public void A_joined_players_hits_sent_as_its_machine_would_eliminate_the_host_and_credit_the_shooter()
        {
            Game game = Play.Start();
            // The joined player stands 10 units behind the host, and its remote fire is aimed at
            // the host from there.
            GameObject host = game.LocalPlayer, joined = game.Join(new Vector3(0, 1, -10));
            Deathmatch match = GameObject.Find("Match(Clone)").GetComponent<Deathmatch>();
            // With one point needed to win, a single elimination ends the match, so the host's HUD
            // must show Loser.
            match.winnerPoints = 1;

            // Four remote fire commands, sent as the joined machine would send them, empty the
            // host's life; the extra frame lets the HUD update.
            game.Log("remote fire1", "remote fire1", "remote fire1", "remote fire1", "wait 1");

            Assert.True(host.Hub()._life.eliminated);
            Assert.Equal("Eliminated by " + joined.NetId(), host.Hud("Elimination/Text"));
            Assert.Equal(1, match.playersPoints[joined.NetId()]);
            Assert.Equal("Loser", host.Hud("GameOver/Text"));
        }

        [Fact]
        public void K_eliminates_oneself_and_credits_nobody()
        {
            Game game = Play.HostWithJoined();
            Hub host = game.LocalPlayer.Hub();
            // A shot is fired before the k press, and the k press must still leave every kill
            // record and every point at zero.
            game.Run("press Fire1");

            Assert.Contains("killed himself", game.Log("press k"));

            Assert.True(host._life.eliminated);
            // 0 is the id recorded when nobody gets the credit.
            Assert.Equal(0u, game.Joined.Hub()._networkInputDamage.youKilledNetId);
            Assert.Equal(0, GameObject.Find("Match(Clone)").GetComponent<Deathmatch>().playersPoints[game.Joined.NetId()]);
        }

        [Fact]
        public void A_copy_that_makes_no_hit_data_draws_the_shooters_shot_with_a_matching_count()
        {
            Game game = Play.HostWithJoined();
            Hub joined = game.Joined.Hub();
            joined._networkPlayerSetup.debugShot = true;

            string log = game.Log("remote fire1");

            LineRenderer laser = Object.FindObjectsOfType<LaserBullet>().Single().GetComponent<LineRenderer>();
            Assert.Equal(joined._networkInputShot.hitPoint, laser.GetPosition(1));
            Assert.Equal(58.5f, laser.GetPosition(1).z, 3);
            // One press gives one count on the gun and one on the replicated shot, so the two
            // counters agree.
            Assert.Equal(1, joined._gun.shotCounter);
            Assert.Equal(1, joined._networkInputShot.shotCount);
            Assert.DoesNotContain("not syncron", log);
        }

        [Fact]
        public void An_eliminated_player_goes_limp_without_controls_and_comes_back_flying()
        {
            Game game = Play.HostWithJoined();
            Hub joined = game.Joined.Hub();
            Rigidbody hips = joined.hips.GetComponent<Rigidbody>();

            game.Log("press Fire1", "press Fire1", "press Fire1", "press Fire1");

            // Once the player is eliminated its controls are off, the animator stops, and the hips
            // are no longer kinematic, so physics moves the body.
            Assert.False(joined._characterConrolCenter.allowFlyMovement || joined._characterConrolCenter.allowGun);
            Assert.False(joined._animator.enabled || hips.isKinematic);

            // The respawn may take up to 600 frames; the extra frame afterwards lets the controls
            // and the animator come back on before they are checked.
            game.Until(() => !joined._life.eliminated, 600);
            game.Run("wait 1");
            Assert.True(joined._characterConrolCenter.allowFlyMovement && joined._characterConrolCenter.allowGun);
            Assert.True(joined._animator.enabled && hips.isKinematic && joined._fly.isActive);
        }
    }
}
