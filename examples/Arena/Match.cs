using System;
using System.Collections.Generic;
using System.Linq;
using Prototype.NetworkLobby;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Does the host's part that Unity does from the scenes: builds the lobby and the game scene with
/// the game's own classes, starts the host with two players and hands them to the lobby manager.
/// </summary>
public class Match
{
    public LobbyManager lobby;
    public GameManager game;
    public FirstPersonCharacter[] players;
    public Turret2 turret;
    public ObjectSpawner powerUps;
    public ObjectSpawner blocks;

    // Prefabs stay under an inactive object, outside the running scene.
    static Transform prefabs;

    public static Match Build()
    {
        var m = new Match();
        prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        Make<Camera>("Main Camera", null, new Vector3(0, 10, -10)).tag = "MainCamera";

        // The lobby scene runs a frame, then hosts and the second player's client connects.
        m.lobby = Make<LobbyManager>("LobbyManager", null, Vector3.zero);
        m.lobby.gameObject.AddComponent<PlayerInfoForSession>();
        m.lobby.udpDiscovery = Make<LobbyDiscovery>("LobbyDiscovery", null, Vector3.zero);
        m.lobby.topPanel = Make<LobbyTopPanel>("TopPanel", null, Vector3.zero);
        m.lobby.nameInfo = Make<Text>("ServerName", m.lobby.topPanel.transform, Vector3.zero);
        m.lobby.statusInfo = Make<Text>("Status", m.lobby.topPanel.transform, Vector3.zero);
        m.lobby.hostInfo = Make<Text>("Host", m.lobby.topPanel.transform, Vector3.zero);
        m.lobby.victoryScreen = Make<VictoryScreen>("VictoryScreen", null, Vector3.zero);
        m.lobby.victoryScreen.gameObject.AddComponent<Image>();
        m.lobby.victoryScreen.victoryText = Make<Text>("VictoryText", m.lobby.victoryScreen.transform, Vector3.zero);
        m.lobby.victoryScreen.gameObject.SetActive(false);
        var lobbyPlayers = new[] { LobbyPlayer("Player 1", Color.red), LobbyPlayer("Player 2", Color.blue) };
        Engine.Frame();
        m.lobby.matchName = "Arena";
        m.lobby.StartHost();
        new NetworkClient().Connect(m.lobby.networkAddress, m.lobby.networkPort);

        // The game scene: menus, HUD, arena, players, spawners; the GameManager wakes last.
        var settings = Make<Settings>("Settings", null, Vector3.zero);
        settings.gameObject.AddComponent<Canvas>().enabled = false;
        var menu = Make<InputMenu>("InputMenu", settings.transform, Vector3.zero);
        menu.scrollbar = Make<Scrollbar>("Scrollbar", menu.transform, Vector3.zero);
        menu.contentFolder = new GameObject("Content", typeof(RectTransform)).transform;
        menu.contentFolder.SetParent(menu.transform);
        var hud = Make<HUDManager>("HUD", null, Vector3.zero);
        hud.gameObject.AddComponent<Canvas>();
        hud.ammImg = (RectTransform)new GameObject("AmmoImage", typeof(RectTransform), typeof(Image)).transform;
        hud.ammImg.SetParent(hud.transform);
        hud.ammoText = Make<Text>("Ammo", hud.transform, Vector3.zero);
        hud.move = Color.white;
        hud.rotation = Color.red;
        hud.scale = Color.green;
        hud.holo = Color.blue;
        hud.destroy = Color.black;

        var arena = Make<ArenaManager>("Arena", null, Vector3.zero);
        arena.gM = Make<GroundManager>("Ground", arena.transform, Vector3.zero);
        arena.gM.groundTiles = new List<GroundTile>();
        for (int x = 0; x < 5; x++)
            for (int z = 0; z < 5; z++)
            {
                var tile = Make<BoxCollider>("Tile " + x + "," + z, arena.gM.transform, new Vector3(x - 2, 0, z - 2), new Vector3(1, 0.5f, 1));
                tile.gameObject.AddComponent<MeshRenderer>();
                var ground = tile.gameObject.AddComponent<GroundTile>();
                ground.borderId = Mathf.Min(Mathf.Min(x, z), Mathf.Min(4 - x, 4 - z));
                arena.gM.groundTiles.Add(ground);
            }
        Transform center = arena.gM.groundTiles[12].transform;
        arena.tM = Make<TurretManager>("Turrets", arena.transform, Vector3.zero);
        m.turret = Make<Turret2>("Turret", center, new Vector3(0, 0.75f, 0));
        m.turret.turretTile = center;
        m.turret.spinSpeed = 45;
        m.turret.turretController = WeaponRig(m.turret.transform, WeaponType.Raycast, true);
        m.turret.turretController.effectParent = m.turret.transform;

        m.players = new[] { Player("Player 1", new Vector3(-1, 1.25f, 0)), Player("Player 2", new Vector3(0, 1.25f, 0)) };

        var powerUp = Make<PowerUp>("PowerUp", prefabs, Vector3.zero, Vector3.one * 0.5f);
        powerUp.effect = Munition.Scale;
        powerUp.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        m.powerUps = Spawner("PowerUpSpawner", powerUp.gameObject, true, new Vector3(1, 1.25f, 0));
        var block = Make<UseableObject>("Block", prefabs, Vector3.zero, new Vector3(1, 3, 1));
        Face(block, "Front", new Vector3(0, 0, -0.5f), new Vector3(1, 1, 0.1f), Direction.Left);
        Face(block, "Back", new Vector3(0, 0, 0.5f), new Vector3(1, 1, 0.1f), Direction.Right);
        Face(block, "Left", new Vector3(-0.5f, 0, 0), new Vector3(0.1f, 1, 1), Direction.Forward);
        Face(block, "Right", new Vector3(0.5f, 0, 0), new Vector3(0.1f, 1, 1), Direction.Backward);
        Face(block, "Top", new Vector3(0, 0.5f, 0), new Vector3(1, 0.1f, 1), Direction.Up);
        Face(block, "Bottom", new Vector3(0, -0.5f, 0), new Vector3(1, 0.1f, 1), Direction.Down);
        m.blocks = Spawner("BlockSpawner", block.gameObject, false, new Vector3(-1, 1.75f, 2));
        Make<BoxCollider>("GarbageCan", null, new Vector3(0, -30, 0), new Vector3(100, 1, 100)).gameObject.AddComponent<GarbageCan>();

        var gameObject = new GameObject("GameManager");
        gameObject.SetActive(false);
        m.game = gameObject.AddComponent<GameManager>();
        m.game.deathHeight = -10;
        m.game.respawner = new List<ObjectSpawner> { m.powerUps, m.blocks };
        menu.inp = m.game.GetComponent<InputManager>();
        Bind(menu, ButtonOptions.Fire01, KeyCode.Mouse0);
        Bind(menu, ButtonOptions.Fire02, KeyCode.Mouse1);
        Bind(menu, ButtonOptions.Reload, KeyCode.R);
        Bind(menu, ButtonOptions.Pause, KeyCode.P);
        Bind(menu, ButtonOptions.Weapon0, KeyCode.Alpha1);
        Bind(menu, ButtonOptions.Weapon1, KeyCode.Alpha2);
        Axis(menu.inp, AxisOptions.MoveHorizontal, KeyboardAxis.KeyboardHorizontal);
        Axis(menu.inp, AxisOptions.MoveVertical, KeyboardAxis.KeyboardVertical);
        Axis(menu.inp, AxisOptions.LookHorizontal, KeyboardAxis.MouseHorizontal);
        Axis(menu.inp, AxisOptions.LookVertical, KeyboardAxis.MouseVertical);
        gameObject.SetActive(true);

        NetworkServer.SpawnObjects();
        for (int i = 0; i < m.players.Length; i++)
        {
            NetworkServer.AddPlayerForConnection(NetworkServer.connections[i], m.players[i].gameObject, 0);
            m.lobby.OnLobbyServerSceneLoadedForPlayer(lobbyPlayers[i], m.players[i].gameObject);
        }
        return m;
    }

