using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that those parts rest on, through the game's own classes in the example's scenes.
public class RuleTests : GameTest
{
	LevelController level;
	StatusController status;
	WeaponsController weapons;

	// Opens a scene as the host does and runs its first frames (Start takes the pools, the first private gets its blob).
	void Open(string scene) {
		host.Open(scene);
		host.Frames(2);
		level = Find<LevelController>();
		status = Find<StatusController>();
		weapons = Find<WeaponsController>();
	}

	// Without the first-time weapon notices queued ahead of the level's own.
	void NoticesSeen() {
		PlayerPrefs.SetInt("firstTimeWithMG", 0);
		PlayerPrefs.SetInt("firstTimeWithBZ", 0);
	}

	PrivateBehaviour SpawnPrivateAt(Vector3 position) {
		GameObject soldier = level.SpawPrivate();
		soldier.transform.position = position;
		return soldier.GetComponent<PrivateBehaviour>();
	}

	int Shown(string label) {
		return output.ToString().Split('\n').Count(line => line.Contains("label " + label));
	}

	static IEnumerable<GUI.DrawnTexture> Drawn(string name) { return GUI.Textures.Where(t => t.Name == name); }

	// Clicks the middle of the texture where it was last drawn.
	void Click(string texture) {
		Vector2 c = Drawn(texture).Last().Rect.center;
		host.Click(c.x, c.y);
	}

	// The HUD's score: the label drawn over the score texture.
	static string ScoreLabel() {
		Rect r = Drawn("hudScoreTexture").Single().Rect;
		return GUI.Labels.First(l => l.Rect == r).Text;
	}

	[Fact]
	public void LevelsFileGivesEachLevelNumberItsParameters() {
		host.Open("ClassicModeLevel1");
		level = Find<LevelController>();
		Assert.Equal("ClassicModeLevel2", level.nextLevel);
		// The numbers are in the order of the fields listed below: counts of privates, tanks,
		// hummers and boxes, then the distances, heights and timings.
		Assert.Equal(new[] { 20, 1, 20, 0, 0, 5, 2, 1, 0 }, new[] { level.privateCount, level.privateMinCount, level.privateMaxCount, level.tankCount,
			level.hummerCount, level.healthBoxCount, level.ammoAKBoxCount, level.ammoMGBoxCount, level.ammoBZBoxCount });
		Assert.Equal(new[] { 17.5f, 25, 18, 25, 65, 75, 300, 0.1f, 2, 5 }, new[] { level.smallEntitiesMinDistance, level.smallEntitiesMaxDistance,
			level.smallEntitiesMinHeight, level.smallEntitiesMaxHeight, level.bigEntitiesMinDistance, level.bigEntitiesMaxDistance,
			level.privateProgressTimeLapse, level.privateMinProgress, level.privateMinTick, level.privateMaxTick });

		// One deathmatch scene serves every level: the level number picks the line.
		LevelController.level = 7;
		// LevelController.level is set before the load because the generic scene reads its
		// parameters from the line of that number as it loads. So level 7 here leads to
		// ClassicModeLevel8, not to the scene after ClassicModeLevel2.
		Engine.LoadScene("ClassicModeLevel2");
		level = Find<LevelController>();
		Assert.Equal(7, LevelController.level);
		Assert.Equal("ClassicModeLevel8", level.nextLevel);
		Assert.Equal(new[] { 32, 26, 1, 1, 2 }, new[] { level.privateCount, level.privateMaxCount, level.tankCount, level.hummerCount, level.ammoBZBoxCount });
		Assert.Equal(4, level.privateMaxTick);

		// The last level, a survival one, carries its time and leads to the credits.
		host.Open("ClassicModeLevel16");
		Assert.Equal(180, Find<SurvivalLevelController>().suvivalTime);
		Assert.Equal("Credits", Find<SurvivalLevelController>().nextLevel);
		Assert.Equal(70, Find<SurvivalLevelController>().privateCount);
	}

	[Fact]
	public void NextLevelLoadsTheGenericSceneOfItsKind() {
		// From level 3 the next is a survival level (4): its scene and the enemies' survival flag.
		Open("ClassicModeLevel3");
		level.StartCoroutine(level.FadeOutSoundAndLoadLevel(level.nextLevel));
		host.Wait(1.2f);
		Assert.Equal("ClassicModeLevel4", Engine.CurrentScene);
		Assert.Equal(4, LevelController.level);
		Assert.True(PrivateBehaviour.isInSurvivalMode && TankBehaviour.isInSurvivalMode && HummerBehaviour.isInSurvivalMode);
		Assert.Equal(90, Find<SurvivalLevelController>().suvivalTime);

		// From level 4 the next (5) is a deathmatch: the deathmatch scene, survival flags off.
		level = Find<LevelController>();
		level.StartCoroutine(level.FadeOutSoundAndLoadLevel(level.nextLevel));
		host.Wait(1.2f);
		Assert.Equal("ClassicModeLevel2", Engine.CurrentScene);
		Assert.Equal(5, LevelController.level);
		Assert.False(PrivateBehaviour.isInSurvivalMode);
		Assert.Equal("ClassicModeLevel6", Find<LevelController>().nextLevel);

		// After level 16: the credits.
		Open("ClassicModeLevel16");
		level.StartCoroutine(level.FadeOutSoundAndLoadLevel(level.nextLevel));
		host.Wait(1.2f);
		Assert.Equal("Credits", Engine.CurrentScene);
	}

