/*
 * Runs a level: loads per-level tuning from a resource file, then runs endless coroutines that
 * spawn soldiers, vehicles and supply boxes from pools at points in the least crowded quadrant
 * around the origin. Awake copies mode flags and UI references into static fields of the entity
 * behaviours and, outside endless and tutorial modes, overwrites the constructor defaults with the
 * file's values. Start then fetches the pools and starts seven spawners that run for the rest of
 * the scene. Each spawn lowers a remaining budget, so a spawner keeps ticking but creates nothing
 * once its budget reaches zero. FadeOutSoundAndLoadLevel fades the music and chooses the next
 * scene.
 */
using UnityEngine;
using System;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
[Serializable]
public partial class LevelController : MonoBehaviour
{

	/// <summary>
	/// These values stand whenever leer is not called (endless or tutorial mode). tankCount,
	/// hummerCount, ammoMGBoxCount and ammoBZBoxCount get no value here, so in those modes they
	/// keep their declared initial values.
	/// </summary>
	public LevelController () 
	{
		//defalut values
		nextLevel = "MainMenu";
		smallEntitiesMinDistance = 17.5f;
		smallEntitiesMaxDistance = 25;
		smallEntitiesMinHeight = 18;
		smallEntitiesMaxHeight = 25;
		bigEntitiesMaxDistance = 75;
		bigEntitiesMinDistance = 65;
		suvivalTime = 10;
		privateCount = 20;
		privateMinCount = 1;
		privateMaxCount = 20;
		privateProgressTimeLapse = 300;
		privateMinProgress = 0.1f;
		privateMinTick = 2;
		privateMaxTick = 5;
		tankMaxCount = 3;
		tankDelay = 90;
		tankMinTick = 15;
		tankMaxTick = 60;
		hummerMaxCount = 3;
		hummerDelay = 60;
		hummerMinTick = 15;
		hummerMaxTick = 60;
		healthBoxCount = 5;
		healthBoxMinTimeLapse = 50;
		healthBoxMaxTimeLapse = 180;
		healthBoxMinHealPoints = 25;
		healthBoxMaxHealPoints = 40;
		ammoAKBoxCount = 2;
		ammoAKBoxMinTimeLapse = 40;
		ammoAKBoxMaxTimeLapse = 120;
		ammoAKBoxMinBullets = 30;
		ammoAKBoxMaxBullets = 50;
		ammoMGBoxMinTimeLapse = 60;
		ammoMGBoxMaxTimeLapse = 120;
		ammoMGBoxMinBullets = 80;
		ammoMGBoxMaxBullets = 100;
		ammoBZBoxMinTimeLapse = 120;
		ammoBZBoxMaxTimeLapse = 140;
		ammoBZBoxMinBullets = 4;
		ammoBZBoxMaxBullets = 8;
		// Read by every spawn method to mute the new entity's audio sources when audio is
		// disabled.
		settings = GeneralSettings.GetInstance();
		trainingBoxes = new List<GameObject>();
		fieldOfViewIPhone = 30;
		sounds = typeof(GameObject);
	}
	
	/// <summary>
	/// Reads the level table: the file text is split on commas into one record per level, and the
	/// record for the current level is split on slashes into the fields that assingLevelParameters
	/// consumes.
	/// </summary>
	public virtual void  leer (){
		//lee el archivo de los datos
		Debug.Log("leiendo archivo el nivel es: " + level);
		int Na = 0;
		TextAsset levelFile = null ;
		UnityScript.Lang.Array levelsArray = new UnityScript.Lang.Array(16);
		levelFile = Resources.Load("ClasicModeLevels/LevelsFile") as TextAsset;
		for ( ; Na <= 15 ; Na++)
		{
			levelsArray = (UnityScript.Lang.Array)(System.Array)levelFile.text.Split( new char[] {","[0] });
		}
		// level is 1-based while the records are 0-based, so level 3 reads record index 2.
		int lamiLvl = level;
		lamiLvl --;
		Na = 0 ;
		string maita = (string)levelsArray[lamiLvl];
		// The record must yield at least 47 fields, indexes 0 to 46, or the later reads by index
		// fail.
		for ( ; Na <= 46 ; Na++)
		{
			levelsArray = (UnityScript.Lang.Array)(System.Array)maita.Split( new char[] {"/"[0] });
		}
		assingLevelParameters (levelsArray);
	}
	
