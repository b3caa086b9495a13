/*
 * Fills one row of the LAN server list from a discovery broadcast and wires up its join button.
 * The broadcast bytes are read as UTF-16 chars and split on commas into name, player count and
 * maximum. A row that doesn't parse shows only the name, and its join button is disabled. Joining
 * points the LobbyManager at the sender's address, starts a client and shows a connecting state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;


namespace Prototype.NetworkLobby
{
	public class LobbyLANEntry : MonoBehaviour 
	{
		public Text serverInfoText;
		public Text slotInfo;
		public Button joinButton;

		public void Populate(KeyValuePair<string, NetworkBroadcastResult> entry, LobbyManager lobbyManager, Color c)
		{
			// Two bytes make one char, and an odd trailing byte is dropped: 11 bytes give 5 chars.
			char[] d = new char[entry.Value.broadcastData.Length / 2];
			System.Buffer.BlockCopy(entry.Value.broadcastData, 0, d, 0, d.Length * 2);
			string data = new string(d);

			string[] values = data.Split(',');

			int players = 0;
			int maxPlayers = 0;
			bool wellFormed = values.Length >= 3
				&& int.TryParse(values[1], out players)
				&& int.TryParse(values[2], out maxPlayers);

			serverInfoText.text = values[0];
			// Earlier listeners are removed so that one click triggers only this entry's join.
			joinButton.onClick.RemoveAllListeners();

			if (!wellFormed) {
				slotInfo.text = "";
				joinButton.interactable = false;
				GetComponent<Image>().color = c;
				return;
			}

			// Shows players + 1 against the maximum. For example "name,3,4" shows "4/4", and since
			// 4 >= 4 the join button is disabled.
			slotInfo.text = (players + 1).ToString() + "/" + values[2];
			joinButton.onClick.AddListener(() => { JoinMatch(entry.Key, lobbyManager, values[0]); });

			if (players + 1 >= maxPlayers) {
				joinButton.interactable = false;
			}

			GetComponent<Image>().color = c;
		}

		void JoinMatch(string ipInput, LobbyManager lobbyManager, string matchName)
		{
			lobbyManager.ChangeTo(lobbyManager.lobbyPanel);

			lobbyManager.udpDiscovery.StopBroadcast();
			lobbyManager.matchName = matchName;
			lobbyManager.networkAddress = ipInput;
			lobbyManager.StartClient();

			lobbyManager.DisplayIsConnecting ();

			// Keeps only the text after the last colon: "a:b:c" gives "c".
			string[] adr = ipInput.Split(':');
			lobbyManager.SetServerInfo(lobbyManager.matchName, "Connecting...", adr[adr.Length - 1]);
		}
	}
}