	[Fact]
	public void SpawnQuadrantIsTheEmptiestByPoolEntityPositions() {
		Open("ClassicModeLevel1");
		foreach (Transform t in level.privatePool) level.privatePool.Despawn(t);
		// East is +x, north is +z, whatever the height. Boxes count as enemies do.
		SpawnPrivateAt(new Vector3(10, 0, 5));
		PrivateBehaviour flying = SpawnPrivateAt(new Vector3(10, 20, -5));
		level.healthBoxPool.Spawn(level.healthBox.transform, new Vector3(-10, 0, -5), Quaternion.identity);
		// Tally: Northeast has the private at (10, 0, 5), Southeast the flying one, and Southwest
		// the box. Only Northwest is empty.
		for (int seed = 0; seed < 20; seed++) {
			// The seed is reset on each pass, so every random choice is tried again and stays
			// reproducible.
			UnityEngine.Random.seed = seed;
			Assert.Equal(LevelController.Quadrant.Northwest, level.SelectSpawnQuadrant());
			// New enemies come from there.
			Vector3 small = level.ComputeSmallEntitySpawnPosition(), big = level.ComputeBigEntitySpawnPosition();
			// The small margin on z allows for positions that fall on the quadrant's edge at z =
			// 0.
			Assert.True(small.x < 0 && small.z > -1e-3f && big.x < 0 && big.z > -1e-3f, small + " " + big);
		}

		// Two empty quadrants: either, at random, never a fuller one.
		level.privatePool.Despawn(flying.transform);
		var chosen = new HashSet<LevelController.Quadrant>();
		for (int seed = 0; seed < 40; seed++) {
			UnityEngine.Random.seed = seed;
			chosen.Add(level.SelectSpawnQuadrant());
		}
		// OrderBy puts Southeast first (false sorts before true). This gives the set a fixed order
		// to compare with, whatever order the HashSet holds.
		Assert.Equal(new[] { LevelController.Quadrant.Southeast, LevelController.Quadrant.Northwest }, chosen.OrderBy(q => q != LevelController.Quadrant.Southeast));
	}

	[Fact]
	public void SpawnPositionsStayWithinTheLevelsRanges() {
		Open("ClassicModeLevel1");
		for (int seed = 0; seed < 50; seed++) {
			UnityEngine.Random.seed = seed;
			Vector3 small = level.ComputeSmallEntitySpawnPosition();
			// Distance is measured in the ground plane only; the height is checked on its own
			// against 18..25.
			float distance = new Vector2(small.x, small.z).magnitude;
			Assert.InRange(small.y, 18, 25);
			Assert.InRange(distance, 17.5f - 1e-3f, 25 + 1e-3f);
			Vector3 big = level.ComputeBigEntitySpawnPosition();
			// Big entities always start on the ground.
			Assert.Equal(0, big.y);
			Assert.InRange(new Vector2(big.x, big.z).magnitude, 65 - 1e-3f, 75 + 1e-3f);
		}
	}

	[Fact]
	public void PrivatesSpawnUpToTheCurrentMaxWhichGrowsWithTime() {
		UnityEngine.Random.seed = 3;
		Open("ClassicModeLevel1");
		// At first the progress is its minimum (0.1): 20 x 0.1 = 2 privates at once, one each 2 s (the minimum tick).
		Assert.Equal(0.1f, level.privateProgress, 4);
		host.Wait(6);
		Assert.Equal(2, level.privatePool.Count);
		// privateCount counts the privates still to spawn: 20 - 2 = 18.
		Assert.Equal(18, level.privateCount);

		// Then it grows with the time since the level began, to 1 at privateProgressTimeLapse (300 s), and stays there.
		Time.time = 150; // the level began at 0
		// No frame runs after Time.time is set, so the progress must be worked out on each read.
		// Here 150 / 300 = 0.5, and 20 x 0.5 = 10 privates.
		Assert.Equal(0.5f, level.privateProgress, 3);
		Assert.Equal(10, level.privateCurrentMaxCount);
		// The asserted ticks match privateMaxTick x progress with the fraction dropped: 5 x 0.5 =
		// 2.5 gives 2, and 5 x 0.9 = 4.5 gives 4.
		Assert.Equal(2, level.privateCurrentMaxTick);
		Time.time = 270;
		// 270 / 300 = 0.9, and 20 x 0.9 = 18.
		Assert.Equal(18, level.privateCurrentMaxCount);
		Assert.Equal(4, level.privateCurrentMaxTick);
		Time.time = 1000;
		Assert.Equal(1, level.privateProgress);
		Assert.Equal(20, level.privateCurrentMaxCount);
		Assert.Equal(5, level.privateCurrentMaxTick);
	}

