/*
 * Plays menu and game music and the game's sound effects, and keeps them in line with the sound
 * and music settings. Music requests store the wanted state even when music is muted, so that
 * UpdateSoundAndMusic can start the right track once the settings change. Effects go through
 * PlaySound, which checks the sound setting and restarts the source. Observers of the two settings
 * messages are added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;
using DG.Tweening;
using Prime31.MessageKit;

public class AudioController : MonoBehaviour
{	
	enum MusicState
	{
		Stopped,
		Menu,
		Game,
	}
	
	private const string MASTER_VOLUME = "Master Volume";
	
	[Header("Mixer")]
	[SerializeField] AudioMixer mixer;
	[SerializeField] AudioMixerSnapshot normalSnapshot;
	[SerializeField] AudioMixerSnapshot pausedSnapshot;
	
	[Header("Music")]
	[SerializeField] AdvancedAudioSource musicAudioSource;
	[SerializeField] List<AudioClip> menuMusicAudioClips;
	[SerializeField] List<AudioClip> gameMusicAudioClips;
	
	[Header("Sounds")]
	[SerializeField] AudioClip[] starAudioClips;
	[SerializeField] AudioSource starAudioSource;
	[SerializeField] float starPitchVariation;
	[SerializeField] float starPitchVariationTime;
	[SerializeField] float starMinDelay;
	[SerializeField] AudioSource flowerAudioSource;
	[SerializeField] AudioSource batsAudioSource;
	[SerializeField] AudioSource clickAudioSource;
	[SerializeField] AudioSource flowerBloomAudioSource;
	[SerializeField] AudioSource fallingRocksAudioSource;
	[SerializeField] AudioSource magnetActivationAudioSource;
	
	[SerializeField] AdvancedAudioSource powerJumpWindAudioSource;
	
	[SerializeField] AudioClip[] fallingRocksAudioClips;
	[SerializeField] AudioClip[] batsAudioClips;
	
	[HideInInspector]
	public string currentMusic = string.Empty;
	
	MusicState musicState;
	
	int fallingRocksIndex;
	int batsIndex;
	
	float baseStarPitch;
	float lastStarTime;
	int starsInRow;
	
	void Awake()
	{
		baseStarPitch = starAudioSource.pitch;
		
		MessageKit<bool>.addObserver(MessageType.SoundEnabledChanged, SoundEnabledChangedHandler);
		MessageKit<bool>.addObserver(MessageType.MusicEnabledChanged, MusicEnabledChangedHandler);
	}
	
	void OnDestroy()
	{
		MessageKit<bool>.removeObserver(MessageType.SoundEnabledChanged, SoundEnabledChangedHandler);
		MessageKit<bool>.removeObserver(MessageType.MusicEnabledChanged, MusicEnabledChangedHandler);
	}
	
	public void PlayMenuMusic()
	{
		PlayMusic(MusicState.Menu, menuMusicAudioClips);
	}
	
	public void PlayGameMusic()
	{		
		PlayMusic(MusicState.Game, gameMusicAudioClips);
	}
	
	void PlayMusic(MusicState state, List<AudioClip> audioClips)
	{
		// Asking again for music that is already playing keeps the current track instead of
		// picking a new random one.
		if(musicAudioSource.isPlaying && musicState == state)
		{
			return;
		}
		
		// The state is stored before the settings check, so a muted request still remembers
		// whether menu or game music should resume.
		musicState = state;
		
		if(!CanPlayMusic())
		{
			return;
		}
		
		AudioClip newClip = GetRandomAudioClip(audioClips);
		// An empty clip list gives a null clip and an empty currentMusic. Clip names are trimmed
		// of surrounding whitespace.
		currentMusic = newClip == null ? string.Empty : newClip.name.Trim();
		musicAudioSource.ChangeAndPlayClip(newClip, 1);
	}
	
	public void StopMusic()
	{	
		musicState = MusicState.Stopped;
		musicAudioSource.Stop(1);
	}

	public void PlayStarCollected()
	{
		// The streak window is measured from the last star that actually played, because
		// lastStarTime is updated only after the starMinDelay check passes.
		if((lastStarTime + starPitchVariationTime) > Time.time) 
		{
			starsInRow ++;
		}
		else
		{
			starsInRow = 0;
		}
		
		// Stars collected faster than starMinDelay apart play no sound at all.
		if((lastStarTime + starMinDelay) > Time.time)
		{
			return;
		}
		
		lastStarTime = Time.time;
		
		// The pitch varies randomly around the base. With base 1 and variation 0.1, it falls
		// between 0.9 and 1.1.
		float pitch = baseStarPitch * (1 + starPitchVariation * Random.Range(-1f, 1f));
		
		starAudioSource.clip = starAudioClips[Random.Range(0, starAudioClips.Length)];
		
		PlaySound(starAudioSource, pitch);
	}
	
	public void PlayFlowerCollected()
	{
		PlaySound(flowerAudioSource);
	}
	
	public void PlayBatsFlying(Vector3 position)
	{
		batsAudioSource.Stop();
		batsAudioSource.clip = batsAudioClips[batsIndex];
		batsAudioSource.transform.position = position;
		PlaySound(batsAudioSource);
		
		// The index is clamped instead of wrapped, so with 3 clips the plays go 0, 1, 2, 2, 2 and
		// then stay on the last clip.
		batsIndex = Mathf.Clamp(batsIndex + 1, 0, batsAudioClips.Length - 1);
	}
	
	public void PlayMagnetActivation()
	{
		PlaySound(magnetActivationAudioSource);
	}
	
	public void PlayPowerJumpWind(float fadeIn)
	{
		if(!CanPlaySound()) return;
		
		powerJumpWindAudioSource.Play(fadeIn);
	}
	
	public void StopPowerJumpWind(float fadeOut)
	{
		// Stopping does not check the sound setting, so the wind can always be faded out.
		powerJumpWindAudioSource.Stop(fadeOut);
	}
	
	public void PlayButtonClick()
	{
		PlaySound(clickAudioSource);
	}
	
	public void PlayFlowerBloom()
	{
		PlaySound(flowerBloomAudioSource);
	}
	
	public void PlayFallingRocks()
	{
		fallingRocksAudioSource.Stop();
		fallingRocksAudioSource.clip = fallingRocksAudioClips[fallingRocksIndex];
		PlaySound(fallingRocksAudioSource);
		
		fallingRocksIndex = Mathf.Clamp(fallingRocksIndex + 1, 0, fallingRocksAudioClips.Length - 1);
	}
	
	public void SetNormalSound()
	{	
		normalSnapshot.TransitionTo(0.5f);
	}
	
	public void SetPausedSound()
	{	
		pausedSnapshot.TransitionTo(0.5f);
	}

	void PlaySound(AudioSource audioSource, float pitch)
	{
		if(!CanPlaySound()) return;

		// Stop before Play restarts a sound that is still playing instead of overlapping it.
		audioSource.Stop();
		audioSource.pitch = pitch;
		audioSource.Play();
	}
	
	void PlaySound(AudioSource audioSource)
	{
		if(!CanPlaySound()) return;
		
		audioSource.Stop();
		audioSource.Play();
	}
	
	void PlaySound(AudioSource audioSource, AudioClip[] audioClips)
	{
		if(!CanPlaySound()) return;
		
		audioSource.Stop();
		audioSource.clip = GetRandomAudioClip(audioClips);
		audioSource.Play();
	}
	
	void SoundEnabledChangedHandler(bool soundEnabled)
	{
		UpdateSoundAndMusic();
	}
	
	void MusicEnabledChangedHandler(bool musicEnabled)
	{
		UpdateSoundAndMusic();
	}
	
	void UpdateSoundAndMusic()
	{
		if(Game.Settings.SoundEnabled)
		{
			// Sets the exposed mixer parameter in decibels. 0 dB is full volume, and -80 dB below
			// is the mixer's silence floor.
			mixer.SetFloat(MASTER_VOLUME, 0);
			
			if(Game.Settings.MusicEnabled)
			{
				// Music is restarted only if nothing is playing and the remembered state is Menu
				// or Game. The Stopped state stays silent.
				if(!musicAudioSource.isPlaying)
				{
					if(musicState == MusicState.Menu)
					{
						PlayMenuMusic();
					}
					else if(musicState == MusicState.Game)
					{
						PlayGameMusic();
					}
				}
			}
			else
			{
				musicAudioSource.Stop();
			}
		}
		else
		{
			mixer.SetFloat(MASTER_VOLUME, -80);
			musicAudioSource.Stop();
		}
	}
	
	AudioClip GetRandomAudioClip(List<AudioClip> audioClips)
	{
		if(audioClips.Count == 0)
		{
			return null;
		}
		// Random.Range with integers excludes the upper bound, so the index stays inside the list.
		return audioClips[Random.Range(0, audioClips.Count)];
	}
	
	AudioClip GetRandomAudioClip(AudioClip[] audioClips)
	{
		if(audioClips.Length == 0)
		{
			return null;
		}
		return audioClips[Random.Range(0, audioClips.Length)];
	}
	
	bool CanPlaySound()
	{
		return Game.Settings.SoundEnabled;
	}
	
	bool CanPlayMusic()
	{
		return Game.Settings.SoundEnabled && Game.Settings.MusicEnabled;
	}
}
