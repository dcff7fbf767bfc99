using UnityEngine;

public class ParticleSystemPool: ObjectPool<PooledPartitionSystem>
{
	protected override bool IsObjectAvailable(PooledPartitionSystem pooledObject)
	{
		return pooledObject.isAvailable;
	}
}
