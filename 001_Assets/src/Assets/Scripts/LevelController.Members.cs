/*
 * Declares LevelController's shared state and its overridable hooks. Three static fields hold the
 * chosen level and mode, so they outlast scene loads; the main menu clears and sets the two mode
 * flags before loading a scene. The public fields carry spawn tuning, scene objects, prefabs and
 * pools, and the protected fields hold references and per-quadrant entity counts for subclasses.
 * Every Unity message and drawing hook in this part is an empty virtual method, so a bare
 * LevelController does nothing in them until a subclass overrides them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class LevelController : MonoBehaviour
{
	/// <summary>
	/// Four compass quadrants; each has its own entity counter in the protected fields below.
	/// </summary>
	public enum Quadrant {Northeast, Southeast, Southwest, Northwest};

	/// <summary>
	/// Static, so a value set in the menu scene is still there once a level scene has loaded.
	/// Nothing in a scene resets it.
	/// </summary>
	[System.NonSerialized]
	public static int level;
	[System.NonSerialized]
	public static bool isInEndlessMode = false;
	[System.NonSerialized]
	public static bool isInTutorial = false;

	// Level parameters (defaults in the constructor, classic levels read them from ClasicModeLevels/LevelsFile)
	public string nextLevel;
	public float smallEntitiesMinDistance;
	public float smallEntitiesMaxDistance;
	public float smallEntitiesMinHeight;
	public float smallEntitiesMaxHeight;
	public float bigEntitiesMaxDistance;
	public float bigEntitiesMinDistance;
	public int privateCount;
	public int privateMinCount;
	public int privateMaxCount;
	public float privateProgressTimeLapse;
	public float privateMinProgress;
	public float privateMinTick;
	public float privateMaxTick;
	public int tankCount;
	public int tankMaxCount;
	public float tankDelay;
	public float tankMinTick;
	public float tankMaxTick;
	public int hummerCount;
	public int hummerMaxCount;
	public float hummerDelay;
	public float hummerMinTick;
	public float hummerMaxTick;
	public int healthBoxCount;
	public float healthBoxMinTimeLapse;
	public float healthBoxMaxTimeLapse;
	public float healthBoxMinHealPoints;
	public float healthBoxMaxHealPoints;
	public int ammoAKBoxCount;
	public float ammoAKBoxMinTimeLapse;
	public float ammoAKBoxMaxTimeLapse;
	public float ammoAKBoxMinBullets;
	public float ammoAKBoxMaxBullets;
	public int ammoMGBoxCount;
	public float ammoMGBoxMinTimeLapse;
	public float ammoMGBoxMaxTimeLapse;
	public float ammoMGBoxMinBullets;
	public float ammoMGBoxMaxBullets;
	public int ammoBZBoxCount;
	public float ammoBZBoxMinTimeLapse;
	public float ammoBZBoxMaxTimeLapse;
	public float ammoBZBoxMinBullets;
	public float ammoBZBoxMaxBullets;
	public float fieldOfViewIPhone;
	public float suvivalTime;

	// Scene objects
	public GameObject playerObject;
	public GameObject weaponsObject;
	public UIRoot ui;
	public GameObject camara2d;
	public UISlider progressBar;

	// Prefabs
	public GameObject privateSoldier;
	public GameObject tank;
	public GameObject hummer;
	public GameObject healthBox;
	public GameObject ammoBox;
	public GameObject shellPrefab;
	public GameObject parachutePrefab;
	public GameObject trainingBox;

	// Pools (taken in Start)
	public SpawnPool parachutePool;
	public SpawnPool ammoBoxPool;
	public SpawnPool healthBoxPool;
	public SpawnPool privatePool;
	public SpawnPool tankPool;
	public SpawnPool shellPool;
	public SpawnPool hummerPool;

	public List<GameObject> trainingBoxes;
	public bool isTutorial;

	protected GeneralSettings settings;
	protected System.Type sounds;
	protected StatusController player;
	protected float startTime;
	protected AudioSource bgMusic;
	protected float progressBarCount;
	protected L18n l18n;

	/// <summary>
	/// One counter for each Quadrant value.
	/// </summary>
	protected int northeastEntitiesCount;
	protected int southeastEntitiesCount;
	protected int southwestEntitiesCount;
	protected int northwestEntitiesCount;

	/// <summary>
	/// Unity finds these messages by name on the real type, so an override in a subclass is the one
	/// called each frame.
	/// </summary>
	public virtual void Update (){
	}

	public virtual void UpdateProgressBar (){
	}

	public virtual void OnGUI (){
	}

	public virtual void OnDestroy (){
	}

	public virtual void SpawTrainingBox (){
	}

	/// <summary>
	/// An empty iterator: a coroutine started on this base version ends at its first step and
	/// spawns nothing.
	/// </summary>
	public virtual IEnumerator SpawAllEnemies (){
		yield break;
	}

	/// <summary>
	/// Both drawing hooks draw nothing here; any rectangle or arrow on screen comes from an
	/// override.
	/// </summary>
	public virtual void DrawRectangle ( Rect rect, float opacity ){
	}

	public virtual void DrawTurnCameraArrow ( Rect rect, float opacity, float rotation ){
	}
}
