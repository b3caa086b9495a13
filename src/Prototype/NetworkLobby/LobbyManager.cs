using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Prototype.NetworkLobby
{
    /// <summary>
    /// The lobby: switches the menu panels, hosts and finds matches on the LAN and online, and
    /// hands each player from the lobby to the game through the LobbyHook on this object.
    /// </summary>
    public class LobbyManager : NetworkLobbyManager
    {
        public static LobbyManager s_Singleton;

        public LobbyTopPanel topPanel;
        public RectTransform mainMenuPanel;
        public RectTransform lobbyPanel;
        public LobbyInfoPanel infoPanel;
        public VictoryScreen victoryScreen;
        public LobbyDiscovery udpDiscovery;

        public Text nameInfo;
        public Text statusInfo;
        public Text hostInfo;

        public delegate void BackButtonDelegate();
        public BackButtonDelegate backDelegate;

        protected RectTransform currentPanel;

        /// <summary>
        /// The clients connected to the server, the host's own included.
        /// </summary>
        public int connectedPlayers
        {
            get { return NetworkServer.connections.Count(c => c != null); }
        }

        void Start()
        {
            s_Singleton = this;
            currentPanel = mainMenuPanel;
            backDelegate = SimpleBackClbk;
            Listen();
        }

        // Listens to the other hosts' broadcasts, so that the LAN list fills.
        void Listen()
        {
            udpDiscovery.StopBroadcast();
            udpDiscovery.Initialize();
            udpDiscovery.StartAsClient();
        }

        public void ChangeTo(RectTransform newPanel)
        {
            if (currentPanel != null)
            {
                currentPanel.gameObject.SetActive(false);
            }
            if (newPanel != null)
            {
                newPanel.gameObject.SetActive(true);
            }
            currentPanel = newPanel;
        }

        public void GoBackButton()
        {
            backDelegate();
        }

        public void SimpleBackClbk()
        {
            ChangeTo(mainMenuPanel);
        }

        public void DisplayIsConnecting()
        {
            infoPanel.Display("Connecting...", "Cancel", GoBackButton);
        }

        public void SetServerInfo(string name, string status, string host)
        {
            nameInfo.text = name;
            statusInfo.text = status;
            hostInfo.text = host;
        }

        /// <summary>
        /// Broadcasts "name,players,size", players being those beside the host, as LobbyLANEntry
        /// shows (players+1)/size.
        /// </summary>
        public override void OnServerConnect(NetworkConnection conn)
        {
            base.OnServerConnect(conn);
            udpDiscovery.StopBroadcast();
            udpDiscovery.broadcastData = matchName + "," + (connectedPlayers - 1) + "," + matchSize;
            udpDiscovery.Initialize();
            udpDiscovery.StartAsServer();
        }

        public override void OnStopHost()
        {
            base.OnStopHost();
            Listen();
        }

        public override bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer)
        {
            LobbyHook hook = GetComponent<LobbyHook>();
            if (hook != null)
            {
                hook.OnLobbyServerSceneLoadedForPlayer(this, lobbyPlayer, gamePlayer);
            }
            topPanel.isInGame = true;
            return true;
        }

        public void StopHostFromInGameClbk()
        {
            StopHost();
            topPanel.isInGame = false;
            ChangeTo(mainMenuPanel);
        }
    }
}
