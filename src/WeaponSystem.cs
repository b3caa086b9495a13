using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the weapons of a player or a turret; the first is active until a Weapon button picks
/// another. Also ticks the bomb fragments that its launches made.
/// </summary>
public class WeaponSystem : Extension
{
    public List<Weapon> weapons = new List<Weapon>();
    public Transform effectParent;

    [HideInInspector]
    public Weapon activWeapon;
    [HideInInspector]
    public List<BombFragment> fragments = new List<BombFragment>();

    public override void Wakeful()
    {
        weapons = WakefulList(weapons);
        activWeapon = weapons[0];
    }

    public override void Init()
    {
        weapons = InitList(weapons);
    }

    public override void Tick()
    {
        // Only the local player's keys pick a weapon.
        if (activWeapon.playerWeapon)
        {
            for (int i = 0; i < weapons.Count; i++)
            {
                if (ButtonDown(ButtonOptions.Weapon0 + i))
                {
                    activWeapon = weapons[i];
                }
            }
        }
        activWeapon.Tick();
        fragments = TickList(fragments);
    }
}
