/*
 * Keeps the player's options in PlayerPrefs, with booleans stored as 1 or 0. Serialized field
 * values are defaults that Load replaces key by key wherever a stored value exists. Sound, music
 * and character setters post a message and then save at once. The force-tutorial setters only
 * change memory, though Load still reads their keys.
 */
using UnityEngine;
using UnityEngine.UI;
using Prime31.MessageKit;

public class Settings : MonoBehaviour {

	private const string SOUND_ENABLED = "soundEnabled";
	private const string MUSIC_ENABLED = "musicEnabled";
	private const string SELECTED_CHARACTER = "selectedCharacter";
	private const string FORCE_TUTORIAL = "forceTutorial";
	private const string FORCE_POWER_UPS_TUTORIAL = "forcePowerUpsTutorial";

	[SerializeField]
	private bool forceTutorial;
	[SerializeField]
	private bool forcePowerUpsTutorial;
	[SerializeField]
	private int selectedCharacter;
	[SerializeField]
	private bool soundEnabled = true;
	[SerializeField]
	private bool musicEnabled = true;

	private void Awake() {
		Load();
		// Removed in OnDestroy.
		MessageKit<bool>.addObserver(MessageType.TutorialPlayedChanged, TutorialPlayedChangedHandler);
	}

	private void OnDestroy() {
		MessageKit<bool>.removeObserver(MessageType.TutorialPlayedChanged, TutorialPlayedChangedHandler);
	}

	private void TutorialPlayedChangedHandler(bool tutorialPlayed) {
		// Only clears the force flag in memory; a stored force flag is read again on the next
		// launch.
		if(tutorialPlayed) {
			forceTutorial = false;
		}
	}

	private void Load() {
		if(PlayerPrefs.HasKey(SOUND_ENABLED)) {
			soundEnabled = PlayerPrefs.GetInt(SOUND_ENABLED) == 1;
		}
		if(PlayerPrefs.HasKey(MUSIC_ENABLED)) {
			musicEnabled = PlayerPrefs.GetInt(MUSIC_ENABLED) == 1;
		}
		if(PlayerPrefs.HasKey(SELECTED_CHARACTER)) {
			// Not range-checked here; ProfileManager.GetCharacter falls back to the first
			// character for an invalid index.
			selectedCharacter = PlayerPrefs.GetInt(SELECTED_CHARACTER);
		}
		if(PlayerPrefs.HasKey(FORCE_TUTORIAL)) {
			forceTutorial = PlayerPrefs.GetInt(FORCE_TUTORIAL) == 1;
		}
		if(PlayerPrefs.HasKey(FORCE_POWER_UPS_TUTORIAL)) {
			forcePowerUpsTutorial = PlayerPrefs.GetInt(FORCE_POWER_UPS_TUTORIAL) == 1;
		}
	}

	public void ToggleSound() {
		SoundEnabled = !SoundEnabled;
	}

	public void ToggleMusic() {
		MusicEnabled = !MusicEnabled;
	}

	public bool SoundEnabled {
		get { return soundEnabled; }
		set {
		    soundEnabled = value;
		    // The message goes out before the value is saved.
		    MessageKit<bool>.post(MessageType.SoundEnabledChanged, soundEnabled);
			PlayerPrefs.SetInt(SOUND_ENABLED, soundEnabled ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public bool MusicEnabled {
		get { return musicEnabled; }
		set {
			musicEnabled = value;
		    MessageKit<bool>.post(MessageType.MusicEnabledChanged, musicEnabled);
			PlayerPrefs.SetInt(MUSIC_ENABLED, musicEnabled ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public int SelectedCharacter {
		get { return selectedCharacter; }
		set {
			selectedCharacter = value;
			MessageKit<int>.post(MessageType.CharacterSelected, selectedCharacter);

			PlayerPrefs.SetInt(SELECTED_CHARACTER, selectedCharacter);
			PlayerPrefs.Save();
		}
	}

	public bool ShowTutorial {
		// True when forced, or when the profile has not recorded the tutorial.
		get { return forceTutorial || !Game.Profile.TutorialPlayed; }
	}

	public bool ShowPowerUpsTutorial {
		// Never true while the main tutorial is due. Example: main tutorial played and power-ups
		// tutorial not played gives true, but forcing both gives false because ShowTutorial wins.
		get { return !ShowTutorial && (!Game.Profile.PowerUpsTutorialPlayed || forcePowerUpsTutorial); }
	}

	public bool ForceTutorial {
		get { return forceTutorial; }
		set { forceTutorial = value; }
	}

	public bool ForcePowerUpsTutorial {
		get { return forcePowerUpsTutorial; }
		set { forcePowerUpsTutorial = value; }
	}

	[ContextMenu("Select Sarna")]
	public void SelectSarna() {
		SelectedCharacter = 0;
	}

	[ContextMenu("Select Kruk")]
	public void SelectKruk() {
		SelectedCharacter = 1;
	}

	[ContextMenu("Select Tur")]
	public void SelectTur() {
		SelectedCharacter = 2;
	}
}
