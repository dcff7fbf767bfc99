/*
 * Wraps an AudioSource so that starting, stopping and volume changes fade through a single DOTween
 * tween. volume is the level that fades climb to, and every fade first kills the tween before it,
 * so two fades never fight over the volume.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// An AudioSource that fades in and out
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AdvancedAudioSource : MonoBehaviour
{
	[SerializeField]
	private float volume = 1f;

	private AudioSource audioSource;
	private Tweener volumeTween;

	private void Awake()
	{
		audioSource = GetComponent<AudioSource>();
	}

	public bool isPlaying
	{
		get { return audioSource.isPlaying; }
	}

	public void Play(float fadeIn)
	{
		audioSource.volume = 0;
		audioSource.Play();
		FadeTo(volume, fadeIn, false);
	}

	public void Stop()
	{
		KillTween();
		audioSource.Stop();
	}

	public void Stop(float fadeOut)
	{
		if (fadeOut <= 0)
		{
			Stop();
			return;
		}

		FadeTo(0, fadeOut, true);
	}

	public void ChangeAndPlayClip(AudioClip clip, float fadeIn)
	{
		KillTween();
		audioSource.Stop();
		audioSource.clip = clip;
		Play(fadeIn);
	}

	public void ChangeVolume(float newVolume, float duration)
	{
		volume = newVolume;

		if (audioSource.isPlaying)
		{
			FadeTo(volume, duration, false);
		}
	}

	private void FadeTo(float target, float duration, bool stopAtEnd)
	{
		KillTween();
		// The tween ignores Time.timeScale, so fades finish even while the game is paused.
		volumeTween = DOTween.To(() => audioSource.volume, x => audioSource.volume = x, target, duration).SetUpdate(UpdateType.Normal, true);

		if (stopAtEnd)
		{
			// The source stops only once the fade-out reaches zero; a later Play or Stop kills
			// this tween and so cancels that stop.
			volumeTween.OnComplete(audioSource.Stop);
		}
	}

	private void KillTween()
	{
		if (volumeTween != null)
		{
			volumeTween.Kill();
			volumeTween = null;
		}
	}
}