	/// <summary>
	/// Maps fields to settings purely by position, so the file's field order must match this list
	/// exactly. Field 0 reassigns level itself and field 1 the next scene name; every other field
	/// is parsed as an int or float.
	/// </summary>
	public virtual  void  assingLevelParameters ( UnityScript.Lang.Array miarray ){
		level = UnityBuiltins.parseInt(miarray[0].ToString());
		nextLevel = (string)miarray[1];
		smallEntitiesMinDistance = UnityBuiltins.parseFloat(miarray[2].ToString());
		smallEntitiesMaxDistance = UnityBuiltins.parseFloat(miarray[3].ToString());
		smallEntitiesMinHeight = UnityBuiltins.parseFloat(miarray[4].ToString());
		smallEntitiesMaxHeight = UnityBuiltins.parseFloat(miarray[5].ToString());
		bigEntitiesMaxDistance = UnityBuiltins.parseFloat(miarray[6].ToString());
		bigEntitiesMinDistance = UnityBuiltins.parseFloat(miarray[7].ToString());
		privateCount = UnityBuiltins.parseInt(miarray[8].ToString());
		privateMinCount = UnityBuiltins.parseInt(miarray[9].ToString());
		privateMaxCount = UnityBuiltins.parseInt(miarray[10].ToString());
		privateProgressTimeLapse = UnityBuiltins.parseFloat(miarray[11].ToString());
		privateMinProgress = UnityBuiltins.parseFloat(miarray[12].ToString());
		privateMinTick = UnityBuiltins.parseFloat(miarray[13].ToString());
		privateMaxTick = UnityBuiltins.parseFloat(miarray[14].ToString());
		tankCount = UnityBuiltins.parseInt(miarray[15].ToString());
		tankMaxCount = UnityBuiltins.parseInt(miarray[16].ToString());
		tankDelay = UnityBuiltins.parseFloat(miarray[17].ToString());
		tankMinTick = UnityBuiltins.parseFloat(miarray[18].ToString());
		tankMaxTick = UnityBuiltins.parseFloat(miarray[19].ToString());
		hummerCount = UnityBuiltins.parseInt(miarray[20].ToString());
		hummerMaxCount = UnityBuiltins.parseInt(miarray[21].ToString());
		hummerDelay = UnityBuiltins.parseFloat(miarray[22].ToString());
		hummerMinTick = UnityBuiltins.parseFloat(miarray[23].ToString());
		hummerMaxTick = UnityBuiltins.parseFloat(miarray[24].ToString());
		healthBoxCount = UnityBuiltins.parseInt(miarray[25].ToString());
		healthBoxMinTimeLapse = UnityBuiltins.parseFloat(miarray[26].ToString());
		healthBoxMaxTimeLapse = UnityBuiltins.parseFloat(miarray[27].ToString());
		healthBoxMinHealPoints = UnityBuiltins.parseFloat(miarray[28].ToString());
		healthBoxMaxHealPoints = UnityBuiltins.parseFloat(miarray[29].ToString());
		ammoAKBoxCount = UnityBuiltins.parseInt(miarray[30].ToString());
		ammoAKBoxMinTimeLapse = UnityBuiltins.parseFloat(miarray[31].ToString());
		ammoAKBoxMaxTimeLapse = UnityBuiltins.parseFloat(miarray[32].ToString());
		ammoAKBoxMinBullets = UnityBuiltins.parseFloat(miarray[33].ToString());
		ammoAKBoxMaxBullets = UnityBuiltins.parseFloat(miarray[34].ToString());
		ammoMGBoxCount = UnityBuiltins.parseInt(miarray[35].ToString());
		ammoMGBoxMinTimeLapse = UnityBuiltins.parseFloat(miarray[36].ToString());
		ammoMGBoxMaxTimeLapse = UnityBuiltins.parseFloat(miarray[37].ToString());
		ammoMGBoxMinBullets = UnityBuiltins.parseFloat(miarray[38].ToString());
		ammoMGBoxMaxBullets = UnityBuiltins.parseFloat(miarray[39].ToString());
		ammoBZBoxCount = UnityBuiltins.parseInt(miarray[40].ToString());
		ammoBZBoxMinTimeLapse = UnityBuiltins.parseFloat(miarray[41].ToString());
		ammoBZBoxMaxTimeLapse = UnityBuiltins.parseFloat(miarray[42].ToString());
		ammoBZBoxMinBullets = UnityBuiltins.parseFloat(miarray[43].ToString());
		ammoBZBoxMaxBullets = UnityBuiltins.parseFloat(miarray[44].ToString());
		fieldOfViewIPhone = UnityBuiltins.parseFloat(miarray[45].ToString());
		suvivalTime = UnityBuiltins.parseFloat(miarray[46].ToString());
		
	}
	
