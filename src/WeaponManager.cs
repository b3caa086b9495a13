using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// WEAPON1_Camera
/// </summary>
public class WeaponManager : Extension {
    public bool playerWeapon = false;
    public Camera weaponCamera;
	public WeaponSystem weaponSystem;
	public WeaponPosition weaponPosition = WeaponPosition.Right;

	public override void Wakeful()
    {
        if (playerWeapon)
        {
            // The initial weaponPosition is applied before the first tick.
            PositionSwap();
        }
        weaponSystem.Wakeful();
    }
    
	public override void Init()
    {
        weaponSystem.Init();
    }

	public override void Tick()
    {
        if (playerWeapon)
        {
            if (Input.GetKeyDown(KeyCode.L))
            {
                // The position cycles Left, Center, Right, Left. All is only an end marker and is
                // never kept.
                weaponPosition++;
                if (weaponPosition == WeaponPosition.All)
                {
                    weaponPosition = WeaponPosition.Left;
                }
                PositionSwap();
            }
        }
        // The weapon system ticks for non-player weapons too.
        weaponSystem.Tick();
		// no Parent tick
	}

    public void PositionSwap()
	{
		switch (weaponPosition)
		{
		case WeaponPosition.Left:
            weaponCamera.transform.localPosition = WeaponLeft;
			break;
		case WeaponPosition.Center:
            weaponCamera.transform.localPosition = WeaponCenter;
            break;
		case WeaponPosition.Right:
            weaponCamera.transform.localPosition = WeaponRight;
            break;
		// Any other value, such as All, leaves the camera where it is.
		default:	
			break;
		}
	}

}
