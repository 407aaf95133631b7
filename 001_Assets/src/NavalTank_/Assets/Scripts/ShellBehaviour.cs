/*
 * Controls a pooled shell lobbed at the player: it launches on spawn and ends either by landing or
 * by being hit. Awake parks the instance inactive and kinematic. OnSpawned fires it with a
 * 45-degree ballistic velocity and clears the hit flag. Update checks each frame whether it has
 * dropped to y = -1, and if so damages the player. Hit plays the explosion effects instead. Both
 * endings spawn pooled sound or particle objects, schedule their despawn, and return the shell to
 * the level's shell pool.
 */
using UnityEngine;

[System.Serializable]
public partial class ShellBehaviour : MonoBehaviour
{
    public float force = 13;
    public float minDamage = 15;
    public float maxDamage = 20;
    public GameObject shellExplosionSoundType; //shell explosion
    GeneralSettings settings = GeneralSettings.GetInstance();
    Vector3 start;
    GameObject shellExplosionSound; //shell explosion
    float shellSoundOut = 100;
    /// <summary>
    /// Hit sets this and OnSpawned clears it, so one shell is resolved and despawned only once per
    /// launch.
    /// </summary>
    bool hit = false;
    public void Awake () {
		useGUILayout = false;
		level = (LevelController)FindObjectsOfType(typeof(LevelController))[0];       
        transform.localScale += new Vector3(scaleIncrement,scaleIncrement,scaleIncrement);
        // The shell stays inactive and kinematic until the pool spawns it, so physics never moves
        // a parked instance.
        gameObject.SetActiveRecursively(false);
        rigidbody.isKinematic = true;
	}
    public  ParticleSystem explosionType;
    public float scaleIncrement = 0.3f;
	public void Start () {
        particleSystemPool = PoolManager.Pools["ParticleSystemPool"]; //cogemos el pool
	}
    SpawnPool particleSystemPool;
    public void OnSpawned () {
        // Kinematic is turned off before the velocity is assigned, so the velocity actually drives
        // the body.
        rigidbody.isKinematic = false;
        rigidbody.velocity = BallisticVel(level.Player.transform);
        start = transform.position;
        renderer.enabled = true;
        hit = false;
    }
    /// <summary>
    /// Sets the elevation to 45 degrees by copying the horizontal distance into y. Speed then
    /// follows from range = v²/g. For a target 10 units away at the same height, vel = sqrt(10 ×
    /// 9.81) ≈ 9.9 along (0.707, 0.707) horizontally and vertically.
    /// </summary>
    public Vector3 BallisticVel (Transform target) {
        Vector3 dir = target.position - transform.position; // get target direction
        float h = dir.y;  // get height difference
        dir.y = 0; // retain only the horizontal direction
        float dist = dir.magnitude ; // get horizontal distance
        dir.y = dist;  // set elevation to 45 degrees
        dist += h;  // correct for different heights
        float vel = Mathf.Sqrt(dist * Physics.gravity.magnitude);
        return vel * dir.normalized;  // returns Vector3 velocity
    }
    public void Update () {
        if(!hit){
            // Reaching y = -1 counts as landing unhit, so the player takes a random damage between
            // minDamage and maxDamage.
            if(transform.position.y <= -1){
                 player.ApplyExplosiveDamage(Random.Range(minDamage,maxDamage));
                shellExplosionSound = particleSystemPool.Spawn(shellExplosionSoundType.transform, shellExplosionSoundType.transform.position, Quaternion.identity).gameObject;
                AudioSource audioSource1 = shellExplosionSound.GetComponent<AudioSource>();
                audioSource1.mute = !settings.IsAudioEnabled;

                // The sound object goes back to the pool only after shellSoundOut seconds, giving
                // the clip time to play.
                particleSystemPool.Despawn(shellExplosionSound.transform, shellSoundOut);
                rigidbody.isKinematic = true;
                level.shellPool.Despawn(gameObject.transform);
            }
        }
    }
    public void Hit() {
        if(!hit){
            hit = true;
            ParticleSystem thisExplosion = particleSystemPool.Spawn(explosionType.transform, transform.position, Quaternion.identity).GetComponent<ParticleSystem>(); //Cogemos el explosionType y lo spawneamos en su posicion y sin rotacion
            AudioSource audioSource = thisExplosion.GetComponent<AudioSource>();
            audioSource.mute = !settings.IsAudioEnabled;
            renderer.enabled = false;
            shellExplosionSound = particleSystemPool.Spawn(shellExplosionSoundType.transform, shellExplosionSoundType.transform.position, Quaternion.identity).gameObject;
            AudioSource audioSource1 = shellExplosionSound.GetComponent<AudioSource>();
            audioSource1.mute = !settings.IsAudioEnabled;
            player.ReportDestroyedShell();
            // The explosion lives for the particle system's duration before it is despawned.
            particleSystemPool.Despawn(thisExplosion.transform, explosionType.duration);
            particleSystemPool.Despawn(shellExplosionSound.transform, shellSoundOut);
            rigidbody.isKinematic = true;
            level.shellPool.Despawn(gameObject.transform);
        }
    }
}
