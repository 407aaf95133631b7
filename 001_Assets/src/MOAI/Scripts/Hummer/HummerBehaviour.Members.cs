/*
 * Gives HummerBehaviour private StatusController and LevelController references.
 */
using UnityEngine;

public partial class HummerBehaviour : MonoBehaviour {
	private StatusController player;
	private LevelController level;
}
