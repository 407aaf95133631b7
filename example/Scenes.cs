// The host's scene table: the objects each of the game's scenes holds, with blank placeholder art.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Register maps each scene name to a builder Action that creates that scene's objects from code,
/// with Art, Texture and Sound supplying named blank assets.
/// </summary>
public static class Scenes
{
	// The player's eye is at the origin. Enemies and boxes land with their pivot at y = 0 (the game puts them there),
	// and the ground is a metre lower: a grenade bursts at y = -1, and auto-aim aims a little below a pivot.
	public const float Ground = -1;

	// Fills Engine.Scenes and Engine.SceneOrder (IntroScreen is scene 0).
	public static void Register() {
		// Clearing first makes Register repeatable: Add overwrites a dictionary entry but appends
		// to SceneOrder, so a second call without these would list every scene twice.
		Engine.Scenes.Clear();
		Engine.SceneOrder.Clear();
		Add("IntroScreen", IntroScreen);
		Add("WebPromoScene", WebPromoScene);
		Add("MainMenu", MainMenu);
		// Levels 4, 8, 12 and 16 (n % 4 == 0) get a SurvivalLevelController and the other twelve a
		// DeathmatchLevelController, matching Host.Open's survival flags; the (Action) cast gives
		// both lambdas a common type.
		for (int n = 1; n <= 16; n++)
			Add("ClassicModeLevel" + n, n % 4 == 0 ? (Action) (() => Level(typeof(SurvivalLevelController))) : () => Level(typeof(DeathmatchLevelController)));
		Add("EndlessMode", () => Level(typeof(EndlessLevelController)));
		Add("Tutorial", () => Level(typeof(TutorialController)));
		Add("Credits", Credits);
	}

	static void Add(string name, Action build) {
		Engine.Scenes[name] = build;
		Engine.SceneOrder.Add(name);
	}

	static void IntroScreen() {
		MainCamera();
		GameObject go = new GameObject("IntroScreen");
		Art(Add<FontManager>(go));
		IntroScreenController intro = Art(Add<IntroScreenController>(go));
		// The two images are blank textures named after their slots, so Look can tell them apart
		// by name.
		intro.images = new Texture[] { Texture("images[0]"), Texture("images[1]") };
		intro.sizes = new Vector2[] { new Vector2(0.6f, 0.4f), new Vector2(0.8f, 0.6f) };
		intro.nextScene = "WebPromoScene";
	}

	// A web promotion page is an ad: its stand-in goes straight on to the main menu.
	class WebPromo : MonoBehaviour
	{
		void Update() { Application.LoadLevel("MainMenu"); }
	}

	static void WebPromoScene() {
		MainCamera();
		Add<WebPromo>(new GameObject("WebPromo"));
	}

	static void MainMenu() {
		MainCamera();
		GameObject go = new GameObject("MainMenu");
		L18n(go);
		Art(Add<FontManager>(go));
		Sound(go, "menuMusic");
		Art(Add<MainMenuController>(go));
	}

	static void Credits() {
		MainCamera();
		GameObject go = new GameObject("Credits");
		Art(Add<FontManager>(go));
		CreditsController credits = Art(Add<CreditsController>(go));
		// as yields null when Resources has no Credits asset or it is not a TextAsset.
		credits.text = Resources.Load("Credits") as TextAsset;
		credits.nextScene = "MainMenu";
	}

