/*
 * Gives Parachute a private reference to a LevelController, named level.
 */
using UnityEngine;

public partial class Parachute : MonoBehaviour {
	private LevelController level;
}
