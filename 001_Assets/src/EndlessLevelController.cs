/*
 * Switches the level to endless mode: it raises every enemy and pickup count to 9999999, shows the
 * survive timer, and copies the endless flag into each behaviour class's static field.
 */
using System;
using UnityEngine;

[Serializable]
public class EndlessLevelController : LevelController
{
	public override void Init()
	{
		privateCount = 9999999;
		tankCount = 9999999;
		hummerCount = 9999999;
		healthBoxCount = 9999999;
		ammoAKBoxCount = 9999999;
		ammoMGBoxCount = 9999999;
		ammoBZBoxCount = 9999999;
		l18n = (L18n)GetComponent(typeof(L18n));
		player.Notify(l18n.Get("Endless Mode"));
		player.hudSurviveTimeEnabled = true;
		player.levelIsEndless = true;
		LevelController.isInEndlessMode = true;
		PrivateBehaviour.isInEndlessMode = LevelController.isInEndlessMode;
		TankBehaviour.isInEndlessMode = LevelController.isInEndlessMode;
		HummerBehaviour.isInEndlessMode = LevelController.isInEndlessMode;
		StatusController.isInEndlessMode = LevelController.isInEndlessMode;
	}
}
