/*
 * Gives TankBehaviour private StatusController and LevelController references.
 */
using UnityEngine;

public partial class TankBehaviour : MonoBehaviour {
	private StatusController player;
	private LevelController level;
}
