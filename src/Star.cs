using UnityEngine;

/// <summary>
/// A firefly: collected on the player's touch, pulled in by the magnet
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class Star : MonoBehaviour, IAttractable
{
	private Rigidbody2D rb2D;
	private bool collected;

	public Rigidbody2D Rigidbody2D
	{
		get { return rb2D; }
	}

	private void Awake()
	{
		rb2D = GetComponent<Rigidbody2D>();
	}

	/// <summary>
	/// Readies a pooled star for reuse: collectable again and at rest.
	/// </summary>
	public void Reset()
	{
		collected = false;
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	}

	public void AttractionStarted(GameObject attractor)
	{
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// The flag keeps a second trigger contact from counting the star twice; Reset clears it
		// for reuse.
		if (collected || other.GetComponent<Player>() == null)
		{
			return;
		}

		collected = true;

		Game.Controller.CollectStars(1);

		PooledParticleSystem effect = Game.Factory.StarCollectedEffectPool.Obtain();
		effect.transform.position = transform.position;
		effect.gameObject.SetActive(true);
		effect.ParticleSystem.Play();

		gameObject.SetActive(false);
	}
}
