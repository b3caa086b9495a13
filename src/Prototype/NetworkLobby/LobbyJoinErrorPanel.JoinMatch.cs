using UnityEngine.Networking.Types;

namespace Prototype.NetworkLobby
{
    public partial class LobbyJoinErrorPanel
    {
        /// <summary>
        /// Joins with the typed password. A refused join shows its error here again, so that the
        /// password can be retried.
        /// </summary>
        void JoinMatch(NetworkID networkID, LobbyManager lobbyManager)
        {
            lobbyManager.matchMaker.JoinMatch(networkID, passwordInput.text, "", "", 0, 0, (success, extendedInfo, matchInfo) =>
            {
                if (success)
                {
                    lobbyManager.OnMatchJoined(success, extendedInfo, matchInfo);
                    lobbyManager.DisplayIsConnecting();
                }
                else
                {
                    infoText.text = extendedInfo;
                    gameObject.SetActive(true);
                }
            });
        }
    }
}
