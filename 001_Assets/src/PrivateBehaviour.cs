/*
 * Drives one pooled enemy paratrooper: it descends under a parachute, lands, then loops through
 * moving around the origin (the player's position, since all aiming and distances use it),
 * shooting or throwing shells, until damage kills it. OnEnable resets state from the level's
 * soldier prefab and starts the Think coroutine, which chains MoveTo, HeadTo, Shoot and
 * ThrowAShell. Die stops those coroutines by name and picks either a landed death animation or a
 * free fall through FallLoop and DieFalling. Each death path ends by returning the object to the
 * level's private pool. Static flags select the game mode, which sets the aggressiveness timer and
 * whether kills advance the shared progress bar.
 */
using UnityEngine;

[System.Serializable]
public partial class PrivateBehaviour : MonoBehaviour {
	
	// Private soldier settings
	public float aggressiveness = 0.5f; // 0.0f is a coward and 1.0f is a soldier of fortune
	public float landingSpeed = 3.0f; // Units per second
	public float landingAimHeight = 1.75f; // When starting to aim to the player
	public float retractHeight = 1.0f; // When the parachute will be left
	
	public float maxRadialMove = 45.0f;
	public float minRadialMove = 20.0f;
	public float maxDistToPlayer = 25.0f;
	public float minDistToPlayer = 10.0f;
	public float rotationSpeed = 10.0f;
	public float maxShootDamage = 15.0f;
	public float minShootDamage = 7.5f;
	
	public float runningSpeed = 3.0f; // Units per second
	
	public float health = 100.0f; // 100 HP
	public float deadBodyTime = 6.0f; // In seconds
	
	public float shells = 4.0f; // Shells to be thrown
	public float maxShells = 6.0f;
	public float shellDelay = 0.3f;
	
	public AudioSource shootFX;
	public AudioSource killFX;
	public AudioSource fallFX;
	
	public float baseScore = 40.0f;
	public float extraScore = 80.0f;
	public float timeLimitScore = 15.0f;
	
	public GameObject enemy;
	private UIAnchor anchornuevo;
	private Vector3 lookcamera;
	[System.NonSerialized]
	public static GameObject camara2d;
	[System.NonSerialized]
	public static UIRoot ui;
	[System.NonSerialized]
	public static double progressBarCount = 0;
	[System.NonSerialized]
	public static UISlider progressBar;
	[System.NonSerialized]
	public static bool isInEndlessMode = false;
	[System.NonSerialized]
	public static bool isInTutorial = false;
	[System.NonSerialized]
	public static bool isInSurvivalMode= false;

	[System.NonSerialized]
	public static int levelString = 0;
	
	// Internals
	private GeneralSettings settings = GeneralSettings.GetInstance();
	private Parachute parachute;
	private StatsController stats;
	private bool landed = false;
	private bool retracted = false;
	private float spawnTimestamp;
	private bool explosiveDeath = false;
	private float damageDeath = 0.0f;
	private bool diedFalling = false;
	public GameObject shellType;
	private bool firstTimeEnabled = true;

	public Vector3 shellDelta = new Vector3();
	public bool dead = false;
	public int framesBetweenAIUpdate = 3;
	public UILabel rotationLabel;

	public virtual void Awake() {
		useGUILayout = false;
		
		GameObject character = GameObject.Find("Player");
		player = character.GetComponent(typeof(StatusController)) as StatusController;
		stats = character.GetComponent(typeof(StatsController)) as StatsController;
		
		parachute = GetComponent(typeof(Parachute)) as Parachute;
		level = ((LevelController[]) Object.FindObjectsOfType(typeof(LevelController)))[0];
		parachute.setLevel(level);
		
		gameObject.SetActiveRecursively(false);

		// Both timers raise aggressiveness for the whole life of the component, including across
		// pool reuse, since Reset does not restore it.
		if (isInEndlessMode) InvokeRepeating("UpdateEndlessAgresivity", 45.0f, 25.0f);
		else InvokeRepeating("UpdateClasicAgresivity", 14.0f, 12.0f);
	}


	/// <summary>
	/// Each tick adds a step while below that tier's cap, so the last step can overshoot it: at
	/// levelString 3, 0.95 becomes 1.05 and then stops rising.
	/// </summary>
	public virtual void UpdateClasicAgresivity(){
		//Grave>Easy
		if (levelString>=1 && levelString<=6 && aggressiveness<1f) aggressiveness+=0.10f;

		//Very Hard>Grave
		else if (levelString>6 && levelString<=12 && aggressiveness<1.6f) aggressiveness+=0.15f;

		//Extreme>Very Hard
		else if (levelString>12 && aggressiveness<2.5f) aggressiveness+=0.23f;
	}

