/*
 * Keeps the player's persistent profile: counters, bests, flower balance and which characters are
 * unlocked. The profile is read from PlayerPrefs on Awake, merged with a cloud copy once the cloud
 * load returns, and changed by round results and purchases. Each change is serialized to JSON on
 * the main thread and encrypted on a worker thread. Update, back on the main thread, then writes
 * the result to PlayerPrefs or hands it to the cloud manager. The serialized characters list holds
 * the live unlock state, and UpdateCharacters and UpdateCharactersData copy it to and from the
 * profile data.
 */
using System;
using System.Collections;
using System.Threading;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using GP;
using Prime31.MessageKit;
using Common.Cryptography;

public class ProfileManager : MonoBehaviour {

	private const string PROFILE = "profile";
	private const string PRESENTATION_PROFILE = "pprofile";
	private const string PROFILE_SALT = "PROFILE_SALT_PLACEHOLDER";
	private const string CLOUD_SAVE_SALT = "CLOUD_SAVE_SALT_PLACEHOLDER";
	private const string LEADERBOARD_BEST_SCORE = "LEADERBOARD_ID_PLACEHOLDER";

	public struct RoundReport {
		public int height;
		public int stars;
		public int score;
		public int flowers;
		public bool isBestScore;
		public bool isBestHeight;
		public bool isBestStars;
		public bool isBestFlowers;
		public int characterIndex;
		public int batsEncountered;
		public bool revived;
		public bool magnetUsed;
		public bool powerJumpUsed;
		public int numJumps;
		public bool tutorial;

		public int additionalFlowers;

	
	}

	[SerializeField]
	private CloudSaveManager cloudSave;
	[SerializeField]
	private List<PlayerCharacterInfo> characters;

	/// <summary>
	/// Sized to the characters list so its availability array lines up index for index with it.
	/// </summary>
	private ProfileData profileData;
	private bool loaded;
	/// <summary>
	/// Set only after a non-empty cloud profile is merged, so an empty cloud result leaves it false
	/// and a later login asks the cloud again.
	/// </summary>
	private bool cloudLoaded;
	/// <summary>
	/// These fields are hand-off buffers that worker threads fill and Update drains; every flag and
	/// buffer access goes through saveLock.
	/// </summary>
	private string encryptedSave;
	private bool saveEncryptedSave;
	private byte[] cloudBytesSave;
	private bool saveCloudBytesSave;
	private string saveJson;
	private string cloudSaveJson;
	private readonly object saveLock = new object();
	private readonly object encryptLock = new object();
	/// <summary>
	/// Cleared before each leaderboard submission and set again only when the submission reports
	/// success.
	/// </summary>
	private bool bestScoreSubmittedToLeaderboard = true;

	/// <summary>
	/// Load must run after profileData exists and before the cloud callback can merge into it.
	/// </summary>
	private void Awake() {
		profileData = new ProfileData(characters.Count);
		Load();
		cloudSave.Initialize(CloudSaveLoadedHandler);
	}

	private void Start() {
		// The cloud load starts only after an 8 second delay, so until then the local profile is
		// the only source.
		StartCoroutine(InvokeDelayed(8f, InitCloudSave));
	}


	private void InitCloudSave() {
		// Login changes are only observed from here on; a later login triggers the cloud load
		// through LoginChangedHandler.
		if(Game.Social.LoggedIn && loaded) {
			cloudSave.Load();
		}

		MessageKit<bool>.addObserver(MessageType.LoggedInChanged, LoginChangedHandler);
	}

	private IEnumerator InvokeDelayed(float delay, Action action) {
		yield return new WaitForSeconds(delay);
		action();
	}

	private void Load() {
		// With no stored profile, the defaults from the constructor stay and the characters list
		// is refreshed from them.
		if(!PlayerPrefs.HasKey(PROFILE)) {
			UpdateCharacters();
			loaded = true;
			return;
		}

		string save = PlayerPrefs.GetString(PROFILE);
		string json = AES.Decrypt(save, PROFILE_SALT, null, null);
		profileData.FromJSON(json);
		UpdateCharacters();
		loaded = true;

		if(!bestScoreSubmittedToLeaderboard) {
			SubmitBestScoreToLeaderboard();
		}
	}

	private void LoginChangedHandler(bool loggedIn) {
		if(loggedIn && !cloudLoaded) {
			cloudSave.Load();
		}
	}

