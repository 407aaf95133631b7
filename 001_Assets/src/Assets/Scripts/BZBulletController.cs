/*
 * Drives a pooled explosive projectile that leaves a smoke trail. Each FixedUpdate it casts a ray
 * one step ahead. On its first hit it spawns an explosion with sound and smoke, stops moving, and
 * starts coroutines that apply area damage after a delay and later hide the explosion. Update
 * keeps the trail on the projectile, fades the trail's start colour with distance from the world
 * origin, and returns everything to the pools past maxDistance. The destroyed flag, reset on each
 * spawn, separates flight from the post-impact phase.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class BZBulletController : MonoBehaviour
{
	public float speed = 5f;

	public float maxDistance = 150f;

	public float maxVisibleDistance = 100f;

	public float explosionRadius = 1.5f;

	public float explosionDelay = 0.5f;

	public float minDamage = 1000f;

	public float maxDamage = 1250f;

	public ParticleSystem smokeType;

	public ParticleSystem explosionSmokeType;

	public ParticleSystem explosionType;

	public WeaponsController weapons;

	private GeneralSettings settings = GeneralSettings.GetInstance();

	private bool destroyed;

	private Vector3 direction;

	private ParticleSystem smoke;

	private SpawnPool bzBulletPool;

	private SpawnPool particleSystemPool;

	public virtual void OnSpawned()
	{
		destroyed = false;
		// The pools are fetched here when still null, so the trail can be spawned even when
		// OnSpawned runs before Start.
		if (bzBulletPool == null)
		{
			bzBulletPool = PoolManager.Pools["BZBulletPool"];
			particleSystemPool = PoolManager.Pools["ParticleSystemPool"];
		}
		useGUILayout = false;
		direction = (transform.rotation * Vector3.forward).normalized;
		// The look target is the position minus direction times speed, which points the smoke
		// backward along the flight path.
		Transform smokeTransform = particleSystemPool.Spawn(smokeType.transform, transform.position, Quaternion.LookRotation(transform.position - (transform.position + direction * speed)));
		smoke = (ParticleSystem)smokeTransform.GetComponent(typeof(ParticleSystem));
	}

	public virtual void Start()
	{
		bzBulletPool = PoolManager.Pools["BZBulletPool"];
		particleSystemPool = PoolManager.Pools["ParticleSystemPool"];
	}

	public virtual void Update()
	{
		if (destroyed)
		{
			// After impact the trail is no longer attached. It drifts forward at a quarter of the
			// projectile's speed.
			smoke.transform.position += direction * speed / 4f * Time.fixedDeltaTime;
		}
		else
		{
			smoke.transform.position = transform.position;
		}
		if (Vector3.Distance(Vector3.zero, transform.position) > maxDistance)
		{
			particleSystemPool.Despawn(smoke.transform);
			bzBulletPool.Despawn(transform);
		}
		// The alpha fades linearly with distance from the origin, for example 50 units out of 100
		// gives 0.5. Past 100 units it is clamped to 0.
		float alpha = 1f - Vector3.Distance(transform.position, Vector3.zero) / maxVisibleDistance;
		Color startColor = smoke.startColor;
		startColor.a = Mathf.Clamp01(alpha);
		smoke.startColor = startColor;
	}

	public virtual IEnumerator ExplosionCoroutine(Vector3 position)
	{
		yield return new WaitForSeconds(explosionDelay);
		// The sphere is centred on the projectile's own position, which stays fixed after impact.
		// The hit point is passed on for the explosive push.
		Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius);
		int i = 0;
		while (i < colliders.Length)
		{
			if (colliders[i].gameObject.tag == "Enemy")
			{
				// Each collider caught in the blast reports one hit, so one explosion can count
				// several times.
				weapons.ReportHitBullet();
				if (colliders[i].gameObject.name == "Private")
				{
					PrivateBehaviour privateBehaviour = colliders[i].gameObject.GetComponent(typeof(PrivateBehaviour)) as PrivateBehaviour;
					privateBehaviour.ApplyExplosiveDamage(UnityEngine.Random.Range(minDamage, maxDamage), position);
				}
				if (colliders[i].gameObject.name == "Tank" || colliders[i].gameObject.name == "Hummer")
				{
					colliders[i].gameObject.SendMessage("ApplyDamage", UnityEngine.Random.Range(minDamage, maxDamage));
				}
			}
			if (colliders[i].gameObject.tag == "Box")
			{
				weapons.ReportHitBullet();
				BoxBehaviour boxBehaviour = colliders[i].gameObject.GetComponent(typeof(BoxBehaviour)) as BoxBehaviour;
				boxBehaviour.Hit();
			}
			if (colliders[i].gameObject.tag == "Shell")
			{
				weapons.ReportHitBullet();
				ShellBehaviour shellBehaviour = colliders[i].gameObject.GetComponent(typeof(ShellBehaviour)) as ShellBehaviour;
				shellBehaviour.Hit();
			}
			i++;
		}
	}

	public virtual IEnumerator ExplosionHideCoroutine(GameObject expl, int waitTime)
	{
		// The wait time is the explosion duration cut to whole seconds, so 2.7 s hides the effect
		// after 2 s, before its despawn at 3.7 s.
		yield return new WaitForSeconds(waitTime);
		Vector3 hiddenPosition = expl.transform.position;
		hiddenPosition.y = -5f;
		expl.transform.position = hiddenPosition;
	}

	public virtual void FixedUpdate()
	{
		float stepDistance = speed * Time.fixedDeltaTime;
		RaycastHit raycastHit = default(RaycastHit);
		// The destroyed check keeps a projectile that has stopped on the surface from exploding
		// again on later steps.
		if (Physics.Raycast(transform.position, direction, out raycastHit, stepDistance) && !destroyed)
		{
			destroyed = true;
			Transform explosion = particleSystemPool.Spawn(explosionType.transform, raycastHit.point, Quaternion.identity);
			ParticleSystem explosionParticleSystem = (ParticleSystem)explosion.GetComponent(typeof(ParticleSystem));
			AudioSource audioSource = (AudioSource)explosion.GetComponent(typeof(AudioSource));
			// The sound is muted rather than skipped, so the audio setting only changes what is
			// heard.
			audioSource.mute = !settings.IsAudioEnabled;
			audioSource.Play();
			Transform explosionSmokeTransform = particleSystemPool.Spawn(explosionSmokeType.transform, raycastHit.point, Quaternion.identity);
			float duration = explosionParticleSystem.duration;
			particleSystemPool.Despawn(explosion, duration + 1f);
			particleSystemPool.Despawn(explosionSmokeTransform, smoke.duration);
			StartCoroutine(ExplosionHideCoroutine(explosion.gameObject, (int)duration));
			smoke.Stop();
			particleSystemPool.Despawn(smoke.transform, duration);
			// The projectile is despawned only after the explosion's duration, which leaves it
			// active while the coroutines started here are still waiting.
			bzBulletPool.Despawn(gameObject.transform, duration);
			StartCoroutine(ExplosionCoroutine(raycastHit.point));
		}
		if (!destroyed)
		{
			transform.position = transform.position + direction * stepDistance;
		}
	}
}
