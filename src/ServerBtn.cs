/*
 * A server list entry: Setup stores a match and a join callback and shows the match's name and
 * fill, and JoinServer passes that same match back to the callback.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.UI;

public class ServerBtn : MonoBehaviour
{
    private JoinServerDelegate joinServerCallback;
    public Text serverName;
    public Text serverSize;
    private MatchInfoSnapshot serverInfo;

    //passe le server a rejoindre en parametre de setup
    public void Setup(MatchInfoSnapshot _serverInfo, JoinServerDelegate _joinServerCallback)
    {

        serverInfo = _serverInfo;

        joinServerCallback = _joinServerCallback;

        serverName.text = serverInfo.name;
        // For example, currentSize 2 and maxSize 4 show as "2 / 4".
        serverSize.text = serverInfo.currentSize + " / " + serverInfo.maxSize;
    }

    //appeller les evenements du JoinServerDelegate
    public void JoinServer()
    {
        // Setup must have run first.
        joinServerCallback.Invoke(serverInfo);
    }

    public delegate void JoinServerDelegate(MatchInfoSnapshot sessionInfo);
}
