/*
 * Exposes a Text reference for other code to write into.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Prototype.NetworkLobby
{
    public class LobbyCountdownPanel : MonoBehaviour
    {
        public Text UIText;
    }
}