	[Fact]
	public void ViewPointClampsItsHeightAndWrapsItsAngle() {
		PlayerPrefs.SetInt("beginnerMode", 0); // normal mode: the arrow keys turn the view
		Open("ClassicModeLevel1");
		ViewController view = Find<ViewController>();
		host.Key("up", 1); // 30 frames x 1.4 would be 42: held at the top limit
		Assert.Equal(view.topLimit, view.getViewPoint().GetAsVector(1).y, 3);
		host.Key("down", 1);
		Assert.Equal(view.bottomLimit, view.getViewPoint().GetAsVector(1).y, 3);
		host.Key("left", 10); // -90 - 300 x 1.4 = -510 degrees: kept within a turn
		// -510 + 360 = -150.
		Assert.Equal(-150, view.getViewPoint().XZAngle, 1);
		Vector3 forward = Camera.main.transform.forward;
		// XZAngle is measured from +X about the up axis, so the camera's flattened forward must
		// point that way.
		Vector3 expected = Quaternion.AngleAxis(-150, Vector3.up) * Vector3.right;
		Assert.True(Vector3.Distance(new Vector3(forward.x, 0, forward.z).normalized, expected) < 0.02f, forward.ToString());
	}

	[Fact]
	public void DecelerateTakesTheStepOffTowardsZeroWithoutCrossingIt() {
		Open("ClassicModeLevel1");
		ViewController view = Find<ViewController>();
		// The step comes off the magnitude: 0.25 - 0.1 = 0.15. A value smaller than the step would
		// cross zero, so it stops at 0.
		Assert.Equal(0.15f, view.decelerate(0.25f, 0.1f), 4);
		Assert.Equal(-0.15f, view.decelerate(-0.25f, 0.1f), 4);
		Assert.Equal(0, view.decelerate(0.05f, 0.1f));
		Assert.Equal(0, view.decelerate(-0.05f, 0.1f));
		Assert.Equal(0, view.decelerate(0, 0.1f));
	}

	[Fact]
	public void DamageDirectionIsRelativeToWhereThePlayerLooks() {
		Open("ClassicModeLevel1");
		// The view starts looking along +Z.
		Assert.Equal(StatusController.Direction.Forward, status.DamageTakenFrom(new Vector3(0, 0, 10)));
		// This point is about 42 degrees off the view, still inside the forward sector.
		Assert.Equal(StatusController.Direction.Forward, status.DamageTakenFrom(new Vector3(9, 0, 10)));
		Assert.Equal(StatusController.Direction.Right, status.DamageTakenFrom(new Vector3(10, 0, 0)));
		Assert.Equal(StatusController.Direction.Backward, status.DamageTakenFrom(new Vector3(1, 0, -10)));
		Assert.Equal(StatusController.Direction.Left, status.DamageTakenFrom(new Vector3(-10, 0, 1)));

		// Turned to look along +X.
		Find<ViewController>().getViewPoint().XZAngle = 0;
		// One frame lets the camera take up the new angle before directions are judged against it.
		host.Frames(1);
		Assert.Equal(StatusController.Direction.Forward, status.DamageTakenFrom(new Vector3(10, 0, 0)));
		// With +X ahead, -Z is on the right in Unity's left-handed axes.
		Assert.Equal(StatusController.Direction.Right, status.DamageTakenFrom(new Vector3(0, 0, -10)));
		Assert.Equal(StatusController.Direction.Backward, status.DamageTakenFrom(new Vector3(-10, 0, 0)));
		Assert.Equal(StatusController.Direction.Left, status.DamageTakenFrom(new Vector3(0, 0, 10)));

		// Damage from the right: blood on the right edge only; health never goes below 0, and 0 is death.
		status.ApplyDamage(30, new Vector3(0, 0, -10));
		host.Frames(1);
		// 100 - 30 = 70.
		Assert.Equal(70, status.health);
		Rect blood = Drawn("hudBloodTexture").Single().Rect;
		Assert.True(blood.center.x > Screen.width * 0.9f && Mathf.Abs(blood.center.y - Screen.height / 2) < 1, blood.ToString());
		// 70 - 500 would be negative, so health is held at 0.
		status.ApplyDamage(500, new Vector3(0, 0, -10));
		Assert.Equal(0, status.health);
		Assert.True(status.isDied);
	}

	[Fact]
	public void HealAndAmmoLoadsStopAtTheirMaximum() {
		Open("ClassicModeLevel1");
		status.Heal(40);
		// Health starts at 100, so 100 + 40 = 140. The second heal would pass the maximum and is
		// cut there.
		Assert.Equal(140, status.health);
		status.Heal(40);
		Assert.Equal(status.maxHealth, status.health);

		weapons.AKAmmo = 50;
		status.LoadAmmo(WeaponsController.WeaponType.AK, 30);
		// 50 + 30 is over the AK's maximum.
		Assert.Equal(weapons.AKMaxAmmo, weapons.AKAmmo);
		weapons.MGAmmo = 10;
		status.LoadAmmo(WeaponsController.WeaponType.MG, 100);
		// 10 + 100 = 110 is still under the MG's maximum.
		Assert.Equal(110, weapons.MGAmmo);
		status.LoadAmmo(WeaponsController.WeaponType.MG, 100);
		Assert.Equal(weapons.MGMaxAmmo, weapons.MGAmmo);
		weapons.BZAmmo = 7;
		status.LoadAmmo(WeaponsController.WeaponType.BZ, 4);
		Assert.Equal(weapons.BZMaxAmmo, weapons.BZAmmo);
	}