	/// <summary>
	/// An empty array means there is no cloud profile; one is then created from the local profile,
	/// but only if at least one game has been played.
	/// </summary>
	private void CloudSaveLoadedHandler(byte[] data) {
		if(data.Length == 0) {
			if(profileData.GamesPlayed > 0) {
				SaveToCloud();
			}
			return;
		}


		string save = FromBytes(data);
		string json = AES.Decrypt(save, CLOUD_SAVE_SALT, null, null);

		ProfileData otherProfileData = new ProfileData(characters.Count);
		otherProfileData.FromJSON(json);

		// Read before Join so the comparison below uses the local count from before the merge.
		long numGames = profileData.GamesPlayed;

		profileData.Join(otherProfileData);

		UpdateCharacters();
		cloudLoaded = true;

		SubmitBestScoreToLeaderboard();

		// Saves locally only; the code below decides whether the cloud copy is rewritten. Example:
		// with 10 local games and 7 in the cloud, the merged profile is pushed; with 12 in the
		// cloud it is not.
		Save(false);

		// number of games played is an indicator which profile
		// is the "winning" one
		if(otherProfileData.GamesPlayed < numGames) {
			SaveToCloud();
		}
	}

	private void UpdateCharacters() {
		bool[] data = profileData.AvailableCharacters;
		for(int i = 0; i < characters.Count; i++) {
			// Expects the availability array to be at least as long as the characters list.
			characters[i].Available = data[i];
		}
	}

	private void UpdateCharactersData() {
		bool[] data = new bool[characters.Count];
		for(int i = 0; i < characters.Count; i++) {
			data[i] = characters[i].Available;
		}
		profileData.AvailableCharacters = data;
	}

	private void Save(bool saveToCloud = true) {
		// Serialized here on the main thread; only the encryption runs on the new thread.
		saveJson = profileData.ToJSON();
		new Thread(this.EncryptSave).Start();

		if(saveToCloud) {
			SaveToCloud();
		}
	}

	// one encryption at a time, each of the latest json, so an older save never lands after a newer one
	private void EncryptSave() {
		lock(encryptLock) {
			string encrypted = AES.Encrypt(saveJson, PROFILE_SALT, null, null);
			lock(saveLock) {
				encryptedSave = encrypted;
				saveEncryptedSave = true;
			}
		}
	}

	private void SaveToCloud() {
		cloudSaveJson = profileData.ToJSON();
		new Thread(this.EncryptCloudSave).Start();
	}

	private void EncryptCloudSave() {
		lock(encryptLock) {
			string encodedSave = AES.Encrypt(cloudSaveJson, CLOUD_SAVE_SALT, null, null);
			lock(saveLock) {
				cloudBytesSave = ToBytes(encodedSave);
				saveCloudBytesSave = true;
			}
		}
	}

	/// <summary>
	/// At most one pending write runs per frame. When both are pending, PlayerPrefs is written this
	/// frame and the cloud save on the next. Keeping these calls here keeps PlayerPrefs and the
	/// cloud manager on Unity's main thread.
	/// </summary>
	private void Update() {
		lock(saveLock) {
			if(saveEncryptedSave) {
				saveEncryptedSave = false;
		    
			    PlayerPrefs.SetString(PROFILE, encryptedSave);
				PlayerPrefs.Save();
				encryptedSave = null;

		    } else if(saveCloudBytesSave) {
		    	saveCloudBytesSave = false;
		    	cloudSave.Save(cloudBytesSave);
		    	cloudBytesSave = null;
		    }
		}
	}

