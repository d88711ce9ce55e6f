/*
 * Checks the deathmatch loop: the countdown respawn at a start position, the score list and the
 * points, the end of the match at the winning score, and the restart. Match looks the spawned
 * Deathmatch up by its clone name on every access, so a re-created match is found again. AtStart
 * accepts a position within 0.01 of any start position. Eliminate moves the joined player to a
 * target in front of the host and fires four shots, the number that empties a full life.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Respawn after elimination and the deathmatch with its restart.</summary>
    public class MatchTests
    {
        static Deathmatch Match => GameObject.Find("Match(Clone)").GetComponent<Deathmatch>();

        static bool AtStart(Vector3 position) => Match.startPositions.Any(p => (p.position - position).magnitude < 0.01f);

        static void Eliminate(Game game, Vector3 target)
        {
            // The joined player is put back in front of the host before it is shot.
            game.Joined.transform.position = target;
            game.Log("press Fire1", "press Fire1", "press Fire1", "press Fire1", "wait 1");
        }

        [Fact]
        public void An_eliminated_player_stands_at_a_start_position_with_full_life_after_the_countdown_once()
        {
            Game game = Play.Start();
            GameObject player = game.LocalPlayer;
            game.Run("press k");
            // The countdown starts at 10 seconds and is read one frame in, which at 50 frames a
            // second leaves 10 - 0.02 = 9.98.
            Assert.Equal("respawn in 09.98", player.Hud("Respawn/Text"));

            // 480 frames are 9.6 seconds, so the player is still eliminated and must respawn
            // within the next 30 frames.
            game.Run("wait 480");
            Assert.True(player.Hub()._life.eliminated);
            game.Until(() => !player.Hub()._life.eliminated, 30);
            Assert.True(AtStart(player.transform.position));
            Assert.Equal(100, player.Hub()._life.lifepoints_current);

            // After walking away, 600 more frames must not put the player back at a start
            // position, which shows the respawn happens only once.
            game.Run("hold MoveFrontBack=1 50");
            game.Run("wait 600");
            Assert.False(AtStart(player.transform.position));
        }

        [Fact]
        public void Every_player_has_an_entry_and_an_elimination_gives_its_killer_one_point_once()
        {
            Game game = Play.HostWithJoined();
            uint host = game.LocalPlayer.NetId(), joined = game.Joined.NetId();
            game.Run("wait 1");
            // One score row per player, with the host first and marked (You), and every count at
            // 0.
            Assert.Equal(new[] { $"NetId {host} (You) - 0", $"NetId {joined} - 0" },
                game.LocalPlayer.transform.Find("EventSystem/Canvas/Score").Cast<Transform>().Select(t => t.GetComponent<UnityEngine.UI.Text>().text));

            Eliminate(game, new Vector3(0, 1, 10));
            // 200 more frames must not add a second point for the same elimination.
            game.Run("wait 200");

            Assert.Equal(1, Match.playersPoints[host]);
            Assert.Equal(0, Match.playersPoints[joined]);
            Assert.False(Match.gameOver);
        }

        [Fact]
        public void The_match_ends_at_exactly_winner_points_and_restarts_with_points_and_players_reset()
        {
            Game game = Play.HostWithJoined();
            uint host = game.LocalPlayer.NetId();
            Match.winnerPoints = 2;
            Eliminate(game, new Vector3(0, 1, 10));
            Assert.False(Match.gameOver);

            // The joined player has to respawn before it can be eliminated a second time.
            game.Until(() => !game.Joined.Hub()._life.eliminated, 600);
            Eliminate(game, new Vector3(0, 1, 10));
            Assert.True(Match.gameOver);
            Assert.Equal("Winner", game.LocalPlayer.Hud("GameOver/Text"));
            // The restart countdown shows its full 10 seconds as soon as the match ends.
            Assert.Equal("Match restart in 10.00", game.LocalPlayer.Hud("Respawn/Text"));
            game.Run("press k");

            game.Until(() => !Match.gameOver, 600);
            game.Run("wait 1");
            // After the restart every point is back at 0, both players stand at start positions
            // and life is full.
            Assert.All(Match.playersPoints.Values, points => Assert.Equal(0, points));
            Assert.True(AtStart(game.LocalPlayer.transform.position) && AtStart(game.Joined.transform.position));
            Assert.Equal(100, game.LocalPlayer.Hub()._life.lifepoints_current);
            Assert.False(game.LocalPlayer.transform.Find("EventSystem/Canvas/GameOver").gameObject.activeSelf);
            Assert.Equal(0, Match.playersPoints[host]);

            // The player eliminated at the restart is put back once.
            game.Run("hold MoveFrontBack=1 50");
            game.Run("wait 600");
            Assert.False(AtStart(game.LocalPlayer.transform.position));
        }
    }
}
