/*
 * Runs an AreaEffector2D wind zone in which the effector force, the audio volume and the particle
 * emission follow a list of force and duration steps. Init reveals the audio, then the dust, then
 * the leaves, 0.7 seconds apart. After that it applies a single force, or cycles through the list
 * forever. The sign of the force picks the side the particles spawn on and the way they drift.
 * Sound toggles arrive as MessageKit messages, subscribed in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections;
using Prime31.MessageKit;

[RequireComponent(typeof(BoxCollider2D)), RequireComponent(typeof(AreaEffector2D))]
public class Wind: MonoBehaviour
{
	/// <summary>
	/// One step of the wind cycle: force is applied for duration seconds, then SwitchForce moves on
	/// to the next entry.
	/// </summary>
	[System.Serializable]
	public struct ForceDuration
	{
		public float force;
		public float duration;

		public ForceDuration(float force, float duration)
		{
			this.force = force;
			this.duration = duration;
		}
	}


	[Header("Force and Duration")]
	public ForceDuration[] forceDurations = { new ForceDuration(10, 5) };

	public ParticleSystem dustParticles;
	public ParticleSystem leafParticles;
	public AdvancedAudioSource advancedAudioSource;

	private BoxCollider2D boxCollider2D;
	private AreaEffector2D areaEffector2D;
	
	/// <summary>
	/// Stays 0 until the first SetForce runs, so the sound enabled in Init starts silent.
	/// </summary>
	private float currentForce;

	
	private void Awake()
	{
		boxCollider2D = GetComponent<BoxCollider2D>();
		areaEffector2D = GetComponent<AreaEffector2D>();
		
		advancedAudioSource.gameObject.SetActive(false);
		dustParticles.gameObject.SetActive(false);
		leafParticles.gameObject.SetActive(false);

		MessageKit<bool>.addObserver(MessageType.SoundEnabledChanged, SoundEnabledChangedHandler);
	}

	private void OnDestroy()
	{
		MessageKit<bool>.removeObserver(MessageType.SoundEnabledChanged, SoundEnabledChangedHandler);
	}

	private void SoundEnabledChangedHandler(bool soundEnabled)
	{
		advancedAudioSource.ChangeVolume(soundEnabled ? GetAudioVolume() : 0, 0.1f);
	}

	private void Start()
	{
		StartCoroutine(Init(0.7f));
	}

	private IEnumerator Init(float delay)
	{
		WaitForSeconds wait = new WaitForSeconds(delay);
		yield return wait;

		advancedAudioSource.gameObject.SetActive(true);
		SoundEnabledChangedHandler(Game.Settings.SoundEnabled);

		yield return wait;

		dustParticles.gameObject.SetActive(true);

		yield return wait;

		leafParticles.gameObject.SetActive(true);

		yield return wait;

		InitializeForceChange();
	}

	private void InitializeForceChange()
	{
		// With no steps, the effector keeps whatever force it was authored with.
		if (forceDurations.Length == 0)
		{
			return;
		}
		else if (forceDurations.Length == 1)
		{
			SetForce(forceDurations[0].force);
		}
		else
		{
			StartCoroutine(SwitchForce());
		}
	}

	private IEnumerator SwitchForce()
	{
		int index = 0;

		while (true)
		{
			ForceDuration forceDuration = forceDurations[index];
			SetForce(forceDuration.force);

			yield return new WaitForSeconds(forceDuration.duration);

			// Wraps to the start, so with three entries the index runs 0, 1, 2, 0 and so on.
			index = (index + 1) % forceDurations.Length;
		}
	}

	public void Reflect()
	{
		AreaEffector2D areaEffector2D = GetComponent<AreaEffector2D>();
		// Mirrors the force direction horizontally: 30 degrees becomes 150, and 0 becomes 180.
		areaEffector2D.forceAngle = 180 - areaEffector2D.forceAngle;
	}

	private void SetForce(float force)
	{
		currentForce = force;

		DOTween.To(() => areaEffector2D.forceMagnitude, x => areaEffector2D.forceMagnitude = x, currentForce, 1);
		
		// When sound is off the volume is left alone; SoundEnabledChangedHandler sets it when
		// sound comes back on.
		if (Game.Settings.SoundEnabled)
		{
			advancedAudioSource.ChangeVolume(GetAudioVolume(), 1.5f);
		}

		// Emission scales with the collider height: a box 10 high at force 10 gives dust 0.86 × 10
		// × 0.1 × 10 = 8.6 per second.
		UpdateParticles(dustParticles, 0.86f * boxCollider2D.size.y, currentForce);
		UpdateParticles(leafParticles, 0.42f * boxCollider2D.size.y, currentForce);
	}

	private void UpdateParticles(ParticleSystem particles, float baseRate, float force)
	{
		SetEmission(particles, baseRate * 0.1f * Mathf.Abs(force));

		// At zero force the particles stay on their previous side, because the sign gives no
		// direction.
		if (!Mathf.Approximately(force, 0))
		{
			SetPosition(particles, force > 0 ? Direction.Horizontal.Right : Direction.Horizontal.Left);
		}
	}

	private void SetEmission(ParticleSystem particles, float rate)
	{
		var emission = particles.emission;
		emission.rateOverTime = rate;
	}

	private float GetAudioVolume()
	{
		// A force of 10 or -10 gives full volume 1, and a force of 5 gives 0.5.
		return Mathf.Abs(currentForce / 10f);
	}

	private static void SetPosition(ParticleSystem particles, Direction.Horizontal position)
	{
		Vector3 localPosition = particles.transform.localPosition;
		// Wind blowing right puts the emitter at negative x, and wind blowing left mirrors it.
		localPosition.x = (position == Direction.Horizontal.Right ? -1 : 1) * Mathf.Abs(localPosition.x);
		particles.transform.localPosition = localPosition;

		var velocityOverLifetime = particles.velocityOverLifetime;
		ParticleSystem.MinMaxCurve minMaxCurve = velocityOverLifetime.x;
		float directionMultiplier = (position == Direction.Horizontal.Right ? 1 : -1);
		// Taking absolute values first gives the same result whichever direction was set before.
		minMaxCurve.constantMin = directionMultiplier * Mathf.Abs(particles.velocityOverLifetime.x.constantMin);
		minMaxCurve.constantMax = directionMultiplier * Mathf.Abs(particles.velocityOverLifetime.x.constantMax);
		velocityOverLifetime.x = minMaxCurve;
	}

}