	[Fact]
	public void WinAndDeathHappenOnce() {
		Open("ClassicModeLevel1");
		status.Scores(100);
		status.Die();
		// The time played is read after the first death. The half second of waiting would change
		// it if a second death reported again.
		float played = PlayerPrefs.GetFloat("statsTimePlayed");
		host.Wait(0.5f);
		status.Die(); // no second report of the time played
		Assert.Equal(played, PlayerPrefs.GetFloat("statsTimePlayed"));
		status.Win("ClassicModeLevel2", 1); // a dead player doesn't win
		Assert.False(status.isAWin);
		Assert.False(PlayerPrefs.HasKey("level1Score"));

		// The output is cleared so that Shown counts only what the second run draws.
		output.GetStringBuilder().Clear();
		Open("ClassicModeLevel1");
		status.Scores(100);
		status.Win(level.nextLevel, 1);
		Assert.True(status.isAWin);
		Assert.Equal(100, PlayerPrefs.GetInt("level1Score"));
		status.Scores(900);
		status.Win(level.nextLevel, 1); // no second report of the score
		status.Die(); // nor a death after the win
		Assert.Equal(100, PlayerPrefs.GetInt("level1Score"));
		Assert.True(status.isAWin);
		host.Wait(2.5f);
		Assert.Equal(1, Shown("Mission Accomplished (Level 1)"));
		Assert.Equal(0, Shown("Game Over (Level 1)"));
	}

	[Fact]
	public void NoAmmoDeathIsCalledOffByAReloadAndNeverComesInEndlessMode() {
		UnityEngine.Random.seed = 5;
		Open("ClassicModeLevel1");
		status.health = 10000; // the privates' shots aren't what this is about
		weapons.AKAmmo = weapons.MGAmmo = weapons.BZAmmo = 0;
		// The reload comes 5 s in. Without it, the no-ammo death would follow in the next 6 s.
		host.Wait(5);
		status.LoadAmmo(WeaponsController.WeaponType.BZ, 4);
		host.Wait(6);
		Assert.False(status.isDied);

		Open("EndlessMode");
		status.health = 10000;
		weapons.AKAmmo = weapons.MGAmmo = weapons.BZAmmo = 0;
		// 11 s covers the same 5 + 6 s with no reload.
		host.Wait(11);
		Assert.False(status.isDied);
		Assert.Equal(0, Shown("No Ammo"));
	}

