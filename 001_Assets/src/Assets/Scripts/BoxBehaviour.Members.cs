/*
 * Gives BoxBehaviour a private reference to a LevelController, named level.
 */
using UnityEngine;

public partial class BoxBehaviour : MonoBehaviour {
	private LevelController level;
}
