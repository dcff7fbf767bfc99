/*
 * Arms a power jump and, once Launch runs, drives the body straight up at a fixed speed until it
 * has risen by height units or the round stops running.
 */
using UnityEngine;

/// <summary>
/// The power jump: once prepared, the next jump carries the player high
/// </summary>
public class JumpPowerUp : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem effect;

	[SerializeField]
	private float height = 350f;

	[SerializeField]
	private float speed = 60f;

	private bool active;
	private bool flying;
	private float targetY;
	private Rigidbody2D rb2D;

	private void Awake()
	{
		rb2D = GetComponent<Rigidbody2D>();
	}

	public bool Active
	{
		get { return active; }
		set
		{
			active = value;
			// Any change of state, on or off, cancels a flight in progress.
			flying = false;

			if (active)
			{
				effect.Play();
			}
			else
			{
				effect.Stop();
			}
		}
	}

	public void Launch()
	{
		flying = true;
		targetY = rb2D.position.y + height;
		Game.Audio.PlayPowerJumpWind(0.5f);
	}

	private void FixedUpdate()
	{
		if (!flying)
		{
			return;
		}

		Game.Level.AllowLevelActivation();

		if (rb2D.position.y >= targetY || Game.State != GameState.Running)
		{
			// Disarming also ends the flight, and a zero velocity stops the climb at once.
			Active = false;
			rb2D.velocity = Vector2.zero;
			Game.Audio.StopPowerJumpWind(1f);
			return;
		}

		rb2D.velocity = new Vector2(0, speed);
	}
}
