/*
 * Box subtype whose pickup effect loads ammo of the chosen weapon type into the player's status
 * and awards 50 points.
 */
using UnityEngine;

[System.Serializable]
public class AmmoBoxBehaviour : BoxBehaviour {

	public float ammoPoints;
	public WeaponsController.WeaponType ammoType = WeaponsController.WeaponType.AK;
	
	public override void Effect () {
		StatusController statusController = GameObject.Find("Player").GetComponent(typeof(StatusController)) as StatusController;
		statusController.LoadAmmo(ammoType, ammoPoints);
		statusController.Scores(50);
	}

}
