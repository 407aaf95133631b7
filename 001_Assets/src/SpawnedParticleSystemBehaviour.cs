/*
 * Empties the attached particle system when a pool despawns this object, so reused instances start
 * clear.
 */
using UnityEngine;

[System.Serializable]
public class SpawnedParticleSystemBehaviour : MonoBehaviour
{
    private ParticleSystem particle;
    public virtual void Awake()
    {
        particle = (ParticleSystem) GetComponent(typeof(ParticleSystem));
    }
    
    public virtual void  OnDespawned()
    {
        particle.Clear();
    }
}
