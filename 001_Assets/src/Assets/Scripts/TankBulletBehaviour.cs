/*
 * Pooled tank shell that damages the player once it reaches the world origin. On each spawn it
 * fetches pools if needed, attaches pooled fire and smoke trails, and starts Behaviour. Behaviour
 * runs Travel, which moves the shell and its trails along its spawn rotation every frame. When the
 * shell comes within 0.75 units of the origin in the XZ plane, Behaviour starts Decay, which slows
 * the shell, and DestroyBullet at the same time. DestroyBullet stops the trails, plays a pooled
 * explosion, and applies random damage to the player. After the smoke lifetime it returns the
 * trails and the shell to their pools.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class TankBulletBehaviour : MonoBehaviour {
	
	public float maxDamage = 45;
	public float minDamage = 30;
	public float decayLapse = 1;
	public float decaySpeed = 2;
	public float speed = 10;
	public ParticleSystem explosionType;
	public ParticleSystem fireType;
	public ParticleSystem smokeType;
	
	GeneralSettings settings  = GeneralSettings.GetInstance();
	private float currentSpeed;
	private Quaternion direction;
	private ParticleSystem fire;
	private ParticleSystem smoke;
	private SpawnPool tankBulletPool;
	private SpawnPool particleSystemPool;
	
	/// <summary>
	/// This runs before Unity applies serialized values, so it sees the initializer's 10; OnSpawned
	/// resets currentSpeed from the inspector value on every spawn.
	/// </summary>
	public TankBulletBehaviour () {
		currentSpeed = speed;
	}
	
	public virtual void Awake () {
		gameObject.name = "Tank";
		player = GameObject.Find("Player").GetComponent(typeof(StatusController)) as StatusController;
	}
	
	public virtual void Start () {
		tankBulletPool = PoolManager.Pools["TankBulletPool"];
		particleSystemPool = PoolManager.Pools["ParticleSystemPool"];
	}
	
	public virtual void OnSpawned () {
		// A null pool means Start has not run yet, so the pools are looked up here.
		if (particleSystemPool == null)
		{
			tankBulletPool = PoolManager.Pools["TankBulletPool"];
			particleSystemPool = PoolManager.Pools["ParticleSystemPool"];
		}
		// This point lies one unit behind the shell, so the trails face backward along the flight
		// path.
		Vector3 position = transform.TransformPoint(Vector3.forward * -1);
		Quaternion rotation = Quaternion.LookRotation(position - transform.position);
		fire = particleSystemPool.Spawn(fireType.transform, transform.position, rotation).GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		smoke = particleSystemPool.Spawn(smokeType.transform, transform.position, rotation).GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		direction = transform.rotation;
		currentSpeed = speed;
		StartCoroutine(Behaviour());
	}

	public virtual IEnumerator Behaviour () {
		StartCoroutine(Travel());
		// Only the horizontal distance to the origin counts, so height is ignored.
		while (new Vector2(transform.position.x, transform.position.z).magnitude > 0.75f)
		{
			GeneralSettings.Log("wait");
			yield return null;
		}
		StartCoroutine(Decay());
		StartCoroutine(DestroyBullet());
	}

	public virtual IEnumerator Decay () {
		// Example: speed 10, decaySpeed 2 and decayLapse 1 give 8 units/s², which brings the shell
		// to 2 in one second.
		float deceleration = Mathf.Abs(speed - decaySpeed) / decayLapse;
		while (currentSpeed > decaySpeed)
		{
			currentSpeed -= deceleration * Time.deltaTime;
			yield return null;
		}
		// The last step can undershoot, so the speed is clamped to decaySpeed.
		currentSpeed = decaySpeed;
	}

	public virtual IEnumerator Travel () {
		while (true)
		{
			// Direction is fixed at spawn, but currentSpeed is read every frame, so Decay's
			// slowdown takes effect here.
			transform.position += (direction * Vector3.forward * currentSpeed * Time.deltaTime);
			smoke.transform.position = transform.position;
			fire.transform.position = transform.position;
			yield return null;
		}
	}

	public virtual IEnumerator DestroyBullet () {
		// Stopping emission lets live particles fade out during the startLifetime wait before the
		// trails are despawned.
		smoke.Stop();
		fire.Stop();
		Transform explosion = particleSystemPool.Spawn(explosionType.transform, transform.position, Quaternion.identity);
		ParticleSystem explosionParticleSystem = explosion.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		AudioSource explosionAudioSource = explosion.GetComponent(typeof(AudioSource)) as AudioSource;
		explosionAudioSource.mute = !settings.IsAudioEnabled;
		particleSystemPool.Despawn(explosion, explosionParticleSystem.duration);
		// Example: with the defaults, damage is a float from 30 to 45.
		player.ApplyExplosiveDamage(Random.Range(minDamage, maxDamage));
		yield return new WaitForSeconds(smoke.startLifetime);
		particleSystemPool.Despawn(smoke.transform);
		particleSystemPool.Despawn(fire.transform);
		tankBulletPool.Despawn(gameObject.transform);
	}
}
