/*
 * Caches its required ParticleSystem in Awake and carries the isAvailable flag that the pool
 * checks.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class PooledParticleSystem: MonoBehaviour
{
	public bool isAvailable = true;

	public new ParticleSystem ParticleSystem{ get; private set; }

	private void Awake()
	{
		this.ParticleSystem = GetComponent<ParticleSystem>();
	}
}
