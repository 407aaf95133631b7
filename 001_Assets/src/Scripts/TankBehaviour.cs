using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class TankBehaviour : MonoBehaviour {
  public float health = 10000;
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

  public GameObject bulletType;
  public float maxShotDelay = 3;
  public float minDistToShoot = 40;
  public float minShootDelay = 1;
  public float shootProb = 0.9f;
  public float shootTargetHeight = 0.5f;
  public Vector3 shootPointDelta = new Vector3(0, 1.05f, 2.75f);
  	[System.NonSerialized] public static GameObject camara2d;
	[System.NonSerialized] public static UIRoot ui;
	[System.NonSerialized] public static double progressBarCount;
	[System.NonSerialized] public static UISlider progressBar;
	[System.NonSerialized] public static bool isInEndlessMode;
	[System.NonSerialized] public static bool isInTutorial;   
	[System.NonSerialized] public static bool isInSurvivalMode;
  public bool dead = false;

  private GeneralSettings settings = GeneralSettings.GetInstance();
  private ParticleSystem dustTrail;
  private float maxHealth;
  private StatsController stats;
  private ParticleSystem smoke;
  private SpawnPool tankBulletPool;
  private SpawnPool particleSystemPool;
 public GameObject enemy;
  public UILabel rotationLabel ;
  private UIAnchor anchornuevo; 
 

	public void Awake () {
		maxHealth = health;
        GameObject playerGameObject = GameObject.Find("Player");
        player = playerGameObject.GetComponent(typeof(StatusController)) as StatusController;
        stats = playerGameObject.GetComponent(typeof(StatsController)) as StatsController;
		level = (LevelController)FindObjectsOfType(typeof(LevelController))[0];
        gameObject.SetActiveRecursively(true);
	}
	
	public void Start () {
        tankBulletPool = PoolManager.Pools["TankBulletPool"]; //cogemos el pool
        particleSystemPool = PoolManager.Pools["ParticleSystemPool"]; //cogemos el pool
	}
    public void OnSpawned() {
        Reset();
        StartCoroutine(Think());
    }
	public void Reset() {
        // This runs when the tank is spawned from the pool, possibly before Start has fetched the
        // pools, so fetch them here if they are still unset.
        if(particleSystemPool == null){
            tankBulletPool = PoolManager.Pools["TankBulletPool"];
            particleSystemPool = PoolManager.Pools["ParticleSystemPool"];
        }
        TankBehaviour tank;
        tank = level.tank.GetComponent<TankBehaviour>();
        dead = false;    
        // Pooled tanks copy health from the level's template tank, so damage taken in an earlier
        // life does not carry over, and the half-health smoke threshold is set again.
        maxHealth = health = tank.health;
        dustTrail = particleSystemPool.Spawn(dustTrailType.transform, transform.position, transform.rotation).GetComponent<ParticleSystem>();//Coge el componente
		Vector3 smokePosition = transform.position + new Vector3(0, 1, 0);
        smoke = particleSystemPool.Spawn(smokeType.transform, smokePosition, smokeType.transform.rotation).GetComponent<ParticleSystem>();
        rotationLabel.gameObject.active = false;       
	}
    public IEnumerator Think() {
        for (;;) {
            yield return StartCoroutine(MoveTo(NextTargetPosition()));
            // The player is taken to be at the world origin. Shots fire only within
            // minDustTrailDist of it (40 by default), and then only with probability shootProb.
            if (transform.position.magnitude < minDustTrailDist && Random.value < shootProb) {
                yield return StartCoroutine(Shoot());
            }
            yield return null;  // wait 1 frame anyway to prevent potential infinite loops
        }
    }
	public void Update () {
       dustTrail.transform.position = transform.position;
        dustTrail.transform.rotation = trailRotation;
        float alpha = trailAlpha;
        Color particleColor = dustTrail.startColor;
        particleColor.a = alpha;
        dustTrail.startColor = particleColor;
        smoke.transform.position = transform.position;
	}
	public IEnumerator HeadTo (Quaternion to) {
		// Each frame turns by at most rotationSpeed degrees, not scaled by deltaTime, so the turn
		// rate depends on frame rate. The loop stops with up to one step of angle left over.
		while (Quaternion.Angle(transform.rotation, to) > rotationSpeed) { //Mientras la rotacion actual y la final sea 3 grados no parar
			transform.rotation = Quaternion.RotateTowards(transform.rotation, to, rotationSpeed); //Sirve para asignar una rotacion basado en una velocidad. "Changes a rotation to match a destination rotation"
			yield return null;
		}
	}
	public IEnumerator MoveTo (Vector3 to) {   
	float linealDelta;
		animation.CrossFade("move");
		yield return StartCoroutine(HeadTo(Quaternion.LookRotation(to - transform.position)));  //Gira hasta mirar al destino usando headTo
		dustTrail.Play();
		// Snaps away the leftover angle that HeadTo did not turn.
		transform.LookAt(to);
		// MoveTowards never overshoots, so this ends whenever runningSpeed is above zero.
		while (Vector3.Distance(transform.position, to) > 0.1f) {
		    Debug.DrawLine (transform.position + Vector3.up * 0.5f, to, Color.red);
			linealDelta = runningSpeed * Time.deltaTime; //Vecelocidad de running por el cambio de tiempo entre el ultimo fotograma y el actual (para movimiento suave)
            transform.position = Vector3.MoveTowards(transform.position, to, linealDelta); //Se mueve en direccion al destino
			yield return null;
		}
		dustTrail.Stop();	
	}
	public IEnumerator Shoot() {
		yield return StartCoroutine(HeadTo(Quaternion.LookRotation(Vector3.zero - transform.position)));  //Vector3.zero es el origen
		yield return new WaitForSeconds(Random.Range(minShootDelay, maxShotDelay)); //Cada X segundos entre un maximo y un minimo
        animation.Play("shoot");
        // The bullet leaves at 80% of the shoot animation.
        yield return new WaitForSeconds(animation["shoot"].length * 0.8f);  //Funcion para saber cuanto dura la animacion de ataque. "el length devuelve el tiempo en segundo de la anim"
        animation.Play("move");
		Vector3 bulletStartPoint = transform.TransformPoint(shootPointDelta);
		Vector3 bulletTargetPoint = new Vector3(0, shootTargetHeight, 0); //Crea un vector con 0 en x, 0.5 en y y 0 en z
		GameObject thisBullet = tankBulletPool.Spawn(bulletType.transform, bulletStartPoint, Quaternion.LookRotation(bulletTargetPoint - bulletStartPoint)).gameObject; //Coge el componente TransformPoint y lo spawnea en la posicion y con la rotacion hacia el objetivo de las balas
        AudioSource audioSource = thisBullet.GetComponent<AudioSource>();
        audioSource.mute = !settings.IsAudioEnabled;
	}
 public bool isPlayerSeeingMe() {
        Vector3 tankPositionXZ = new Vector3(transform.position.x, 0, transform.position.z);
        Vector3 tankDirection = player.transform.InverseTransformPoint(transform.position);
        // Quaternion.Angle gives 0..180; the next line mirrors it to 0..360 when the tank is on
        // the player's left. With a 60° field of view, fov is 63, and an angle of 300 still counts
        // as seen because it is 297 or more.
        float angle = Quaternion.Angle(Quaternion.LookRotation(tankPositionXZ), player.transform.rotation);
        float fov = player.gameObject.camera.fieldOfView * 1.05f;	//isn't exact for vertical dimension 
        angle = tankDirection.x < 0 ? 360 - angle : angle;	//turning clockwise => 0..360
        return (angle <= fov) || (angle >= 360 - fov);
    }

  	public void Die (float damage) {
		if (!dead) {
            // A killing hit under 90 counts for one achievement, and 100..499 for the other. Hits
            // of 90..99 or 500 and up report neither.
            if (damage < 90)
                stats.ReportTankAKAchievement();
            if (damage >= 100 && damage < 500)
                stats.ReportTankMGAchievement();
		    player.ReportDestroyedTank();
			audio.Stop();	//Deja de sonar
			dead = true;
			// Stops Think, MoveTo and Shoot so the tank freezes before the death sequence.
			StopAllCoroutines();//Deja de ejecutar la secuencia actual
			StartCoroutine(DieCoroutine());
        }
	}
	public IEnumerator DieCoroutine() {
         player.Scores((int)score);StartCoroutine(labelscore(score));
		dustTrail.Stop();	//Deja de sacar el dustTrail
		StartCoroutine(Explode());
		yield return new WaitForSeconds(smoke.duration * 1.5f);  //Escoge la duracion del humo y la multiplica por 1.5 para esperar a explotar
		float auxTime = Time.timeSinceLevelLoad;
		// Despawn waits while the player is looking, but for at most 8 seconds.
		while (isPlayerSeeingMe() && Time.timeSinceLevelLoad - auxTime < 8) //Espera a que el player deje de ver cuando este explote
			yield return null;
            particleSystemPool.Despawn(smoke.transform);
			particleSystemPool.Despawn(dustTrail.transform);
			// This also ends labelscore and Explode if they are still running. Reset hides the
			// label again on the next spawn.
			StopAllCoroutines();	//Cuando deje de verlo para de ejecutar este coroutine
		    level.tankPool.Despawn(gameObject.transform);
	}
	
	  public IEnumerator labelscore(float score) {
     rotationLabel.gameObject.active = true;
     if(!isInEndlessMode && !isInTutorial && !isInSurvivalMode)
	     progressBar.sliderValue = (float)(progressBar.sliderValue + progressBarCount);
         rotationLabel.text= "" + score ;
         yield return new WaitForSeconds(3.7f);
         rotationLabel.text="";
         rotationLabel.gameObject.active = false;  
    }
    public IEnumerator Explode() {
        // The integer Random.Range excludes the max, so the defaults give 2..4 explosions.
        int remainingExplosions = Random.Range(minExplosions, maxExplosions);  //Con los int que puede explotar
        while (remainingExplosions > 0) {
            // The cross product gives an offset perpendicular to a random direction. Its length is
            // at most 0.65 of the extents' length.
            Vector3 position = transform.position + Vector3.Cross(Random.onUnitSphere, collider.bounds.extents * 0.65f); //Donde generar la explosión
            ParticleSystem explosion = particleSystemPool.Spawn(explosionType.transform, position, explosionType.transform.rotation).GetComponent<ParticleSystem>();
            explosion.Play();  //Play la explosion
           AudioSource audioSource = explosion.GetComponent<AudioSource>();
           audioSource.mute = !settings.IsAudioEnabled;
            explosion.transform.localScale = explosion.transform.localScale * 1.5f;  //Se agranda la explosion
            particleSystemPool.Despawn(explosion.transform, explosion.duration);
            remainingExplosions--;
            yield return new WaitForSeconds(Random.Range(0f, maxExplosionsDelay));     //Espera a que pase una explosion
        }
    }
	public Quaternion trailRotation {
		get { return Quaternion.LookRotation(transform.rotation * (Vector3.forward * -1)); }
	}
	 public float trailAlpha {
        get {
        float dist = transform.position.magnitude;
        if (dist >= maxDustTrailDist) {
            return 0;
        } else if (dist <= minDustTrailDist) {
            return maxDustTrailAlpha;
        } else {
            // With the defaults, a distance of 57.5 gives factor 0.5 and alpha 0.075.
            float factor = 1 - (dist - minDustTrailDist) / (maxDustTrailDist - minDustTrailDist);
            return factor * maxDustTrailAlpha;
        }
        }
    }
	 public float distanceToPlayerFactor {
        // This is 0 at minDistToPlayer and 1 at maxDistToPlayer, and it is not clamped outside
        // that range.
        get { return (transform.position.magnitude - minDistToPlayer) / (maxDistToPlayer - minDistToPlayer); }
    }
	public Vector3 NextTargetPosition() {
    	float angle;	//rotation axis is vertical here
    	// Turns 20..45 degrees around the origin, left or right with equal chance.
    	angle = Random.value <= 0.5f ? Random.Range(minRadialMove, maxRadialMove) : Random.Range(-maxRadialMove, -minRadialMove);
    	float distance;
    	// The new distance is never farther from the origin than the current one.
    	distance = Random.Range(minDistToPlayer, transform.position.magnitude);
		return (Quaternion.AngleAxis(angle, Vector3.up) * transform.position).normalized * distance;
	}
     public void ApplyDamage (float damage) {
        health -= damage;
		// The isPlaying check keeps the smoke from restarting on every hit.
		if (health < maxHealth / 2 && !smoke.isPlaying) smoke.Play();
        // Death needs health strictly below zero. The dead flag in Die ignores any later hits.
        if (health < 0) Die(damage);
    }
}
