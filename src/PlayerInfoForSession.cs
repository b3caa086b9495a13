using UnityEngine;
using UnityEngine.Networking;
using Prototype.NetworkLobby;

// Sample "hook" class.  Copy this into your own project and customize for your game specific functionality.  This way you won't ever have to git update the Prototype classes :)
public class PlayerInfoForSession : Prototype.NetworkLobby.LobbyHook
{
	/// <summary>
	/// Runs on the server for each player after the game scene loads, copying lobby choices onto
	/// the character.
	/// </summary>
	public override void OnLobbyServerSceneLoadedForPlayer(UnityEngine.Networking.NetworkManager manager, GameObject lobbyPlayer, GameObject gamePlayer)
	{
		base.OnLobbyServerSceneLoadedForPlayer(manager, lobbyPlayer, gamePlayer);

		// GetComponent returns null if a component is missing, so the assignments below would
		// throw.
		var lobby = lobbyPlayer.GetComponent<LobbyPlayer>();
		var player = gamePlayer.GetComponent<FirstPersonCharacter>();

		// set player's name in-game
		player.name = lobby.playerName;

		// send player name to the character's NetworkBehaviour class
		player.NetworkplayerName = lobby.playerName;


		player.NetworkplayerColor = lobby.playerColor;
	}
}
