/*
 * Waits initDelay, takes front cloud particles from a factory pool and places them at their
 * marker, then waits again and does the same for the back clouds. Each obtained system is
 * activated and flagged unavailable, so the pool does not hand it out again. OnDisable flags both
 * as available, deactivates them and drops the references, which hands them back to the pool.
 */
using UnityEngine;
using System.Collections;


public class Waterfall: MonoBehaviour
{
	[SerializeField, Range(0, 1)]
	private float initDelay = 0.1f;

	[SerializeField]
	private Transform frontCloudsPosition;

	[SerializeField]
	private Transform backCloudsPosition;


	private PooledParticleSystem frontClouds;
	private PooledParticleSystem backClouds;

	
	private void Start()
	{
		StartCoroutine(Init(initDelay));
	}

	private IEnumerator Init(float delay)
	{
		WaitForSeconds wait = new WaitForSeconds(delay);
		yield return wait;

		frontClouds = Game.Factory.WaterfallFrontCloudsPool.Obtain();
		frontClouds.transform.position = frontCloudsPosition.position;
		frontClouds.transform.rotation = frontCloudsPosition.rotation;
		frontClouds.ParticleSystem.gameObject.SetActive(true);
		frontClouds.isAvailable = false;

		yield return wait;

		backClouds = Game.Factory.WaterfallBackCloudsPool.Obtain();
		backClouds.transform.position = backCloudsPosition.position;
		backClouds.transform.rotation = backCloudsPosition.rotation;
		backClouds.ParticleSystem.gameObject.SetActive(true);
		backClouds.isAvailable = false;
	}

	private void OnDisable()
	{
		if (frontClouds != null)
		{
			frontClouds.isAvailable = true;
			frontClouds.gameObject.SetActive(false);
		}

		if (backClouds != null)
		{
			backClouds.isAvailable = true;
			backClouds.gameObject.SetActive(false);
		}

		// The references are cleared so that a later disable cannot release systems the pool may
		// since have given to another owner.
		frontClouds = backClouds = null;
	}
}
