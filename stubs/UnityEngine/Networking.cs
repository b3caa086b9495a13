// Stand-in for the Unity engine's networking (UNet), with one host in one process: commands and
// client RPCs run where they are called, as they do on a host; clients connect in process; LAN
// discovery passes broadcasts between the discovery objects of this process; the match maker keeps
// its matches in memory and answers in the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute
    {
    }

    public class NetworkWriter
    {
    }

    public class NetworkReader
    {
    }

    public struct NetworkInstanceId
    {
        public uint Value;

        public override string ToString() { return Value.ToString(); }
    }

    public class NetworkConnection
    {
    }

    public sealed class NetworkIdentity : MonoBehaviour
    {
        static uint lastId;
        [NonSerialized] NetworkInstanceId id;
        [NonSerialized] internal bool spawned;
        [NonSerialized] public NetworkConnection connectionToClient;

        public NetworkInstanceId netId
        {
            // The id comes from a counter shared by the whole process on first read, whether or
            // not the object has been spawned, while UNet assigns netId when the server spawns the
            // object.
            get
            {
                if (id.Value == 0)
                    id.Value = ++lastId;
                return id;
            }
        }

        // A player of the host's own connection, the first one made.
        public bool isLocalPlayer
        {
            get { return connectionToClient != null && NetworkServer.connections.FirstOrDefault() == connectionToClient; }
        }
    }

    [RequireComponent(typeof(NetworkIdentity))]
    public class NetworkBehaviour : MonoBehaviour
    {
        NetworkIdentity identity { get { return GetComponent<NetworkIdentity>(); } }

        /// <summary>
        /// This is true whenever the server runs, for any object, while UNet's isServer also needs
        /// the object to be spawned on that server.
        /// </summary>
        public bool isServer { get { return NetworkServer.active; } }
        public bool isLocalPlayer { get { return identity.isLocalPlayer; } }
        public NetworkInstanceId netId { get { return identity.netId; } }

        public virtual void OnStartServer() { }
        public virtual void OnNetworkDestroy() { }
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) { return false; }
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }

        internal override void OnDestroyed()
        {
            if (identity != null && identity.spawned)
                OnNetworkDestroy();
        }
    }

    public static class NetworkServer
    {
        public static bool active { get; internal set; }
        static readonly List<NetworkConnection> m_Connections = new List<NetworkConnection>();

        public static List<NetworkConnection> connections { get { return m_Connections; } }

        internal static void Reset()
        {
            active = false;
            m_Connections.Clear();
        }

        // Starts the networked objects of the object and its children on the server.
        public static void Spawn(GameObject obj)
        {
            // This runs OnStartServer whether or not the server is active, unlike UNet, which logs
            // an error and spawns nothing while the server is inactive.
            foreach (NetworkIdentity id in obj.GetComponentsInChildren<NetworkIdentity>().Where(i => !i.spawned))
            {
                id.spawned = true;
                foreach (NetworkBehaviour b in id.gameObject.components.OfType<NetworkBehaviour>().ToList())
                    b.OnStartServer();
            }
        }

        // Spawns the active networked objects of the scene that are not spawned yet.
        public static bool SpawnObjects()
        {
            foreach (NetworkIdentity id in Object.FindObjectsOfType<NetworkIdentity>())
                Spawn(id.gameObject);
            return active;
        }

        /// <summary>
        /// playerControllerId is ignored and the call always returns true, without the checks UNet
        /// makes on the player object.
        /// </summary>
        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            player.GetComponent<NetworkIdentity>().connectionToClient = conn;
            Spawn(player);
            return true;
        }
    }

    public class NetworkClient
    {
        public NetworkConnection connection;

        // Connects to the server of this process, when one runs.
        public void Connect(string serverIp, int serverPort)
        {
            // serverIp and serverPort are ignored, and with no active server the client stays
            // without a connection.
            if (!NetworkServer.active)
                return;
            connection = new NetworkConnection();
            NetworkServer.connections.Add(connection);
            NetworkManager.singleton.OnServerConnect(connection);
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public string matchName = "default";
        public uint matchSize = 4;
        [NonSerialized] public NetworkMatch matchMaker;
        [NonSerialized] public NetworkClient client;

        void Awake()
        {
            singleton = this;
        }

        public NetworkClient StartHost()
        {
            NetworkServer.active = true;
            NetworkServer.SpawnObjects();
            return StartClient();
        }

        public NetworkClient StartClient()
        {
            client = new NetworkClient();
            client.Connect(networkAddress, networkPort);
            return client;
        }

        public void StopHost()
        {
            OnStopHost();
            NetworkServer.Reset();
            client = null;
        }

        public void StartMatchMaker()
        {
            matchMaker = gameObject.AddComponent<NetworkMatch>();
        }

        public virtual void OnMatchJoined(bool success, string extendedInfo, MatchInfo matchInfo)
        {
            if (!success)
                return;
            StartClient();
        }

        public virtual void OnStopHost() { }
        public virtual void OnServerConnect(NetworkConnection conn) { }
    }

    public class NetworkLobbyManager : NetworkManager
    {
        // Called on the server for each player once the game scene has loaded.
        public virtual bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer) { return true; }
    }

    public class NetworkLobbyPlayer : NetworkBehaviour
    {
    }

    public struct NetworkBroadcastResult
    {
        public byte[] broadcastData;
    }

    public class NetworkDiscovery : MonoBehaviour
    {
        static int hosts;
        public string broadcastData = "HELLO";
        [NonSerialized] public Dictionary<string, NetworkBroadcastResult> broadcastsReceived = new Dictionary<string, NetworkBroadcastResult>();
        [NonSerialized] public bool running, isServer, isClient;
        [NonSerialized] string address;

        public bool Initialize()
        {
            broadcastsReceived = new Dictionary<string, NetworkBroadcastResult>();
            return true;
        }

        public bool StartAsServer()
        {
            address = address ?? "::ffff:127.0.0." + ++hosts;
            running = isServer = true;
            return true;
        }

        public bool StartAsClient()
        {
            running = isClient = true;
            return true;
        }

        public void StopBroadcast()
        {
            running = isServer = isClient = false;
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }

        // Each frame a broadcasting server reaches every listening discovery object of the process.
        void Update()
        {
            if (!isServer)
                return;
            foreach (NetworkDiscovery listener in FindObjectsOfType<NetworkDiscovery>().Where(d => d.isClient && d.enabled))
            {
                listener.broadcastsReceived[address] = new NetworkBroadcastResult { broadcastData = Encoding.Unicode.GetBytes(broadcastData) };
                listener.OnReceivedBroadcast(address, broadcastData);
            }
        }
    }
}