	/// <summary>
	/// Runs before Start, so the static flags and shared references are set before any spawner
	/// creates an entity that reads them.
	/// </summary>
	public virtual void  Awake (){
		PrivateBehaviour.isInEndlessMode = isInEndlessMode;
		TankBehaviour.isInEndlessMode = isInEndlessMode;
		HummerBehaviour.isInEndlessMode = isInEndlessMode;
		StatusController.isInEndlessMode = isInEndlessMode;
		
		PrivateBehaviour.isInTutorial = isInTutorial;
		TankBehaviour.isInTutorial = isInTutorial;
		HummerBehaviour.isInTutorial = isInTutorial;
		StatusController.isInTutorial = isInTutorial;
		
		PrivateBehaviour.levelString = level;
		useGUILayout = false;
		player = playerObject.GetComponent(typeof(StatusController)) as StatusController;
		player.levelNumber = level;
		player.levelIsEndless = false;
		// Only classic mode loads the level file; in endless and tutorial modes the constructor or
		// Inspector values are used.
		if(!(isInEndlessMode) && !isInTutorial){
			leer ();
			Debug.LogError("el numero de jugadores en la escena es " + privateCount);
			isInEndlessMode = false;
			isTutorial = false;
		}
		
		// Reference point for privateProgress, so the soldier ramp-up counts from scene load.
		startTime = Time.time;
	 		
	 	// Called after the parameters are loaded, so an override sees the final values.
	 	Init ();
	 	
	 	bgMusic = GetComponent(typeof(AudioSource)) as AudioSource;
	 	
	 	// Static fields are shared by every instance of these behaviours, so one assignment here
	 	// serves all pooled entities.
	 	PrivateBehaviour.ui = ui;
	 	PrivateBehaviour.camara2d = camara2d;
	 	HummerBehaviour.ui = ui;
	 	HummerBehaviour.camara2d = camara2d;
	 	TankBehaviour.ui = ui;
		TankBehaviour.camara2d = camara2d;
	 	rotationlabel.camara2d = camara2d;
	 	PrivateBehaviour.progressBar = progressBar;
	 	TankBehaviour.progressBar = progressBar;
	 	HummerBehaviour.progressBar = progressBar;
	}
	
