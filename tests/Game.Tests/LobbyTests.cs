/*
 * These tests build the lobby and its menus by hand from Off, Child and Panel. Each root stays
 * inactive until its fields are set, so its components wake up fully wired. LAN tests start extra
 * LobbyDiscovery hosts whose broadcast strings have the form "name,players,size". One Engine.Frame
 * then delivers them to the lobby's discovery, which feeds LobbyLANServerList. Online tests create
 * a match from a separate NetworkMatch and read it back through SessionManager's room list of
 * ServerBtn rows. Console output captured by SceneTest is checked for the session message.
 */
using System.Linq;
using System.Reflection;
using System.Text;
using Prototype.NetworkLobby;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : SceneTest
{
    [Fact]
    public void MainMenuPanelsWithABack()
    {
        var lobby = Lobby();
        // The top panel starts hidden, and the later assert shows that activating the main menu
        // shows its name text again.
        lobby.topPanel.ToggleVisibility(false);
        GameObject menu = lobby.mainMenuPanel.gameObject;
        // The menu is deactivated while LobbyStart is added and wired, so the component wakes only
        // once its panels are assigned.
        menu.SetActive(false);
        var start = menu.AddComponent<LobbyStart>();
        start.lobbyManager = lobby;
        start.onlinePanel = Panel("Online", false);
        start.lANPanel = Panel("LAN", false);
        menu.SetActive(true);
        Assert.True(lobby.nameInfo.gameObject.activeSelf);

        lobby.backDelegate = () => { };
        start.OnClickLAN();
        Assert.True(start.lANPanel.gameObject.activeSelf && !menu.activeSelf);
        // After the LAN panel opens, GoBackButton hides it and shows the main menu again.
        lobby.GoBackButton();
        Assert.True(menu.activeSelf && !start.lANPanel.gameObject.activeSelf);
        start.OnClickOnline();
        Assert.True(start.onlinePanel.gameObject.activeSelf && !menu.activeSelf);
    }

    [Fact]
    public void EscapeTogglesTopPanelInGame()
    {
        var m = Match.Build();
        GameObject shown = m.lobby.nameInfo.gameObject;
        Escape();
        Assert.False(shown.activeSelf);
        Escape();
        Assert.True(shown.activeSelf);

        // While the game is paused, Escape leaves the top panel as it is.
        m.game.GameIsPaused = true;
        Escape();
        Assert.True(shown.activeSelf);
        m.game.GameIsPaused = false;
        // With isInGame off, Escape also does nothing.
        m.lobby.topPanel.isInGame = false;
        Escape();
        Assert.True(shown.activeSelf);
    }

    [Fact]
    public void LanEntryJoinsTheHost()
    {
        var lobby = Lobby();
        var list = LanList(lobby);
        // The lobby shows one more player than broadcast: "1,4" appears as "2/4".
        Broadcast("Arena,1,4");
        list.OnClickRefreshPage();
        var entry = Entries(list).Single();
        Assert.Equal("2/4", entry.slotInfo.text);
        // The key of the received broadcast identifies the host, and joining copies it into
        // networkAddress. The host text is the part after the key's last colon.
        string host = lobby.udpDiscovery.broadcastsReceived.Keys.Single();

        // Joining stops LAN discovery, creates a client, and fills the info, name, status and host
        // texts.
        entry.joinButton.onClick.Invoke();
        Assert.Equal(host, lobby.networkAddress);
        Assert.False(lobby.udpDiscovery.running);
        Assert.NotNull(lobby.client);
        Assert.Equal(new[] { "Connecting...", "Arena", "Connecting...", host.Split(':').Last() },
            new[] { lobby.infoPanel.infoText.text, lobby.nameInfo.text, lobby.statusInfo.text, lobby.hostInfo.text });
    }

    [Fact]
    public void LanListPages()
    {
        var list = LanList(Lobby());
        // Two entries per page split three hosts into a page of A and B, then a page of C.
        list.maxEntriesPerPage = 2;
        list.OnClickRefreshPage();
        // A refresh with no broadcasts shows the no-server object.
        Assert.True(list.noServerFound.activeSelf);

        Broadcast("A,0,4", "B,0,4", "C,0,4");
        list.ChangePage(1);
        Engine.Frame();
        Assert.Equal(new[] { "A", "B" }, Entries(list).Select(e => e.serverInfoText.text));
        // On the first page only the next button shows, and on the last page only the previous
        // button.
        Assert.True(list.nextButton.activeSelf && !list.prevButton.activeSelf);
        list.ChangePage(1);
        Engine.Frame();
        Assert.Equal("C", Entries(list).Single().serverInfoText.text);
        Assert.True(list.prevButton.activeSelf && !list.nextButton.activeSelf);
    }

    [Fact]
    public void LanEntryDisabledWhenFullOrMalformed()
    {
        var list = LanList(Lobby());
        // "Bad,x" has no usable counts. It shows empty slot text and a disabled join, like the
        // full server whose "3,4" becomes 4/4.
        Broadcast("Open,2,4", "Full,3,4", "Bad,x");
        list.OnClickRefreshPage();
        var e = Entries(list);
        Assert.Equal(new[] { "3/4", "4/4", "" }, e.Select(x => x.slotInfo.text));
        Assert.Equal(new[] { true, false, false }, e.Select(x => x.joinButton.interactable));
    }

    [Fact]
    public void LanSessionHostsAndBroadcasts()
    {
        var lobby = Lobby();
        var session = Session();
        var finder = Make<LobbyDiscovery>("Finder");
        // A separate client-mode discovery receives what the new LAN session broadcasts.
        finder.StartAsClient();
        session.SetRoomName("Arena");
        session.SetRoomSize(3);
        session.CreateLANSession();
        Engine.Frame();
        // The broadcast arrives as UTF-16 bytes, so Encoding.Unicode decodes it. It starts at 0
        // players with the chosen size 3.
        Assert.Equal("Arena,0,3", Encoding.Unicode.GetString(finder.broadcastsReceived.Values.Single().broadcastData));
        // Once a client connects, the broadcast string counts it, giving "Arena,1,3".
        new NetworkClient().Connect(lobby.networkAddress, lobby.networkPort);
        Assert.Equal("Arena,1,3", lobby.udpDiscovery.broadcastData);
    }

    [Fact]
    public void OnlineRowJoinsItsMatch()
    {
        var lobby = Lobby();
        // An empty password makes a public match, listed with 1 of its 4 slots used.
        var match = HostedMatch("");
        var row = Session().roomList.GetComponentsInChildren<ServerBtn>().Single();
        Assert.Equal("Arena: 1 / 4", row.serverName.text + ": " + row.serverSize.text);

        row.JoinServer();
        Engine.Frame();
        // After joining, the match snapshot reports 2 players and the lobby has a client.
        Assert.Equal(2, match.currentSize);
        Assert.NotNull(lobby.client);
    }

    [Fact]
    public void RoomSizeSliderAndRefresh()
    {
        var lobby = Lobby();
        HostedMatch("");
        var session = Session();
        // The slider is wired to SetRoomSize, and 6.7 shows as "6", so the size is truncated
        // rather than rounded to 7.
        session.numberOfPlayersSlider.value = 6.7f;
        Engine.Frame();
        Assert.Equal("6", session.numberOfPlayersText.text);

        session.RefreshServerList();
        Engine.Frame();
        // Refreshing replaces the rows rather than adding to them, so the single hosted match
        // still gives one row.
        Assert.Single(session.roomList.GetComponentsInChildren<ServerBtn>());
        var maker = lobby.matchMaker;
        Session();
        // A second SessionManager reuses the lobby's existing matchMaker instead of making
        // another.
        Assert.Same(maker, lobby.matchMaker);
    }

    [Fact]
    public void SessionsNeedAName()
    {
        Lobby();
        var session = Session();
        // Neither CreateSession with no name set nor CreateLANSession with an empty name starts a
        // server.
        session.CreateSession();
        session.SetRoomName("");
        session.CreateLANSession();
        Assert.False(NetworkServer.active);
        session.SetRoomName("Arena");
        session.CreateSession();
        // The room size was never changed, so the logged session reports the default of 4 players.
        Assert.Equal("Session: Arena, Players: 4", output.ToString().Split('\n').Single(l => l.StartsWith("Session")));
    }

    [Fact]
    public void LobbyNameAndColourReachGame()
    {
        var m = Match.Build();
        // Each player gets its name and colour from its lobby slot: Player 1 in red, Player 2 in
        // blue.
        Assert.Equal(new[] { "Player 1", "Player 2" }, m.players.Select(p => p.playerName));
        Assert.Equal(new[] { Color.red, Color.blue }, m.players.Select(p => p.playerColor));
    }

    [Fact]
    public void InfoPanelButtonRunsLastCallbackAndHides()
    {
        var panel = Lobby().infoPanel;
        int runs = 0;
        // The callback runs when the button is clicked, and the panel hides.
        panel.Display("Kicked", "OK", () => runs++);
        Assert.True(panel.gameObject.activeSelf);
        panel.singleButton.onClick.Invoke();
        Assert.True(runs == 1 && !panel.gameObject.activeSelf);

        // With a null callback, the button only hides the panel, and the earlier callback does not
        // run a second time.
        panel.Display("Left", "Close", null);
        panel.singleButton.onClick.Invoke();
        Assert.True(runs == 1 && !panel.gameObject.activeSelf);
    }

    [Fact]
    public void PrivateRowShowsJoinErrorPanelAndRetries()
    {
        var lobby = Lobby();
        // A password makes the match private, so joining without it fails.
        var match = HostedMatch("secret");
        var panel = Off<LobbyJoinErrorPanel>("JoinError");
        panel.infoText = Child<Text>("ErrorText", panel);
        panel.passwordInput = Child<InputField>("Password", panel);
        var retry = Child<Image>("Retry", panel).gameObject;
        // The join button sits under the retry object, and the retry object starts inactive, so a
        // later assert can see the failed join reveal it.
        panel.joinButton = Child<Button>("Join", retry.transform);
        retry.SetActive(false);
        GameObject g = panel.gameObject;
        var session = Session();
        session.joinErrorPanel = panel;

        // A first join with no password opens the panel with the retry part and "Wrong password".
        // The match stays at 1 player, and no client is made.
        session.roomList.GetComponentsInChildren<ServerBtn>().Single().JoinServer();
        Engine.Frame();
        Assert.True(g.activeSelf && retry.activeSelf && panel.infoText.text == "Wrong password");
        Assert.True(match.currentSize == 1 && lobby.client == null);
        panel.passwordInput.text = "guess";
        // A wrong guess keeps the panel open with the same message.
        panel.joinButton.onClick.Invoke();
        Engine.Frame();
        Assert.True(g.activeSelf && panel.infoText.text == "Wrong password");

        panel.passwordInput.text = "secret";
        // The right password joins (2 players), creates a client, hides the panel, and sets the
        // info text to "Connecting...".
        panel.joinButton.onClick.Invoke();
        Engine.Frame();
        Assert.Equal(2, match.currentSize);
        Assert.True(lobby.client != null && !g.activeSelf);
        Assert.Equal("Connecting...", lobby.infoPanel.infoText.text);
    }

    [Fact]
    public void DragAndVictoryScreen()
    {
        var panel = Make<DraggablePanel>("Panel", new Vector3(1, 1, 0));
        // OnDrag adds the pointer delta to the position: (1,1,0) plus (3,4) gives (4,5,0).
        panel.OnDrag(new PointerEventData(null) { delta = new Vector2(3, 4) });
        Assert.True(panel.transform.position == new Vector3(4, 5, 0));

        var screen = Off<VictoryScreen>("Victory");
        screen.gameObject.AddComponent<Image>();
        screen.victoryText = Child<Text>("VictoryText", screen);
        // The victory text becomes the winner's name followed by " wins!", and the Image on the
        // screen takes the given colour.
        screen.ShowVictoryScreen("Player 2", Color.blue);
        Assert.True(screen.gameObject.activeSelf);
        Assert.Equal("Player 2 wins!", screen.victoryText.text);
        Assert.Equal(Color.blue, screen.GetComponent<Image>().color);
    }

    // The lobby scene, after its first frame.
    static LobbyManager Lobby()
    {
        // The root stays inactive while its child objects are assigned. It is activated at the
        // end, and the frame after that runs its startup.
        var lobby = Off<LobbyManager>("LobbyManager");
        lobby.udpDiscovery = Make<LobbyDiscovery>("Discovery");
        var top = lobby.topPanel = Make<LobbyTopPanel>("TopPanel");
        lobby.nameInfo = Child<Text>("ServerName", top);
        lobby.statusInfo = Child<Text>("Status", top);
        lobby.hostInfo = Child<Text>("Host", top);
        lobby.mainMenuPanel = Panel("MainMenu", true);
        var info = lobby.infoPanel = Off<LobbyInfoPanel>("InfoPanel");
        info.infoText = Child<Text>("InfoText", info);
        info.buttonText = Child<Text>("ButtonText", info);
        info.singleButton = Child<Button>("Button", info);
        lobby.gameObject.SetActive(true);
        Engine.Frame();
        return lobby;
    }

    // An object to set up before it wakes.
    static T Off<T>(string name) where T : Component
    {
        var g = new GameObject(name);
        g.SetActive(false);
        // Unity delays Awake on an inactive object until it is activated, so the caller can set
        // fields first.
        return g.AddComponent<T>();
    }

    static T Child<T>(string name, Component parent) where T : Component
    {
        return Make<T>(name, parent: parent.transform);
    }

    static RectTransform Panel(string name, bool active)
    {
        // Passing RectTransform to the constructor replaces the plain Transform, which makes the
        // cast valid.
        var g = new GameObject(name, typeof(RectTransform));
        g.SetActive(active);
        return (RectTransform)g.transform;
    }

    static LobbyLANServerList LanList(LobbyManager lobby)
    {
        var list = Off<LobbyLANServerList>("LANList");
        list.lobbyManager = lobby;
        list.serverListRect = Panel("Servers", true);
        list.noServerFound = new GameObject("NoServer");
        list.prevButton = new GameObject("Prev");
        list.nextButton = new GameObject("Next");
        // The entry template sits under an inactive holder, so its components never wake. The
        // list's own rows are looked up under serverListRect by Entries.
        var entry = Child<LobbyLANEntry>("Entry", Off<Image>("Prefabs"));
        entry.gameObject.AddComponent<Image>();
        entry.serverInfoText = Child<Text>("ServerInfo", entry);
        entry.slotInfo = Child<Text>("Slots", entry);
        entry.joinButton = Child<Button>("Join", entry);
        list.serverEntryPrefab = entry.gameObject;
        list.gameObject.SetActive(true);
        return list;
    }

    static LobbyLANEntry[] Entries(LobbyLANServerList list)
    {
        return list.serverListRect.GetComponentsInChildren<LobbyLANEntry>();
    }

    // Other hosts on the LAN.
    static void Broadcast(params string[] data)
    {
        foreach (string d in data)
        {
            // Each string gets its own discovery server. One frame after all of them start, the
            // listening discovery has received them, which the tests read at once.
            var host = Make<LobbyDiscovery>("Host");
            host.broadcastData = d;
            host.StartAsServer();
        }
        Engine.Frame();
    }

    // Another host's match, as listed.
    static MatchInfoSnapshot HostedMatch(string password)
    {
        var other = Make<NetworkMatch>("OtherHost");
        MatchInfoSnapshot match = null;
        // CreateMatch makes an advertised four-slot "Arena" with the given password. ListMatches
        // asks for page 0 with one result and keeps the first match. Both callbacks run during the
        // following Engine.Frame, so the match stays null until that frame.
        other.CreateMatch("Arena", 4, true, password, "", "", 0, 0, (s, e, info) => { });
        other.ListMatches(0, 1, "", false, 0, 0, (s, e, found) => match = found[0]);
        Engine.Frame();
        return match;
    }

    // The online menu, wired as in the scene and the inspector.
    static SessionManager Session()
    {
        var session = Off<SessionManager>("Session");
        session.numberOfPlayersText = Child<Text>("PlayerCount", session);
        var slider = session.numberOfPlayersSlider = Child<Slider>("Slider", session);
        slider.maxValue = 8;
        slider.onValueChanged.AddListener(session.SetRoomSize);
        session.roomList = new GameObject("Rooms").transform;
        // Like the LAN entry template, the row template hangs under an inactive holder.
        var row = Child<ServerBtn>("Row", Off<Image>("Prefabs"));
        row.serverName = Child<Text>("RowName", row);
        row.serverSize = Child<Text>("RowSize", row);
        // serverListItem is non-public and is set by reflection. If the field is renamed, GetField
        // returns null and this line throws.
        typeof(SessionManager).GetField("serverListItem", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(session, row.gameObject);
        session.gameObject.SetActive(true);
        Engine.Frames(2);
        return session;
    }

    static void Escape()
    {
        // An empty frame first makes the Escape that follows a new press, even when the previous
        // call ended with Escape held. Two calls in a row therefore toggle twice.
        Engine.Frame();
        Engine.Frame(new[] { KeyCode.Escape });
    }
}
