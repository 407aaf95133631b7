/*
 * Gives WeaponsController private StatusController and LevelController references.
 */
using UnityEngine;

public partial class WeaponsController : MonoBehaviour {
	private StatusController status;
	private LevelController level;
}
