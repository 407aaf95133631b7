/*
 * Gives StatsController a private StatusController reference, named status.
 */
using UnityEngine;

public partial class StatsController : MonoBehaviour {
	private StatusController status;
}