	/// <summary>
	/// Builds all sixteen classic levels, endless mode and the tutorial; only the controller type
	/// passed in differs. The player object carries the camera and the HUD scripts together.
	/// </summary>
	static void Level(Type controllerType) {
		GameObject player = new GameObject("Player");
		// The tag lets Camera.main find this camera, which Host uses for every on-screen test.
		player.tag = "MainCamera";
		Add<Camera>(player);
		L18n(player);
		Art(Add<FontManager>(player));
		StatusController status = Art(Add<StatusController>(player));
		status.hudScoreTopHeaderMargin = 0.1f; // the script's 2000 screens down would put the score screen out of sight
		Art(Add<StatsController>(player));
		Add<ViewController>(player);

		GameObject shootLight = new GameObject("ShootLight");
		Add<Light>(shootLight).intensity = 0;
		GameObject weaponsObject = new GameObject("Weapons");
		Add<Animation>(weaponsObject);
		WeaponsController weapons = Art(Add<WeaponsController>(weaponsObject));
		weapons.player = player;
		weapons.delta = new Vector3(0, -0.9f, 0);
		weapons.shootLight = shootLight;

		GameObject uiRoot = new GameObject("UI Root (2D)");
		UIRoot ui = Add<UIRoot>(uiRoot);
		// The UI root's Camera child is the 2D camera; camara is given both cameras.
		GameObject camera2d = Child(uiRoot, "Camera");
		camara follow = Add<camara>(camera2d);
		follow.camara3d = player;
		follow.camara2d = camera2d;
		UISlider progressBar = Add<UISlider>(Child(uiRoot, "ProgressBar"));
		// UISlider starts at 1, so the bar is set to 0 to start empty.
		progressBar.sliderValue = 0;
		status.weaponsObject = weaponsObject;
		status.progressBar = progressBar;

		GameObject levelObject = new GameObject("Level");
		L18n(levelObject);
		Art(Add<FontManager>(levelObject));
		// AddComponent returns a plain Component; the cast throws InvalidCastException if
		// controllerType is not a LevelController.
		LevelController level = Art((LevelController) levelObject.AddComponent(controllerType));
		Sound(levelObject, "music").loop = true;
		if (level is TutorialController) {
			// The tutorial sends its own enemies (SpawAllEnemies): its scene spawns none before, nor beside its practice wave.
			level.isTutorial = true;
			level.privateCount = level.tankCount = level.hummerCount = level.healthBoxCount = 0;
			level.ammoAKBoxCount = level.ammoMGBoxCount = level.ammoBZBoxCount = 0;
			level.privateMinTick = 1000;
			// The tutorial turns these on at their steps.
			status.showStatusBars = status.showShootButton = status.showWeaponsSelector = false;
			weapons.BZEnabled = false;
		}
		// Both the tutorial and the other levels get these same links to the player, weapons, UI
		// root, 2D camera and progress bar.
		level.playerObject = player;
		level.weaponsObject = weaponsObject;
		level.ui = ui;
		level.camara2d = camera2d;
		level.progressBar = progressBar;

		GameObject floor = new GameObject("Floor");
		floor.tag = "Scenery";
		// Centre y = Ground - 0.5 = -1.5 with height 1 puts the top face at exactly -1, so the
		// 2000 by 2000 floor's surface is at Ground.
		Box(floor, new Vector3(0, Ground - 0.5f, 0), new Vector3(2000, 1, 2000));

		// PoolManager.Pools finds a pool by searching the scene for its poolName, so each name
		// here must belong to one pool and match the name the spawning code asks for.
		foreach (string pool in new[] { "ParachutePool", "AmmoBoxPool", "HealthBoxPool", "PrivatePool", "TankPool", "ShellPool", "HummerPool",
		                                "BlobPool", "ParticleSystemPool", "AKBulletPool", "MGBulletPool", "BZBulletPool", "TankBulletPool" })
			Add<SpawnPool>(new GameObject(pool)).poolName = pool;

		Prefabs(level, weapons);
	}

