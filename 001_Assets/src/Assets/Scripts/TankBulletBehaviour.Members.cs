/*
 * Gives TankBulletBehaviour a private StatusController reference, named player.
 */
using UnityEngine;

public partial class TankBulletBehaviour : MonoBehaviour {
	private StatusController player;
}
