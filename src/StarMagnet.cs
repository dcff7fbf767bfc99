/*
 * Pulls attractable bodies inside its trigger toward its centre on each trigger-stay step,
 * notifies them when they enter and stops them when they leave. Active enables or disables the
 * trigger collider and restarts the particle effect when switched on. Radius reads and writes the
 * collider radius directly, so both properties need Awake to have cached the CircleCollider2D
 * first.
 */
using UnityEngine;

public class StarMagnet: MonoBehaviour
{
	[SerializeField]
	private ParticleSystem particleSystem;

	[SerializeField]
	private float force = 1.0f;

	[SerializeField, Range(0, 1)]
	private float velocityDamping = 0.5f;


	private bool active;
	private CircleCollider2D coll2D;

	
	private void Awake()
	{
		coll2D = GetComponent<CircleCollider2D>();
	}
	
	
	
	private void OnTriggerEnter2D(Collider2D other)
	{
		IAttractable attractable = other.GetComponent<IAttractable>();
		if (attractable == null)
		{
			return;
		}

		attractable.AttractionStarted(gameObject);
	}
	
	
	private void OnTriggerStay2D(Collider2D other)
	{
		IAttractable attractable = other.GetComponent<IAttractable>();
		if (attractable == null)
		{
			return;
		}

		Vector2 offset = ((Vector2) transform.position - attractable.Rigidbody2D.position);
		float magnitude = offset.magnitude;

		// Keeps part of the old velocity and adds a pull of force divided by distance: at force 1
		// and distance 2, 0.5 is added toward the centre.
		attractable.Rigidbody2D.velocity = attractable.Rigidbody2D.velocity * (1 - velocityDamping) + offset.normalized * force / magnitude;
	}
	
	
	private void OnTriggerExit2D(Collider2D other)
	{
		IAttractable attractable = other.GetComponent<IAttractable>();
		if (attractable == null)
		{
			return;
		}
		
		attractable.Rigidbody2D.velocity = Vector2.zero;
	}
	

	public bool Active
	{
		get
		{
			return active;
		}
		set
		{
			active = value;

			coll2D.enabled = active;

			if (active)
			{
				particleSystem.Stop();
				particleSystem.Play();
			}
		}
	}

	public float Force
	{
		get
		{
			return force;
		}

		set
		{
			force = value;
		}
	}

	public float Radius
	{
		get
		{
			return coll2D.radius;
		}

		set
		{
			coll2D.radius = value;
		}
	}
}
