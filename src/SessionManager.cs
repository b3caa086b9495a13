using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.UI;
using Prototype.NetworkLobby;

public class SessionManager : MonoBehaviour
{
	private NetworkManager networkManager;
	public	Text		numberOfPlayersText;													///< interface du nombre de player dans la session
	public	Slider		numberOfPlayersSlider;													///< slider du nombre de player dans la session

	private uint		roomSize = 4;															///< nombre de player dans la session
	private string		roomName;																///< nom de la session
	[SerializeField]
	private GameObject	serverListItem;															///< élément de la liste des sessions
	public Transform	roomList;																///< interface de la liste des sessions
	public LobbyJoinErrorPanel joinErrorPanel;													///< panneau d'erreur d'une session refusée

	private bool		showPrivateServer;														///< recherche de session privée ?
	private int			eloScoreTarget;															///< temp mm for match make
	private int			requestDomain;															///< temp mm for match make host

	private int			maxServers			= 20;												///< nombre maximum de sessions sur la liste
	private List<GameObject> serverList		= new List<GameObject>();							///< liste des sessions actuellement stockés/disponible

	/// @fn void Start()
	/// @brief récupère la liste des sessions actuellement disponible
	void Start()
	{
		networkManager = NetworkManager.singleton;

		// The match maker is started only when none exists, so reopening the lobby reuses it.
		if(networkManager.matchMaker == null)
		{
			networkManager.StartMatchMaker();
		}

		numberOfPlayersText.text = GetRoomSize();
		numberOfPlayersSlider.value = roomSize;

		//recherche de session
		RefreshServerList();
	}

	void Update()
	{
		// Rewritten every frame so the label follows SetRoomSize calls from the slider.
		numberOfPlayersText.text = GetRoomSize();
	}

	/// @fn void RefreshServerList()
	/// @brief récupère la liste des sessions actuellement disponible par un match maker
	public void RefreshServerList()
	{
		// Asks for page 0 with at most maxServers (20) sessions and no name filter; the answer
		// arrives later in OnMatchList.
		networkManager.matchMaker.ListMatches (0, maxServers, "", showPrivateServer, eloScoreTarget, requestDomain, OnMatchList);
	}

	/// @fn void OnMatchList()
	/// @brief récupère les informations des sessions disponible
	private void OnMatchList(bool success, string extendedInfo, List<MatchInfoSnapshot> responseData)
	{
		// On failure the list already on screen is kept.
		if (success)
		{			
			// Old buttons are destroyed first so repeated refreshes do not stack duplicate
			// entries.
			foreach (GameObject g in serverList)
			{
				Destroy (g);
			}
			serverList.Clear ();
			foreach (MatchInfoSnapshot match in responseData)
			{
				GameObject serverListItemGO = Instantiate (serverListItem);

				//passe la room en paramettre de setup	
				serverListItemGO.GetComponent<ServerBtn>().Setup(match, JoinServer);

				// Parenting under roomList places the button in the visible list.
				serverListItemGO.transform.SetParent(roomList);
				serverList.Add (serverListItemGO);
			}
		}
	}

	/// @fn void JoinServer()
	public void JoinServer(MatchInfoSnapshot serverInfo)
	{
		networkManager.matchMaker.JoinMatch(serverInfo.networkId, "", "", "", 0, 0, (success, extendedInfo, matchInfo) =>
		{
			if (success)
			{
				networkManager.OnMatchJoined(success, extendedInfo, matchInfo);
			}
			else
			{
				joinErrorPanel.Display(extendedInfo, serverInfo.isPrivate, serverInfo, LobbyManager.s_Singleton);
			}
		});
	}

	/// @fn void SetRoomSize(float size)
	/// @brief définie le nombre de player de la session
	public void SetRoomSize(float size)
	{
		// The cast drops the fraction, so 3.7 becomes 3 players.
		roomSize = (uint)size;
	}

	/// @fn string GetRoomSize()
	/// @brief récupère le nombre de player de la session
	public string GetRoomSize()
	{
		return roomSize.ToString();
	}

	/// @fn void SetRoomName(string newName)
	/// @brief définie le nom de la session
	public void SetRoomName(string newName)
	{
		roomName = newName;
	}
	
	public void SetSessionAccess(bool isPublic)
	{
	}
	
	public void SetPassword(string pw)
	{
	}
	/// @fn void CreateSession()
	/// @brief affiche le nom et le nombre de player de la session
	public void CreateSession()
	{
		// Nothing happens until a non-empty name has been set.
		if (roomName != null && roomName != "")
		{
			Debug.Log("Session: " + roomName + ", Players: " + roomSize);
		}
	}
	
	public void CreateLANSession()
	{
		if (roomName != null && roomName != "")
		{
			Debug.Log("Session: " + roomName + ", Players: " + roomSize);
			// Hosting starts only with a non-empty name.
			networkManager.matchName = roomName;
			networkManager.matchSize = roomSize;
			networkManager.StartHost();
		}
	}
}
