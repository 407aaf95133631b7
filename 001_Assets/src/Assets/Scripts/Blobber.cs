/*
 * Spawns a companion object from the "BlobPool" pool at Start, keeps it at a fixed offset from
 * this object every frame, and returns it to that pool when this object is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class Blobber : MonoBehaviour 
{
	public GameObject blobType;
	public Vector3 deltaPosition;
	public Vector3 deltaRotation;
	private GameObject blob;
	private SpawnPool blobPool;

	public virtual void Awake () {
		useGUILayout = false;
	}

	public virtual void Start () {
		blobPool = PoolManager.Pools["BlobPool"];
		blob = blobPool.Spawn(blobType.transform).gameObject;
	 	blob.transform.position = transform.position + deltaPosition;
	}

	public virtual void Update () {
		blob.transform.position = transform.position + deltaPosition;
		Quaternion drot = Quaternion.Euler(deltaRotation.x, deltaRotation.y, deltaRotation.z);
		// LookRotation turns the blob to face back toward this object, and the deltaRotation
		// angles are then applied in the blob's own frame.
		blob.transform.rotation = Quaternion.LookRotation(transform.position - blob.transform.position) * drot;
	}
	
	public virtual void OnDestroy () {
		// A blob that was never spawned is not despawned.
		if (blob != null)
			blobPool.Despawn(blob.transform);
	}

	public virtual GameObject Blob {
		get {
			return blob;
		}
	}
}
