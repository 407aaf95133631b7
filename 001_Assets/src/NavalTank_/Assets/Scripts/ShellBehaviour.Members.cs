/*
 * Gives ShellBehaviour a public StatusController and a private LevelController.
 */
using UnityEngine;

public partial class ShellBehaviour : MonoBehaviour {
	public StatusController player;
	private LevelController level;
}
