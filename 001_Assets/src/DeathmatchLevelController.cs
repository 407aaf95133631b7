/*
 * Announces the level and its goal, gives each enemy type an equal share of the progress bar, then
 * calls Win once no enemies or radar points remain.
 */
using System;
using UnityEngine;

[Serializable]
public class DeathmatchLevelController : LevelController
{
	public override void Init()
	{
		l18n = (L18n)GetComponent(typeof(L18n));
		player.Notify(l18n.Get("Level") + " " + LevelController.level);
		player.Notify(l18n.Get("Defeat all enemies"));
		progressBarCount = privateCount + tankCount + hummerCount;
		// Each enemy's share of the bar: 5 privates, 3 tanks and 2 hummers sum to 10, giving 0.1
		// each; with zero enemies the float division gives infinity.
		progressBarCount = 1f / progressBarCount;
		PrivateBehaviour.progressBarCount = progressBarCount;
		TankBehaviour.progressBarCount = progressBarCount;
		HummerBehaviour.progressBarCount = progressBarCount;
	}

	public override void Update()
	{
		if (privateCount == 0 && tankCount == 0 && hummerCount == 0)
		{
			if (player.HudRadarPointRects == null || player.HudRadarPointRects.Count == 0)
			{
				player.Win(nextLevel, LevelController.level);
			}
		}
	}
}