	/// <summary>
	/// Pools must be fetched before the spawners start, because every spawn and count method reads
	/// them.
	/// </summary>
	public virtual void  Start (){
		
		parachutePool = PoolManager.Pools["ParachutePool"];
		ammoBoxPool = PoolManager.Pools["AmmoBoxPool"];
		healthBoxPool = PoolManager.Pools["HealthBoxPool"];
		privatePool = PoolManager.Pools["PrivatePool"];
		tankPool = PoolManager.Pools["TankPool"];
		shellPool = PoolManager.Pools["ShellPool"];
		hummerPool = PoolManager.Pools["HummerPool"];
		
		StartCoroutine(PrivateSpawner());
		StartCoroutine(HummerSpawner());
		StartCoroutine(TankSpawner());
		StartCoroutine(HealthBoxSpawner());
		StartCoroutine(AKAmmoBoxSpawner());
		StartCoroutine(MGAmmoBoxSpawner());
		StartCoroutine(BZAmmoBoxSpawner());
	}
	
	public virtual void  Init (){
		
	}
	
	public virtual bool  IsTutorial {
		get { return isTutorial; }
	}
	
	/// <summary>
	/// Lowers volume by 0.1 every 0.1 s, so music at full volume fades out in about one second
	/// before the scene changes.
	/// </summary>
	public virtual IEnumerator  FadeOutSoundAndLoadLevel ( string loadLevel  ){
		while (bgMusic.volume > 0){
			bgMusic.volume = bgMusic.volume - 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
		// The level number is advanced before choosing the scene, so finishing level 3 sends level
		// 4 to the survival scene.
		level++;
		progressBar.sliderValue = 0;
		// The level > 16 test comes first, so level 16 still reaches the survival branch. In
		// tutorial or endless mode on other levels no branch matches and no scene is loaded here.
		if (loadLevel == "Credits" || level > 16)
		{
			Application.LoadLevel("Credits");
		}
		else if(level == 4 || level == 8 || level == 12 ||level == 16)
		{
			// These flags are static, so they carry over into the newly loaded scene.
			PrivateBehaviour.isInSurvivalMode = true;
			HummerBehaviour.isInSurvivalMode = true;
			TankBehaviour.isInSurvivalMode = true;
			Application.LoadLevel("ClassicModeLevel4");
		}
		else if(!isTutorial && ! isInEndlessMode)
		{
			PrivateBehaviour.isInSurvivalMode = false;
			HummerBehaviour.isInSurvivalMode = false;
			TankBehaviour.isInSurvivalMode = false;
			Application.LoadLevel("ClassicModeLevel2");
		}
	}
	
	/// <summary>
	/// Counts are reset and then accumulated over the five entity pools; the shell pool is not
	/// counted.
	/// </summary>
	public virtual void  UpdateEntitiesPerQuadrantCounts (){
		northeastEntitiesCount = southeastEntitiesCount = southwestEntitiesCount = northwestEntitiesCount = 0;

		UpdateEntityPoolPerQuadrantCounts(ammoBoxPool);
		UpdateEntityPoolPerQuadrantCounts(healthBoxPool);
		UpdateEntityPoolPerQuadrantCounts(privatePool);
		UpdateEntityPoolPerQuadrantCounts(tankPool);
		UpdateEntityPoolPerQuadrantCounts(hummerPool);
	}
	
	/// <summary>
	/// Classifies each pooled entity by the sign of its x and z. Points on an axis fall into the
	/// first matching branch: the origin counts as northeast, and (-3, 0, 0) fails the first two
	/// tests and counts as southwest.
	/// </summary>
	public virtual void  UpdateEntityPoolPerQuadrantCounts ( SpawnPool entityPool  ){
		if((entityPool.Count <= 0))
		{
			return ;
		}
		Transform entity;
		GameObject entityInstance;
		IEnumerator entityEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(entityPool);
		while (entityEnumerator.MoveNext()) {
			entity = entityEnumerator.Current as Transform;
			entityInstance = entity.gameObject;
			UnityScript.Lang.UnityRuntimeServices.Update(entityEnumerator, entity);
			if ((!(entityInstance.transform.position.x < 0) && !(entityInstance.transform.position.z < 0)))
			{
				northeastEntitiesCount++;
			}
			else if ((!(entityInstance.transform.position.x < 0) && !(entityInstance.transform.position.z > 0)))
			{
				southeastEntitiesCount++;
			}
			else if ((!(entityInstance.transform.position.x > 0) && !(entityInstance.transform.position.z > 0)))
			{
				southwestEntitiesCount++;
			}
			else
			{
				northwestEntitiesCount++;
			}
		}
	}
	
	public virtual int  MinEntitiesInAQuadrant (){
		int northMin = Mathf.Min(northeastEntitiesCount, northwestEntitiesCount);
		int southMin = Mathf.Min(southeastEntitiesCount, southwestEntitiesCount);
		return Mathf.Min(northMin, southMin);
	}
	
	/// <summary>
	/// Picks uniformly among the quadrants tied for fewest entities. The list is never empty
	/// because the minimum always equals at least one count. For counts NE 2, SE 0, SW 0, NW 3 the
	/// result is southeast or southwest.
	/// </summary>
	public virtual Quadrant SelectSpawnQuadrant (){
		UpdateEntitiesPerQuadrantCounts ();
		List<Quadrant> Candidates = new List<Quadrant>();
		int minEntities = MinEntitiesInAQuadrant();
		if((northeastEntitiesCount == minEntities))
		{
			Candidates.Add(Quadrant.Northeast);
		}
		if((southeastEntitiesCount == minEntities))
		{
			Candidates.Add(Quadrant.Southeast);
		}
		if((southwestEntitiesCount == minEntities))
		{
			Candidates.Add(Quadrant.Southwest);
		}
		if((northwestEntitiesCount == minEntities))
		{
			Candidates.Add(Quadrant.Northwest);
		}
		// The integer overload of Random.Range excludes its upper bound, so every candidate index
		// is reachable.
		return Candidates[ Random.Range(0, Candidates.Count) ];
	}
	
	/// <summary>
	/// Angles are measured from +z toward +x (x = sin, z = cos), so 0 to 90 degrees lands where x
	/// and z are non-negative, which matches the northeast test. Rotation 30 at distance 20 gives x
	/// = 10 and z ≈ 17.3, at a random height.
	/// </summary>
	public virtual Vector3  ComputeSmallEntitySpawnPosition (){
		float height = Random.Range(smallEntitiesMinHeight, smallEntitiesMaxHeight);
		float distance = Random.Range(smallEntitiesMinDistance, smallEntitiesMaxDistance);
		float rotation = 0;
		Quadrant quadrant = SelectSpawnQuadrant();
		if((quadrant == Quadrant.Northeast))
		{
			// Integer Random.Range, so angles are whole degrees from 0 to 89.
			rotation = Random.Range(0, 90);
		}
		else if((quadrant == Quadrant.Southeast))
		{
			rotation = Random.Range(90, 180);
		}
		else if((quadrant == Quadrant.Southwest))
		{
			rotation = Random.Range(180, 270);
		}
		else if((quadrant == Quadrant.Northwest))
		{
			rotation = Random.Range(270, 360);
		}
		return new Vector3(Mathf.Sin(rotation * Mathf.Deg2Rad) * distance, height, Mathf.Cos(rotation * Mathf.Deg2Rad) * distance);
	}
	
	/// <summary>
	/// Same quadrant and angle scheme as the small-entity version, on a wider ring and at ground
	/// level (y = 0).
	/// </summary>
	public virtual Vector3  ComputeBigEntitySpawnPosition (){
		float distance = Random.Range(bigEntitiesMinDistance, bigEntitiesMaxDistance);
		float rotation = 0;
		Quadrant quadrant = SelectSpawnQuadrant();
		if((quadrant == Quadrant.Northeast))
		{
			rotation = Random.Range(0, 90);
		}
		else if((quadrant == Quadrant.Southeast))
		{
			rotation = Random.Range(90, 180);
		}
		else if((quadrant == Quadrant.Southwest))
		{
			rotation = Random.Range(180, 270);
		}
		else if((quadrant == Quadrant.Northwest))
		{
			rotation = Random.Range(270, 360);
		}
		return new Vector3(Mathf.Sin(rotation * Mathf.Deg2Rad) * distance, 0, Mathf.Cos(rotation * Mathf.Deg2Rad) * distance);
	}
	
	/// <summary>
	/// Returns the matching pool's Count; an unrecognised type string gives 0.
	/// </summary>
	public virtual int  GetEntitiyCountOf ( string type  ){
		int count = 0 ;
		if((type == "AmmoBox"))
		{
			count = count + ammoBoxPool.Count;
		}
		if((type == "HealthBox"))
		{
			count = count + healthBoxPool.Count;
		}
		if((type == "Private"))
		{
			count = count + privatePool.Count;
		}
		if((type == "Tank"))
		{
			count = count + tankPool.Count;
		}
		if((type == "Hummer"))
		{
			count = count + hummerPool.Count;
		}
		return count;
	}
	
	public virtual int  GetEntityCount (){
		int count = 0 ;
		count = count + ammoBoxPool.Count;
		count = count + healthBoxPool.Count;
		count = count + privatePool.Count;
		count = count + tankPool.Count;
		count = count + hummerPool.Count;
		return count;
	}
	
	public virtual int  GetShellCount (){
		return shellPool.Count;
	}
	
	/// <summary>
	/// Ramps linearly from 0 to 1 over privateProgressTimeLapse seconds, floored at
	/// privateMinProgress. With the defaults (300 s, 0.1): at 60 s it is 1 - 240/300 = 0.2, at 10 s
	/// the raw 0.033 is raised to 0.1, and from 300 s on it stays at 1.
	/// </summary>
	public virtual float  privateProgress {
		get {
			float surviveTime = Time.time - startTime;
			float desireProgress = (surviveTime < privateProgressTimeLapse) ? 1 - (privateProgressTimeLapse - surviveTime) / privateProgressTimeLapse : 1;
			return Mathf.Max(privateMinProgress, desireProgress);
		}
	}
	
	public virtual int  privateCurrentMaxCount {
		// Cap on simultaneous soldiers. Defaults at progress 0.2: floor(20 × 0.2) = 4, and never
		// below privateMinCount.
		get { return (int) Mathf.Max(Mathf.Floor(privateMaxCount * privateProgress), privateMinCount); }
	}
	
	public virtual float  privateCurrentMaxTick {
		// Wait between soldier checks, which grows with progress. Defaults at progress 0.2:
		// floor(5 × 0.2) = 1, raised to the minimum 2; at full progress it is 5 s.
		get { return Mathf.Max(Mathf.Floor(privateMaxTick * privateProgress), privateMinTick); }
	}
	
	/// <summary>
	/// Returns null once the budget privateCount is spent. Audio is muted from the current setting
	/// at spawn time only.
	/// </summary>
	public virtual GameObject  SpawPrivate (){
		GameObject private_;
		Component[] components;
		if((privateCount > 0))
		{
			private_ = privatePool.Spawn(privateSoldier.transform, ComputeSmallEntitySpawnPosition(), privateSoldier.transform.rotation).gameObject;
			components = private_.GetComponents(typeof(AudioSource));
			int i = 0;
			for (int sourceCount = components.Length; i < sourceCount; i++)
			{
				AudioSource s = components[i] as AudioSource;
				s.mute = (!(settings.IsAudioEnabled));
			}
			private_.name = "Private";
			privateCount--;
			return private_;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Checks before waiting, so a soldier can appear on the first frame. Soldiers are spawned only
	/// while below the current cap and while budget remains.
	/// </summary>
	public virtual IEnumerator  PrivateSpawner (){
		for(;;) {
			if(GetEntitiyCountOf("Private") < privateCurrentMaxCount)
			{
				SpawPrivate();
			}
			yield return new WaitForSeconds(privateCurrentMaxTick);
		}
	}
	
	public virtual GameObject  SpawTank (){
		if((tankCount > 0))
		{
			GameObject tank_ = tankPool.Spawn(tank.transform, ComputeBigEntitySpawnPosition(), tank.transform.rotation).gameObject;
			AudioSource s = tank_.GetComponent(typeof(AudioSource)) as AudioSource;
			s.mute = (!(settings.IsAudioEnabled));
			tank_.name = "Tank";
			tankCount--;
			return tank_;
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// The initial delay holds off all tanks; after it, each attempt waits a random float time
	/// between the min and max tick.
	/// </summary>
	public virtual IEnumerator  TankSpawner (){
		yield return new WaitForSeconds(tankDelay);
		for(;;) {
			yield return new WaitForSeconds(Random.Range(tankMinTick, tankMaxTick));
			if((GetEntitiyCountOf("Tank") < tankMaxCount))
			{
				SpawTank();
			}
			// Adds one extra frame before the next random wait.
			yield return null;
		}
	}
	
	/// <summary>
	/// Same flow as SpawTank, but mutes every AudioSource on the hummer, not just the first.
	/// </summary>
	public virtual GameObject  SpawHummer (){
		if((hummerCount > 0))
		{
			GameObject hummer_ = hummerPool.Spawn(hummer.transform, ComputeBigEntitySpawnPosition(), hummer.transform.rotation).gameObject;
			Component[] components = hummer_.GetComponents(typeof(AudioSource));

			int i = 0;
			for (int sourceCount = components.Length; i < sourceCount; i++)
			{
				AudioSource s = components[i] as AudioSource;
				s.mute = (!(settings.IsAudioEnabled));
			}
			hummer_.name = "Hummer";
			hummerCount--;
			return hummer_;
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Mirrors TankSpawner, using the hummer delay, ticks and cap.
	/// </summary>
	public virtual IEnumerator  HummerSpawner (){
		yield return new WaitForSeconds(hummerDelay);
		for(;;) {
			yield return new WaitForSeconds(Random.Range(hummerMinTick, hummerMaxTick));
			if((GetEntitiyCountOf("Hummer") < hummerMaxCount))
			{
				SpawHummer();
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Boxes have no cap on how many exist at once, only the remaining budget. Heal points are
	/// floored, so a roll of 37.8 gives 37.
	/// </summary>
	public virtual void  SpawHealthBox (){
		if((healthBoxCount > 0))
		{
			float healPoints = Random.Range(healthBoxMinHealPoints, healthBoxMaxHealPoints);
			GameObject healthBox_ = healthBoxPool.Spawn(healthBox.transform, ComputeSmallEntitySpawnPosition(), healthBox.transform.rotation).gameObject;
			HealthBoxBehaviour hbb = healthBox_.GetComponent(typeof(HealthBoxBehaviour)) as HealthBoxBehaviour;
			hbb.healPoints = Mathf.Floor(healPoints);
			healthBox_.name = "HealthBox";
			healthBoxCount--;
		}
	}
	
	/// <summary>
	/// Waits first, so with the defaults the first health box appears no earlier than 50 s.
	/// </summary>
	public virtual IEnumerator  HealthBoxSpawner (){
		for(;;) {
			float timelapse = Random.Range(healthBoxMinTimeLapse, healthBoxMaxTimeLapse);
			yield return new WaitForSeconds(timelapse);
			SpawHealthBox();
			yield return null;
		}
	}
	
	/// <summary>
	/// AK, MG and BZ boxes share one pool and prefab; only ammoType, the ammo range and the budget
	/// differ, and all three raise the same AmmoBox quadrant counts.
	/// </summary>
	public virtual void  SpawAKAmmoBox (){
		if((ammoAKBoxCount > 0))
		{
			float ammoPoints = Random.Range(ammoAKBoxMinBullets, ammoAKBoxMaxBullets);
			GameObject ammoBox_ = ammoBoxPool.Spawn(ammoBox.transform, ComputeSmallEntitySpawnPosition(), ammoBox.transform.rotation).gameObject;
			AmmoBoxBehaviour abb = ammoBox_.GetComponent(typeof(AmmoBoxBehaviour)) as AmmoBoxBehaviour;
			abb.ammoType = WeaponsController.WeaponType.AK;
			abb.ammoPoints = Mathf.Floor(ammoPoints);
			ammoBox_.name = "AmmoBox";
			ammoAKBoxCount--;
		}
	}
	
	/// <summary>
	/// Each ammo spawner waits a fresh random time per cycle and keeps looping after its budget is
	/// spent.
	/// </summary>
	public virtual IEnumerator  AKAmmoBoxSpawner (){
		for(;;) {
			float timelapse = Random.Range(ammoAKBoxMinTimeLapse, ammoAKBoxMaxTimeLapse);
			yield return new WaitForSeconds(timelapse);
			SpawAKAmmoBox();
			yield return null;
		}
	}
	
	public virtual void  SpawMGAmmoBox (){
		if((ammoMGBoxCount > 0))
		{
			float ammoPoints = Random.Range(ammoMGBoxMinBullets, ammoMGBoxMaxBullets);
			GameObject ammoBox_ = ammoBoxPool.Spawn(ammoBox.transform, ComputeSmallEntitySpawnPosition(), ammoBox.transform.rotation).gameObject;
			AmmoBoxBehaviour abb = ammoBox_.GetComponent(typeof(AmmoBoxBehaviour)) as AmmoBoxBehaviour;
			abb.ammoType = WeaponsController.WeaponType.MG;
			abb.ammoPoints = Mathf.Floor(ammoPoints);
			ammoBox_.name = "AmmoBox";
			ammoMGBoxCount--;
		}
	}
	
	/// <summary>
	/// ammoMGBoxCount is set only from the level file, so its budget in other modes depends on its
	/// declared initial value.
	/// </summary>
	public virtual IEnumerator  MGAmmoBoxSpawner (){
		for(;;) {
			float timelapse = Random.Range(ammoMGBoxMinTimeLapse, ammoMGBoxMaxTimeLapse);
			yield return new WaitForSeconds(timelapse);
			SpawMGAmmoBox();
			yield return null;
		}
	}
	
	public virtual void  SpawBZAmmoBox (){
		if((ammoBZBoxCount > 0))
		{
			float ammoPoints = Random.Range(ammoBZBoxMinBullets, ammoBZBoxMaxBullets);
			GameObject ammoBox_ = ammoBoxPool.Spawn(ammoBox.transform, ComputeSmallEntitySpawnPosition(), ammoBox.transform.rotation).gameObject;
			AmmoBoxBehaviour abb = ammoBox_.GetComponent(typeof(AmmoBoxBehaviour)) as AmmoBoxBehaviour;
			abb.ammoType = WeaponsController.WeaponType.BZ;
			abb.ammoPoints = Mathf.Floor(ammoPoints);
			ammoBox_.name = "AmmoBox";
			ammoBZBoxCount--;
		}
		
	}
	
	/// <summary>
	/// Rolls a wait between the BZ min and max time lapse, then spawns one box if budget remains.
	/// </summary>
	public virtual IEnumerator  BZAmmoBoxSpawner (){
		for(;;) {
			float timelapse = Random.Range(ammoBZBoxMinTimeLapse, ammoBZBoxMaxTimeLapse);
			yield return new WaitForSeconds(timelapse);
			SpawBZAmmoBox();
			yield return null;
		}
	}
	
	/// <summary>
	/// The StatusController found on playerObject in Awake; it stays null until Awake has run.
	/// </summary>
	public virtual StatusController  Player {
		get { return player; }
	}
}