	public virtual void UpdateEndlessAgresivity(){
		aggressiveness+=0.35f;
	}
	
	public virtual void OnEnable() {
		Reset();
		spawnTimestamp = Time.time;
		// Looks at the point straight above the origin at its own height, so it faces the centre
		// horizontally with no tilt.
		transform.LookAt(Vector3.up * transform.position.y, Vector3.up); // Starts looking to the front
		parachute.Activate();
		StartCoroutine("Think");
	}
	
	/// <summary>
	/// Restores per-life values from the prefab so a pooled instance starts fresh; the blob is only
	/// repositioned and shown from the second enable onward.
	/// </summary>
	public virtual void Reset() {
		PrivateBehaviour prefab = (PrivateBehaviour) level.privateSoldier.GetComponent(typeof(PrivateBehaviour));
		
		dead = false;
		landed = false;
		retracted = false;
		
		health = prefab.health;
		shells = prefab.shells;
		collider.enabled = true;
		explosiveDeath = false;
		damageDeath = 0;	
		
		diedFalling = false;
		if (!firstTimeEnabled) {
			Blobber blobber = (Blobber) gameObject.GetComponent(typeof(Blobber));
			blobber.Blob.transform.position = blobber.transform.position;
			blobber.Blob.transform.rotation = blobber.transform.rotation;
			blobber.Blob.active = true;
		} else
			firstTimeEnabled = false;
		
		rotationLabel.gameObject.active = false;

	}
	
	public virtual LevelController Level {
		get { return level; }
	}
	
	public virtual System.Collections.IEnumerator Think() {
		animation.CrossFade("fall");
		
		// Landing
		while (transform.position.y > 0) {
			// Reaching this height marks the soldier as landed, which also grants the landing
			// bonus in score.
			if (transform.position.y < landingAimHeight && !landed) {
				animation.CrossFade("landAndRun");
				landed = true;
			}
			if (transform.position.y < retractHeight && !retracted) {
				parachute.Retract();
				retracted = true;
			}
			
			Vector3 position = transform.position;
			position.y = transform.position.y - landingSpeed * Time.deltaTime;
			transform.position = position;
			yield return null;
		}
		Vector3 landedPosition = transform.position;
		// The last descent step can go below zero, so the height is snapped back to ground.
		landedPosition.y = 0; // Just in case
		transform.position = landedPosition;
		
		// Time to fight!
		yield return StartCoroutine("MoveTo", NextTargetPosition());
		while (true) {
			if (AmIGoingToThrowAShell())
				yield return StartCoroutine("ThrowAShell");
			else if (AmIGoingToShoot(0))
				yield return StartCoroutine("Shoot");
			
			yield return StartCoroutine("MoveTo", NextTargetPosition());
		}
	}
	
	public virtual System.Collections.IEnumerator HeadTo(Quaternion to) {
		// rotationSpeed is degrees per frame; the loop stops within one step of the target, and
		// MoveTo then snaps the facing with LookAt.
		while (Quaternion.Angle(transform.rotation, to) > rotationSpeed) {
			transform.rotation = Quaternion.RotateTowards(transform.rotation, to, rotationSpeed);
			yield return null;
		}
	}
	
