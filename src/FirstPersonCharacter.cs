using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The player's character: moves and turns the local player from the axes and drives its weapon
/// rig, the WeaponManager among its children.
/// </summary>
public class FirstPersonCharacter : Extension
{
    [SyncVar]
    public string playerName;
    [SyncVar]
    public Color playerColor = Color.white;

    public float walkSpeed = 5f;
    public float lookSpeed = 2f;
    public bool isAlive = true;

    [HideInInspector]
    public float speed;
    [HideInInspector]
    public WeaponSystem weapon;

    private WeaponManager weaponManager;
    private Vector3 move;

    // The names under which Unity's networking sets the SyncVars.
    public string NetworkplayerName
    {
        get { return playerName; }
        set { playerName = value; }
    }

    public Color NetworkplayerColor
    {
        get { return playerColor; }
        set { playerColor = value; }
    }

    public override void Wakeful()
    {
        weaponManager = GetComponentInChildren<WeaponManager>();
        weaponManager.playerWeapon = isLocalPlayer;
        weapon = weaponManager.weaponSystem;
        weaponManager.Wakeful();
    }

    public override void Init()
    {
        weaponManager.Init();
    }

    public override void Tick()
    {
        if (!isAlive) return;

        if (isLocalPlayer)
        {
            move = new Vector3(Axis(AxisOptions.MoveHorizontal), 0, Axis(AxisOptions.MoveVertical)) * walkSpeed;
            transform.Rotate(0, Axis(AxisOptions.LookHorizontal) * lookSpeed, 0);
            weaponManager.weaponCamera.transform.Rotate(-Axis(AxisOptions.LookVertical) * lookSpeed, 0, 0);
        }
        weaponManager.Tick();
    }

    public override void FixedTick()
    {
        // Moves along the character's own axes; speed is the resulting speed over the ground.
        transform.Translate(move * Time.fixedDeltaTime);
        speed = move.magnitude;
    }

    public string GetID()
    {
        return GetComponent<NetworkIdentity>().netId.ToString();
    }
}
