/*
 * Overrides the broadcast callback with an empty body, so nothing extra runs per broadcast.
 */
using Prototype.NetworkLobby;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class LobbyDiscovery : NetworkDiscovery {
    public override void OnReceivedBroadcast(string fromAddress, string data) {
    }
}
