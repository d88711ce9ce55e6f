using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Example;
using Mirror;
using UnityEngine;
using UnityEngine.UI;

// The engine stand-in's world is static, so test classes never run side by side.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the example's game and reads what a player would see.</summary>
    static class Play
    {
        public static Game Start(string role = "host", string scene = "main", int lobbyPort = 0)
        {
            var game = new Game(role, scene, lobbyPort == 0 ? FreePort() : lobbyPort);
            game.Frames(1);
            return game;
        }

        /// <summary>The host with a player joined straight ahead, ten units away.</summary>
        public static Game HostWithJoined()
        {
            Game game = Start();
            game.Join(new Vector3(0, 1, 10));
            return game;
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static Hub Hub(this GameObject player) => player.GetComponent<Hub>();
        public static uint NetId(this GameObject player) => player.GetComponent<NetworkIdentity>().netId;

        /// <summary>A HUD text of the player, by its path under the canvas.</summary>
        public static string Hud(this GameObject player, string path) =>
            player.transform.Find("EventSystem/Canvas/" + path).GetComponent<Text>().text;

        /// <summary>Runs the typed lines and returns what was logged meanwhile.</summary>
        public static string Log(this Game game, params string[] lines) => Capture(() =>
        {
            foreach (string line in lines)
            {
                if (!game.Run(line)) throw new ArgumentException("not understood: " + line);
            }
        });

        /// <summary>Runs the action and returns what was logged meanwhile.</summary>
        public static string Capture(Action action)
        {
            TextWriter console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }

        /// <summary>Runs frames until the condition holds, at most the given number.</summary>
        public static void Until(this Game game, Func<bool> condition, int frames = 1000)
        {
            for (int i = 0; i < frames && !condition(); i++) game.Frames(1);
            Xunit.Assert.True(condition(), "the condition did not come within " + frames + " frames");
        }

        /// <summary>Flies the local player onto the turning platform and snaps it there.</summary>
        public static void SnapOntoPlatform(this Game game)
        {
            Transform player = game.LocalPlayer.transform;
            Input.SetAxis("MoveLeftRight", 1);
            game.Until(() => player.position.x > 6);
            Input.SetAxis("MoveLeftRight", 0);
            Input.SetAxis("MoveUpDown", 1);
            game.Until(() => player.position.y > 2.6f);
            Input.SetAxis("MoveUpDown", 0);
            game.Log("press Snapping");
        }
    }
}
