using UnityEngine;
using UnityEngine.Networking;

namespace Prototype.NetworkLobby
{
    // Subclass this and pass it to the lobby manager to customize what happens when
    // switching from the lobby to the game scene

    // You can copy the values from the lobby player to the game player, for example
    // player name, player color. 
    // You can also do some modification to the game player from the lobby player
    // for example give a weapon that was selected in the lobby to the player.

    public abstract class LobbyHook : MonoBehaviour
    {
        /// <summary>
        /// Empty by default, so an override need not call base. Both player objects are passed so
        /// values can be copied from lobby to game player.
        /// </summary>
        public virtual void OnLobbyServerSceneLoadedForPlayer(NetworkManager manager, GameObject lobbyPlayer, GameObject gamePlayer)
        {
        }
    }
}