	public RoundReport SubmitScore() {
		// Every best flag compares against the stored bests before they are updated below, and
		// uses strict greater-than, so tying a best does not count.
		RoundReport report = new RoundReport{
			height = Game.Round.HeightRounded,
			stars = Game.Round.StarsCollected,
			score = Game.Round.GetTotalPoints(),
			isBestScore = Game.Round.GetTotalPoints() > profileData.BestScore,
			isBestHeight = Game.Round.HeightRounded > profileData.BestHeight,
			isBestStars = Game.Round.StarsCollected > profileData.BestStars,
			isBestFlowers = Game.Round.FlowersCollected > profileData.BestFlowers,
			flowers = Game.Round.FlowersCollected,
			characterIndex = Game.Settings.SelectedCharacter,
			batsEncountered = Game.Round.BatsEncountered,
			revived = Game.Round.PlayerRevived,
			magnetUsed = Game.Round.MagnetUsed,
			powerJumpUsed = Game.Round.PowerJumpUsed,
			numJumps = Game.Round.NumJumps,
			tutorial = Game.Round.Tutorial
		};

		profileData.LastHeight = report.height;
		profileData.Flowers += report.flowers;
		profileData.AllTimeFlowers += report.flowers;
		profileData.AllTimeStars += report.stars;
		profileData.AllTimeHeight += report.height;
		profileData.LastRevived = report.revived;
		profileData.GamesPlayed++;
		profileData.AllTimeJumps += report.numJumps;
		profileData.BatsEncountered += report.batsEncountered;
		profileData.AddScoreToHistory(report.score);
		profileData.AddGamePlayedWithCharacter(report.characterIndex);
		// SetTutorialPlayed does not save on its own; the Save at the end persists the flag.
		if(report.tutorial) {
			SetTutorialPlayed();
		}

		if(report.isBestScore) {
			profileData.BestScore = report.score;
			SubmitBestScoreToLeaderboard();
		}
		if(report.isBestHeight) {
			profileData.BestHeight = report.height;
		}
		if(report.isBestStars) {
			profileData.BestStars = report.stars;
		}
		if(report.isBestFlowers) {
			profileData.BestFlowers = report.flowers;
		}
		if(report.revived) {
			profileData.AllTimeRevived++;
		}
		if(report.magnetUsed) {
			profileData.AllTimeMagnets++;
		}
		if(report.powerJumpUsed) {
			profileData.AllTimePowerJumps++;
		}

		// Bonus flowers are added to the balance and the all-time total, but not to report.flowers
		// or the best-flowers check.
		if(GetSelectedCharacter().flowersForFirefliesPowerUp) {
			report.additionalFlowers = Game.Economy.GetFlowersPerFireflies(report.stars);
			Debug.Log("Fireflies: " + report.stars + " gives " + report.additionalFlowers + " additional flowers");
			if(report.additionalFlowers > 0) {
				profileData.Flowers += report.additionalFlowers;
				profileData.AllTimeFlowers += report.additionalFlowers;
			}
		}


		//UPDATE DAYS PLAYED IN ROW
		DateTime now = System.DateTime.Now;
		if(profileData.YesterdayGameDate.Length == 0) {
			profileData.YesterdayGameDate = now.ToString("d", CultureInfo.InvariantCulture);
			profileData.SubsequentDaysPlayed = 1;
		} else {
			// a date written in another format can't be read, and counts as long ago
			DateTime.TryParse(profileData.YesterdayGameDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime yesterday);
			// Days counts whole days from midnight of the stored date. Example: a stored date of
			// yesterday and a time of 10:00 today give 1 day 10 hours, so Days is 1 and the streak
			// grows. Later the same day gives 0 and nothing changes, and two days on resets the
			// streak to 1.
			int daysDiff = now.Subtract(yesterday).Days;
			if(daysDiff == 1) {
				profileData.YesterdayGameDate = now.ToString("d", CultureInfo.InvariantCulture);
				profileData.SubsequentDaysPlayed ++;
			} else if(daysDiff > 1) {
				profileData.YesterdayGameDate = now.ToString("d", CultureInfo.InvariantCulture);
				profileData.SubsequentDaysPlayed = 1;
			}			
		}

		Save();

		return report;
	}

	private void SubmitBestScoreToLeaderboard() {
		// Stays false while logged out, and until the callback reports success.
		bestScoreSubmittedToLeaderboard = false;

		if(!Game.Social.LoggedIn) {
			return;
		}

		Game.Leaderboards.SubmitScore(profileData.BestScore, LEADERBOARD_BEST_SCORE, success => {
			if(success) {
				bestScoreSubmittedToLeaderboard = true;
			}
		});
	}

	//---------------------------------

	public bool RemoveFlowers(int amount) {
		return RemoveFlowers(amount, true);
	}

	private bool RemoveFlowers(int amount, bool save) {

		// Negative amounts and amounts above the balance are refused with no change, while zero
		// passes and still saves. All-time flowers are left unchanged.
		if(amount < 0) {
			return false;
		}

		if(amount > profileData.Flowers) {
			return false;
		}

		profileData.Flowers -= amount;

		if(save) {
			Save();
		}

		return true;
	}

	public void AddFlowers(int amount) {
		// Unlike RemoveFlowers, this throws instead of returning false.
		if(amount <= 0) {
			throw new ArgumentException("amount must be greater than 0");
		}

		profileData.Flowers += amount;
		profileData.AllTimeFlowers += amount;
		Save();
	}

