using UnityEngine;

/// <summary>
/// One weapon of a WeaponSystem. A player weapon fires on Fire01 through the local player's
/// CmdManager, and its beam heats down once Fire01 is released; a turret's weapon is fired by
/// RemoteFire.
/// </summary>
public class Weapon : Extension
{
    public WeaponType type = WeaponType.Raycast;
    public Munition effect = Munition.Rotation;
    public int munitionValue = 1;
    public float power = 1f;
    public float range = 100f;
    public float rateOfFire = 5f;          ///< shots per second
    public int capacity = 10;
    public Transform muzzle;
    public GameObject projectile;          ///< prefab holding the BombFragments a launch throws
    public Stream stream;                  ///< the beam of a Beam weapon

    public float maxBeamHeat = 3f;
    public bool infiniteBeam = false;
    [HideInInspector]
    public float beamHeat = 0f;
    [HideInInspector]
    public bool coolingDown = false;

    [HideInInspector]
    public bool playerWeapon = false;
    [HideInInspector]
    public bool showCrosshair = true;

    private int ammoLeft;
    private float nextShotTime;

    public string ammo
    {
        get { return ammoLeft + " / " + capacity; }
    }

    public override void Wakeful()
    {
        ammoLeft = capacity;
    }

    public override void Tick()
    {
        if (!playerWeapon) return;

        if (ButtonDown(ButtonOptions.Fire02))
        {
            munitionValue = -munitionValue;
        }
        if (ButtonDown(ButtonOptions.Reload))
        {
            ammoLeft = capacity;
        }
        if (Button(ButtonOptions.Fire01))
        {
            bool canFire = nextShotTime <= Time.time;
            if (canFire)
            {
                nextShotTime = Time.time + GetActualROF();
            }
            bool dryFire = ammoLeft <= 0;
            CmdManager cmd = GameManager.Get().cmd;
            switch (type)
            {
                case WeaponType.Raycast:
                    cmd.CallFire(muzzle.position, muzzle.forward, range, effect, power * munitionValue, canFire, dryFire);
                    break;
                case WeaponType.Beam:
                    cmd.CallBeam();
                    break;
                case WeaponType.Projectile:
                    cmd.CallLaunch(canFire, dryFire);
                    break;
            }
        }
        else if (type == WeaponType.Beam)
        {
            RemoteFire(false);
        }
    }

    /// <summary>
    /// The seconds between two shots.
    /// </summary>
    public float GetActualROF()
    {
        return 1f / rateOfFire;
    }

    public void Fire(bool dryFire)
    {
        if (!dryFire)
        {
            ammoLeft--;
        }
    }

    public void Launch(bool dryFire)
    {
        if (dryFire) return;

        ammoLeft--;
        WeaponSystem system = GetComponentInParent<WeaponSystem>();
        GameObject bomb = Instantiate(projectile, muzzle.position, muzzle.rotation, system.effectParent);
        foreach (BombFragment fragment in bomb.GetComponentsInChildren<BombFragment>())
        {
            fragment.parent = system;
            fragment.Init();
            system.fragments.Add(fragment);
        }
    }

    public void Beam()
    {
        if (stream.currentState == beamState.Stop)
        {
            stream.currentState = beamState.HeatUp;
        }
    }

    /// <summary>
    /// A turret's shot; a beam runs while beaming and otherwise heats down to a stop.
    /// </summary>
    public void RemoteFire(bool beaming)
    {
        switch (type)
        {
            case WeaponType.Raycast:
                Fire(ammoLeft <= 0);
                break;
            case WeaponType.Projectile:
                Launch(ammoLeft <= 0);
                break;
            case WeaponType.Beam:
                if (beaming)
                {
                    Beam();
                }
                else if (stream.currentState == beamState.HeatUp || stream.currentState == beamState.Running)
                {
                    stream.currentState = beamState.HeatDown;
                }
                break;
        }
    }
}
