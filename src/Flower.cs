using System.Collections;
using UnityEngine;

/// <summary>
/// A flower: blooms, and is picked up on the player's touch
/// </summary>
[RequireComponent(typeof(Animator))]
public class Flower : MonoBehaviour
{
	private const string BLOOM_TRIGGER = "Bloom";
	private const string COLLECT_TRIGGER = "Collect";

	[SerializeField]
	private float collectDuration = 0.5f;

	private Animator animator;
	private bool collected;

	private void Awake()
	{
		animator = GetComponent<Animator>();
	}

	public void Reset()
	{
		collected = false;
	}

	public void Bloom(bool silent)
	{
		animator.SetTrigger(BLOOM_TRIGGER);

		if (!silent)
		{
			Game.Audio.PlayFlowerBloom();
		}
	}

	/// <summary>
	/// Plays the pick-up; counts the flower and shows the effect when asked to
	/// </summary>
	public void AnimateCollect(bool count, bool showEffect)
	{
		collected = true;

		if (count)
		{
			Game.Controller.CollectFlower();
		}

		if (showEffect)
		{
			PooledParticleSystem effect = Game.Factory.FlowerCollectedEffectPool.Obtain();
			effect.transform.position = transform.position;
			effect.gameObject.SetActive(true);
			effect.ParticleSystem.Play();
		}

		animator.SetTrigger(COLLECT_TRIGGER);
		StartCoroutine(HideDelayed(collectDuration));
	}

	private IEnumerator HideDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);
		gameObject.SetActive(false);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (collected || other.GetComponent<Player>() == null)
		{
			return;
		}

		AnimateCollect(true, true);
	}
}
