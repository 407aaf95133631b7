/*
 * Moves a pooled rifle or machine-gun bullet by casting a ray one physics step ahead each
 * FixedUpdate, then advancing it. On a hit it picks effects and damage from the collider's tag and
 * name, reports the hit to the weapons controller, and hides and despawns the bullet. OnSpawned
 * resets per-flight state each time the pool reuses the object, while Start looks up the shared
 * pools once. A bullet that hits nothing is despawned once it is too far from the world origin or
 * has flown too long.
 */
using System;
using UnityEngine;

[Serializable]
public class AKMGBulletBehaviour : MonoBehaviour
{
	public float speed = 50f;

	public float maxDistance = 200f;

	public float maxTimelife = 3f;

	public ParticleSystem floorExplosion;

	public ParticleSystem bloodExplosion;

	public ParticleSystem sparkExplosion;

	public Texture redBloodT;

	public Texture greenBloodT;

	public float bloodExplosionHeight = 0.5f;

	public float minDamage = 100f;

	public float maxDamage = 101f;

	public WeaponsController weapons;

	public bool isAKBullet;

	private GeneralSettings settings = GeneralSettings.GetInstance();

	/// <summary>
	/// Set on the first despawn so later steps do not despawn the same instance twice.
	/// </summary>
	private bool destroyed;

	private Vector3 direction;

	private float timestamp;

	/// <summary>
	/// Delay in seconds before a bullet that hit something goes back to its pool.
	/// </summary>
	private float safeTimeToDestroy = 2f;

	private SpawnPool akBulletPool;

	private SpawnPool mgBulletPool;

	private SpawnPool particleSystemPool;

	public virtual void OnSpawned()
	{
		destroyed = false;
		useGUILayout = false;
		// The flight direction is fixed at spawn, so rotating the bullet in flight does not steer
		// it.
		direction = (transform.rotation * Vector3.forward).normalized;
		timestamp = Time.time;
	}

	public virtual void Start()
	{
		akBulletPool = PoolManager.Pools["AKBulletPool"];
		mgBulletPool = PoolManager.Pools["MGBulletPool"];
		particleSystemPool = PoolManager.Pools["ParticleSystemPool"];
	}

	public virtual void FixedUpdate()
	{
		RaycastHit raycastHit = default(RaycastHit);
		// The ray covers exactly the distance the bullet moves this step, so nothing is skipped;
		// with speed 50 and a 0.02 s fixed step it is 1 unit.
		float stepDistance = speed * Time.fixedDeltaTime;
		if (Physics.Raycast(transform.position, direction, out raycastHit, stepDistance))
		{
			if (raycastHit.collider.gameObject.tag == "Scenery")
			{
				Transform floorTransform = particleSystemPool.Spawn(floorExplosion.transform, raycastHit.point, Quaternion.identity);
				ParticleSystem floorParticleSystem = (ParticleSystem)floorTransform.GetComponent(typeof(ParticleSystem));
				particleSystemPool.Despawn(floorTransform, floorParticleSystem.duration);
			}
			if (raycastHit.collider.gameObject.tag == "Enemy")
			{
				weapons.ReportHitBullet();
				// Random.Range on floats can return both ends, so a hit deals 100 to 101 with the
				// defaults.
				raycastHit.collider.gameObject.SendMessage("ApplyDamage", UnityEngine.Random.Range(minDamage, maxDamage));
				if (raycastHit.collider.gameObject.name == "Private")
				{
					Vector3 bloodDirection = raycastHit.collider.gameObject.transform.position - raycastHit.point;
					Quaternion lookRotation = Quaternion.LookRotation(bloodDirection);
					Vector3 position = raycastHit.collider.gameObject.transform.position + new Vector3(0f, bloodExplosionHeight, 0f);
					Transform bloodTransform = particleSystemPool.Spawn(bloodExplosion.transform, position, lookRotation);
					ParticleSystem bloodParticleSystem = (ParticleSystem)bloodTransform.GetComponent(typeof(ParticleSystem));
					// The texture is chosen per hit, so changing the blood setting affects the
					// next hit without respawning.
					bloodParticleSystem.renderer.material.mainTexture = ((!settings.IsRedBloodEnabled) ? greenBloodT : redBloodT);
					particleSystemPool.Despawn(bloodTransform, bloodParticleSystem.duration);
				}
				if (raycastHit.collider.gameObject.name == "Tank" || raycastHit.collider.gameObject.name == "Hummer")
				{
					Transform sparkTransform = particleSystemPool.Spawn(sparkExplosion.transform, raycastHit.point, Quaternion.identity);
					ParticleSystem sparkParticleSystem = (ParticleSystem)sparkTransform.GetComponent(typeof(ParticleSystem));
					particleSystemPool.Despawn(sparkTransform, sparkParticleSystem.duration);
				}
			}
			if (raycastHit.collider.gameObject.tag == "Box")
			{
				weapons.ReportHitBullet();
				BoxBehaviour boxBehaviour = raycastHit.collider.gameObject.GetComponent(typeof(BoxBehaviour)) as BoxBehaviour;
				boxBehaviour.Hit();
			}
			if (raycastHit.collider.gameObject.tag == "Shell")
			{
				weapons.ReportHitBullet();
				ShellBehaviour shellBehaviour = raycastHit.collider.gameObject.GetComponent(typeof(ShellBehaviour)) as ShellBehaviour;
				shellBehaviour.Hit();
			}
			// The bullet is dropped to y = -100 at once, so it is out of sight during the delayed
			// despawn.
			Vector3 hiddenPosition = transform.position;
			hiddenPosition.y = -100f;
			transform.position = hiddenPosition;
			if (!destroyed)
			{
				destroyed = true;
				if (isAKBullet)
				{
					akBulletPool.Despawn(gameObject.transform, safeTimeToDestroy);
				}
				else
				{
					mgBulletPool.Despawn(gameObject.transform, safeTimeToDestroy);
				}
			}
		}
		// This runs after a hit as well, so the hidden bullet keeps moving below the level until
		// the pool takes it back.
		transform.position = transform.position + direction * stepDistance;
		// The distance check uses the distance from the world origin, not from the spawn point. A
		// bullet older than maxTimelife seconds is also despawned, and here the despawn happens at
		// once.
		if (!destroyed && (transform.position.magnitude > maxDistance || !(Time.time - timestamp <= maxTimelife)))
		{
			destroyed = true;
			if (isAKBullet)
			{
				akBulletPool.Despawn(gameObject.transform);
			}
			else
			{
				mgBulletPool.Despawn(gameObject.transform);
			}
		}
	}
}
