/*
 * Drives a pooled enemy vehicle: once spawned, a coroutine loop keeps moving it a short step
 * toward a randomly rotated point around the world origin. When it is close enough, it also steps
 * sideways relative to the player and fires a turret shot whose damage scales with its distance
 * from the origin. Update keeps the pooled dust trail and smoke effects on the vehicle and fades
 * the dust with distance. ApplyDamage starts the smoke at half health and calls Die once health
 * drops below zero; Die stops the AI, awards score, plays explosions and later returns the vehicle
 * and its effects to their pools. Reset must run on each spawn because it reloads health and
 * fetches new effect instances.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public partial class HummerBehaviour : MonoBehaviour {
	
	public float health = 5000;
	public float maxDistToPlayer = 40;
	public float maxRadialMove = 45;
	public float maxShootDamage = 65;
	public float minDistToPlayer = 30;
	public float minRadialMove = 20;
	public float minShootDamage = 30;
	public float rotationSpeed = 3;
	public float runningSpeed = 0.8f;
	public float score = 1000;
	public ParticleSystem dustTrailType;
	public float maxDustTrailAlpha = 0.15f;
	public float maxDustTrailDist = 75;
	public float minDustTrailDist = 40;
	public ParticleSystem smokeType;
	public ParticleSystem explosionType;
	public int maxExplosions = 5;
	public float maxExplosionsDelay = 0.5f;
	public int minExplosions = 2;
	public float maxShotDelay = 3;
	public float minDistToShoot = 40;
	public float minShootDelay = 1;
	public float shootProb = 0.9f;
	public float shootTargetHeight = 0.5f;
	public Vector3 shootPointDelta = new Vector3(0f, 1.05f, 2.75f);
	
	/// <summary>
	/// Read once when the component is created; Explode uses it to mute each explosion's audio when
	/// sound is off.
	/// </summary>
	private GeneralSettings settings = GeneralSettings.GetInstance();

	public bool dead;
	
	private ParticleSystem dustTrail;
	private float maxHealth;
	private StatsController stats;
	private ParticleSystem smoke;
	/// <summary>
	/// Length of every step chosen by NextTargetPosition and TargetPositionPerpendicularToPlayer.
	/// </summary>
	private float movementDistance = 5;

	public AudioSource shootFX;
	
	private SpawnPool particleSystemPool;
	public GameObject enemy;
	private UIAnchor anchornuevo;
	[NonSerialized]
	public static GameObject camara2d;
	[NonSerialized]
	public static UIRoot ui;
	/// <summary>
	/// Amount labelscore adds to the static progressBar for each kill outside endless, tutorial and
	/// survival modes.
	/// </summary>
	[NonSerialized]
	public static double progressBarCount;
	[NonSerialized]
	public static UISlider progressBar;

	[NonSerialized]
	public static bool isInEndlessMode;

	[NonSerialized]
	public static bool isInTutorial;
	
	[NonSerialized]
	public static bool isInSurvivalMode;
	
	public UILabel rotationLabel;

	public virtual void Awake ()
	{
		// Reset overwrites this from the level's template, so this value only matters before the
		// first spawn.
		maxHealth = health;

		GameObject playerGameObject = GameObject.Find ("Player");
		player = playerGameObject.GetComponent (typeof(StatusController)) as StatusController;
		stats = playerGameObject.GetComponent (typeof(StatsController)) as StatsController;

		// Takes the first LevelController found, so the scene needs at least one or the indexing
		// throws.
		level = ((LevelController[])FindObjectsOfType (typeof(LevelController)))[0];
		
		// Stays inactive until the pool spawns it.
		gameObject.SetActiveRecursively (false);
	}

	public virtual void Start () {
		particleSystemPool = PoolManager.Pools["ParticleSystemPool"];
	}

	public virtual void OnSpawned() {
		Reset ();
		// Think never ends by itself; only the StopAllCoroutines calls in Die and DieCoroutine
		// halt it.
		StartCoroutine_Auto (Think ());
	}

	//reset hummer
	public virtual void Reset ()
	{
		if (particleSystemPool == null)
			particleSystemPool = PoolManager.Pools["ParticleSystemPool"];

		// Health comes from the level's template rather than this instance, so a damaged instance
		// reused from the pool starts at full health.
		HummerBehaviour hummerBehaviour = (HummerBehaviour) level.hummer.GetComponent (typeof(HummerBehaviour));
		dead = false;
		maxHealth = health = hummerBehaviour.health;
		// Fresh dust and smoke instances are spawned on every Reset; DieCoroutine despawns them.
		dustTrail = (ParticleSystem)particleSystemPool.Spawn (dustTrailType.transform, transform.position, transform.rotation).GetComponent (typeof(ParticleSystem));
		Vector3 position = transform.position + new Vector3 (0, 1f, 0);
		smoke = (ParticleSystem) particleSystemPool.Spawn (smokeType.transform, position, smokeType.transform.rotation).GetComponent(typeof(ParticleSystem));

		rotationLabel.gameObject.active = false;
	}

	//AI
	// moves the hummer to a "random" position and stops between doing that to
	// shot at the player
	public virtual IEnumerator Think ()
	{
		while (true) {
			yield return StartCoroutine_Auto (MoveTo (NextTargetPosition ()));
			// Shoots only within minDustTrailDist of the origin (40 by default) and then with
			// probability shootProb (0.9).
			if (transform.position.magnitude < minDustTrailDist && UnityEngine.Random.value < shootProb) {
				yield return StartCoroutine_Auto (MoveTo (TargetPositionPerpendicularToPlayer ()));
				yield return StartCoroutine_Auto (Shoot ());
			}
			// Guarantees at least one frame passes per iteration even if MoveTo finishes at once.
			yield return null;
		}
	}

	public virtual void Update ()
	{
		dustTrail.transform.position = transform.position;
		dustTrail.transform.rotation = trailRotation;
		// startColor is a struct, so the alpha is changed on a copy and assigned back.
		var tempColor = dustTrail.startColor;
		tempColor.a = trailAlpha;
		dustTrail.startColor = tempColor;
		smoke.transform.position = transform.position;
	}
	
	public virtual IEnumerator HeadTo (Quaternion to)
	{
		// Rotation steps rotationSpeed degrees per frame, not scaled by time; the loop ends once
		// the remaining angle is within one step.
		while (Quaternion.Angle (transform.rotation, to) > rotationSpeed) {
			transform.rotation = Quaternion.RotateTowards (transform.rotation, to, rotationSpeed);
			yield return null;
		}
	}
	
	public virtual IEnumerator MoveTo (Vector3 to)
	{
		float linealDelta = 0;
		animation.CrossFade("move");
		dustTrail.Play ();
		// Ends when within 0.1 units of the target.
		while (Vector3.Distance(transform.position, to) > 0.1f) {
			Debug.DrawLine(transform.position + (Vector3.up * 0.5f), to, Color.red);
			linealDelta = runningSpeed * Time.deltaTime;
			Vector3 lookVector = to - transform.position;
			// Negating X and Z makes the rotation face away from the target; the move below goes
			// along -forward, so the vehicle travels toward the target backwards relative to its
			// forward axis.
			lookVector.x *= -1f;
			lookVector.z *= -1f;
			transform.rotation = Quaternion.RotateTowards (transform.rotation, (Quaternion.LookRotation (lookVector)), rotationSpeed);
			// Moves at most linealDelta along -forward each frame; turning is capped at
			// rotationSpeed degrees per frame.
			transform.position = Vector3.MoveTowards (transform.position, transform.position - transform.forward, linealDelta);
			yield return null;	
		}
		dustTrail.Stop ();
	}

	public virtual IEnumerator Shoot ()
	{
		Vector3 lookVector = player.transform.position - transform.position;
		lookVector.x *= -1f;
		// Y is zeroed so only the horizontal heading is compared.
		lookVector.y = 0f;
		lookVector.z *= -1;
		Quaternion lookQuaternion = Quaternion.LookRotation(lookVector.normalized);
		Vector3 forwardA = lookQuaternion * Vector3.forward;
		Vector3 forwardB = transform.rotation * Vector3.forward;
		float angleA = Mathf.Atan2(forwardA.x, forwardA.z) * Mathf.Rad2Deg;
		float angleB = Mathf.Atan2(forwardB.x, forwardB.z) * Mathf.Rad2Deg;
		// Signed difference in -180 to 180; for example, a hull heading of 90° against a player
		// heading of 0° gives 90 and the left-turret branch, while values within ±15 or beyond
		// ±165 fire straight ahead.
		float angleDiff = Mathf.DeltaAngle(angleA, angleB);
		float timeWhenAnimationStarted = Time.time;
		// Computed once from the current frame's deltaTime and reused for every drift loop in this
		// shot.
		float linealDelta = runningSpeed * Time.deltaTime;
		
		if(angleDiff >= 15 && angleDiff <= 165) {
			animation.Play("turnTurretFromFrontToLeft");
			while(Time.time < timeWhenAnimationStarted + animation["turnTurretFromFrontToLeft"].length) {
				Vector3 targetPosition = transform.position - transform.forward;
				transform.position = Vector3.MoveTowards(transform.position, targetPosition, linealDelta);	
				yield return null;
			}
			
			animation.Play("shootLeft");
			shootFX.Play();
			timeWhenAnimationStarted = Time.time;
			// Damage lands as soon as the shot animation starts.
			player.ApplyDamage(shootDamage, transform.position);
			while(Time.time < timeWhenAnimationStarted + animation["shootLeft"].length) {
				Vector3 targetPosition = transform.position - transform.forward;
				transform.position = Vector3.MoveTowards(transform.position, targetPosition, linealDelta);	
				yield return null;
			}
			
			animation.Play("turnTurretFromLeftToFront");
			timeWhenAnimationStarted = Time.time;
			while(Time.time < timeWhenAnimationStarted + animation["turnTurretFromLeftToFront"].length) {
				Vector3 targetPosition = transform.position - transform.forward;
				transform.position = Vector3.MoveTowards(transform.position, targetPosition, linealDelta);
				yield return null;
			}
		}
		else if(angleDiff <= -15 && angleDiff >= -165)
		{
			animation.Play("turnTurretFromFrontToRight");
			while(Time.time < timeWhenAnimationStarted + animation["turnTurretFromFrontToRight"].length) {
				Vector3 targetPosition = transform.position - transform.forward;
				transform.position = Vector3.MoveTowards(transform.position, targetPosition, linealDelta);
				yield return null;
			}
			
			animation.Play("shootRight");
			shootFX.Play();
			timeWhenAnimationStarted = Time.time;
			player.ApplyDamage(shootDamage, transform.position);
			while(Time.time < timeWhenAnimationStarted + animation["shootRight"].length) {
				Vector3 targetPosition = transform.position - transform.forward;
				transform.position = Vector3.MoveTowards(transform.position, targetPosition, linealDelta);
				yield return null;
			}
			
			animation.Play("turnTurretFromRightToFront");
			timeWhenAnimationStarted = Time.time;
			while(Time.time < timeWhenAnimationStarted + animation["turnTurretFromRightToFront"].length) {
				Vector3 targetPosition = transform.position - transform.forward;
				transform.position = Vector3.MoveTowards(transform.position, targetPosition, linealDelta);
				yield return null;
			}
			
		}
		else {
			// timeWhenAnimationStarted still holds the value taken at the start of Shoot.
			animation.Play("shootFront");
			shootFX.Play();
			player.ApplyDamage(shootDamage, transform.position);
			while(Time.time < timeWhenAnimationStarted + animation["shootFront"].length) {
				Vector3 targetPosition = transform.position - transform.forward;
				transform.position = Vector3.MoveTowards(transform.position, targetPosition, linealDelta);
				yield return null;
			}
		}
		

		animation.CrossFade("move");
	}
	
	public virtual bool isPlayerSeeingMe ()
	{
		Vector3 hummerPositionXZ = new Vector3(transform.position.x, 0, transform.position.z);
		Vector3 hummerDirection = player.transform.InverseTransformPoint(transform.position);
		// Angle between the origin-to-vehicle direction and the player's rotation, mirrored to 360
		// minus angle when the vehicle sits at negative local x of the player.
		float angle = Quaternion.Angle(Quaternion.LookRotation(hummerPositionXZ), player.transform.rotation);
		// With a 60° field of view this gives 63, so an angle of 30 or of 300 counts as seen.
		float fieldOfView = player.gameObject.camera.fieldOfView * 1.05f;
		angle = hummerDirection.x < 0 ? 360 - angle : angle;
		return angle <= fieldOfView || angle >= 360 - fieldOfView;
	}
	
	public virtual void Die (float damage)
	{
		if (!dead) {
			// Chosen by the final hit's damage: below 90 gives one achievement, 100 up to 500 the
			// other, and 90 to 99 or 500 and above neither.
			if (damage < 90)
				stats.ReportTankAKAchievement();
			if (damage >= 100 && damage < 500)
				stats.ReportTankMGAchievement();

			player.ReportDestroyedTank ();
			audio.Stop ();
			dead = true;
			// Halts Think and any MoveTo or Shoot in progress before the death sequence starts.
			StopAllCoroutines ();
			StartCoroutine_Auto (DieCoroutine ());
		}
	}
	
	//notifies the player and play the explosion fx, waits the smoke to end to change pools
	public virtual IEnumerator DieCoroutine ()
	{	
		player.Scores((int)score);
		StartCoroutine_Auto(labelscore(score));
		dustTrail.Stop ();
		StartCoroutine_Auto (Explode ());
		// After the smoke has had time to play, waits up to 8 more seconds while the player is
		// looking, so the vehicle is despawned out of view where possible.
		yield return new WaitForSeconds (smoke.duration * 1.5f);
		float auxTime = Time.timeSinceLevelLoad;

		while (isPlayerSeeingMe() && Time.timeSinceLevelLoad - auxTime < 8)
			yield return null;
		particleSystemPool.Despawn (smoke.transform);
		particleSystemPool.Despawn (dustTrail.transform);
		// Also ends Explode and labelscore if they are still running; Reset hides the label again
		// on the next spawn.
		StopAllCoroutines ();
		level.hummerPool.Despawn (gameObject.transform);
	}
	public virtual IEnumerator labelscore(float score) {
		rotationLabel.gameObject.active = true;
		if(!isInEndlessMode && !isInTutorial && !isInSurvivalMode)
			progressBar.sliderValue += (float)progressBarCount;
		rotationLabel.text = ""+score;
		yield return new WaitForSeconds(3.7f);
		rotationLabel.text = "";
		rotationLabel.gameObject.active = false;
	}

	//explode fx
	public virtual IEnumerator Explode ()
	{
		// Integer Range excludes the maximum, so 2 and 5 give 2, 3 or 4 explosions.
		int remainingExplosions = UnityEngine.Random.Range (minExplosions, maxExplosions);
		while (remainingExplosions > 0) {
			// Crossing a random unit vector with half the collider extents scatters each blast
			// around the hull.
			Vector3 position = transform.position + Vector3.Cross (UnityEngine.Random.onUnitSphere, collider.bounds.extents * 0.5f);
			position.y += 0.5f;
			ParticleSystem explosion = (ParticleSystem)particleSystemPool.Spawn (explosionType.transform, position, explosionType.transform.rotation).GetComponent (typeof(ParticleSystem));
			((AudioSource)explosion.GetComponent (typeof(AudioSource))).mute = !settings.IsAudioEnabled;
			explosion.transform.localScale = explosion.transform.localScale * 1.5f;
			// Each explosion returns to the pool after its own duration.
			particleSystemPool.Despawn(explosion.transform, explosion.duration);
			remainingExplosions--;
			yield return new WaitForSeconds (UnityEngine.Random.Range (0, maxExplosionsDelay));
		}
	}
	
	public virtual Quaternion trailRotation {
		// Points the trail opposite the vehicle's forward axis.
		get { return Quaternion.LookRotation(transform.rotation * (Vector3.forward * -1)); }
	}
	
	public virtual float trailAlpha {
		get
		{
			float x = transform.position.magnitude;
			if (x >= maxDustTrailDist)
				return 0;
			if (x <= minDustTrailDist)
				return maxDustTrailAlpha;
			// Linear fade between the two distances; with 40 and 75, a distance of 57.5 gives t =
			// 0.5 and alpha 0.075.
			float t = 1 - ((x - minDustTrailDist) / (maxDustTrailDist - minDustTrailDist));
			return t * maxDustTrailAlpha;
		}
	}
	
	public virtual float distanceToPlayerFactor {
		// Not clamped: with 30 and 40, a distance of 30 gives 0, 40 gives 1 and 50 gives 2.
		get { return (transform.position.magnitude - minDistToPlayer) / (maxDistToPlayer - minDistToPlayer); }
	}
	
	public virtual float shootDamage {
		// With defaults, factor 0.5 gives 47.5 damage; beyond maxDistToPlayer the damage exceeds
		// maxShootDamage.
		get { return (maxShootDamage - minShootDamage) * distanceToPlayerFactor + minShootDamage;}
	}
	
	public virtual Vector3 NextTargetPosition ()
	{
		// Turns 20 to 45 degrees either way around the vertical axis, with equal chance for each
		// side.
		float randomRadialMove = UnityEngine.Random.value <= 0.5f ? UnityEngine.Random.Range (minRadialMove, maxRadialMove) : UnityEngine.Random.Range (-maxRadialMove, -minRadialMove);
		// Picks a radius between minDistToPlayer and the current distance, so the chosen point
		// pulls inward.
		float randomDistToPlayer = UnityEngine.Random.Range(minDistToPlayer, transform.position.magnitude);
		Vector3 randomTargetPosition = (Quaternion.AngleAxis (randomRadialMove, Vector3.up) * transform.position).normalized * randomDistToPlayer;
		// Only the direction to that point is kept; the result is always movementDistance units
		// from the current position.
		return (randomTargetPosition - transform.position).normalized * movementDistance + transform.position;
	}
	
	public virtual Vector3 TargetPositionPerpendicularToPlayer ()
	{
		Vector3 target = (player.transform.position - transform.position).normalized;
		// Turns the direction to the player 90° about the vertical axis, giving a sideways step;
		// the height is then zeroed.
		var rotation = Quaternion.AngleAxis(90,Vector3.up);
		target = rotation * target;
		var aux=transform.position + target * (movementDistance);
		aux.y=0;
		return aux;
	}
	
	public virtual void ApplyDamage (float damage)
	{
		health -= damage;
		// Smoke starts once health falls below half of maxHealth and is not restarted while
		// already playing.
		if (health < maxHealth / 2 && !smoke.isPlaying)
			smoke.Play();
		// Health must go below zero; exactly zero leaves the vehicle alive, and the dead flag in
		// Die ignores further hits.
		if (health < 0)
			Die(damage);
	}
}