	/// <summary>
	/// Builds the templates the level and weapons copy from; effects and sounds are built before
	/// the objects that refer to them.
	/// </summary>
	static void Prefabs(LevelController level, WeaponsController weapons) {
		GameObject parachute = new GameObject("Parachute");
		Add<Animation>(parachute);
		Add<Renderer>(parachute);
		GameObject blob = new GameObject("Blob");
		Add<Renderer>(blob);
		Asset(parachute);
		Asset(blob);

		GameObject shellExplosionSound = Particles("ShellExplosionSound");
		GameObject shell = new GameObject("Shell");
		shell.tag = "Shell";
		Add<Rigidbody>(shell);
		Add<Renderer>(shell);
		Box(shell, Vector3.zero, new Vector3(0.4f, 0.4f, 0.4f));
		Sound(shell, "shellFX");
		ShellBehaviour shellBehaviour = Add<ShellBehaviour>(shell);
		shellBehaviour.explosionType = Particles("ShellExplosion").GetComponent<ParticleSystem>();
		shellBehaviour.shellExplosionSoundType = shellExplosionSound;
		level.shellPrefab = Asset(shell);

		GameObject soldier = new GameObject("Private");
		soldier.tag = "Enemy";
		Add<Animation>(soldier);
		// Centre y = Ground + 0.9 = -0.1 with height 1.8 makes the collider span -1 to 0.8: feet
		// on the floor, pivot at 0.
		Box(soldier, new Vector3(0, Ground + 0.9f, 0), new Vector3(0.8f, 1.8f, 0.8f));
		AudioSource shootFX = Sound(soldier, "shootFX"), killFX = Sound(soldier, "killFX"), fallFX = Sound(soldier, "fallFX");
		// The parachute's diff offset is 1.5 up for a private and 1 up for a box.
		Parachuted(soldier, parachute, blob, new Vector3(0, 1.5f, 0));
		PrivateBehaviour privateBehaviour = Add<PrivateBehaviour>(soldier);
		privateBehaviour.shootFX = shootFX;
		privateBehaviour.killFX = killFX;
		privateBehaviour.fallFX = fallFX;
		privateBehaviour.shellType = shell;
		// The score label sits 1.2 above a private and 2.5 above a vehicle.
		privateBehaviour.rotationLabel = ScoreLabel(soldier, 1.2f);
		level.privateSoldier = Asset(soldier);

		GameObject tankBullet = new GameObject("TankBullet");
		Sound(tankBullet, "tankShotFX");
		TankBulletBehaviour tankBulletBehaviour = Add<TankBulletBehaviour>(tankBullet);
		tankBulletBehaviour.explosionType = Particles("TankBulletExplosion").GetComponent<ParticleSystem>();
		tankBulletBehaviour.fireType = Particles("TankBulletFire").GetComponent<ParticleSystem>();
		tankBulletBehaviour.smokeType = Particles("TankBulletSmoke").GetComponent<ParticleSystem>();
		Asset(tankBullet);

		ParticleSystem dustTrail = Particles("DustTrail").GetComponent<ParticleSystem>();
		ParticleSystem vehicleSmoke = Particles("VehicleSmoke").GetComponent<ParticleSystem>();
		ParticleSystem vehicleExplosion = Particles("VehicleExplosion").GetComponent<ParticleSystem>();

		// Tank and hummer share Vehicle's collider and looping engine sound, and the three vehicle
		// effects built above.
		GameObject tank = Vehicle("Tank");
		TankBehaviour tankBehaviour = Add<TankBehaviour>(tank);
		tankBehaviour.dustTrailType = dustTrail;
		tankBehaviour.smokeType = vehicleSmoke;
		tankBehaviour.explosionType = vehicleExplosion;
		tankBehaviour.bulletType = tankBullet;
		tankBehaviour.rotationLabel = ScoreLabel(tank, 2.5f);
		level.tank = Asset(tank);

		GameObject hummer = Vehicle("Hummer");
		HummerBehaviour hummerBehaviour = Add<HummerBehaviour>(hummer);
		hummerBehaviour.shootFX = Sound(hummer, "shootFX");
		hummerBehaviour.dustTrailType = dustTrail;
		hummerBehaviour.smokeType = vehicleSmoke;
		hummerBehaviour.explosionType = vehicleExplosion;
		hummerBehaviour.rotationLabel = ScoreLabel(hummer, 2.5f);
		level.hummer = Asset(hummer);

		ParticleSystem boxExplosion = Particles("BoxExplosion").GetComponent<ParticleSystem>();
		// All three box kinds share one explosion, parachute and blob; the training box uses the
		// BoxBehaviour base type itself.
		level.healthBox = SupplyBox("HealthBox", typeof(HealthBoxBehaviour), boxExplosion, parachute, blob);
		level.ammoBox = SupplyBox("AmmoBox", typeof(AmmoBoxBehaviour), boxExplosion, parachute, blob);
		level.trainingBox = SupplyBox("TrainingBox", typeof(BoxBehaviour), boxExplosion, parachute, blob);
		level.parachutePrefab = parachute;

		// One set of hit effects serves both bullet kinds; Bullet reads it by index as floor,
		// blood, spark.
		GameObject[] hits = { Particles("FloorExplosion"), Particles("BloodExplosion"), Particles("SparkExplosion") };
		weapons.AKBullet = Bullet("AKBullet", true, hits);
		weapons.MGBullet = Bullet("MGBullet", false, hits);
		GameObject rocket = new GameObject("BZBullet");
		Sound(rocket, "bzShotFX");
		BZBulletController rocketController = Add<BZBulletController>(rocket);
		rocketController.smokeType = Particles("RocketSmoke").GetComponent<ParticleSystem>();
		rocketController.explosionSmokeType = Particles("RocketExplosionSmoke").GetComponent<ParticleSystem>();
		rocketController.explosionType = Particles("RocketExplosion").GetComponent<ParticleSystem>();
		weapons.BZBullet = Asset(rocket);
	}

	static GameObject Bullet(string name, bool isAK, GameObject[] hits) {
		GameObject bullet = new GameObject(name);
		// The clip is named after the bullet, e.g. AKBulletFX.
		Sound(bullet, name + "FX");
		AKMGBulletBehaviour behaviour = Art(Add<AKMGBulletBehaviour>(bullet));
		behaviour.isAKBullet = isAK;
		behaviour.floorExplosion = hits[0].GetComponent<ParticleSystem>();
		behaviour.bloodExplosion = hits[1].GetComponent<ParticleSystem>();
		behaviour.sparkExplosion = hits[2].GetComponent<ParticleSystem>();
		return Asset(bullet);
	}

	static GameObject Vehicle(string name) {
		GameObject vehicle = new GameObject(name);
		vehicle.tag = "Enemy";
		Add<Animation>(vehicle);
		// Centre y = Ground + 1.25 = 0.25 with height 2.5 spans -1 to 1.5; the box is 3 across and
		// 6 along z.
		Box(vehicle, new Vector3(0, Ground + 1.25f, 0), new Vector3(3, 2.5f, 6));
		Sound(vehicle, "engineFX").loop = true;
		return vehicle;
	}

