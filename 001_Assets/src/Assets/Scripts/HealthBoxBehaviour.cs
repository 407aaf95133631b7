/*
 * Box subtype whose pickup effect heals the player by healPoints (40 by default) and awards 50
 * points.
 */
using UnityEngine;

[System.Serializable]
public class HealthBoxBehaviour : BoxBehaviour {
	
	public float healPoints = 40f;
	
	public override void Effect () {
		StatusController statusController = GameObject.Find("Player").GetComponent(typeof(StatusController)) as StatusController;
		statusController.Heal(healPoints);
		statusController.Scores(50);
	}

}
