using UnityEngine;
using UnityEngine.Networking;

namespace Prototype.NetworkLobby
{
    /// <summary>
    /// A player in the lobby, with the name and colour that PlayerInfoForSession hands to the game.
    /// </summary>
    public class LobbyPlayer : NetworkLobbyPlayer
    {
        [SyncVar]
        public string playerName = "";
        [SyncVar]
        public Color playerColor = Color.white;
    }
}
