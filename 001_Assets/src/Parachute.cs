/*
 * Takes a parachute object from the level's pool and keeps it following this object until Retract
 * or Break ends it. Retract plays the retract animation and drifts the parachute down and outward.
 * Break plays the break and then fall animations while dropping it to landHeight, after which
 * LandCoroutine sets it down at y 0. Both paths return it to the pool after the animation length
 * plus sleepTime. Coroutines are started and stopped by name strings, so those strings must match
 * the method names.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public partial class Parachute : MonoBehaviour {
  public GameObject parachuteType;
  public Vector3 diff = new Vector3(0, 0, 0);
  public float fallSpeed = 5.5f;
  public float landHeight = 2.0f;
  public float recoilSpeed;
  public float sleepTime = 3;
  private bool landed;
  public GameObject parachute;
  public virtual void Awake() {}

  public virtual void setLevel(LevelController l) {
    level = l;
  }

  /// <summary>
  /// setLevel must run first, because Reset reads the level's pool and prefab.
  /// </summary>
  public virtual void Activate() {
    Reset();
    StartCoroutine("FollowCoroutine");
  }

  public virtual void Reset() {
    landed = false;
    // Holder at (1,10,0) with diff (0,2,0) places the parachute at (1,12,0).
    Vector3 position = transform.position + diff;
    parachute = level.parachutePool.Spawn(level.parachutePrefab.transform, position, Quaternion.identity).gameObject;
    parachute.animation.Play("idle");
  }

  public virtual IEnumerator WaitUntilActive() {
    while (!gameObject.active){
      yield return null;
    }
  }
  
  public virtual void Retract() {
    StartCoroutine("AuxRetract");
  }

  public virtual void AuxRetract() {
    // The landed flag lets only the first of Retract or Break take effect; later calls do nothing
    // until Reset clears it.
    if (! landed) {
      landed = true;
      // Stopping the follow and break paths keeps them from moving the same parachute at the same
      // time.
      StopCoroutine("FollowCoroutine");
      StopCoroutine("BreakCoroutine");
      StopCoroutine("FreeFallCoroutine");
      StopCoroutine("AuxBreak");
      StopCoroutine("LandCoroutine");
      StartCoroutine("RetractCoroutinePar");
      StartCoroutine("FallCoroutinePar");
    }
  }
    
  public virtual void Break() {
    StartCoroutine("AuxBreak");
  }

  public virtual void AuxBreak() {
    if (! landed) {
      landed = true;
      StopCoroutine("FollowCoroutine");
      StopCoroutine("RetractCoroutinePar");
      StopCoroutine("FallCoroutinePar");
      StopCoroutine("AuxRetract");
      StartCoroutine("BreakCoroutine");
      StartCoroutine("FreeFallCoroutine");
    }
  }
  
  public virtual IEnumerator FallCoroutinePar() {
    Vector3 recoil;
    // Falling stops once y reaches 0 or below, and the height is not snapped to 0 here.
    while (parachute.transform.position.y > 0) {
      // Pushes the parachute horizontally away from the world origin along its position's
      // direction; at (3,4,0) the direction is (0.6,0.8,0) before y is zeroed.
      recoil = parachute.transform.position.normalized * recoilSpeed * Time.deltaTime;
      recoil.y = 0;
      Vector3 position = parachute.transform.position;
      position.y = position.y - fallSpeed * Time.deltaTime;
      parachute.transform.position = position;
      parachute.transform.position = parachute.transform.position + recoil;
      yield return null;
    }
  }

  public virtual IEnumerator FreeFallCoroutine() {
    // At a fallSpeed of 5.5 units per second the parachute drops until it reaches landHeight, then
    // hands over to LandCoroutine.
    while (parachute.transform.position.y > landHeight) {
      Vector3 position = parachute.transform.position;
      position.y = position.y - fallSpeed * Time.deltaTime;
      parachute.transform.position = position;
      yield return null;
    }
    StopCoroutine("FollowCoroutine");
    StopCoroutine("BreakCoroutine");
    StopCoroutine("RetractCoroutinePar");
    StopCoroutine("FallCoroutinePar");
    StopCoroutine("AuxRetract");
    StopCoroutine("AuxBreak");
    StartCoroutine("LandCoroutine");
  }

  public virtual IEnumerator LandCoroutine() {
    float timestamp = Time.time;
    parachute.animation.CrossFade("land");
    while (parachute.transform.position.y > 0) {
      Vector3 position = parachute.transform.position;
      position.y = position.y - fallSpeed * Time.deltaTime;
      parachute.transform.position = position;
      yield return null;
    }
    Vector3 landedPosition = parachute.transform.position;
    landedPosition.y = 0;
    parachute.transform.position = landedPosition;
    // Waits for the rest of the land clip plus sleepTime; a 1.0s clip after a 0.4s fall with
    // sleepTime 3 gives 3.6s.
    float time = parachute.animation["land"].length - (Time.time - timestamp) + sleepTime;
    StartCoroutine(DisableAfterSeconds(time));
    StopCoroutine("FollowCoroutine");
    StopCoroutine("BreakCoroutine");
    StopCoroutine("RetractCoroutinePar");
    StopCoroutine("FallCoroutinePar");
    StopCoroutine("FreeFallCoroutine");
    StopCoroutine("AuxRetract");
    StopCoroutine("AuxBreak");
    yield return null;
  }

  public virtual IEnumerator RetractCoroutinePar() {
    parachute.animation.CrossFade("retract");
    // Both delays count from the start of the retract; a 1.5s clip with sleepTime 3 despawns after
    // 4.5s.
    float time = parachute.animation["retract"].length + sleepTime;
    StartCoroutine(DisableAfterSeconds(time));
    StopCoroutine("FollowCoroutine");
    StopCoroutine("BreakCoroutine");
    StopCoroutine("LandCoroutine");
    StopCoroutine("FallCoroutinePar");
    StopCoroutine("FreeFallCoroutine");
    StopCoroutine("AuxRetract");
    StopCoroutine("AuxBreak");
    yield return null;
  }

  public virtual IEnumerator DisableAfterSeconds(float time) {
    yield return new WaitForSeconds(time);
    level.parachutePool.Despawn(parachute.transform);
  }
  
  public virtual IEnumerator BreakCoroutine() {
    // The clip plays at triple speed, so its real duration is length/3, and fall starts then.
    parachute.animation["break"].speed = 3;
    parachute.animation.CrossFade("break");
    yield return new WaitForSeconds(parachute.animation["break"].length / 3);
    parachute.animation.CrossFade("fall");
  }

  public virtual IEnumerator FollowCoroutine() {
    Vector3 position;
    // Loops until one of the other paths stops it by name.
    while (true) {
      position = transform.position + diff;
      parachute.transform.position = position;
      yield return null;
    }
  }
}
