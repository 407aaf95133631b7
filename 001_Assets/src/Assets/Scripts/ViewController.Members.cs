/*
 * Gives ViewController a private StatusController reference, named status.
 */
using UnityEngine;

public partial class ViewController : MonoBehaviour {
	private StatusController status;
}
