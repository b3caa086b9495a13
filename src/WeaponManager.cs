/*
 * Wraps a WeaponSystem, forwarding Wakeful, Init and Tick to it. For a player weapon it also
 * places the weapon camera at one of three local offsets. PositionSwap applies the current
 * weaponPosition at wake. Pressing L cycles Left, Center, Right and back to Left, then reapplies
 * it.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// WEAPON1_Camera
/// </summary>
public class WeaponManager : Extension {
    public bool playerWeapon = false;
    /// <summary>
    /// Only its local position is changed, by PositionSwap.
    /// </summary>
    public Camera weaponCamera;
	public WeaponSystem weaponSystem;
	public WeaponPosition weaponPosition = WeaponPosition.Right;
    /// <summary>
    /// Offsets are local to the camera's parent; the three differ only in x: -0.4, 0 and 0.4.
    /// </summary>
    public Vector3 WeaponLeft = new Vector3(-0.4f, -0.2f, 0.5f);
    public Vector3 WeaponCenter = new Vector3(0f, -0.2f, 0.5f);
    public Vector3 WeaponRight = new Vector3(0.4f, -0.2f, 0.5f);

	public override void Wakeful()
    {
        // Non-player weapons skip positioning, so their camera keeps its placed offset.
        if (playerWeapon)
        {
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
                weaponPosition++;
                // Incrementing past Right reaches All, which is turned back into Left: Right (2) +
                // 1 = All (3), then Left (0); All is never applied.
                if (weaponPosition == WeaponPosition.All)
                {
                    weaponPosition = WeaponPosition.Left;
                }
                PositionSwap();
            }
        }
        // Runs every frame for player and non-player weapons alike, after any position swap.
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
		// All, or any value outside the three positions, leaves the camera where it is.
		default:	
			break;
		}
	}

}
