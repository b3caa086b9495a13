/*
 * Shows a lobby popup with a message, and for password errors reveals the join button's parent and
 * wires the button to retry the given match, then hide the popup.
 */
using UnityEngine;
using UnityEngine.Networking.Types;
using UnityEngine.UI;
using UnityEngine.Networking.Match;

namespace Prototype.NetworkLobby
{
    public partial class LobbyJoinErrorPanel : MonoBehaviour
    {
        //Server Popup
        public Text infoText;
        public InputField passwordInput;
        public Button joinButton;

        public void Display(string info, bool isPasswordError, MatchInfoSnapshot match,LobbyManager lobbyManager)
        {
            infoText.text = info;

            if (isPasswordError)
            {                
                NetworkID networkID = match.networkId;

                // Display can run many times on the same button, so old handlers are cleared
                // first; otherwise one click would retry several earlier matches.
                joinButton.onClick.RemoveAllListeners();

                joinButton.transform.parent.gameObject.SetActive(true);
                joinButton.onClick.AddListener(delegate { JoinMatch(networkID, lobbyManager); });
                joinButton.onClick.AddListener(delegate { gameObject.SetActive(false); });
            }
            else
            {
                // Without a password error there is nothing to retry, so the join button's parent
                // stays hidden.
                joinButton.transform.parent.gameObject.SetActive(false);
            }

            gameObject.SetActive(true);
        }

        public void ClosePanel()
        {
            gameObject.SetActive(false);
        }
    }
}
