/*
 * Start screen of the lobby. Enabling it shows the top panel, and the online and LAN buttons each
 * set the simple back callback before switching the LobbyManager to their panel.
 */
using UnityEngine;

namespace Prototype.NetworkLobby
{
	public class LobbyStart : MonoBehaviour 
	{
		public LobbyManager lobbyManager;
		public RectTransform onlinePanel;
		public RectTransform lANPanel;

		public void OnEnable()
		{
			lobbyManager.topPanel.ToggleVisibility(true);
		}

		public void OnClickOnline()
		{
			lobbyManager.backDelegate = lobbyManager.SimpleBackClbk;
			lobbyManager.ChangeTo(onlinePanel);
		}

		public void OnClickLAN()
		{
			lobbyManager.backDelegate = lobbyManager.SimpleBackClbk;
			lobbyManager.ChangeTo(lANPanel);
		}
	}
}