	public virtual System.Collections.IEnumerator MoveTo(Vector3 to) {
		float linealDelta = 0f;
		
		animation.CrossFade("run");
		yield return StartCoroutine("HeadTo", Quaternion.LookRotation(to - transform.position));
		transform.LookAt(to);
		
		// Stops within 0.1 units; MoveTowards never overshoots the target.
		while (Vector3.Distance(transform.position, to) > 0.1f) {
			Debug.DrawLine(transform.position + Vector3.up * 0.5f, to, Color.red);
			linealDelta = runningSpeed * Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position, to, linealDelta);
			yield return null;
		}
	}
	
	public virtual float distanceToPlayerFactor {
		// Not clamped, so outside the min/max range it falls below 0 or goes above 1.
		get { return (transform.position.magnitude - minDistToPlayer) / (maxDistToPlayer - minDistToPlayer); }
	}
	
	public virtual float shootDamage {
		// Interpolates from min to max damage by that factor: at distance 17.5 the factor is 0.5
		// and damage is 11.25; at 30 it is 1.25 and damage 16.875.
		get { return (maxShootDamage - minShootDamage) * distanceToPlayerFactor + minShootDamage; }
	}
	
	public virtual System.Collections.IEnumerator Shoot() {
		int shootsCount = 1;
		
		animation.CrossFade("idleToShoot");
		yield return StartCoroutine("HeadTo", Quaternion.LookRotation(Vector3.zero - transform.position));
		
		yield return new WaitForSeconds(animation["idleToShoot"].clip.length);
		while (true) {
			animation.Play("shoot");
			shootFX.Play();
			yield return new WaitForSeconds(animation["shoot"].length * 1.5f);
			// Damage lands after 1.5 times the shot clip length, not when the shot sound starts.
			player.ApplyDamage(shootDamage, transform.position);
			// The follow-up chance falls by 0.2 per shot and is zero at the fifth check, so one
			// call fires at most five shots.
			if (!AmIGoingToShoot(shootsCount++))
				break;
		}
		animation.CrossFade("shootToIdle");
		yield return new WaitForSeconds(animation["shootToIdle"].clip.length);
	}
	
	public virtual System.Collections.IEnumerator ThrowAShell() {
		float timestamp = Time.time;
		
		animation.CrossFade("throw");
		yield return StartCoroutine("HeadTo", Quaternion.LookRotation(Vector3.zero - transform.position));
		
		yield return new WaitForSeconds(shellDelay);
		// The shell comes from the level's pool at the soldier's position plus shellDelta, muted
		// when audio is off, and is given the player to damage.
		GameObject shell =((Transform)level.shellPool.Spawn(level.shellPrefab.transform, transform.position + shellDelta, Quaternion.identity)).gameObject; 			
		AudioSource shellAudio=((AudioSource) shell.GetComponent(typeof(AudioSource)));
		shellAudio.mute=!(settings.IsAudioEnabled);
		((ShellBehaviour) shell.GetComponent(typeof(ShellBehaviour))).player = player;

		// Waits for the rest of 75% of the throw clip, counted from the start of the coroutine, so
		// turning time and shellDelay are included.
		yield return new WaitForSeconds((animation["throw"].length * 0.75f - (Time.time - timestamp)));
		yield return new WaitForSeconds(4.0f);
	}
	
	public virtual bool AmIGoingToShoot(int shootsCount) {
		if (shootsCount == 0) {
			// First-shot chance: at distance factor 0.5 and aggressiveness 0.5 it is 0.4*0.5 +
			// 0.45*0.5 = 0.425.
			float playerFactor = 0.40f * (1 - distanceFromPlayer);
			float myFactor = (0.5f - distanceFromPlayer / 10) * aggressiveness;
			return(Random.value < playerFactor + myFactor);
		}
		return Random.value < (1 - (0.2f * shootsCount)) * aggressiveness;
	}
	
	public virtual bool AmIGoingToThrowAShell() {
		// A shell is used up on every call, even when the roll says not to throw.
		if (shells > 0) {
			shells--;
			// With shells 4 before the call and maxShells 6, the chance is (1-0.2)*aggressiveness
			// times 4/6.
			return AmIGoingToShoot(1) && Random.value < (shells + 1.0f) / maxShells;
		}
		return false;
	}
	
	public virtual float distanceFromPlayer {
		get { return Mathf.Clamp((transform.position.magnitude - minDistToPlayer) / (maxDistToPlayer - minDistToPlayer), 0.0f, 1.0f); }
	}
	
	public virtual Vector3 NextTargetPosition() {
		// Picks a turn of 20 to 45 degrees either way around the vertical axis through the origin.
		float yRotDelta = (Random.value <= 0.5) ? Random.Range(minRadialMove, maxRadialMove) : Random.Range(-maxRadialMove, -minRadialMove);
		// With probability equal to aggressiveness it closes in to a random radius between
		// minDistToPlayer and the current one; otherwise it keeps its radius.
		float delta = (Random.value >= aggressiveness) ? transform.position.magnitude : Random.Range(minDistToPlayer, transform.position.magnitude);
		return (Quaternion.AngleAxis(yRotDelta, Vector3.up) * transform.position).normalized * delta;
	}
	
	public virtual int score {
		get {
			float deltaTime = Time.time - spawnTimestamp;
			// The time bonus shrinks linearly to zero at timeLimitScore: a kill 5 s after spawn
			// while landed gives 40 + 0.667*80 + 50 = 143.
			float timeFactor = (deltaTime > timeLimitScore) ? 0 : (1 - deltaTime / timeLimitScore);
			int landedBonus = (!landed) ? 0 : 50;
			return (int) (baseScore + timeFactor * extraScore + landedBonus);
		}
	}
	
	public virtual void Die(float damage, bool explosive) {
		// The dead flag makes repeat calls do nothing, so a soldier scores and reports only once.
		if (!dead) {
			dead = true;
			StopCoroutines();
			
			explosiveDeath = explosive;
			damageDeath = damage;
			stats.ReportSoldierKill();
			killFX.Play();
			
			player.Scores(score);			
			StartCoroutine(labelscore(score));
			
			collider.enabled = false;
			player.ReportPrivateKill();
			// Death while airborne takes the falling path; Think's descent loop has just been
			// stopped, so FallLoop moves the body down from here.
			if (transform.position.y > 0) /* Still flying... */ {
				if (damage > 1000) stats.ReportSledgehammerAchievement();
				player.ReportFlyingKill();
				diedFalling = true;
				StartCoroutine(DieFalling());
				StartCoroutine("FallLoop");
				parachute.Break();
			} else
				StartCoroutine(DoLandedDeathAnimation());
		}
	}
	
	public virtual System.Collections.IEnumerator labelscore(float score) {
		rotationLabel.text = string.Empty + score;
		rotationLabel.gameObject.active = true;
		
		// Only the three non-classic modes skip advancing the shared progress bar.
		if (!isInEndlessMode && !isInTutorial && !isInSurvivalMode) progressBar.sliderValue = (float)(progressBar.sliderValue+progressBarCount );
		yield return new WaitForSeconds(3.7f);
		
		rotationLabel.gameObject.active = false;
		rotationLabel.text = string.Empty;
		
	}
	
	
	
	/// <summary>
	/// StopCoroutine by name only stops coroutines started by name, so labelscore and the death
	/// coroutines started with an IEnumerator keep running.
	/// </summary>
	public virtual void StopCoroutines() {
		StopCoroutine("Think");
		StopCoroutine("MoveTo");
		StopCoroutine("HeadTo");
		StopCoroutine("Shoot");
		StopCoroutine("ThrowAShell");
	}
	
	public virtual System.Collections.IEnumerator DoLandedDeathAnimation() {
		if (explosiveDeath)
			animation.CrossFade("dieFromBZ");
		else if (damageDeath >= 100) {
			StartCoroutine("HeadTo", Quaternion.LookRotation(Vector3.zero - transform.position));
			animation.CrossFade("dieFromMG");
		} else
			animation.CrossFade("dieFromAK");
		
		yield return new WaitForSeconds(deadBodyTime);
		
		// The body stays until the parachute object is no longer active, then the blob is hidden
		// and the soldier goes back to the pool.
		while (parachute.parachute.active)
			yield return null;
		
		((Blobber) gameObject.GetComponent(typeof(Blobber))).Blob.active = false;
		level.privatePool.Despawn(gameObject.transform);
	}
	
	public virtual System.Collections.IEnumerator DieFalling() {
		while (transform.position.y > 0)
			yield return null;
		
		StopCoroutines();
		// FallLoop is stopped by name too because StopCoroutines does not cover it.
		StopCoroutine("FallLoop"); // Just in case
		Vector3 groundPosition = transform.position;
		groundPosition.y = 0;
		transform.position = groundPosition;
		animation.CrossFade("dieFromFreeFall");
		fallFX.Play();
		yield return new WaitForSeconds(deadBodyTime);
		
		while (parachute.parachute.active)
			yield return null;
		
		((Blobber) GetComponent(typeof(Blobber))).Blob.active = false;
		level.privatePool.Despawn(gameObject.transform);
	}
	
	public virtual System.Collections.IEnumerator FallLoop() {
		// Falls at twice the landing speed, first through the transition clip's length, then in
		// free fall clamped to ground.
		float speed = landingSpeed * 2.0f;
		float timestamp = Time.time;
		
		animation.CrossFade("fallToFreeFall");
		yield return null;
		
		while ((Time.time - timestamp) <= animation["fallToFreeFall"].clip.length) {
			Vector3 position = transform.position;
			position.y = transform.position.y - speed * Time.deltaTime;
			transform.position = position;
			yield return null;
		}
		
		animation.CrossFade("freeFall");
		while (transform.position.y > 0) {
			Vector3 position = transform.position;
			position.y = transform.position.y - speed * Time.deltaTime;
			transform.position = position;
			position = transform.position;
			position.y = Mathf.Max(transform.position.y, 0);
			transform.position = position;
			yield return null;
		}
	}
	
	public virtual void ApplyDamage(float damage) {
		health -= damage;
		// Death needs health strictly below zero: from 100, two hits of 50 leave it alive at 0.
		if (health < 0 && !dead)
			Die(damage, false);
	}
	
	public virtual void ApplyExplosiveDamage(float damage, Vector3 from) {
		health -= damage;
		if (health < 0 && !dead) {
			// Started with an IEnumerator, so the name-based stops in Die do not cancel this turn
			// away from the blast.
			StartCoroutine(HeadTo(Quaternion.LookRotation(transform.position - from)));
			Die(damage, true);
		}
	}
}
