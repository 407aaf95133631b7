// Stand-in for PoolManager (Path-o-logical's pooling plug-in): spawn pools that reuse instances.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

// Pools live in the loaded scene and die with it, so each look-up searches the scene.
public class SpawnPoolsDict
{
	public SpawnPool this[string poolName] {
		get {
			foreach (SpawnPool pool in Object.FindObjectsOfType(typeof(SpawnPool)))
				if (pool.poolName == poolName) return pool;
			throw new KeyNotFoundException("PoolManager: no SpawnPool named " + poolName + " in the scene");
		}
	}
}

public class SpawnPool : MonoBehaviour, IEnumerable<Transform>
{
	public string poolName = "";

	readonly List<Transform> spawned = new List<Transform>();
	readonly List<Transform> despawned = new List<Transform>();
	readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>(ReferenceEqualityComparer.Instance);
	readonly Dictionary<Transform, int> spawnNumber = new Dictionary<Transform, int>(ReferenceEqualityComparer.Instance);
	int spawns;

	public virtual Transform Spawn(Transform prefab) {
		return Spawn(prefab, prefab.position, prefab.rotation);
	}

	public virtual Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) {
		Prune();
		Transform inst = despawned.Find(t => prefabOf[t] == prefab);
		if (inst != null) {
			despawned.Remove(inst);
		} else {
			inst = (Transform) Object.Instantiate(prefab, pos, rot);
			inst.parent = transform;
			prefabOf[inst] = prefab;
		}
		inst.position = pos;
		inst.rotation = rot;
		spawned.Add(inst);
		spawnNumber[inst] = ++spawns;
		inst.gameObject.SetActiveRecursively(true);
		inst.gameObject.BroadcastMessage("OnSpawned");
		return inst;
	}

	public virtual void Despawn(Transform instance) {
		Prune();
		if (!spawned.Remove(instance)) {
			Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " is not a spawned instance of this pool");
			return;
		}
		despawned.Add(instance);
		instance.gameObject.BroadcastMessage("OnDespawned");
		instance.gameObject.SetActiveRecursively(false);
	}

	// After the delay in game time; skipped if that spawning was despawned meanwhile.
	public virtual void Despawn(Transform instance, float seconds) {
		StartCoroutine(DespawnAfter(instance, spawnNumber.ContainsKey(instance) ? spawnNumber[instance] : 0, seconds));
	}

	IEnumerator DespawnAfter(Transform instance, int number, float seconds) {
		yield return new WaitForSeconds(seconds);
		if (instance != null && spawned.Contains(instance) && spawnNumber[instance] == number) Despawn(instance);
	}

	public int Count {
		get { Prune(); return spawned.Count; }
	}

	public IEnumerator<Transform> GetEnumerator() {
		Prune();
		return new List<Transform>(spawned).GetEnumerator();
	}
	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

	// Instances destroyed outside the pool are forgotten.
	void Prune() {
		spawned.RemoveAll(t => t == null);
		despawned.RemoveAll(t => t == null);
	}
}
