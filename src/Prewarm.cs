/*
 * Runs the pooled waterfall cloud particle systems once at startup. A coroutine takes startCount
 * systems from each of the two cloud pools and activates them at the origin. After 0.1 seconds it
 * moves them to this object's position, and after another 0.1 seconds it deactivates them and
 * marks them available again.
 */
using System.Collections;
using UnityEngine;

public class Prewarm : MonoBehaviour 
{
    PooledParticleSystem frontClouds;
    PooledParticleSystem backClouds;

    private void Start()
    {
        StartCoroutine(Init(0.1f));
    }

    IEnumerator Init(float delay)
    {
        // One WaitForSeconds instance is created and yielded three times.
        WaitForSeconds wait = new WaitForSeconds(delay);

        PooledParticleSystem[] frontClouds = ObtainParticleSystems(Game.Factory.WaterfallFrontCloudsPool, Game.Factory.WaterfallFrontCloudsPool.startCount);
        PooledParticleSystem[] backClouds = ObtainParticleSystems(Game.Factory.WaterfallBackCloudsPool, Game.Factory.WaterfallBackCloudsPool.startCount);

        yield return wait;
        PositionParticleSystems(frontClouds);
        PositionParticleSystems(backClouds);

        yield return wait;
        ReturnParticleSystems(frontClouds);
        ReturnParticleSystems(backClouds);

        yield return wait;
    }

    PooledParticleSystem[] ObtainParticleSystems(ParticleSystemPool pool, int count)
    {
        PooledParticleSystem[] result = new PooledParticleSystem[count];
        for(int i=0; i<count; i++)
        {
            PooledParticleSystem particleSystem = pool.Obtain();
            particleSystem.transform.position = Vector3.zero;
            particleSystem.gameObject.SetActive(true);
            // Marked unavailable while held here; ReturnParticleSystems sets the flag back.
            particleSystem.isAvailable = false;
            result[i] = particleSystem;
        }
        return result;
    }

    void PositionParticleSystems(PooledParticleSystem[] particleSystems)
    {
        for(int i=0; i<particleSystems.Length; i++)
        {
            particleSystems[i].transform.position = transform.position;
        }
    }

    void ReturnParticleSystems(PooledParticleSystem[] particleSystems)
    {
        for(int i=0; i<particleSystems.Length; i++)
        {
            particleSystems[i].isAvailable = true;
            particleSystems[i].gameObject.SetActive(false);
        }
    }
}