	static GameObject SupplyBox(string name, Type behaviour, ParticleSystem explosion, GameObject parachute, GameObject blob) {
		GameObject box = new GameObject(name);
		box.tag = "Box";
		Add<Renderer>(box);
		// A 1 m cube centred at Ground + 0.5 spans -1 to 0. The type passed in must be
		// BoxBehaviour or derive from it, or the cast below throws.
		Box(box, new Vector3(0, Ground + 0.5f, 0), new Vector3(1, 1, 1));
		Parachuted(box, parachute, blob, new Vector3(0, 1, 0));
		((BoxBehaviour) box.AddComponent(behaviour)).explosion = explosion;
		return Asset(box);
	}

	static void Parachuted(GameObject go, GameObject parachute, GameObject blob, Vector3 diff) {
		Parachute chute = Add<Parachute>(go);
		chute.parachuteType = parachute;
		chute.diff = diff;
		Blobber blobber = Add<Blobber>(go);
		blobber.blobType = blob;
		// Ground + 0.01 = -0.99, a hundredth above the floor's top face at -1.
		blobber.deltaPosition = new Vector3(0, Ground + 0.01f, 0);
	}

	// The NGUI label over an enemy that shows the score it gave, turned to the 2D camera.
	static UILabel ScoreLabel(GameObject owner, float height) {
		// Host.Over names this child's parent, so the label is reported as over its enemy.
		GameObject child = Child(owner, "rotationLabel");
		child.transform.localPosition = new Vector3(0, height, 0);
		UILabel label = Add<UILabel>(child);
		Add<rotationlabel>(child).label = label;
		return label;
	}

	// A particle effect prefab: emitter, its renderer and its sound.
	static GameObject Particles(string name) {
		GameObject go = new GameObject(name);
		Add<ParticleSystem>(go);
		Add<Renderer>(go);
		// The sound is named after the effect, e.g. ShellExplosionFX; callers take the
		// ParticleSystem from the returned asset.
		Sound(go, name + "FX");
		Add<SpawnedParticleSystemBehaviour>(go);
		return Asset(go);
	}

	/// <summary>
	/// Intro, promo, menu and credits scenes use this bare tagged camera; levels put theirs on the
	/// player.
	/// </summary>
	static GameObject MainCamera() {
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		Add<Camera>(go);
		return go;
	}

	// The language texts as the scene holds them: one TextAsset per language the game has texts for.
	static L18n L18n(GameObject go) {
		L18n l18n = Add<L18n>(go);
		// Fills each public TextAsset field whose name ends in Texts with the Resources asset
		// named by the rest: a field fooTexts loads foo. Other fields are left alone; a missing
		// asset leaves null.
		foreach (FieldInfo f in typeof(L18n).GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.FieldType == typeof(TextAsset) && f.Name.EndsWith("Texts"))
				f.SetValue(l18n, Resources.Load(f.Name.Substring(0, f.Name.Length - "Texts".Length)) as TextAsset);
		return l18n;
	}

	// Blank art for each art field left empty: a texture, skin or font named after the field it fills
	// (StatusController's HUD texture aliases are private: the art for them is not in the scripts either).
	public static T Art<T>(T component) where T : Component {
		// Fields already holding a value are kept. NonPublic reaches private fields of the
		// component's own type, but GetFields does not return private fields declared in a base
		// class, so those stay null.
		foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)) {
			if (f.GetValue(component) != null) continue;
			// Field types must match exactly: a field typed Object or another Texture subclass
			// gets nothing.
			if (f.FieldType == typeof(Texture) || f.FieldType == typeof(Texture2D)) f.SetValue(component, Texture(f.Name));
			else if (f.FieldType == typeof(GUISkin)) f.SetValue(component, new GUISkin { name = f.Name });
			else if (f.FieldType == typeof(Font)) f.SetValue(component, new Font(f.Name));
		}
		return component;
	}

	public static Texture2D Texture(string name) {
		// Every texture is 64 by 64; only its name, which Look prints, tells them apart.
		Texture2D texture = new Texture2D(64, 64);
		texture.name = name;
		return texture;
	}

	static AudioSource Sound(GameObject go, string clip) {
		AudioSource source = Add<AudioSource>(go);
		source.clip = new AudioClip { name = clip };
		return source;
	}

	static void Box(GameObject go, Vector3 center, Vector3 size) {
		BoxCollider box = Add<BoxCollider>(go);
		box.center = center;
		box.size = size;
	}

	static GameObject Child(GameObject parent, string name) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static T Add<T>(GameObject go) where T : Component { return (T) go.AddComponent(typeof(T)); }

	static GameObject Asset(GameObject go) { return Engine.Asset(go); }
}
