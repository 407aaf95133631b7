/*
 * Crate that drops under a parachute and is either hit for a pickup effect or lands and later
 * despawns. Awake finds the parachute and the first LevelController, then deactivates the object.
 * Each time the object is enabled, Reset runs, the parachute opens, and two named coroutines
 * start: one lowers the crate to the ground and the other folds the parachute near the ground. Hit
 * starts a third named coroutine, which stops the other two, plays a pooled explosion, calls the
 * Effect hook that subclasses override, and despawns the crate. Both despawn paths wait for the
 * parachute object to go inactive first.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class BoxBehaviour : MonoBehaviour {
	
	public ParticleSystem explosion;
	public float landingSpeed = 3f;
	public float retractHeight = 1f;
	public float sleepTime = 8f;
	
	/// <summary>
	/// Read only to decide whether the explosion sound is muted.
	/// </summary>
	GeneralSettings settings = GeneralSettings.GetInstance();
	/// <summary>
	/// Guards AuxHit so one drop runs Effect once; Reset clears it when the crate is enabled again.
	/// </summary>
	public bool hit;
	private Parachute parachute;
	/// <summary>
	/// Unity calls OnEnable before Start, and Blobber creates its blob in Start, so the first Reset
	/// must skip touching the blob.
	/// </summary>
	private bool firstTimeEnabled = true;
	private SpawnPool particleSystemPool;
	
	public virtual void Awake () {
		useGUILayout = false;
		parachute = GetComponent(typeof(Parachute)) as Parachute;
		level = FindObjectsOfType(typeof(LevelController))[0] as LevelController;
		parachute.setLevel(level);
		gameObject.SetActiveRecursively(false);
	}
	
	public virtual void Start () {
		particleSystemPool = PoolManager.Pools["ParticleSystemPool"];
	}

	public virtual void OnEnable () {
		Reset();	
		parachute.Activate();
		StartCoroutine ("FallCoroutine");
		StartCoroutine ("RetractCoroutine");
	}
	
	public virtual void Reset () {
		hit = false;
		renderer.enabled = true;
		if (!firstTimeEnabled) {
			Blobber blobber = (Blobber) gameObject.GetComponent(typeof(Blobber));
			blobber.Blob.transform.position = blobber.transform.position;
			blobber.Blob.transform.rotation = blobber.transform.rotation;
			blobber.Blob.active = true;
		}
		else 
			firstTimeEnabled = false;
	}

	public virtual IEnumerator FallCoroutine () {
		while (transform.position.y > 0 ) 
		{	
			Vector3 position = transform.position;
			// Example: with landingSpeed 3 and a 0.02 s frame, the crate drops 0.06 units.
			position.y = transform.position.y - (Time.deltaTime * landingSpeed);
			transform.position = position;
			yield return null;
		}
		// The last step can overshoot below zero, so the height is snapped to exactly 0.
		Vector3 landedPosition = transform.position;
		landedPosition.y = 0;
		transform.position = landedPosition;
		yield return new WaitForSeconds (sleepTime);
		// After landing and sleeping, this coroutine alone carries on to despawn the crate.
		StopCoroutine("RetractCoroutine");
		StopCoroutine("AuxHit");
		while (parachute.parachute.active)
			 yield return null;	
		Blobber blobber = (Blobber)gameObject.GetComponent(typeof(Blobber));
		blobber.Blob.active = false;
		// Every name other than "AmmoBox" goes to the health pool here, whereas AuxHit deactivates
		// crates with unknown names.
		if (gameObject.name == "AmmoBox")
			level.ammoBoxPool.Despawn(gameObject.transform);
		else
			level.healthBoxPool.Despawn(gameObject.transform);
	}


	public virtual IEnumerator RetractCoroutine () {
		// The parachute folds once the crate has come down to retractHeight.
		while (transform.position.y > retractHeight)
			yield return null;	
		parachute.Retract();
	}

	public virtual void Hit () {
		// Started by name so that FallCoroutine can cancel it with StopCoroutine("AuxHit").
		StartCoroutine ("AuxHit");
	}
	
	private IEnumerator AuxHit () {
		if (!hit) 
		{	
			hit = true;
			// Stopping the fall leaves the crate hanging where it was hit while the parachute
			// breaks.
			StopCoroutine("FallCoroutine");
			StopCoroutine("RetractCoroutine");
			ParticleSystem currentExplosion = particleSystemPool.Spawn(explosion.transform, transform.position, Quaternion.identity).GetComponent(typeof(ParticleSystem)) as ParticleSystem;
			AudioSource explosionAudioSource = currentExplosion.GetComponent(typeof(AudioSource)) as AudioSource;
			explosionAudioSource.mute = !settings.IsAudioEnabled;
			// The explosion returns to its pool after the prefab's duration.
			particleSystemPool.Despawn(currentExplosion.transform, explosion.duration);
			parachute.Break();
			Blobber blobber = (Blobber) gameObject.GetComponent(typeof(Blobber));
			blobber.Blob.active = false;
			renderer.enabled = false;
			// Subclasses supply the pickup reward here.
			Effect();
			yield return new WaitForSeconds (5);
			while (parachute.parachute.active)
				yield return null;	
			if (gameObject.name == "AmmoBox")
				level.ammoBoxPool.Despawn(gameObject.transform);
			else if (gameObject.name == "HealthBox")
				level.healthBoxPool.Despawn(gameObject.transform);
			else
				gameObject.active = false;
		}
	}

	/// <summary>
	/// The base crate has no effect.
	/// </summary>
	public virtual void Effect () {
	}
}