	[Fact]
	public void HighScoresAndSurvivalTimeKeepTheBest() {
		PlayerPrefs.SetInt("level1Score", 500);
		PlayerPrefs.SetInt("endlessScore", 500);
		PlayerPrefs.SetInt("endlessTime", 1);
		Open("ClassicModeLevel1");
		status.Scores(100);
		status.Win(level.nextLevel, 1);
		// 100 is below the stored 500, so the best is kept.
		Assert.Equal(500, PlayerPrefs.GetInt("level1Score"));
		Open("ClassicModeLevel1");
		status.Scores(700);
		status.Win(level.nextLevel, 1);
		Assert.Equal(700, PlayerPrefs.GetInt("level1Score"));

		Open("EndlessMode");
		status.Scores(300);
		status.Die();
		host.Wait(2);
		Assert.Equal(500, PlayerPrefs.GetInt("endlessScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("endlessTime"));
		Assert.Equal(0, Shown("(HIGH SCORE!)"));
	}

	[Fact]
	public void LooserIsForADeathInTheFirstMinute() {
		// A death after the first minute is no "Looser".
		Open("ClassicModeLevel1");
		// The high health keeps the player alive through the 61 s, so the death is only the one
		// called below.
		status.health = 1e6f;
		host.Wait(61);
		status.Die();
		host.Wait(3);
		Assert.False(PlayerPrefs.HasKey("looserAchievement"));
		Assert.Equal(0, Shown("Achievement: Looser"));

		// A death within it is.
		Open("ClassicModeLevel1");
		status.Die();
		host.Wait(3);
		Assert.Equal(1, Shown("Achievement: Looser"));
	}

	[Fact]
	public void PrivatesDieBelowZeroHealthAndScoreByTimeAndLanding() {
		NoticesSeen();
		Open("ClassicModeLevel1");
		foreach (Transform t in level.privatePool) level.privatePool.Despawn(t);
		// In the air, just spawned: 40 + 80 (no time gone) + 0 (not landed); a flying kill, not a "Sledgehammer" (<= 1000).
		PrivateBehaviour flying = SpawnPrivateAt(new Vector3(0, 20, 20));
		flying.ApplyDamage(100); // 100 HP - 100 = 0: still alive
		Assert.False(flying.dead);
		flying.ApplyDamage(1);
		Assert.True(flying.dead);
		host.Frames(1);
		// 40 + 80 + 0 = 120.
		Assert.Equal("120", ScoreLabel());
		Assert.False(PlayerPrefs.HasKey("trollSeldgAchievement"));

		// Landed, 2 s after its spawn: 40 + 80 x (1 - 2/15) + 50.
		PrivateBehaviour landed = SpawnPrivateAt(new Vector3(0, 0.5f, 15));
		host.Wait(2);
		// The private must be on the ground for the landing bonus of 50.
		Assert.Equal(0, landed.transform.position.y);
		landed.ApplyDamage(150);
		host.Frames(1);
		// 120 + 40 + 80 x 13/15 (about 69.3) + 50 = 279.3, which is shown as 279. The private's
		// own label shows this kill alone: 159.
		Assert.Equal("279", ScoreLabel());
		Assert.Equal("159", landed.rotationLabel.text);

		// A rocket's blow (over 1000) in the air: "Sledgehammer".
		SpawnPrivateAt(new Vector3(0, 20, 20)).ApplyExplosiveDamage(1100, Vector3.zero);
		host.Wait(1);
		Assert.Equal(1, Shown("Achievement: Crack a Nut with a Sledgehammer"));
	}

	[Fact]
	public void ProgressBarCountsKillsInDeathmatchAndSecondsInSurvival() {
		NoticesSeen();
		Open("ClassicModeLevel1");
		SpawnPrivateAt(new Vector3(0, 20, 20)).ApplyDamage(101);
		Assert.Equal(1f / 20, level.progressBar.sliderValue, 4); // one of 20 enemies

		Open("ClassicModeLevel4");
		SpawnPrivateAt(new Vector3(0, 20, 20)).ApplyDamage(101);
		// In survival a kill does not move the bar.
		Assert.Equal(0, level.progressBar.sliderValue);
		// The extra 0.05 s makes sure the third second has been counted: 3 of 90 s.
		host.Wait(3.05f);
		Assert.Equal(3f / 90, level.progressBar.sliderValue, 4);
	}

	[Fact]
	public void AGrenadeThatLandsHurtsOnAllSidesOneShotDownDoesNot() {
		Open("ClassicModeLevel1");
		ShellBehaviour shot = level.shellPool.Spawn(level.shellPrefab.transform, new Vector3(0, 1, 10), Quaternion.identity).GetComponent<ShellBehaviour>();
		shot.player = status;
		host.Frames(1);
		// A hit before landing means no blast, so health stays at 100.
		shot.Hit(); // as a bullet does
		host.Wait(3);
		Assert.Equal(100, status.health);

		ShellBehaviour shell = level.shellPool.Spawn(level.shellPrefab.transform, new Vector3(0, 1, 10), Quaternion.identity).GetComponent<ShellBehaviour>();
		shell.player = status;
		float before = status.health;
		// At most 90 frames, about 3 s at 30 frames a second, for the grenade to land and go off.
		for (int i = 0; i < 90 && status.health == before; i++) host.Frames(1);
		Assert.InRange(before - status.health, 15, 20);
		host.Frames(1);
		// A blast with no direction bleeds on all four edges and draws one flash.
		Assert.Equal(4, Drawn("hudBloodTexture").Count());
		Assert.Single(Drawn("hudFlahsTexture"));
	}

	[Fact]
	public void HitRatioIsHitsOverShotsAndABoxGivesItsEffectOnce() {
		NoticesSeen();
		Open("ClassicModeLevel1");
		foreach (Transform t in level.privatePool) level.privatePool.Despawn(t);
		// With no shot fired, the ratio is 0, not 0/0.
		Assert.Equal(0, weapons.hitRatio); // no shot yet: 0, not NaN
		host.Key("space", 0.5f); // an AK shot into the sky
		host.Wait(0.5f);
		// Half a second of fire is one AK shot: 60 - 1 = 59.
		Assert.Equal(59, weapons.AKAmmo);
		Assert.Equal(0, weapons.hitRatio);

		// A health box ahead, in the crosshair: the shot hits it, it heals and scores once.
		BoxBehaviour box = level.healthBoxPool.Spawn(level.healthBox.transform, new Vector3(0, 0, 10), Quaternion.identity).GetComponent<BoxBehaviour>();
		box.name = "HealthBox";
		host.Wait(0.2f);
		host.Key("space", 0.5f);
		host.Wait(0.5f);
		Assert.True(box.hit);
		// One hit of two shots gives 0.5.
		Assert.Equal(0.5f, weapons.hitRatio, 4);
		Assert.Equal(140, status.health);
		box.Hit();
		host.Wait(0.2f);
		Assert.Equal(140, status.health);
		// The second Hit neither heals nor scores, so the score stays at the box's 50.
		Assert.Equal("50", ScoreLabel());
	}

	[Fact]
	public void WeaponSelectorOffersTheOtherWeaponsThatHaveAmmo() {
		NoticesSeen();
		Open("ClassicModeLevel1");
		Rect select = status.HudSelectButtonRect;
		// The Rect? cast makes FirstOrDefault return null when the thumbnail isn't drawn, instead
		// of an empty Rect.
		Func<string, Rect?> thumbnail = name => Drawn(name).Select(t => (Rect?) t.Rect).FirstOrDefault();
		Action press = () => {
			host.Move(select.center.x, select.center.y);
			Input.SetMouseButton(0, true);
			// Two frames let the press register and the selector draw its thumbnails.
			host.Frames(2);
		};
		Action release = () => { Input.SetMouseButton(0, false); host.Frames(1); };

		// AK in hand: MG on the left, BZ on the right.
		press();
		Assert.True(thumbnail("hudSelectMGThumbnail").Value.xMax < select.x);
		Assert.True(thumbnail("hudSelectBZThumbnail").Value.x > select.xMax);
		release();

		// A weapon without ammo is not offered; with none to offer, the selector is greyed out.
		weapons.BZAmmo = 0;
		press();
		Assert.NotNull(thumbnail("hudSelectMGThumbnail"));
		Assert.Null(thumbnail("hudSelectBZThumbnail"));
		release();
		weapons.MGAmmo = 0;
		press();
		Assert.Null(thumbnail("hudSelectMGThumbnail"));
		Assert.Equal(status.hudSelectDisabledAlpha, Drawn("hudSelectButtonTexture").Single().Color.a, 3);
		release();

		// BZ in hand (without rockets: a press would fire one, and the selector waits for the shot): AK on the left, MG on the right.
		weapons.MGAmmo = 100;
		// The 2.2 s wait below covers the switch to the BZ before the press.
		weapons.selectedWeapon = WeaponsController.WeaponType.BZ;
		host.Wait(2.2f);
		press();
		Assert.True(thumbnail("hudSelectAKThumbnail").Value.xMax < select.x);
		Assert.True(thumbnail("hudSelectMGThumbnail").Value.x > select.xMax);
		release();

		// A change cut off by Disable does not lock the selector once the weapons are enabled again.
		weapons.selectedWeapon = WeaponsController.WeaponType.AK;
		// Disable comes right after the change of weapon has begun.
		weapons.Disable();
		weapons.Enable();
		Assert.True(weapons.isChangeWeaponEnabled);
	}

	[Fact]
	public void SettingsDefaultsAndTheirEffectsInALevel() {
		UnityEngine.Random.seed = 2;
		Open("ClassicModeLevel1");
		Assert.False(level.GetComponent<AudioSource>().mute); // music on
		Assert.False(level.privatePool.First().GetComponent<AudioSource>().mute); // sounds on
		Assert.Empty(Drawn("whiteSquareTexture")); // beginner mode: no turn regions
		Assert.True(status.HudSelectButtonRect.x < Screen.width / 2); // right-handed
		status.ApplyDamage(1, Vector3.forward);
		host.Frames(1);
		Assert.NotEmpty(Drawn("hudBloodTexture")); // red blood
		Assert.Equal(1, Shown("The machine gun is available for the first time"));
		// The flag is cleared once the notice has been shown.
		Assert.Equal(0, PlayerPrefs.GetInt("firstTimeWithMG"));

		PlayerPrefs.SetInt("audio", 0);
		PlayerPrefs.SetInt("beginnerMode", 0);
		Open("ClassicModeLevel1");
		Assert.True(level.privatePool.First().GetComponent<AudioSource>().mute);
		Assert.Equal(2, Drawn("whiteSquareTexture").Count());
		host.Wait(5);
		// Shown counts the output of both runs. A count of 1 means the second run didn't show the
		// notice again.
		Assert.Equal(1, Shown("The machine gun is available for the first time"));
	}

	[Fact]
	public void AdsAreRemovedOnlyByThePurchaseOrTheNoAdsBuild() {
		GeneralSettings settings = GeneralSettings.GetInstance();
		var schemes = (GeneralSettings.CompilationScheme[]) Enum.GetValues(typeof(GeneralSettings.CompilationScheme));
		foreach (var scheme in schemes) {
			GeneralSettings.compilationScheme = scheme;
			Assert.Equal(scheme == GeneralSettings.CompilationScheme.ANDROID_NO_ADS, settings.AreAdsRemoved);
		}
		// The Android builds without a store ignore the purchase flag's setter.
		GeneralSettings.compilationScheme = GeneralSettings.CompilationScheme.ANDROID_CHINESE_ADS;
		// The setter is a no-op in this build, so no key is written.
		settings.AreAdsRemoved = true;
		Assert.False(PlayerPrefs.HasKey("areAdsRemoved"));

		// A level with ads shows its banner; playing it doesn't mark them removed.
		GeneralSettings.compilationScheme = GeneralSettings.CompilationScheme.IOS_STANDARD;
		Open("ClassicModeLevel1");
		host.Wait(4);
		host.Click(988, 36);
		Assert.True(status.hasAdBeenShown);
		Assert.False(PlayerPrefs.HasKey("areAdsRemoved"));
		Assert.False(settings.AreAdsRemoved);

		// The purchase removes them in every build.
		PlayerPrefs.SetInt("areAdsRemoved", 1);
		foreach (var scheme in schemes) {
			GeneralSettings.compilationScheme = scheme;
			Assert.True(settings.AreAdsRemoved);
		}
	}

	[Fact]
	public void L18nWithoutTextsForTheLanguageLeavesAllAsItIs() {
		// LANG is saved and put back in finally, so later tests don't run in French.
		string lang = Environment.GetEnvironmentVariable("LANG");
		try {
			Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
			host.Open("MainMenu");
			Assert.Equal("Level", Find<L18n>().Get("Level"));
			host.Frames(1);
			Assert.Contains(GUI.Labels, l => l.Text == "Endless Mode");
		} finally {
			Environment.SetEnvironmentVariable("LANG", lang);
		}
	}

	[Fact]
	public void FontManagerPicksFontsByScreenArea() {
		host.Open("MainMenu");
		FontManager fonts = Find<FontManager>();
		// The areas around each limit: 480 x 519 = 249,120 against 480 x 520 = 249,600; 799 x 600
		// = 479,400 against 800 x 600 = 480,000; 1631 x 1152 = 1,878,912 against 1632 x 1152 =
		// 1,880,064.
		var cases = new[] {
			(480, 519, "littleLowFont", 24f), (480, 520, "littleMidLowFont", 34f), (799, 600, "littleMidLowFont", 34f),
			(800, 600, "littleMedFont", 44f), (1631, 1152, "littleMedFont", 44f), (1632, 1152, "littleHighFont", 72f),
		};
		foreach (var (w, h, little, bigSize) in cases) {
			Screen.width = w;
			Screen.height = h;
			Assert.Equal(little, fonts.littleFont.name);
			Assert.Equal(little.Replace("little", "big"), fonts.bigFont.name);
			Assert.Equal(bigSize, fonts.bigFontSize);
		}
		// The menu takes its font at the screen size it starts with.
		Screen.width = 1920;
		Screen.height = 1080;
		host.Open("MainMenu");
		Assert.Equal("bigHighFont", Find<MainMenuController>().menuOptionSkin.label.font.name);
	}

	[Fact]
	public void LevelButtonsFormAGridAndAllOpen() {
		PlayerPrefs.SetInt("reachedLevel", 1);
		host.Open("MainMenu");
		host.Frames(1);
		// 6 a row, 3 rows a page: size 15 % of the height, margins 10 % / 20 %, padding 2 % of the width.
		float size = 0.15f * 768, step = size + 0.02f * 1024;
		for (int n = 1; n <= 16; n++) {
			GUI.DrawnLabel button = GUI.Labels.Single(l => l.Text == n.ToString());
			// Column (n - 1) % 6, row (n - 1) / 6. Level 16 gives 15 % 6 = 3 and 15 / 6 = 2.
			Rect expected = new Rect(0.1f * 1024 + (n - 1) % 6 * step, 0.2f * 768 + (n - 1) / 6 * step, size, size);
			Assert.True(Mathf.Abs(button.Rect.x - expected.x) < 0.01f && Mathf.Abs(button.Rect.y - expected.y) < 0.01f && Mathf.Abs(button.Rect.width - size) < 0.01f, n + ": " + button.Rect);
			// MaxLevelReached is fixed at 1000 in this version: no button is locked (drawn faded), whatever was reached.
			Assert.Equal(1, button.Color.a);
		}
		// A click between two buttons loads nothing.
		host.Click(0.1f * 1024 + size + 0.01f * 1024, 0.2f * 768 + size / 2);
		// The click fell at 102.4 + 115.2 + 10.24, the middle of the 20.48 gap after the first
		// button.
		host.Wait(1.5f);
		Assert.Equal("MainMenu", Engine.CurrentScene);
		// Level 16 (third row, fourth column) opens though only level 1 was reached.
		host.Click(0.1f * 1024 + 3 * step + size / 2, 0.2f * 768 + 2 * step + size / 2);
		host.Wait(1.5f);
		Assert.Equal("ClassicModeLevel16", Engine.CurrentScene);
		Assert.Equal(16, LevelController.level);
	}

	[Fact]
	public void ADeadPrivateGoesBackToItsPoolAndComesBackWhole() {
		Open("ClassicModeLevel1");
		PrivateBehaviour soldier = SpawnPrivateAt(new Vector3(0, 0.5f, 15));
		host.Wait(0.5f);
		soldier.ApplyDamage(150);
		Assert.False(soldier.collider.enabled);
		// The hit came 0.5 s in, so the body is still there at 5.5 s after its death and gone at
		// 6.5 s.
		host.Wait(5.5f); // the body lies there 6 s
		Assert.True(soldier.gameObject.active);
		host.Wait(1);
		Assert.False(soldier.gameObject.active);
		Assert.DoesNotContain(level.privatePool, t => t == soldier.transform);

		GameObject next = level.SpawPrivate();
		// The pool hands back the same object, and it must be reset to full health and a live
		// collider.
		Assert.Same(soldier.gameObject, next);
		Assert.False(soldier.dead);
		Assert.Equal(100, soldier.health);
		Assert.True(soldier.collider.enabled);
		Assert.True(next.GetComponent<Blobber>().Blob.active);
		Assert.False(soldier.rotationLabel.gameObject.active);
	}

	[Fact]
	public void ATanksKillingBlowDecidesItsAchievement() {
		Open("ClassicModeLevel1");
		Func<TankBehaviour> tank = () => {
			Transform t = level.tankPool.Spawn(level.tank.transform, new Vector3(0, 0, 70), Quaternion.identity);
			t.name = "Tank";
			return t.GetComponent<TankBehaviour>();
		};
		// Bullet damage (100..500) finishes it: "Steel Against Steel"; a blow under 90: "A Perfect Shot"; a rocket: neither.
		TankBehaviour first = tank(), second = tank(), third = tank();
		// The frame lets the three tanks start before they take damage.
		host.Frames(1);
		first.SendMessage("ApplyDamage", 9950f);
		Assert.False(first.dead);
		// The first tank survives 9950, so the 100.5 is the killing blow.
		first.SendMessage("ApplyDamage", 100.5f);
		Assert.True(first.dead);
		second.SendMessage("ApplyDamage", 9999f);
		second.SendMessage("ApplyDamage", 50f);
		third.SendMessage("ApplyDamage", 11000f);
		Assert.True(second.dead && third.dead);
		host.Wait(5);
		Assert.Equal(1, Shown("Achievement: Steel Against Steel"));
		Assert.Equal(1, Shown("Achievement: A Perfect Shot"));
		// Three tanks destroyed, 3000 in all.
		Assert.Equal("3000", ScoreLabel());
	}

	[Fact]
	public void ScoreButtonsShowAfterATankWasDestroyedAndHomeGoesToTheMenu() {
		Open("ClassicModeLevel1");
		level.tankPool.Spawn(level.tank.transform, new Vector3(0, 0, 70), Quaternion.identity).SendMessage("ApplyDamage", 11000f);
		status.Win(level.nextLevel, 1);
		host.Wait(5);
		Assert.Equal(1, Shown("Tanks destroyed :"));
		// The rows start the content margin below the header.
		Rect header = GUI.Labels.First(l => l.Text.StartsWith("Mission Accomplished")).Rect, score = GUI.Labels.First(l => l.Text == "Score :").Rect;
		// Compared to whole pixels.
		Assert.Equal(header.yMax + status.hudScoreTopContentMargin * Screen.height, score.y, 0);
		// The buttons come hudScoreButtonsDelay (4 s) of real time after the last row, though the slow motion stops the game's time.
		Assert.False(Drawn("hudRestartButtonTexture").Any());
		host.Wait(4);
		Assert.True(Drawn("hudRestartButtonTexture").Any() && Drawn("hudResumeButtonTexture").Any());
		Click("hudHomeButtonTexture");
		host.Frames(1);
		Assert.Equal("MainMenu", Engine.CurrentScene);
	}

	[Fact]
	public void RestartKeepsASurvivalLevelASurvivalLevel() {
		NoticesSeen();
		// From the pause menu.
		Open("ClassicModeLevel4");
		// The 6 s let the level's opening notices pass before the pause.
		host.Wait(6);
		host.Click(988, 35);
		Click("hudRestartButtonTexture");
		host.Frames(1);
		Assert.Equal("ClassicModeLevel4", Engine.CurrentScene);
		output.GetStringBuilder().Clear();
		host.Wait(5);
		// 1:30 is the level's 90 s of survival.
		Assert.Equal(1, Shown("Survive until 1:30"));

		// From the score screen.
		Find<StatusController>().Die();
		host.Wait(4);
		// 4 s after the death the buttons are not there yet. The next 4 s bring them.
		Assert.False(Drawn("hudRestartButtonTexture").Any()); // the buttons' delay holds without a tank too
		host.Wait(4);
		Click("hudRestartButtonTexture");
		host.Frames(1);
		Assert.Equal("ClassicModeLevel4", Engine.CurrentScene);
		Assert.Equal(4, LevelController.level);
	}

	[Fact]
	public void PauseButtonsAreDrawnWhereTheyAreClickedWhileANoticeScalesIn() {
		Open("ClassicModeLevel1");
		host.Wait(4.3f - Time.time); // "The bazooka is available ..." has just begun to scale in
		host.Click(988, 35);
		Assert.Equal(status.ComputeHUDMiddlePauseControlButtonRect(), Drawn("hudHomeButtonTexture").Single().Rect);
		Assert.Equal(status.ComputeHUDLeftPauseControlButtonRect(), Drawn("hudRestartButtonTexture").Single().Rect);
		Assert.Equal(status.ComputeHUDRightPauseControlButtonRect(), Drawn("hudResumeButtonTexture").Single().Rect);
	}

	[Fact]
	public void ATanksShellFliesToThePlayerAndHurts() {
		UnityEngine.Random.seed = 1;
		Open("ClassicModeLevel4"); // a survival level goes on without enemies
		level.privateCount = 0; // only the tank shoots
		foreach (PrivateBehaviour soldier in Host.Targets().OfType<PrivateBehaviour>()) soldier.ApplyDamage(1000);
		level.tankPool.Spawn(level.tank.transform, new Vector3(0, 0, 35), Quaternion.identity);
		// The loop polls once a second, for at most 60 s, until the first damage lands.
		for (float health = status.health; Time.time < 60 && status.health == health; ) host.Wait(1);
		Assert.InRange(status.health, 100 - 45, 100 - 30); // one shell's damage
	}

	[Fact]
	public void AnAchievementEarnedWithANewHighScoreIsShownAfterIt() {
		Open("ClassicModeLevel1");
		status.Scores(100);
		status.Win(level.nextLevel, 1); // no shot hit: "Peace Maker"
		host.Wait(10);
		Assert.Equal(1, Shown("Highscore: 100"));
		Assert.Equal(1, Shown("Achievement: Peace Maker"));
	}
}
