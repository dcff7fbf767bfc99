/*
 * Pools particle systems, treating one as free while its isAvailable flag is true.
 */
using UnityEngine;

public class ParticleSystemPool: ObjectPool<PooledParticleSystem>
{
	protected override bool IsObjectAvailable(PooledParticleSystem pooledObject)
	{
		return pooledObject.isAvailable;
	}
}