namespace UnityEngine.Networking.Types
{
    public enum NetworkID : ulong
    {
        Invalid = ulong.MaxValue,
    }
}

namespace UnityEngine.Networking.Match
{
    public class MatchInfoSnapshot
    {
        public NetworkID networkId;
        public string name;
        public int currentSize;
        public int maxSize;
        public bool isPrivate;
    }

    public class MatchInfo
    {
        public NetworkID networkId;
    }

    public class NetworkMatch : MonoBehaviour
    {
        public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);

        internal class Entry
        {
            public MatchInfoSnapshot info;
            public string password;
        }

        internal static readonly List<Entry> matches = new List<Entry>();
        readonly List<Action> answers = new List<Action>();

        /// <summary>
        /// matchAdvertise, both client addresses, the Elo score and the request domain are ignored.
        /// The match goes into a list shared by every NetworkMatch of the process, and the callback
        /// runs in this component's next Update.
        /// </summary>
        public void CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress,
            string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            var info = new MatchInfoSnapshot { networkId = (NetworkID)matches.Count, name = matchName, currentSize = 1, maxSize = (int)matchSize, isPrivate = matchPassword != "" };
            matches.Add(new Entry { info = info, password = matchPassword });
            answers.Add(() => callback(true, "", new MatchInfo { networkId = info.networkId }));
        }

        public void ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults,
            int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback)
        {
            List<MatchInfoSnapshot> page = matches.Select(m => m.info)
                .Where(m => m.name.Contains(matchNameFilter) && !(filterOutPrivateMatchesFromResults && m.isPrivate))
                .Skip(startPageNumber * resultPageSize).Take(resultPageSize).ToList();
            answers.Add(() => callback(true, "", page));
        }

        public void JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress,
            int eloScoreTarget, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            Entry match = matches.FirstOrDefault(m => m.info.networkId == netId);
            if (match == null)
                answers.Add(() => callback(false, "Match not found", null));
            else if (match.password != matchPassword)
                answers.Add(() => callback(false, "Wrong password", null));
            else
            {
                match.info.currentSize++;
                answers.Add(() => callback(true, "", new MatchInfo { networkId = netId }));
            }
        }

        void Update()
        {
            List<Action> due = answers.ToList();
            answers.Clear();
            due.ForEach(a => a());
        }
    }
}
