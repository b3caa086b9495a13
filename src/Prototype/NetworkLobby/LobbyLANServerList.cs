/*
 * Shows the broadcasts the LobbyManager has received as pages of LobbyLANEntry rows with
 * alternating background colors. Each request destroys the current rows and walks the received
 * broadcasts in enumeration order. It makes rows only for indices on the requested page, then
 * shows or hides the no-server notice and the previous and next buttons. Enabling the panel resets
 * paging and empties the list, and rows appear only after a page is requested.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


namespace Prototype.NetworkLobby
{
	public class LobbyLANServerList : MonoBehaviour
	{
		public LobbyManager lobbyManager;
		public RectTransform serverListRect;
		public GameObject serverEntryPrefab;
		public GameObject noServerFound;

		public GameObject prevButton;
		public GameObject nextButton;
		
		public int maxEntriesPerPage = 6;
		protected int currentPage = 0;
		protected int previousPage = 0;

		private int counter;

		public static Color OddServerColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		public static Color EvenServerColor = new Color(0.94f, 0.94f, 0.94f, 1.0f);

		void OnEnable()
		{
			currentPage = 0;
			previousPage = 0;
			counter = 0;
			
			foreach (Transform t in serverListRect)
			{
				GameObject.Destroy(t.gameObject);
			}
			
			noServerFound.SetActive(false);

			prevButton.SetActive(false);
			nextButton.SetActive(false);
		}

		public void ChangePage(int dir)
		{
			// The page never drops below 0. If the no-server notice from the last request is
			// showing, any direction goes back to page 0.
			int toPage = Mathf.Max(0, currentPage + dir);

			if (noServerFound.activeSelf)
			{
				toPage = 0;
			}
			
			RequestPage(toPage);
		}
		
		public void OnClickRefreshPage() {
			RequestPage(currentPage);
		}

		public void RequestPage(int page)
		{
			counter = 0;

			// With 6 entries per page, page 2 starts at index 12 and shows indices 12 to 17.
			int startIndex = page * maxEntriesPerPage;
			previousPage = currentPage;
			currentPage = page;

			if (lobbyManager.udpDiscovery.broadcastsReceived.Count == 0) {
				noServerFound.SetActive(true);
			} else {
				noServerFound.SetActive(false);
			}

			foreach (Transform t in serverListRect)
			{
				GameObject.Destroy(t.gameObject);
			}

			foreach (KeyValuePair<string, NetworkBroadcastResult> entry in lobbyManager.udpDiscovery.broadcastsReceived)
			{
				// Entries past the page's last index are never shown, so the loop stops there.
				if (counter >= (currentPage + 1) * maxEntriesPerPage)
				{
					break;
				}
				
				if (counter >= startIndex)
				{
					GameObject o = Instantiate(serverEntryPrefab);
					// counter counts from the first broadcast, so the color comes from the overall
					// index: index 0 gets OddServerColor.
					o.GetComponent<LobbyLANEntry>().Populate(entry, lobbyManager, counter % 2 == 0 ? OddServerColor : EvenServerColor);
					o.transform.SetParent(serverListRect, false);
				}

				++counter;
			}

			// Next shows only when entries remain past this page. With 13 entries at 6 per page,
			// page 1 covers indices 6 to 11, and 13 > 12 shows next.
			if (currentPage == 0) {
				prevButton.SetActive(false);

				if (lobbyManager.udpDiscovery.broadcastsReceived.Count > maxEntriesPerPage) {
					nextButton.SetActive(true);
				} else {
					nextButton.SetActive(false);
				}
			} else {
				prevButton.SetActive(true);

				if (lobbyManager.udpDiscovery.broadcastsReceived.Count > (page + 1) * maxEntriesPerPage) {
					nextButton.SetActive(true);
				} else {
					nextButton.SetActive(false);
				}
			}
		}
	}
}