	public void SetTutorialPlayed() {
		profileData.TutorialPlayed = true;
		MessageKit<bool>.post(MessageType.TutorialPlayedChanged, profileData.TutorialPlayed);
	}

	public void SetPowerUpsTutorialPlayed() {
		profileData.PowerUpsTutorialPlayed = true;
		// AddFlowers calls Save, which also persists the tutorial flag set above.
		AddFlowers(Game.Economy.GetWelcomeFlowers());
	}

	public PlayerCharacterInfo GetSelectedCharacter() {
		return GetCharacter(Game.Settings.SelectedCharacter);
	}

	public PlayerCharacterInfo GetCharacter(int index) {
	    
		// Out-of-range indices fall back to the first character, so the list must not be empty.
		if(index < 0 || index >= characters.Count) {
			return characters[0];
		}

		return characters[index];
	}

	public bool BuyCharacter(int index) {
		if(index < 0 || index >= characters.Count) {
			return false;
		}

		if(characters[index].Available) {
			return false;
		}

		// Passes save=false so that only one Save runs, after the unlock has been copied into the
		// profile data; saving earlier would store the profile without the new character.
		if(RemoveFlowers(characters[index].cost.Value, false)) {
			characters[index].Available = true;
			UpdateCharactersData();
			Save();
			return true;
		}

		return false;
	}

	private byte[] ToBytes(string fromString) {
		return System.Text.Encoding.UTF8.GetBytes(fromString);
	}

	private string FromBytes(byte[] bytes) {
		return System.Text.Encoding.UTF8.GetString(bytes);
	}

	//---------------------------------

	public bool SellCharacter(int index) {
		if(index < 0 || index >= characters.Count) {
			return false;
		}

		if(!characters[index].Available) {
			return false;
		}

		// The refund goes through AddFlowers, which saves and raises the all-time total; a second
		// Save follows once the unlock is removed.
		if(characters[index].cost.Value > 0) {
			AddFlowers(characters[index].cost.Value);
		}

		characters[index].Available = false;
		UpdateCharactersData();
		Save();

		return true;
	}

	public void RemoveAds() {
		profileData.AdsRemoved = true;
		Save();
	}

	public bool TutorialPlayed {
		get { return profileData.TutorialPlayed; }
	}

	public int BestScore {
		get { return profileData.BestScore; }
	}

	public int BestHeight {
		get { return profileData.BestHeight; }
	}

	public int BestStars {
		get { return profileData.BestStars; }
	}

	public int BestFlowers {
		get { return profileData.BestFlowers; }
	}

	public int LastHeight {
		get { return profileData.LastHeight; }
	}

	public int Flowers {
		get { return profileData.Flowers; }
	}

	public int AllTimeFlowers {
		get { return profileData.AllTimeFlowers; }
	}

	public int AllTimeStars {
		get { return profileData.AllTimeStars; }
	}

	public int AllTimeHeight {
		get { return profileData.AllTimeHeight; }
	}

	public bool AdsRemoved {
		get { return profileData.AdsRemoved; }
	}

	public List<PlayerCharacterInfo> Characters {
		get { return characters; }
	}

	public int[] ScoreHistory {
		get { return profileData.ScoreHistory; }
	}

	public int[] GamesPlayedWithCharacter {
		get { return profileData.GamesPlayedWithCharacter; }
	}

	public bool LastRevived {
		get { return profileData.LastRevived; }
	}

	public int AllTimeRevived {
		get { return profileData.AllTimeRevived; }
	}

	public int SubsequentDaysPlayed {
		get { return profileData.SubsequentDaysPlayed; }
	}

	public int BatsEncountered {
		get { return profileData.BatsEncountered; }
	}

	public bool PowerUpsTutorialPlayed {
		get { return profileData.PowerUpsTutorialPlayed; }
	}

	//editor only
	[ContextMenu("Reset Profile")]
	private void ResetProfile() {
		// Only the stored key is deleted; the in-memory profile remains, so any later Save writes
		// it back.
		PlayerPrefs.DeleteKey(PROFILE);
		PlayerPrefs.Save();
	}

	//editor only
	[ContextMenu("Reset Tutorial (Requires Running Game)")]
	private void ResetTutorial() {
		Debug.Log("reset tutorial, profile data: " + profileData);
		profileData.TutorialPlayed = false;
		Save();
	}
}
