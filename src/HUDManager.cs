/*
 * Shows the active weapon's ammo on the HUD every frame: the icon points up or turns 180 degrees
 * by munitionValue, takes the color set for the munition effect, and the text shows the ammo
 * string. Init must run first to find the WeaponSystem under the player; until then weapon is null
 * and Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDManager : MonoBehaviour {

	public WeaponSystem weapon;
	public RectTransform ammImg;
	public Text ammoText;

	public Color32 move;
	public Color32 scale;
	public Color32 rotation;
	public Color32 holo;
	public Color32 destroy;

	public  void Init(){
		weapon = GameManager.Get().fpc.GetComponentInChildren<WeaponSystem>();
	}

	void Update () {
		//Ammo Display
		if (weapon != null) {
			// Values other than 1 and -1, and effects without a color here, leave the icon as the
			// last frame set it.
			if (weapon.activWeapon.munitionValue == 1) {
				ammImg.eulerAngles = new Vector3 (0, 0, 0);
			}

			if (weapon.activWeapon.munitionValue == -1) {
				ammImg.eulerAngles = new Vector3 (0, 0, 180);
			}

			if (weapon.activWeapon.effect == Munition.Move) {
				ammImg.GetComponent<Image> ().color = move;
			}

			if (weapon.activWeapon.effect == Munition.Scale) {
				ammImg.GetComponent<Image> ().color = scale;
			}

			if (weapon.activWeapon.effect == Munition.Rotation) {
				ammImg.GetComponent<Image> ().color = rotation;
			}

			if (weapon.activWeapon.effect == Munition.Holo) {
				ammImg.GetComponent<Image> ().color = holo;
			}
			if (weapon.activWeapon.effect == Munition.Destroy) {
				ammImg.GetComponent<Image> ().color = destroy;
			}

			ammoText.text = weapon.activWeapon.ammo;
		}
	}
}
