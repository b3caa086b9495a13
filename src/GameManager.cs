/*
 * Runs a networked last-player-standing round. It wakes and initialises the input, arena, HUD and
 * player components in a fixed order, then ticks them each frame. On the server it watches for
 * players falling below a height and for a single survivor. Each physics step it either registers
 * characters that have appeared since the last check or, once the count matches the lobby's
 * connected players, runs the death and winner checks. A result is broadcast to clients, which
 * show the victory screen, stop ticking and, after five seconds, call the lobby's in-game stop
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Prototype.NetworkLobby;
using UnityEngine.UI;

[RequireComponent(typeof(InputManager))]
[RequireComponent(typeof(CmdManager))]
public class GameManager : Extension
{
    /// <summary>
    /// Kept index-aligned with playersAlive: entry i in both lists is the same player, so every add
    /// or remove must touch both.
    /// </summary>
    private List<FirstPersonCharacter> players = new List<FirstPersonCharacter>();
    private List<bool> playersAlive = new List<bool>();

    private List<UseableObject> usableObjects = new List<UseableObject>();

    private List<PowerUp> pickups = new List<PowerUp>();

    public List<ObjectSpawner> respawner = new List<ObjectSpawner>();

    [HideInInspector]
    public static float current_time;

    [HideInInspector]
    public bool GameIsPaused = false;

    [HideInInspector]
    public InputManager inp;

    [HideInInspector]
    public CmdManager cmd;

    [HideInInspector]
    public ArenaManager aM;

    [HideInInspector]
    public FirstPersonCharacter fpc;

    [HideInInspector]
    public HUDManager hM;

    private Camera sceneCamera;

    public float deathHeight;
    public LayerMask targetLayer;

    private static GameManager inst;

    public float currentGameTime = 0f;

    /// <summary>
    /// Registrations minus unregistrations; the winner check needs more than one, so a solo game is
    /// never declared won at once.
    /// </summary>
    int playerCount = 0;

    /// <summary>
    /// Awake normally sets inst; otherwise this searches the scene once, and if nothing is found it
    /// logs and returns null.
    /// </summary>
    public static GameManager Get()
    {
        if (inst == null)
        {
            inst = FindObjectOfType<GameManager>();
            if (inst == null)
            {
                Debug.LogError("GameManager missing in scene: " + SceneManager.GetActiveScene().name);
            }
        }

        return inst;
    }

    #region Init

    /// <summary>
    /// Runs from Start, after every Awake, so each Wakeful call comes before any Init. The local
    /// character is taken as fpc, and cmd is read from that character, not from this object.
    /// </summary>
    public override void Init()
    {
        base.Init();

        inp.Init();

        aM.Init();

        FindObjectsOfType<FirstPersonCharacter>().ToList().ForEach(p =>
        {
            RegisterPlayer(p);
            p.Init();
        });

        fpc = players.FirstOrDefault(p => p.isLocalPlayer);

        cmd = fpc.GetComponent<CmdManager>();

        fpc.Init();

        hM.Init();
    }

    public void Awake()
    {
        inst = this;

        sceneCamera = Camera.main;
        // Hidden while players play; it is shown again when the local player dies.
        SetSceneCameraState(false);

        inp = GetComponent<InputManager>();

        aM = FindObjectOfType<ArenaManager>();

        hM = FindObjectOfType<HUDManager>();

        inp.Wakeful();

        aM.Wakeful();
    }

    public void Start()
    {
        Init();
    }

    #endregion

    #region Ticks

    /// <summary>
    /// Both timers advance before the pause check, so they keep running after the game ends.
    /// </summary>
    public void Update()
    {
        current_time += Time.deltaTime;

        currentGameTime += Time.deltaTime;

        if (GameIsPaused) return;



        inp.Tick();

        aM.Tick();

        foreach (var p in players)
        {
            // A player whose character was destroyed stays in the list, so it is skipped.
            if (p == null) continue;

            p.Tick();

            p.GetComponentInChildren<Animator>().SetFloat("Speed", p.speed);

            // Only the local player's key press triggers a taunt, though the loop visits every
            // character.
            if (p.isLocalPlayer && Input.GetKeyDown(KeyCode.T))
            {
                p.GetComponentInChildren<Animator>().SetTrigger("Taunt");
            }

            // Marks weapons as the player's own only on the local character.
            foreach (var w in p.weapon.weapons)
            {
                w.playerWeapon = p.isLocalPlayer;
            }
        }

        foreach (var r in respawner)
        {
            r.Tick();
        }
    }

    public void FixedUpdate()
    {
        if (fpc != null)
        {
            fpc.FixedTick();
        }

        // Death and winner checks wait until every connected player has a registered character.
        if (players.Count == LobbyManager.s_Singleton.connectedPlayers)
        {
            if (isServer)
            {
                CmdCheckPlayerDeath();

                CmdGetWinner();
            }
        }
        else
        {
            FindObjectsOfType<FirstPersonCharacter>().ToList().ForEach(p =>
            {
                // Find returns the matching character or null, which tests as false, so characters
                // already registered are skipped.
                if (players.Find(o => o == p)) return;

                RegisterPlayer(p);
                p.Init();
            });
        }
    }

    #endregion

    #region PlayerRegistration

    /// <summary>
    /// New players start alive; appending to both lists together keeps their indexes matched.
    /// </summary>
    public void RegisterPlayer(FirstPersonCharacter player)
    {
        players.Add(player);
        playersAlive.Add(true);

        playerCount++;

        player.Wakeful();
    }

    public void UnregisterPlayer(string netID)
    {
        playerCount--;

        // The index is looked up before RemoveAll runs, because afterwards the player can no
        // longer be found.
        playersAlive.RemoveAt(players.FindIndex(p => p.GetID() == netID));
        players.RemoveAll(p => p.GetID() == netID);
    }

    public FirstPersonCharacter GetPlayerByID(string netID)
    {
        // Skips destroyed characters, which remain in the list after a death.
        return players.Where(p => p != null && p.GetID() == netID).FirstOrDefault();
    }

    /// <summary>
    /// Returns the live list rather than a copy, so changes by callers alter registration.
    /// </summary>
    public List<FirstPersonCharacter> GetPlayersList()
    {
        return players;
    }

    #endregion

    #region ObjectRegistration

    public void RegisterObject(UseableObject obj)
    {
        usableObjects.Add(obj);
    }

    public void UnregisterObject(string netID)
    {
        usableObjects.RemoveAll(p => p.GetID() == netID);
    }

    public UseableObject GetObjectByID(string netID)
    {
        return usableObjects.Where(p => p.GetID() == netID).FirstOrDefault();
    }

    public void RegisterPickup(PowerUp obj)
    {
        pickups.Add(obj);
    }

    public void UnregisterPickup(string netID)
    {
        pickups.RemoveAll(p => p.GetID() == netID);
    }

    public PowerUp GetPickupByID(string netID)
    {
        return pickups.Where(p => p.GetID() == netID).FirstOrDefault();
    }

    public List<PowerUp> GetPickupList()
    {
        return pickups;
    }

    #endregion

    public void SetSceneCameraState(bool newState)
    {
        sceneCamera.gameObject.SetActive(newState);
    }

    #region DeathCheck

    [Command]
    public void CmdCheckPlayerDeath()
    {
        for (int i = 0; i < players.Count; i++)
        {
            // The alive flag makes each fall report once, even though this runs every physics
            // step. It is read first, as a dead player's character may be destroyed.
            if (playersAlive[i] == true && players[i].transform.position.y <= deathHeight)
            {
                playersAlive[i] = false;
                RpcPlayerDied(players[i].GetID());
            }
        }
    }

    /// <summary>
    /// Runs on every client, but only the dying player's own client frees the cursor, hides the
    /// HUD, shows the scene camera and destroys the character.
    /// </summary>
    [ClientRpc]
    void RpcPlayerDied(string netID)
    {
        GetPlayerByID(netID).isAlive = false;

        if (GetPlayerByID(netID).isLocalPlayer)
        {
            fpc.weapon.activWeapon.showCrosshair = false;
            SetSceneCameraState(true);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            hM.GetComponent<Canvas>().enabled = false;

            Destroy(GetPlayerByID(netID).gameObject);
        }
    }
    #endregion

    #region WinnerCheck

    [Command]
    public void CmdGetWinner()
    {
        // The game pauses once a result is announced, so it is announced once.
        if (GameIsPaused) return;

        // Example: three players, two have fallen, so one flag is true and playerCount is 3; the
        // winner is the player at the index of that single true flag.
        if (playersAlive.Count(b => b) == 1 && playerCount > 1)
        {
            RpcGetWinner(players[playersAlive.FindIndex(b => b)].GetID());
        }

        // If the last players fall in the same step, no flag is true and the round ends without a
        // winner.
        if (playersAlive.Count(b => b) < 1)
        {
            RpcGetWinner("NoWinner");
        }
    }

    [ClientRpc]
    void RpcGetWinner(string netID)
    {
        // "NoWinner" is the marker sent when nobody survives; it is shown as "Nobody" in white.
        if (netID == "NoWinner")
        {
            LobbyManager.s_Singleton.victoryScreen.ShowVictoryScreen("Nobody", Color.white);
        }
        else
        {
            var p = GetPlayerByID(netID);
            // Multiplying by (1,1,1,0.5) keeps the player's colour but halves its alpha.
            LobbyManager.s_Singleton.victoryScreen.ShowVictoryScreen(p.playerName, p.playerColor * new Color(1, 1, 1, 0.5f));
        }
        // Pausing stops Update's ticking and makes CmdGetWinner return early, so the result is not
        // sent again.
        GameIsPaused = true;
        hM.GetComponent<Canvas>().enabled = false;
        fpc.weapon.activWeapon.showCrosshair = false;

        StartCoroutine(EndGame());
    }

    IEnumerator EndGame()
    {
        // Uses scaled time, so the five seconds stretch or shrink with Time.timeScale.
        yield return new WaitForSeconds(5.0f);
        LobbyManager.s_Singleton.victoryScreen.gameObject.SetActive(false);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        LobbyManager.s_Singleton.StopHostFromInGameClbk();
    }

    #endregion
}
