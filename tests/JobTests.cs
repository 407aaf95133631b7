/*
 * Plays the game end to end through the host. Each test opens a scene, drives it with key presses,
 * clicks, mouse moves and waits, then checks what was drawn, the current scene and the saved
 * settings. Shown and Drawn read the labels and textures. WaitFor pumps frames until a condition
 * holds or a time budget runs out. Target, Alive and Shoot find a living enemy, then turn and
 * click until it falls. The constructor fixes LANG, the random seed and normal mode before any
 * scene opens, and Dispose puts LANG back before the base class tears the engine down.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each part of the game that a player meets, played through the example's scenes with the player's input.
public class JobTests : GameTest
{
	/// <summary>
	/// Saved so Dispose can restore the process-wide variable, which the constructor and the
	/// Spanish test overwrite.
	/// </summary>
	readonly string lang = Environment.GetEnvironmentVariable("LANG");
	/// <summary>
	/// Field initializers run before the GameTest constructor, so this instance is fetched before
	/// PlayerPrefs is pointed at the test's own file; the tests only read and set its properties
	/// afterwards.
	/// </summary>
	readonly GeneralSettings settings = GeneralSettings.GetInstance();

	public JobTests() {
		// Set before any scene opens because the labels compared below are the English ones.
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		// A fixed seed makes the random draws repeat from run to run, which the scripted clicks
		// and waits depend on; some tests set their own seed before opening a scene.
		UnityEngine.Random.seed = 1;
		settings.IsBeginnerModeEnabled = false; // normal mode: the arrow keys turn, the crosshair follows the mouse
	}

	public override void Dispose() {
		// LANG is restored first, so it is back even when the base class's final assertion throws.
		Environment.SetEnvironmentVariable("LANG", lang);
		base.Dispose();
	}

	/// <summary>
	/// A substring match: a short text also matches longer labels that contain it, e.g. "Level 1"
	/// matches "Level 16".
	/// </summary>
	bool Shown(string text) { return host.Labels().Any(label => label.Contains(text)); }

	/// <summary>
	/// An exact name match, unlike Shown's substring match.
	/// </summary>
	bool Drawn(string texture) { return GUI.Textures.Any(t => t.Name == texture); }

	// Pumps frames until the condition holds, at most that many game seconds.
	bool WaitFor(Func<bool> condition, float seconds) {
		// The deadline is read once from the real clock, and frames are pumped one at a time while
		// the condition is false; WaitFor(c, 2) at realtime 10 pumps until c holds or realtime
		// reaches 12.
		for (float t = Time.realtimeSinceStartup + seconds; !condition() && Time.realtimeSinceStartup < t; ) host.Frames(1);
		// Checked once more so a condition that became true on the last frame counts; the result
		// is the condition itself, not whether time ran out.
		return condition();
	}

	// The level's first notices are the first-time MG and BZ ones: the player has seen them already.
	void SeenWeaponNotices() { settings.IsFirstTimeWithMG = settings.IsFirstTimeWithBZ = false; }

	/// <summary>
	/// Returns null when no target of that type passes Alive, so callers wrap it in WaitFor until
	/// one appears.
	/// </summary>
	static T Target<T>() where T : Component { return Host.Targets().OfType<T>().FirstOrDefault(t => Alive(t)); }

	static bool Alive(Component t) {
		// An inactive object counts as down. Otherwise privates, tanks and hummers are down by
		// their dead flag and boxes by their hit flag; any other component, such as a shell,
		// counts as alive while its object is active.
		return t.gameObject.active && !(t is PrivateBehaviour ? ((PrivateBehaviour) t).dead : t is TankBehaviour ? ((TankBehaviour) t).dead :
			t is HummerBehaviour ? ((HummerBehaviour) t).dead : t is BoxBehaviour && ((BoxBehaviour) t).hit);
	}

	// Turns with the arrow keys until the target is in the middle of the screen, then clicks on it (the crosshair is drawn
	// a crosshair's width above the finger) until it is down.
	void Shoot(Component target) {
		// At most 1500 frames per target; the loop ends early once the target is down, and the
		// assertion after it names a target that outlived the budget.
		for (int frame = 0; frame < 1500 && Alive(target); frame++) {
			Vector3 p;
			// Only screen heights between 100 and 600 count as seen.
			bool seen = Host.OnScreen(target.transform.position, out p) && p.y > 100 && p.y < 600;
			// Clicks only in the middle band, 200 to 824 of the 1024-pixel width. A target ahead
			// but outside it just gets frames to move in. Otherwise the key turns the view towards
			// the side InverseTransformPoint reports, with positive x meaning right.
			if (seen && p.x > 200 && p.x < 824) {
				// At 1024x768 the offset is 768 x 0.05 = 38.4, the same shift the aiming test
				// checks (a move to y 200 draws the crosshair at 161.6), so the crosshair lands on
				// p.
				host.Click(p.x, p.y + Mathf.Min(Screen.width, Screen.height) * 0.05f);
				host.Wait(0.3f);
			} else if (p.z > 0 && p.x > 200 && p.x < 824) host.Frames(1);
			else host.Key(Camera.main.transform.InverseTransformPoint(target.transform.position).x > 0 ? "right" : "left", 0);
		}
		Assert.False(Alive(target), target.name + " survived");
	}

	[Fact]
	public void Start_AnyKeySkipsTheIntroToTheMainMenu() {
		host.Open("IntroScreen");
		host.Wait(1.5f);
		Assert.True(Drawn("images[1]"));
		host.Key("space", 0.1f);
		host.Wait(2);
		Assert.Equal("MainMenu", Engine.CurrentScene);
		// The host's log shows WebPromoScene was loaded on the way from the intro to MainMenu.
		Assert.Contains("scene WebPromoScene", output.ToString());

		// The scene names the one that follows.
		host.Open("IntroScreen");
		// Set after Open and before the key, so the skip goes to Credits instead.
		Find<IntroScreenController>().nextScene = "Credits";
		host.Wait(1.5f);
		host.Key("space", 0.1f);
		host.Wait(2);
		Assert.Equal("Credits", Engine.CurrentScene);
	}

	[Fact]
	public void MainMenu_LevelButtonFadesTheMusicAndLoadsItsLevel() {
		SeenWeaponNotices();
		host.Open("MainMenu");
		host.Frames(1);
		AudioSource music = Find<AudioSource>();
		Assert.True(Shown("Endless Mode") && Shown("Tutorial") && Shown("16"));
		host.Click(160, 347); // level 7: first button of the second row
		host.Wait(0.5f);
		Assert.Equal("MainMenu", Engine.CurrentScene);
		// Half a second after the click the scene has not changed and the volume lies between 0.01
		// and 0.8, so the fade is under way but not done.
		Assert.InRange(music.volume, 0.01f, 0.8f);
		Assert.True(WaitFor(() => Engine.CurrentScene == "ClassicModeLevel7", 2));
		Assert.True(WaitFor(() => Shown("Level 7"), 3));
	}

	[Fact]
	public void ClassicLevel_KillingAllEnemiesWinsAndNextLoadsTheNextLevel() {
		host.Open("ClassicModeLevel1");
		// Set before the first spawn, so the level has exactly these two privates to kill.
		Find<LevelController>().privateCount = 2;
		host.Wait(2.5f);
		PrivateBehaviour[] privates = Host.Targets().OfType<PrivateBehaviour>().ToArray();
		Assert.Equal(2, privates.Length);
		Shoot(privates[0]);
		host.Wait(1);
		// One kill of two is no win yet.
		Assert.False(Shown("Mission Accomplished"));
		Shoot(privates[1]);
		Assert.True(WaitFor(() => Shown("Mission Accomplished (Level 1)"), 2));
		Assert.True(WaitFor(() => Drawn("hudResumeButtonTexture"), 10));
		Assert.True(Shown("Soldiers killed :"));
		host.Wait(5); // long after the slow motion has stopped
		// At 1024x768 this falls on the score screen's button that leads on, as the Level 2 label
		// and scene name below confirm.
		host.Click(589, 665);
		Assert.True(WaitFor(() => Shown("Level 2"), 3));
		Assert.Equal("ClassicModeLevel2", Engine.CurrentScene);
	}

	[Fact]
	public void Survival_WinsWhenItsTimeIsUp() {
		SeenWeaponNotices();
		host.Open("ClassicModeLevel4");
		SurvivalLevelController level = Find<SurvivalLevelController>();
		Assert.Equal(90, level.suvivalTime); // from the levels file
		// Cut from 90 to 12 seconds; the notice checked next still reads 1:30.
		level.suvivalTime = 12;
		Assert.True(WaitFor(() => Shown("Survive until 1:30"), 8));
		// Waits until game time 11.5, half a second short of the 12 seconds. The level is not won
		// yet, but the bar is near 11.5 / 12, about 0.96.
		host.Wait(11.5f - Time.time);
		Assert.False(Shown("Mission Accomplished"));
		Assert.InRange(level.progressBar.sliderValue, 0.9f, 1);
		Assert.True(WaitFor(() => Shown("Mission Accomplished (Level 4)"), 1));
	}

	[Fact]
	public void Endless_KeepsTheHighScoreAndTimeOnDeath() {
		host.Open("EndlessMode");
		Assert.True(WaitFor(() => Target<PrivateBehaviour>() != null, 2));
		Shoot(Target<PrivateBehaviour>());
		StatusController status = Find<StatusController>();
		Assert.True(WaitFor(() => status.isDied, 90));
		// Taken at the moment of death; its whole seconds must equal the stored survival time.
		float died = Time.timeSinceLevelLoad;
		Assert.True(WaitFor(() => Shown("(HIGH SCORE!)"), 5));
		PlayerPrefs.Path = PlayerPrefs.Path; // read back from the file
		Assert.True(settings.EndlessHighscore > 0);
		// The high-score label must start with the stored score and a space, tying the display to
		// the saved value.
		Assert.StartsWith(settings.EndlessHighscore + " ", host.Labels().First(l => l.Contains("(HIGH SCORE!)")));
		Assert.Equal((int) died, settings.EndlessHighSurvivalTime);
	}

	// Taps the tutorial's message away once it is readable.
	void Tap() {
		Assert.True(WaitFor(() => Shown("Tap here to continue"), 20));
		host.Wait(1);
		host.Click(512, 650);
		// The message must vanish within a second, showing the tap was taken.
		Assert.True(WaitFor(() => !Shown("Tap here to continue"), 1));
	}

	[Fact]
	public void Tutorial_LeadsThroughItsStepsToTheNextScene() {
		host.Open("Tutorial");
		Tap(); // Welcome
		Tap(); // Pause: you can skip the tutorial
		Assert.True(WaitFor(() => Shown("Move around 360 degrees"), 5));
		Assert.False(Drawn("hudHealthTexture") || Drawn("hudSelectButtonTexture")); // each HUD part comes at its step
		Tap();
		host.Key("right", 5);
		host.Frames(1); // a pause keeps the turn so far
		host.Key("right", 4.5f);
		Assert.True(WaitFor(() => Shown("press the button to shoot"), 3));
		Assert.True(Drawn("hudHealthTexture") && !Drawn("hudSelectButtonTexture"));
		Tap();
		Assert.True(WaitFor(() => Shown("Destroy the falling box"), 1));
		// The first box not yet hit; the tutorial moves on only once it is shot.
		Shoot(Host.Targets().OfType<BoxBehaviour>().First(b => !b.hit));
		Assert.True(WaitFor(() => Shown("Normal Mode") && Shown("Beginner Mode (D-pad)"), 10));
		// Falls on the Beginner Mode button, as the flag asserted next shows.
		host.Click(427, 399);
		Assert.True(settings.IsBeginnerModeEnabled);
		Tap(); // Press and Slide your finger to move the sight.
		Tap(); // Slide your finger on the button to change weapons
		Tap(); // Now you will take practice
		// Up to 100 rounds of half a second. Each round sends 20000 damage to every living enemy
		// except boxes and shells, until the praise appears.
		for (int i = 0; i < 100 && !Shown("Good job soldier!"); i++) {
			foreach (Component enemy in Host.Targets().Where(t => !(t is BoxBehaviour) && !(t is ShellBehaviour) && Alive(t)))
				enemy.SendMessage("ApplyDamage", 20000f);
			host.Wait(0.5f);
		}
		Tap();
		Assert.True(WaitFor(() => Engine.CurrentScene == "MainMenu", 1));
		Assert.True(settings.IsTutorialCompleted);
	}

	[Fact]
	public void Credits_ScrollAndAnyKeyFadesOutToTheMenu() {
		host.Open("Credits");
		host.Wait(1);
		// The credits draw exactly one label; a smaller y a second later means it scrolled up.
		Rect before = GUI.Labels.Single().Rect;
		host.Wait(1);
		Assert.True(GUI.Labels.Single().Rect.y < before.y);
		host.Key("space", 0.1f);
		// After 0.5 s the scene is still Credits, and after 1.2 s it is MainMenu: the fade ends
		// somewhere in between.
		host.Wait(0.5f);
		Assert.Equal("Credits", Engine.CurrentScene);
		host.Wait(0.7f);
		Assert.Equal("MainMenu", Engine.CurrentScene);
	}

	/// <summary>
	/// Single requires exactly one crosshair texture, whichever weapon's it is.
	/// </summary>
	static Vector2 Crosshair() { return GUI.Textures.Single(t => t.Name.EndsWith("PeepholeTexture")).Rect.center; }

	static float Yaw() { return Camera.main.transform.eulerAngles.y; }

	[Fact]
	public void AimAndView_NormalModeTurnsByKeysAndAimsAtTheMouse_BeginnerModeUsesThePadAndAutoAims() {
		host.Open("ClassicModeLevel1");
		host.Move(300, 200);
		Assert.Equal(300, Crosshair().x, 0);
		Assert.Equal(200 - 768 * 0.05f, Crosshair().y, 0);
		float yaw = Yaw();
		host.Key("right", 1);
		// One second of the right key turns the view 35 to 50 degrees; DeltaAngle keeps the
		// difference right across the 0/360 wrap.
		Assert.InRange(Mathf.DeltaAngle(yaw, Yaw()), 35, 50);
		// The turn regions: a strip at each side.
		Assert.Contains(GUI.Textures, t => t.Name == "whiteSquareTexture" && t.Rect.x == 0 && t.Rect.width > 0);
		Assert.Contains(GUI.Textures, t => t.Name == "whiteSquareTexture" && t.Rect.xMax == Screen.width && t.Rect.width > 0);

		settings.IsBeginnerModeEnabled = true;
		UnityEngine.Random.seed = 9;
		host.Open("ClassicModeLevel1");
		host.Frames(1);
		// In beginner mode the crosshair starts at the screen's centre, 512 by 384.
		Assert.Equal(new Vector2(512, 384), Crosshair());
		Vector3 p = Vector3.zero;
		// p keeps the screen position from the last successful check, which the crosshair is then
		// compared with.
		Assert.True(WaitFor(() => Target<PrivateBehaviour>() != null && Host.OnScreen(Target<PrivateBehaviour>().transform.position, out p) && Mathf.Abs(p.x - 512) < 30, 20));
		Assert.Equal(p.x, Crosshair().x, 0);
		Assert.Equal(p.y + 768 * 0.0143f, Crosshair().y, 0); // a private is aimed at a little below its pivot
		// A press at 512,500 followed by a move to 600,500; a second later the view pad is drawn
		// and the view has turned 10 to 90 degrees.
		host.Command("click 512 500");
		host.Command("move 600 500");
		yaw = Yaw();
		host.Wait(1);
		Assert.True(Drawn("hudViewPadTexture"));
		Assert.InRange(Mathf.DeltaAngle(yaw, Yaw()), 10, 90);
	}

	[Fact]
	public void Weapons_SwipeOnTheSelectButtonSwitchesToTheMachineGunThatFiresBursts() {
		host.Open("ClassicModeLevel1");
		host.Frames(1);
		Assert.True(Shown("The machine gun is available for the first time"));
		WeaponsController weapons = Find<WeaponsController>();
		host.Move(215, 694);
		host.Command("down");
		// A press on the select button, a drag right in 20-pixel steps up to 355, then a release.
		for (int x = 235; x <= 355; x += 20) host.Move(x, 694);
		host.Command("up");
		host.Frames(1);
		Assert.Equal(WeaponsController.WeaponType.MG, weapons.currentWeapon);
		host.Wait(2.5f);
		Assert.True(Drawn("hudSelectMGThumbnail") && Drawn("MGPeepholeTexture"));
		float ammo = weapons.MGAmmo;
		host.Key("space", 1.5f);
		// Holding fire for 1.5 s spends 3 to 10 rounds.
		Assert.InRange(weapons.MGAmmo, ammo - 10, ammo - 3);
	}

	[Fact]
	public void Enemies_APrivateParachutesInLandsRunsAndShootsThePlayerFromItsSide() {
		UnityEngine.Random.seed = 17; // a private that comes from the left
		host.Open("ClassicModeLevel1");
		Find<LevelController>().privateCount = 1;
		StatusController status = Find<StatusController>();
		host.Wait(2);
		PrivateBehaviour soldier = Target<PrivateBehaviour>();
		// Two seconds in, the private is still above 5 units with its parachute active.
		Assert.True(soldier.transform.position.y > 5 && soldier.GetComponent<Parachute>().parachute.active);
		Assert.True(WaitFor(() => soldier.transform.position.y == 0, 10));
		Vector3 landed = soldier.transform.position, blob = soldier.GetComponent<Blobber>().Blob.transform.position;
		Assert.Equal(Scenes.Ground, blob.y, 1); // its shadow on the ground
		Assert.True(WaitFor(() => status.health < 100, 40));
		// More than one unit from where it landed: it moved before hitting the player.
		Assert.True(Vector3.Distance(landed, soldier.transform.position) > 1);
		Vector3 seen = Camera.main.transform.InverseTransformPoint(soldier.transform.position);
		// x below -|z| puts it more than 45 degrees left of the view's forward axis.
		Assert.True(seen.x < -Mathf.Abs(seen.z)); // on the left of the view: the blood shows on the left edge only
		Assert.Contains(GUI.Textures, t => t.Name == "hudBloodTexture");
		Assert.All(GUI.Textures.Where(t => t.Name == "hudBloodTexture"), t => Assert.True(t.Rect.center.x < 200));
	}

	[Fact]
	public void Boxes_ShootingAHealthBoxHeals() {
		host.Open("ClassicModeLevel1");
		LevelController level = Find<LevelController>();
		level.healthBoxCount = 1;
		// One health box, with its spawn interval fixed at 1 s so it comes within the 2 s waited
		// below.
		level.healthBoxMinTimeLapse = level.healthBoxMaxTimeLapse = 1;
		StatusController status = Find<StatusController>();
		// Starts below full health so the heal is not hidden by the maximum.
		status.health = 60;
		Assert.True(WaitFor(() => Target<HealthBoxBehaviour>() != null, 2));
		HealthBoxBehaviour box = Target<HealthBoxBehaviour>();
		Shoot(box);
		Assert.Equal(60 + box.healPoints, status.health);
		Assert.True(WaitFor(() => Shown("Healed! (+" + box.healPoints + " HP)"), 20));
	}

	[Fact]
	public void GameOver_NoAmmoForTenSecondsEndsTheLevelAndRestartPlaysItAgain() {
		SeenWeaponNotices();
		host.Open("ClassicModeLevel1");
		WeaponsController weapons = Find<WeaponsController>();
		StatusController status = Find<StatusController>();
		weapons.AKAmmo = weapons.MGAmmo = weapons.BZAmmo = 0; // all spent
		Assert.True(WaitFor(() => Shown("No Ammo"), 10));
		// Waits until game time 9.5. No Ammo is showing but the player is not dead yet, and the
		// game over must come within the next second.
		host.Wait(9.5f - Time.time);
		Assert.False(status.isDied);
		Assert.True(WaitFor(() => Shown("Game Over (Level 1) - No Ammo"), 1));
		Assert.True(WaitFor(() => Drawn("hudRestartButtonTexture"), 10));
		host.Click(435, 665);
		// Restarting level 1 loads the ClassicModeLevel2 scene, and the Level 1 label confirms the
		// same level is played again.
		Assert.True(WaitFor(() => Engine.CurrentScene == "ClassicModeLevel2", 1));
		Assert.True(WaitFor(() => Shown("Level 1"), 2));
	}

	[Fact]
	public void Pause_AfterThreeAndAHalfSecondsStopsTimeUntilResumed() {
		host.Open("ClassicModeLevel1");
		host.Wait(2);
		host.Click(988, 35);
		Assert.Equal(1, Time.timeScale);
		host.Wait(2);
		host.Click(988, 35);
		// The first click, at 2 s, leaves time running and the second, at 4 s, pauses it.
		Assert.Equal(0, Time.timeScale);
		float time = Time.time;
		host.Wait(1);
		// Game time stands still while paused.
		Assert.Equal(time, Time.time);
		Assert.True(Shown("0 % Accomplished") && Drawn("hudResumeButtonTexture") && Drawn("hudHomeButtonTexture"));
		host.Click(666, 384);
		host.Wait(1);
		Assert.True(Time.time > time + 0.9f);
	}

	[Fact]
	public void Achievements_PeaceMakerIsShownOnceAndKept() {
		// Two runs of the same survival level, each cut to 2 s; the achievement label must appear
		// in the log once over both runs.
		for (int run = 0; run < 2; run++) {
			host.Open("ClassicModeLevel4");
			Find<SurvivalLevelController>().suvivalTime = 2;
			Assert.True(WaitFor(() => Shown("Mission Accomplished"), 3));
			host.Wait(3);
		}
		Assert.Single(output.ToString().Split('\n'), line => line.EndsWith("label Achievement: Peace Maker"));
		PlayerPrefs.Path = PlayerPrefs.Path; // read back from the file
		Assert.True(settings.IsPeacemakerReported);
	}

	[Fact]
	public void Settings_KeptInPlayerPrefsAreReadByTheGame() {
		settings.IsMusicEnabled = false;
		settings.IsLeftHandedEnabled = true;
		SocialGame.GetInstance().IsRedBloodEnabled = false;
		PlayerPrefs.Path = PlayerPrefs.Path; // a new session reads them back from the file
		host.Open("ClassicModeLevel1");
		host.Frames(1);
		Assert.True(GameObject.Find("Level").GetComponent<AudioSource>().mute);
		// Left-handed: the select button moves to the right half of the screen.
		Assert.True(GUI.Textures.Single(t => t.Name == "hudSelectButtonTexture").Rect.x > 512);
		StatusController status = Find<StatusController>();
		Assert.True(WaitFor(() => status.health < 100, 40));
		// With red blood off, a hit draws the green texture and never the red one.
		Assert.True(Drawn("hudGreenBloodTexture") && !Drawn("hudBloodTexture"));
	}

	[Fact]
	public void Localization_SpanishTextsUnderLangEs() {
		// Changed for this test only; Dispose restores it.
		Environment.SetEnvironmentVariable("LANG", "es_ES.UTF-8");
		SeenWeaponNotices();
		host.Open("ClassicModeLevel1");
		Assert.True(WaitFor(() => Shown("Nivel 1"), 1));
		Assert.True(WaitFor(() => Shown("Derrota a todos los enemigos"), 8));
		Assert.Equal("Storm Gunner", Find<L18n>().Get("Storm Gunner")); // no translation: as it is
	}

	[Fact]
	public void Ads_BannerUnlessTheAdsWereBought() {
		host.Open("ClassicModeLevel1");
		host.Frames(1);
		Assert.True(Find<StatusController>().hasAdBeenShown);
		settings.AreAdsRemoved = true; // the purchase
		host.Open("ClassicModeLevel1");
		host.Frames(1);
		Assert.False(Find<StatusController>().hasAdBeenShown);
	}

	[Fact]
	public void Plugins_CubeRotatorSpinsAndTogglesAndEtceteraFollowsTheDevice() {
		// A scene built just for this test, holding the two plugin components on new objects.
		Engine.Scenes["T"] = () => {
			new GameObject("Cube").AddComponent(typeof(CubeRotator));
			new GameObject("Etcetera").AddComponent(typeof(EtceteraGUIManager));
		};
		host.Open("T");
		Transform cube = GameObject.Find("Cube").transform;
		host.Wait(1);
		Assert.Equal(15, cube.eulerAngles.z, 0);
		cube.gameObject.SendMessage("togglePauseRotation");
		host.Wait(1);
		// Still 15 degrees after another second: the message paused the rotation.
		Assert.Equal(15, cube.eulerAngles.z, 0);
		// The finally block restores the static orientation values even when an assertion fails.
		try {
			Input.deviceOrientation = DeviceOrientation.Portrait;
			host.Frames(1);
			Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
		} finally {
			Input.deviceOrientation = DeviceOrientation.Unknown;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
	}
}
