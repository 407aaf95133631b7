/*
 * Gives PrivateBehaviour private StatusController and LevelController references.
 */
using UnityEngine;

public partial class PrivateBehaviour : MonoBehaviour {
	private StatusController player;
	private LevelController level;
}
