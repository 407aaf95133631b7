/*
 * Drives the player's three-weapon arsenal: turning the weapon model toward a world target point,
 * drawing the crosshair, auto-aiming in beginner mode, switching weapons with hide and show
 * animations, and firing pooled bullets. Each frame LateUpdate turns the crosshair rectangle into
 * targetPoint by projecting its center onto the camera's far clip plane, and the next Update
 * rotates the transform toward that point. Firing runs through one controller coroutine per
 * weapon, started by StartShootCoroutine. Switching weapons and Disable stop all coroutines, so
 * shooting resumes only through ChangeWeaponCoroutine or Enable. Spawned bullets receive a
 * reference back to this component, and ReportHitBullet counts hits against shots for hitRatio.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class WeaponsController : MonoBehaviour
{
    /// <summary>
    /// Maximum turn rate in degrees per second, passed to RotateTowards in Update and scaled there
    /// by pad sensitivity in beginner mode.
    /// </summary>
    public int angularSpeed = 1;
    /// <summary>
    /// Offset from the player's position, applied once in Awake to place the weapon and the initial
    /// target point.
    /// </summary>
    public Vector3 delta;
    public GameObject player;
    /// <summary>
    /// Its light intensity is raised for one or more frames on each shot, and Update keeps it one
    /// unit ahead of the weapon at the player's height.
    /// </summary>
    public GameObject shootLight = null;

    /// <summary>
    /// Each per-weapon lookup below (ammo, muzzle offset, clip names, crosshair texture, shoot
    /// coroutine) branches on these three values.
    /// </summary>
    public enum WeaponType {AK, MG, BZ};
    public WeaponType currentWeapon;

    public bool AKEnabled = true;
    /// <summary>
    /// Rounds left, decremented once per shot; the ammo property divides it by AKMaxAmmo.
    /// </summary>
    public float AKAmmo = 60;
    public GameObject AKBullet;
    public float AKMaxAmmo = 60;
    public UnityEngine.Texture AKPeepholeTexture;
    /// <summary>
    /// Minimum time, measured from the last frame the button was down, that an AK shot waits before
    /// returning to idle.
    /// </summary>
    public float AKRepeatShootTime = 0.25f;
    /// <summary>
    /// Muzzle offset in weapon-local space; rotated by the weapon's rotation before being added to
    /// its position when a bullet spawns.
    /// </summary>
    public Vector3 AKShootDelta = new Vector3(0.09f,0.832f, 0.45f);

    public bool MGEnabled = true;
    public float MGAmmo = 180;
    public float MGMaxAmmo = 180;
    /// <summary>
    /// Pause after each MG round; a round takes one frame plus this lapse, so at 0.2 s the rate
    /// stays under five rounds per second.
    /// </summary>
    public float MGShootsLapse = 0.2f;
    public GameObject MGBullet;
    public UnityEngine.Texture MGPeepholeTexture;
    public Vector3 MGShootDelta = new Vector3(0.22f, 0.7f, 0.9f);

    public bool BZEnabled = true;
    public float BZAmmo = 8;
    public float BZMaxAmmo = 8;
    /// <summary>
    /// Seconds for the bazooka flash to fade linearly from full intensity to zero.
    /// </summary>
    public float BZLightDecay = 2f;
    /// <summary>
    /// Delay between the bazooka trigger and the actual bullet spawn and flash.
    /// </summary>
    public float BZLightLapse = 0.5f;
    public GameObject BZBullet;
    public UnityEngine.Texture BZPeepholeTexture;
    public Vector3 BZShootDelta = new Vector3(0.05f, 0.86f, 0.5f);

    // Crosshair properties
    public float peepholeSize = 0.05f;          // Crosshair relative size
    public float peepholeIPhoneSize = 0.07f;    // Crosshair relative size for iPhone
    /// <summary>
    /// Non-beginner mode lifts the crosshair above the touch point by its width times this factor.
    /// </summary>
    public float peepholeIPadDistanceFactor = 1.5f;     // iPad's crosshair distance factor
    public float peepholeIPhoneDistanceFactor = 2;      // iPhone's crosshair distance factor
    /// <summary>
    /// Auto-aim snaps only when the nearest entity's adjusted screen position is within this many
    /// pixels of the crosshair center.
    /// </summary>
    public float autoAimRadius = 50f;           // Radius allowed for the auto-aim
    /// <summary>
    /// These factors are multiplied by the screen size and applied to the entity's GUI-space point;
    /// subtracting a negative Y factor pushes the point down the screen, e.g. -0.0143 * 768 moves
    /// it about 11 px lower.
    /// </summary>
    public float privateAutoAimYAdjustmentFactor = -0.0143f; // Y factor for private entity auto-aim
    public float boxAutoAimYAdjustmentFactor = -0.0303f;     // Y factor for box entity auto-aim
    public float tankAutoAimYAdjustmentFactor = -0.0263f;    // Y factor for tank entity auto-aim
    public float hummerAutoAimYAdjustmentFactor = -0.0263f;  // Y factor for hummer entity auto-aim
    public float shellAutoAimXAdjustmentFactor = 0.0017f;    // X factor for shell entity auto-aim
    public float shellAutoAimYAdjustmentFactor = -0.0345f;    // y factor for shell entity auto-aim

    /// <summary>
    /// Shared settings object supplying beginner mode, pad sensitivity, audio and first-time flags.
    /// </summary>
    private GeneralSettings settings = GeneralSettings.GetInstance();
    /// <summary>
    /// Cleared by Disable; blocks rotation in Update and crosshair drawing in OnGUI.
    /// </summary>
    private bool wpEnabled = true;
    private ViewController view;
    /// <summary>
    /// World point the weapon turns toward and bullets are aimed at; rewritten in LateUpdate.
    /// </summary>
    private Vector3 targetPoint;
    private int shotBullets;
    private int hitBullets;
    /// <summary>
    /// Holds the Time.time of the latest frame in which the shoot button was reported down.
    /// </summary>
    private float timeSinceLastButtonDown;
    /// <summary>
    /// True while a weapon change or a bazooka shot is in progress; blocks the selectedWeapon
    /// setter.
    /// </summary>
    private bool isOnChange = false;
    /// <summary>
    /// Screen position and distance of the nearest candidate found by the auto-aim scan; infinity
    /// means nothing found yet.
    /// </summary>
    private Vector3 closestEnemyToPeepholePosition = new Vector3(Mathf.Infinity, Mathf.Infinity, 0);
    private float closestEnemyToPeepholeMagnitude = Mathf.Infinity;
    private L18n l18n;
    /// <summary>
    /// GUI-space crosshair rectangle (y grows downward), written in LateUpdate and drawn in OnGUI.
    /// </summary>
    private Rect peepholeRect;
    /// <summary>
    /// Bullet pools resolved by name in Start; each shot coroutine spawns from one of them.
    /// </summary>
    private SpawnPool akBulletPool, bzBulletPool, mgBulletPool;

    /// <summary>
    /// Order matters: the player components are fetched before the positions they are used with,
    /// and ammo is zeroed for disabled weapons before the idle clip plays and the shoot coroutine
    /// starts.
    /// </summary>
    public void Awake() {
        view = (ViewController)player.GetComponent(typeof(ViewController));
        status = (StatusController)player.GetComponent(typeof(StatusController));
        targetPoint = player.transform.position + delta + Vector3.forward * 10;
        transform.position = player.transform.position + delta;
        l18n = GetComponent(typeof(L18n)) as L18n;
        // Takes the first LevelController found in the scene; its entity pools feed auto-aim.
        level = FindObjectsOfType(typeof(LevelController))[0] as LevelController;
        InitAmmo();
        animation.Play(GetIdleWeaponClipId(currentWeapon));
        StartShootCoroutine(currentWeapon);

        // The first-time flags are cleared right after notifying, so each notice appears once and
        // never on level 0.
        if (LevelController.level > 0 && MGEnabled && settings.IsFirstTimeWithMG) {
            status.Notify(status.getL18n().Get("The machine gun is available for the first time"));
            settings.IsFirstTimeWithMG = false;
        }
        if (LevelController.level > 0 && BZEnabled && settings.IsFirstTimeWithBZ) {
            status.Notify(status.getL18n().Get("The bazooka is available for the first time"));
            settings.IsFirstTimeWithBZ = false;
        }
    }

    /// <summary>
    /// Pools are looked up here, after Awake has already started the shoot coroutine.
    /// </summary>
    public void Start() {
        akBulletPool = PoolManager.Pools["AKBulletPool"];
        bzBulletPool = PoolManager.Pools["BZBulletPool"];
        mgBulletPool = PoolManager.Pools["MGBulletPool"];
    }

    /// <summary>
    /// A disabled weapon gets zero ammo, so its ammo ratio reads 0 and its controller never fires:
    /// the AK plays its aim clip, the MG skips its fire loop and the bazooka just waits.
    /// </summary>
    public void InitAmmo() {
        AKAmmo = AKEnabled ? AKAmmo : 0;
        MGAmmo = MGEnabled ? MGAmmo : 0;
        BZAmmo = BZEnabled ? BZAmmo : 0;
    }

    /// <summary>
    /// Stops every shooting and weapon-change coroutine; isOnChange is left as it was, which is why
    /// Enable resets it.
    /// </summary>
    public void Disable() {
        StopAllCoroutines();
        wpEnabled = false;
        HideWeapons();
    }

    /// <summary>
    /// isOnChange is cleared because a change coroutine stopped by Disable never reaches its own
    /// reset; shooting restarts at once without waiting for the show animation.
    /// </summary>
    public void Enable() {
        wpEnabled = true;
        isOnChange = false;
        StartCoroutine(ShowWeapons());
        StartShootCoroutine(currentWeapon);
    }

    /// <summary>
    /// The crosshair is a square of min(screen width, height) * peepholeSize, e.g. 768 * 0.05 =
    /// 38.4 px on a 1024x768 screen.
    /// </summary>
    public Rect ComputePeepholeRect() {
        float peepholeWidth = Mathf.Min(Screen.height, Screen.width) * peepholeSize;
        Vector3 center;
        float x, y;

        // Touch mode follows the finger directly without clamping or auto-aim.
        if(!settings.IsBeginnerModeEnabled) { // If BeginnerMode isn't activated
            center = view.touchPosition;
            x = view.touchPosition.x - peepholeWidth / 2;
            float factor = peepholeIPadDistanceFactor;// Apply different factors to Y for compatibility reasons
            // Touch y counts from the bottom, so it is flipped to GUI space and the square is
            // raised above the finger: touch y 300 on 768 gives 768 - 300 - 38.4 * 1.5 = 410.4.
            y = Screen.height - view.touchPosition.y - peepholeWidth * factor;
            peepholeRect = new Rect(x, y, peepholeWidth, peepholeWidth);     
        }
        else { // If  BeginnerMode is activated
            center = view.beginnerModePosition;

            // Keep the crosshair inside the screen
            x = Mathf.Max(center.x - peepholeWidth / 2, 0);
            // The Max and Min pair clamps x into [0, width - size] so the whole square stays on
            // screen; y is clamped the same way below.
            x = Mathf.Min(x, Screen.width - peepholeWidth);
            y = Mathf.Max(Screen.height - center.y - peepholeWidth / 2, 0);
            y = Mathf.Min(y, Screen.height - peepholeWidth);

            // For every enemy we are aiming to, we automatically locate the crosshair to its relative location 
            if(settings.IsBeginnerModeEnabled && currentWeapon != WeaponType.BZ) {
                // The scan only lowers these values, so they must be reset before the first pool
                // is checked.
                closestEnemyToPeepholePosition = new Vector3(Mathf.Infinity, Mathf.Infinity, 0); // Ensure that no previous random values are used
                closestEnemyToPeepholeMagnitude = Mathf.Infinity; // Ensure that no previous random values are used

                // Distances are measured from the center of the clamped square, not from the raw
                // pad position.
                Vector3 peepholeCenterPosition = new Vector3(x + peepholeWidth / 2, y + peepholeWidth / 2);
                ComputeClosestEntityToPeepHoleInEntityPool(level.ammoBoxPool, peepholeCenterPosition);
                ComputeClosestEntityToPeepHoleInEntityPool(level.healthBoxPool, peepholeCenterPosition);
                ComputeClosestEntityToPeepHoleInEntityPool(level.privatePool, peepholeCenterPosition);
                ComputeClosestEntityToPeepHoleInEntityPool(level.tankPool, peepholeCenterPosition);
                ComputeClosestEntityToPeepHoleInEntityPool(level.hummerPool, peepholeCenterPosition);
                ComputeClosestEntityToPeepHoleInEntityPool(level.shellPool, peepholeCenterPosition);
                ComputeClosestEntityToPeepHoleInList(level.trainingBoxes, peepholeCenterPosition);

                // When nothing is found the magnitude stays infinite and the clamped position is
                // kept.
                if(closestEnemyToPeepholeMagnitude <= autoAimRadius) {
                    x = closestEnemyToPeepholePosition.x - peepholeWidth / 2;
                    y = closestEnemyToPeepholePosition.y - peepholeWidth / 2;
                }             
            }

            peepholeRect = new Rect(x, y, peepholeWidth, peepholeWidth);  
        }
        return peepholeRect;
    }

    /// <summary>
    /// Folds this pool into the shared nearest-entity fields; results accumulate across successive
    /// calls.
    /// </summary>
    public void ComputeClosestEntityToPeepHoleInEntityPool(SpawnPool entityPool, Vector3 peepholeCenterPosition) {
        // An empty pool returns before the loop.
        if(entityPool.Count == 0) return; // Number of instances must be > 0 to avoid errors

        foreach(Transform transformInstance in entityPool) {
            GameObject instance = transformInstance.gameObject;
            // Pooled instances that are inactive are skipped, as are dead soldiers and vehicles,
            // already-hit boxes, and anything not matched by name or the Shell tag.
            if(instance != null && instance.gameObject.active) {
                // Crosshair-Target distance only for targets that are still alive or not hit
                if((instance.name == "Private" && !((PrivateBehaviour)instance.GetComponent(typeof(PrivateBehaviour))).dead ||
                   (instance.name == "Tank" && !((TankBehaviour)instance.GetComponent(typeof(TankBehaviour))).dead) ||
                   (instance.name == "Hummer" && !((HummerBehaviour)instance.GetComponent(typeof(HummerBehaviour))).dead) ||
                   ((instance.name == "AmmoBox" || instance.name == "HealthBox") && !((BoxBehaviour)instance.GetComponent(typeof(BoxBehaviour))).hit) ||
                   (instance.tag == "Shell"))) {

                    // Only entities inside the camera view are considered
                    Plane[] frustumPlanes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
                    // Only entities whose collider bounds touch the main camera's frustum count.
                    if(GeometryUtility.TestPlanesAABB(frustumPlanes, instance.collider.bounds)) {
                        // Compute closest entity to crosshair center point
                        Vector3 instancesPosition = Camera.main.WorldToScreenPoint(instance.transform.position);
                        // Screen y is flipped into GUI space so it can be compared with the
                        // crosshair rectangle.
                        Vector2 entitiesPosition = new Vector2(instancesPosition.x, Camera.main.pixelHeight - instancesPosition.y);

                        // Apply Auto Aim Adjustments
                        if(instance.name == "Private") entitiesPosition.y -= privateAutoAimYAdjustmentFactor * Screen.height;
                        else if(instance.name == "Tank") entitiesPosition.y -= tankAutoAimYAdjustmentFactor * Screen.height;
                        else if(instance.name == "AmmoBox" || instance.name == "HealthBox") entitiesPosition.y -= boxAutoAimYAdjustmentFactor * Screen.height;
                        else if(instance.name == "Hummer") entitiesPosition.y -= hummerAutoAimYAdjustmentFactor * Screen.height;
                        else if (instance.tag == "Shell") {
                            // Shells are the only entities also shifted horizontally, by a
                            // fraction of the screen width.
                            entitiesPosition.x += shellAutoAimXAdjustmentFactor * Screen.width;
                            entitiesPosition.y -= shellAutoAimYAdjustmentFactor * Screen.height;
                        }

                        // Compute radius of the closest entity to the peephole (magnitude)
                        Vector2 peepholeToEnemyDistance = entitiesPosition - new Vector2(peepholeCenterPosition.x, peepholeCenterPosition.y);
                        // Pixel distance from the adjusted entity point to the crosshair center.
                        float magnitude = peepholeToEnemyDistance.magnitude;

                        // Update position point of the closest entity
                        if(closestEnemyToPeepholeMagnitude > magnitude) {
                            // Strict comparison: on a tie the entity found first keeps the spot.
                            closestEnemyToPeepholePosition = entitiesPosition;
                            closestEnemyToPeepholeMagnitude = magnitude;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same nearest search for plain lists, but with no liveness check and no aim adjustment; null
    /// entries are skipped.
    /// </summary>
    public void ComputeClosestEntityToPeepHoleInList(System.Collections.Generic.List<GameObject> entityList, Vector3 peepholeCenterPosition) {
        foreach(GameObject instance in entityList) {
            if(instance != null) {
                Plane[] frustumPlanes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
                if(GeometryUtility.TestPlanesAABB(frustumPlanes, instance.collider.bounds)) {
                    Vector3 instancesPosition = Camera.main.WorldToScreenPoint(instance.transform.position);
                    Vector2 entitiesPosition = new Vector2(instancesPosition.x, Camera.main.pixelHeight - instancesPosition.y);

                    Vector2 peepholeToEnemyDistance = entitiesPosition - new Vector2(peepholeCenterPosition.x, peepholeCenterPosition.y);
                    float magnitude = peepholeToEnemyDistance.magnitude;

                    if(closestEnemyToPeepholeMagnitude > magnitude) {
                        closestEnemyToPeepholePosition = entitiesPosition;
                        closestEnemyToPeepholeMagnitude = magnitude;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Nothing moves while the game is paused (timeScale 0) or the weapons are disabled.
    /// </summary>
    public void Update() {
        if (Time.timeScale > 0 && wpEnabled) {
            Quaternion rotation = Quaternion.LookRotation(targetPoint - transform.position);
            if(Time.deltaTime > 0) {
                // Each frame turns at most deltaTime * angularSpeed * sensitivity degrees, e.g.
                // 0.02 * 90 * 1 = 1.8 degrees.
                float sensitivity = !settings.IsBeginnerModeEnabled ? 1f : settings.PadSensitivity;
                transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, Time.deltaTime * angularSpeed * sensitivity);
            }
            
            if(shootLight) {
                shootLight.transform.position = transform.position + transform.rotation * Vector3.forward;
                // The second assignment pins the light to the player's height after placing it
                // ahead of the weapon.
                shootLight.transform.position = new Vector3(shootLight.transform.position.x, player.transform.position.y, shootLight.transform.position.z);
            }

            // Recorded every frame the button is down; the AK repeat delay measures from this
            // timestamp.
            if(status.isShootButtonDown) timeSinceLastButtonDown = Time.time;

            // Draws the current muzzle-to-target line in the editor's Scene view.
            Debug.DrawLine(transform.position + transform.rotation * shootDelta, targetPoint, Color.white);
        }
    }

    /// <summary>
    /// Runs after Update, so the new targetPoint steers the weapon on the following frame.
    /// </summary>
    public void LateUpdate() {
        if (Time.timeScale > 0) {
            // Read as (touch mode with a target touch) or beginner mode; otherwise the crosshair
            // and target stay as they were.
            if(!settings.IsBeginnerModeEnabled && view.isTargetTouch || settings.IsBeginnerModeEnabled) {
                peepholeRect = ComputePeepholeRect();
                Vector2 peepholeCenter = peepholeRect.center;
                // GUI y is flipped back to screen space, and depth farClipPlane puts the target at
                // the camera's far distance.
                Vector3 unitySpacePeepholeCoords = new Vector3(peepholeCenter.x, Screen.height - peepholeCenter.y, player.camera.farClipPlane);
                targetPoint = player.camera.ScreenToWorldPoint(unitySpacePeepholeCoords);
            }
        }
    }

    /// <summary>
    /// Lets callers tell whether a selectedWeapon assignment would be accepted.
    /// </summary>
    public bool isChangeWeaponEnabled {
        get {
            return !isOnChange;
        }
    }

    public WeaponType selectedWeapon {
        get {
            return currentWeapon;
        }
        // An assignment during a change or bazooka shot is silently ignored; otherwise any shot in
        // progress is stopped and the hide/show sequence begins.
        set {
            if(!isOnChange){
                isOnChange = true;
                StopAllCoroutines();
                WeaponType lastWeapon = currentWeapon;
                currentWeapon = value;
                StartCoroutine(ChangeWeaponCoroutine(lastWeapon, currentWeapon));
            }
        }
    }

    /// <summary>
    /// Uses the same visibility rule as LateUpdate and draws the rectangle computed there.
    /// </summary>
    public void OnGUI() { // Draw Crosshair
        if(!settings.IsBeginnerModeEnabled && view.isTargetTouch || settings.IsBeginnerModeEnabled) {
            if(!status.isDied && wpEnabled) GUI.DrawTexture(peepholeRect, GetPeepholeTexture(currentWeapon));
        }
    }

    /// <summary>
    /// Ammo left as a 0 to 1 fraction of the maximum, e.g. 45 AK rounds / 60 = 0.75.
    /// </summary>
    public float ammo {
        get {
            float ammo = 0;
            WeaponType w = currentWeapon;
            if (w == WeaponType.AK) ammo = AKAmmo / AKMaxAmmo;
            else if (w == WeaponType.MG) ammo = MGAmmo / MGMaxAmmo;
            else if (w == WeaponType.BZ) ammo = BZAmmo / BZMaxAmmo;
            return ammo;
        }
    }

    /// <summary>
    /// Muzzle offset of the current weapon; only Update's debug line reads it in this class.
    /// </summary>
    public Vector3 shootDelta {
        get {
            Vector3 d = new Vector3();
            WeaponType w = currentWeapon;
            if (w == WeaponType.AK) d = this.AKShootDelta;
            else if (w == WeaponType.MG) d = this.MGShootDelta;
            else if (w == WeaponType.BZ) d = this.BZShootDelta;
            return d;
        }
    }

    /// <summary>
    /// Starts the endless controller loop of the given weapon; callers stop any previous one first.
    /// </summary>
    public void StartShootCoroutine(WeaponType weapon) {
        WeaponType w = weapon;
        if (w == WeaponType.AK) StartCoroutine(AKShootControllerCoroutine());
        else if (w == WeaponType.MG) StartCoroutine(MGShootControllerCoroutine());
        else if (w == WeaponType.BZ) StartCoroutine(BZShootControllerCorouine());
    }

    /// <summary>
    /// Maps a weapon to its animation clip name; these names must exist in the attached Animation
    /// component.
    /// </summary>
    public string GetHideWeaponClipId(WeaponType weapon) {
        string wpId = null;
        WeaponType w = weapon;
        if (w == WeaponType.AK) wpId = "leaveAK";
        else if (w == WeaponType.MG) wpId = "leaveMG";
        else if (w == WeaponType.BZ) wpId = "leaveBZ";
        return wpId;
    }

    public string GetShowWeaponClipId(WeaponType weapon) {
        string wpId = null;
        WeaponType w = weapon;
        if (w == WeaponType.AK) wpId = "pickAK";
        else if (w == WeaponType.MG) wpId = "pickMG";
        else if (w == WeaponType.BZ) wpId = "pickBZ";
        return wpId;
    }

    public string GetIdleWeaponClipId(WeaponType weapon) {
        string wpId = null;
        WeaponType w = weapon;
        if (w == WeaponType.AK) wpId = "idleAK";
        else if (w == WeaponType.MG) wpId = "idleMG";
        else if (w == WeaponType.BZ) wpId = "idleBZ";
        return wpId;
    }

    public Texture GetPeepholeTexture(WeaponType weapon) {
        Texture peephole = null;
        WeaponType w = weapon;
        if (w == WeaponType.AK) peephole = this.AKPeepholeTexture;
        else if (w == WeaponType.MG) peephole = this.MGPeepholeTexture;
        else if (w == WeaponType.BZ) peephole = this.BZPeepholeTexture;
        return peephole;
    }

    /// <summary>
    /// The hide clip is slowed to half speed before it plays.
    /// </summary>
    public void HideWeapons() {
        string ani = GetHideWeaponClipId(currentWeapon);
        animation[ani].speed = 0.5f;
        animation.Play(ani);
    }

    /// <summary>
    /// The wait only delays the end of this coroutine; Enable does not wait for it.
    /// </summary>
    public IEnumerator ShowWeapons() {
        string ani = GetShowWeaponClipId(currentWeapon);
        animation.Play(ani);
        yield return new WaitForSeconds(animation[ani].length);
    }

    /// <summary>
    /// Hides the old weapon, shows the new one, then clears isOnChange and restarts shooting, so
    /// firing is impossible for the full length of both clips.
    /// </summary>
    public IEnumerator ChangeWeaponCoroutine(WeaponType from, WeaponType to) {
        string hide = GetHideWeaponClipId(from);
        string show = GetShowWeaponClipId(to);
        string idle = GetIdleWeaponClipId(to);
        animation.Play(hide);
        yield return new WaitForSeconds(animation[hide].length);
        animation.Play(show);
        yield return new WaitForSeconds(animation[show].length);
        isOnChange = false;
        animation.Play(idle);
        StartShootCoroutine(to);
    }

    /// <summary>
    /// Raises isOnChange for each shot so the weapon cannot be switched mid-shot.
    /// </summary>
    public IEnumerator BZShootControllerCorouine() {
        while (true) {
            while (!status.isShootButtonDown)
                yield return null;
            if (BZAmmo > 0) {
                isOnChange = true;
                animation["shootBZ"].speed = 1.5f;
                animation.CrossFade("shootBZ");
                // Ammo is taken at the trigger, before the delayed spawn.
                BZAmmo--;
                // Runs separately so the spawn delay overlaps the fire animation instead of
                // lengthening the loop.
                StartCoroutine(BZShootCoroutine());
                // Dividing by 1.5 matches the raised clip speed: a 1.5 s clip plays in 1 s.
                yield return new WaitForSeconds(animation["shootBZ"].length / 1.5f);
                animation.CrossFade("idleBZ");
                isOnChange = false;
            } else
                yield return null;
        }
    }

    /// <summary>
    /// Fades the flash linearly, e.g. with a decay of 2 s the intensity is 1 after 1 s.
    /// </summary>
    public IEnumerator BZShootLightCoroutine() {
        float maxIntensity = 2f;
        float currentTime;
        float timestamp = Time.time;
        shootLight.light.intensity = maxIntensity;
        // The first frame always shows full intensity before the fade begins.
        yield return null;
        while(true){
            currentTime = Time.time - timestamp;
            if(currentTime >= BZLightDecay) break;
            shootLight.light.intensity = (1-currentTime/BZLightDecay)*maxIntensity;
            yield return null;
        }
        shootLight.light.intensity = 0;
    }

    /// <summary>
    /// Aims at targetPoint as it is after the BZLightLapse delay, not as it was at the trigger.
    /// </summary>
    public IEnumerator BZShootCoroutine() {
        yield return new WaitForSeconds(BZLightLapse);
        StartCoroutine(BZShootLightCoroutine());
        Quaternion targetRotation = Quaternion.LookRotation(this.targetPoint - transform.position);
        GameObject bullet = bzBulletPool.Spawn(BZBullet.transform, transform.position + (transform.rotation * BZShootDelta), targetRotation).gameObject;
        AudioSource audioSource = (AudioSource) bullet.GetComponent(typeof(AudioSource)); 
        // Each spawned bullet's audio is muted when audio is off in the settings.
        audioSource.mute = settings.IsAudioEnabled ? false : true;
        (bullet.GetComponent(typeof(BZBulletController)) as BZBulletController).weapons = this;
        // Every spawn counts toward hitRatio's denominator.
        shotBullets++;
    }

    /// <summary>
    /// Cycle: aim-in clip at double speed, fire while held and ammo lasts, then an out clip that a
    /// new press cuts short.
    /// </summary>
    public IEnumerator MGShootControllerCoroutine() {
        while (true) {
            while (!status.isShootButtonDown)
                yield return null;
            float timestamp = Time.time;
            // The aim-in wait is a fifth of the clip's length, e.g. 0.2 s for a 1 s clip, ending
            // early if the button is released.
            float timelapse = animation["aimMG"].length * 0.2f;
            animation["aimMG"].speed = 2;
            animation.CrossFade("aimMG");
            while (status.isShootButtonPressed && Time.time - timestamp < timelapse)
                yield return null;
            while (status.isShootButtonPressed && MGAmmo > 0) {
                animation.Play("shootMG");
                // Waits for the whole round including MGShootsLapse; ammo is decremented only
                // after the round spawns.
                yield return StartCoroutine(MGShootCoroutine());
                MGAmmo--;
            }
            animation.CrossFade("outMG");
            timestamp = Time.time;
            timelapse = animation["outMG"].length;
            // A new press ends this wait and starts the next cycle.
            while (!status.isShootButtonDown && Time.time - timestamp < timelapse)
                yield return null;
        }
    }

    /// <summary>
    /// The flash stays on for one frame before the bullet spawns and is switched off.
    /// </summary>
    public IEnumerator MGShootCoroutine() {
        shootLight.light.intensity = 2;
        yield return null;
        Quaternion targetRotation = Quaternion.LookRotation(this.targetPoint - transform.position);
        GameObject bullet = mgBulletPool.Spawn(MGBullet.transform, transform.position + (transform.rotation * MGShootDelta), targetRotation).gameObject;
        AudioSource audioSource = (AudioSource) bullet.GetComponent(typeof(AudioSource)); 
        audioSource.mute = settings.IsAudioEnabled ? false : true;
        (bullet.GetComponent(typeof(AKMGBulletBehaviour)) as AKMGBulletBehaviour).weapons = this;
        shotBullets++;
        shootLight.light.intensity = 0;
        yield return new WaitForSeconds(MGShootsLapse);
    }

    /// <summary>
    /// Each press restarts AKShootCoroutine by name, which is what allows StopCoroutine to cancel
    /// the previous shot's pending waits.
    /// </summary>
    public IEnumerator AKShootControllerCoroutine() {
        while (true) {
            while (!status.isShootButtonDown)
                yield return null;
            StopCoroutine("AKShootCoroutine");
            StartCoroutine("AKShootCoroutine");
            yield return null;
        }
    }

    /// <summary>
    /// One press fires at most one round; with no ammo only the aim clip plays.
    /// </summary>
    public IEnumerator AKShootCoroutine() {
        float timestamp = 0f;         
        if (AKAmmo > 0) {
            shootLight.light.intensity = 6;
            animation.Play("shootAK");
            timestamp = Time.time;
            AKAmmo--;
            Quaternion targetRotation = Quaternion.LookRotation(this.targetPoint - transform.position);
            GameObject bullet = akBulletPool.Spawn(AKBullet.transform, transform.position + (transform.rotation * AKShootDelta), targetRotation).gameObject;
            AudioSource audioSource = (AudioSource) bullet.GetComponent(typeof(AudioSource)); 
            audioSource.mute = settings.IsAudioEnabled ? false : true;
            shotBullets++;
            (bullet.GetComponent(typeof(AKMGBulletBehaviour)) as AKMGBulletBehaviour).weapons = this;
            // Keeps the muzzle flash visible for one frame.
            yield return null;
            shootLight.light.intensity = 0;
            animation["shootAK"].speed = 1.5f;
            // Waits 75% of the remaining clip time, e.g. (0.8 - 0.02) * 0.75 = 0.585 s.
            yield return new WaitForSeconds((animation["shootAK"].length - (Time.time - timestamp)) * 0.75f);
            if (AKRepeatShootTime > 0)
                yield return new WaitForSeconds(AKRepeatShootTime - (Time.time - timeSinceLastButtonDown));
            animation.CrossFade("idleAK", 0.2f);
        } else {
            animation.Play("aimAK");
            yield return new WaitForSeconds(animation["aimAK"].length);
        }
    }

    /// <summary>
    /// Increments the hit count that hitRatio divides by the shot count.
    /// </summary>
    public void ReportHitBullet() {
        hitBullets++;
    }

    /// <summary>
    /// Returns 0 before any shot instead of dividing by zero; 3 hits over 12 shots gives 0.25.
    /// </summary>
    public float hitRatio {
        get {
            float hb = hitBullets;
            float sb = shotBullets;
            return sb <= 0 ? 0 : (hb / sb);
        }
    }
}
