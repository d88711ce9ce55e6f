// Stand-in for the Mirror networking library (namespace Mirror). One process, no wire: a Command or
// a TargetRpc runs where it is called and a SyncVar is a plain field. NetworkManager starts the
// server, host or client roles and spawns the players; NetworkServer.Spawn gives netIds. The host
// side can let another player join as a remote client would (AddRemotePlayer).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mirror
{
    [AttributeUsage(AttributeTargets.Method)] public sealed class CommandAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class TargetRpcAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SyncVarAttribute : Attribute { }

    public class NetworkConnection
    {
        internal readonly int connectionId;
        public NetworkConnection(int connectionId) { this.connectionId = connectionId; }
    }

    public class NetworkConnectionToClient : NetworkConnection
    {
        public NetworkConnectionToClient(int connectionId) : base(connectionId) { }
    }

    public class NetworkIdentity : MonoBehaviour
    {
        public static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();

        public uint netId { get; internal set; }
        public bool isServer { get; internal set; }
        public bool isClient { get; internal set; }
        public bool isLocalPlayer { get; internal set; }
        public NetworkConnectionToClient connectionToClient { get; internal set; }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        NetworkIdentity netIdentity
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    NetworkIdentity identity = t.GetComponent<NetworkIdentity>();
                    if (identity != null) return identity;
                }
                return null;
            }
        }
        public uint netId => netIdentity?.netId ?? 0;
        public bool isServer => netIdentity?.isServer ?? false;
        public bool isClient => netIdentity?.isClient ?? false;
        public bool isLocalPlayer => netIdentity?.isLocalPlayer ?? false;
        public NetworkConnectionToClient connectionToClient => netIdentity?.connectionToClient;
    }

    static class NetworkClient
    {
        internal static bool active { get; set; }
    }

    public static class NetworkServer
    {
        static uint nextNetId = 1;
        static int nextConnectionId;

        public static bool active { get; internal set; }
        public static readonly Dictionary<int, NetworkConnectionToClient> connections = new Dictionary<int, NetworkConnectionToClient>();

        /// <summary>Spawns on the server (and, on a host, its client) with no owner.</summary>
        public static void Spawn(GameObject obj) => Register(obj.GetComponent<NetworkIdentity>(), true, NetworkClient.active, false, null);

        internal static void Register(NetworkIdentity identity, bool isServer, bool isClient, bool isLocalPlayer, NetworkConnectionToClient owner)
        {
            identity.netId = nextNetId++;
            identity.isServer = isServer;
            identity.isClient = isClient;
            identity.isLocalPlayer = isLocalPlayer;
            identity.connectionToClient = owner;
            NetworkIdentity.spawned[identity.netId] = identity;
        }

        internal static NetworkConnectionToClient Connect()
        {
            var connection = new NetworkConnectionToClient(nextConnectionId++);
            connections[connection.connectionId] = connection;
            return connection;
        }

        internal static void Reset()
        {
            nextNetId = 1;
            nextConnectionId = 0;
            active = false;
            NetworkClient.active = false;
            connections.Clear();
            NetworkIdentity.spawned.Clear();
        }
    }

    public static class NetworkTime
    {
        /// <summary>Round trip time in seconds: 0 on one machine.</summary>
        public static double rtt => 0;
    }

    public class NetworkManager : MonoBehaviour
    {
        public GameObject playerPrefab;

        public void StartServer()
        {
            NetworkServer.active = true;
            SpawnSceneObjects();
        }

        public void StartHost()
        {
            NetworkClient.active = true;
            StartServer();
            AddPlayer(Vector3.zero, false, NetworkServer.Connect(), true);
        }

        public void StartClient()
        {
            NetworkClient.active = true;
            SpawnSceneObjects();
            AddPlayer(Vector3.zero, false, null, true);
        }

        /// <summary>
        /// Host side: another player joins as a remote client would. On a server or host it is a server
        /// copy owned by a new connection; on a client it is another client's copy.
        /// </summary>
        public GameObject AddRemotePlayer(Vector3 position) =>
            AddPlayer(position, true, NetworkServer.active ? NetworkServer.Connect() : null, false);

        GameObject AddPlayer(Vector3 position, bool place, NetworkConnectionToClient owner, bool isLocalPlayer)
        {
            GameObject player = place ? Instantiate(playerPrefab, position, playerPrefab.transform.rotation) : Instantiate(playerPrefab);
            // The player keeps the prefab's name; NetworkPlayerSetup adds the netId to it.
            player.name = playerPrefab.name;
            NetworkServer.Register(player.GetComponent<NetworkIdentity>(), NetworkServer.active, NetworkClient.active, isLocalPlayer, owner);
            return player;
        }

        // Scene objects with a NetworkIdentity are spawned when the server or the client starts.
        static void SpawnSceneObjects()
        {
            foreach (NetworkIdentity identity in UnityEngine.Object.FindObjectsOfType<NetworkIdentity>().Where(i => i.netId == 0))
            {
                NetworkServer.Register(identity, NetworkServer.active, NetworkClient.active, false, null);
            }
        }
    }
}