    /// <summary>
    /// Runs one frame holding the keys and Name=value inputs of the line, or N empty frames for a
    /// line that is a number N.
    /// </summary>
    public static void Run(string line)
    {
        int frames;
        if (int.TryParse(line.Trim(), out frames))
        {
            Engine.Frames(frames);
            return;
        }
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        Engine.Frame(
            words.Where(w => !w.Contains('=')).Select(w => (KeyCode)Enum.Parse(typeof(KeyCode), w)),
            words.Where(w => w.Contains('=')).Select(w => w.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture)));
    }

    static T Make<T>(string name, Transform parent, Vector3 position, Vector3? scale = null) where T : Component
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.position = position;
        g.transform.localScale = scale ?? Vector3.one;
        return g.AddComponent<T>();
    }

    static GameObject LobbyPlayer(string name, Color color)
    {
        var player = Make<LobbyPlayer>(name, null, Vector3.zero);
        player.playerName = name;
        player.playerColor = color;
        return player.gameObject;
    }

    // A WeaponSystem with one weapon whose muzzles are two ToTurn children.
    static WeaponSystem WeaponRig(Transform parent, WeaponType type, bool twoMuzzles)
    {
        var system = Make<WeaponSystem>("Weapons", parent, parent.position);
        var weapon = Make<Weapon>("Gun", system.transform, parent.position);
        weapon.type = type;
        weapon.power = 3;
        weapon.muzzle = Make<ToTurn>("Muzzle", weapon.transform, parent.TransformPoint(new Vector3(0, 0, 0.5f))).transform;
        if (twoMuzzles)
        {
            Make<ToTurn>("Muzzle2", weapon.transform, parent.TransformPoint(new Vector3(0.2f, 0, 0.5f)));
        }
        system.weapons.Add(weapon);
        return system;
    }

    static FirstPersonCharacter Player(string name, Vector3 position)
    {
        var player = Make<FirstPersonCharacter>(name, null, position, new Vector3(0.8f, 2, 0.8f));
        player.gameObject.AddComponent<CmdManager>();
        player.gameObject.AddComponent<Rigidbody>();
        player.gameObject.AddComponent<BoxCollider>();
        Make<Animator>("Model", player.transform, position);
        var rig = Make<WeaponManager>("WeaponRig", player.transform, position);
        rig.weaponCamera = Make<Camera>("WeaponCamera", rig.transform, position + new Vector3(0, 0.6f, 0));
        rig.weaponSystem = WeaponRig(rig.weaponCamera.transform, WeaponType.Raycast, false);
        rig.weaponSystem.effectParent = rig.transform;
        return player;
    }

    static ObjectSpawner Spawner(string name, GameObject prefab, bool isPickup, Vector3 position)
    {
        var spawner = Make<ObjectSpawner>(name, null, position);
        spawner.objectPrefab = prefab;
        spawner.isPickup = isPickup;
        spawner.secondsTillRespawn = 10;
        return spawner;
    }

    static void Face(UseableObject block, string name, Vector3 position, Vector3 scale, Direction direction)
    {
        var face = Make<Hitbox>(name, block.transform, Vector3.zero);
        face.transform.localPosition = position;
        face.transform.localScale = scale;
        face.gameObject.AddComponent<BoxCollider>();
        face.uObj = block;
        face.rotDir = direction;
        face.oppositeDir = direction;
    }

    // A control bound to a key, with its row in the input menu.
    static void Bind(InputMenu menu, ButtonOptions name, KeyCode key)
    {
        menu.inp.buttonControls.Add(new ButtonControl { name = name, keyCode = key, gamepadCode = GamepadCode.None });
        var row = Make<KeyBinding>(name.ToString(), menu.contentFolder, Vector3.zero);
        row.buttonKey = Make<Button>(name + " Key", row.transform, Vector3.zero);
        row.buttonKey.gameObject.AddComponent<Image>();
        row.keyCode = Make<Text>(name + " Key Label", row.buttonKey.transform, Vector3.zero);
        row.buttonKey.onClick.AddListener(() => row.ChangeKey(row.buttonKey.gameObject));
        row.buttonGamepad = Make<Button>(name + " Gamepad", row.transform, Vector3.zero);
        row.buttonGamepad.gameObject.AddComponent<Image>();
        row.controller = Make<Text>(name + " Gamepad Label", row.buttonGamepad.transform, Vector3.zero);
        row.buttonGamepad.onClick.AddListener(() => row.ChangeKey(row.buttonGamepad.gameObject));
    }

    static void Axis(InputManager input, AxisOptions name, KeyboardAxis axis)
    {
        input.axisControls.Add(new AxisControl { name = name, keyAxis = axis, gamepadAxis = GamepadAxis.None });
    }
}
