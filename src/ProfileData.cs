/*
 * Keeps a profile of game statistics, flags, unlocked characters, recent scores and per-character
 * game counts, mostly held in SaltedInt and SaltedBool wrappers that each get a random second
 * constructor argument. ToJSON writes every field under a short key, and FromJSON reads them back,
 * overwriting only keys that are present. A fresh instance followed by FromJSON therefore keeps
 * constructor defaults for anything the JSON lacks. Join merges a second profile into this one
 * field by field, and the public properties expose plain int and bool values and fresh array
 * copies.
 */
using SimpleJSON;

public class ProfileData
{
	/// <summary>
	/// These short strings are the persisted JSON keys; FromJSON skips keys it cannot find, so
	/// renaming one makes values saved under the old key load as defaults.
	/// </summary>
	private const string BEST_SCORE = "bSc";
	private const string BEST_HEIGHT = "bHe";
	private const string BEST_STARS = "bSt";
	private const string BEST_FLOWERS = "bFl";
	private const string LAST_HEIGHT = "lHe";
	private const string FLOWERS = "fl";
	private const string ALL_TIME_FLOWERS = "aTFl";
	private const string ALL_TIME_STARS = "aTSt";
	private const string ALL_TIME_HEIGHT = "aTHe";
	private const string AVAILABLE_CHARACTERS = "ch";
	private const string TUTORIAL_PLAYED = "tutPl";
	private const string POWER_UPS_TUTORIAL_PLAYED = "poTutPl";
	private const string ADS_REMOVED = "adsRem";
	private const string SCORE_HISTORY = "scoreHist";
	private const string GAMES_PLAYED = "games";
	private const string LAST_REVIVED = "lRev";
	private const string ALL_TIME_REVIVED = "aTRev";
	private const string ALL_TIME_MAGNETS = "aTMag";
	private const string ALL_TIME_POWER_JUMPS = "aTPowJ";
	private const string ALL_TIME_JUMPS = "aTJumps";
	private const string BATS_ENCOUNTERED = "bats";
	private const string GAMES_PLAYED_WITH_CHARACTER = "gamesCh";
	private const string YESTERDAY_GAME_DATE = "YGD";
	private const string SUBSEQUENT_DAYS_PLAYED = "sDaysPlayed";
	private const string PRESENTATION_SAVE = "pSave";

	private SaltedInt bestScore;
	private SaltedInt bestHeight;
	private SaltedInt bestStars;
	private SaltedInt bestFlowers;
	private SaltedInt lastHeight;
	private SaltedInt flowers;
	private SaltedInt allTimeFlowers;
	private SaltedInt allTimeStars;
	private SaltedInt allTimeHeight;
	private SaltedBool adsRemoved;
	private SaltedInt gamesPlayed;
	private SaltedBool lastRevived;
	private SaltedInt allTimeRevived;
	private SaltedInt allTimeMagnets;
	private SaltedInt allTimePowerJumps;
	private SaltedInt allTimeJumps;
	private SaltedInt batsEncountered;
	/// <summary>
	/// Fixed at 10 slots by the constructor, independent of numCharacters.
	/// </summary>
	private SaltedInt[] gamesPlayedWithCharacter;
	/// <summary>
	/// Sized by numCharacters; only index 0 starts as true.
	/// </summary>
	private SaltedBool[] availableCharacters;
	/// <summary>
	/// Newest score at index 0; AddScoreToHistory shifts older entries toward the end.
	/// </summary>
	private SaltedInt[] scoreHistory;
	/// <summary>
	/// A plain bool, unlike the other flags, which are wrapped in SaltedBool.
	/// </summary>
	private bool tutorialPlayed;
	private SaltedBool powerUpsTutorialPlayed;
	/// <summary>
	/// A plain string, starting empty and copied verbatim to and from JSON.
	/// </summary>
	private string yesterdayGameDate;
	private SaltedInt subsequentDaysPlayed;
	private SaltedBool presentationSave;

	/// <summary>
	/// Every wrapped field starts at 0 or false with its own Random.Range(-500, 500) argument,
	/// which for ints yields -500 to 499 because the upper bound is exclusive. With numCharacters 0
	/// the character array is empty.
	/// </summary>
	public ProfileData(int numCharacters)
	{
		bestScore = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
		bestHeight = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
		bestStars = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
		bestFlowers = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
		lastHeight = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
		flowers = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
		allTimeFlowers = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
		allTimeStars = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
		allTimeHeight = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
		gamesPlayed = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
		lastRevived = new SaltedBool(false, UnityEngine.Random.Range(-500, 500));
        allTimeRevived = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
        allTimeMagnets = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
        allTimePowerJumps = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
        allTimeJumps = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
        batsEncountered = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
        adsRemoved = new SaltedBool(false, UnityEngine.Random.Range(-500, 500));
        powerUpsTutorialPlayed = new SaltedBool(false, UnityEngine.Random.Range(-500, 500));
		presentationSave = new SaltedBool(false, UnityEngine.Random.Range(-500, 500));
        tutorialPlayed = false;
        yesterdayGameDate = string.Empty;
        subsequentDaysPlayed = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));

        availableCharacters = new SaltedBool[numCharacters];
        for(int i = 0; i < numCharacters; i++)
        {
            // Only the first character starts unlocked; for numCharacters 3 this gives [true,
            // false, false].
            availableCharacters[i] = new SaltedBool(i == 0, UnityEngine.Random.Range(-500, 500));
        }

        scoreHistory = new SaltedInt[10];
        for(int i = 0; i < scoreHistory.Length; i++)
        {
            scoreHistory[i] = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
        }

	    gamesPlayedWithCharacter = new SaltedInt[10];
        for(int i = 0; i < gamesPlayedWithCharacter.Length; i++)
		{
			gamesPlayedWithCharacter[i] = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
		}
	}

	/// <summary>
	/// Merges other into this profile. Bests and all-time counters take the larger value, and flags
	/// are ORed. Groups of related fields are copied wholesale from whichever side leads in a
	/// chosen counter, so values inside a group stay consistent with one another.
	/// </summary>
	public void Join(ProfileData other)
	{
		bestScore.Value = UnityEngine.Mathf.Max(bestScore.Value, other.bestScore.Value);
		bestHeight.Value = UnityEngine.Mathf.Max(bestHeight.Value, other.bestHeight.Value);
		bestStars.Value = UnityEngine.Mathf.Max(bestStars.Value, other.bestStars.Value);
		bestFlowers.Value = UnityEngine.Mathf.Max(bestFlowers.Value, other.bestFlowers.Value);
		allTimeStars.Value = UnityEngine.Mathf.Max(allTimeStars.Value, other.allTimeStars.Value);
		allTimeHeight.Value = UnityEngine.Mathf.Max(allTimeHeight.Value, other.allTimeHeight.Value);
		allTimeRevived.Value = UnityEngine.Mathf.Max(allTimeRevived.Value, other.allTimeRevived.Value);
        allTimeMagnets.Value = UnityEngine.Mathf.Max(allTimeMagnets.Value, other.allTimeMagnets.Value);
        allTimePowerJumps.Value = UnityEngine.Mathf.Max(allTimePowerJumps.Value, other.allTimePowerJumps.Value);
        allTimeJumps.Value = UnityEngine.Mathf.Max(allTimeJumps.Value, other.allTimeJumps.Value);
        batsEncountered.Value = UnityEngine.Mathf.Max(batsEncountered.Value, other.batsEncountered.Value);

		tutorialPlayed = tutorialPlayed || other.tutorialPlayed;
        adsRemoved.Value = adsRemoved.Value || other.adsRemoved.Value;
		powerUpsTutorialPlayed.Value = powerUpsTutorialPlayed.Value || other.powerUpsTutorialPlayed.Value;

		// Per-index max over the shorter of the two arrays; extra slots on either side are left
		// unchanged.
		for(int i = 0; i < UnityEngine.Mathf.Min(gamesPlayedWithCharacter.Length, other.gamesPlayedWithCharacter.Length); i++)
        {
            gamesPlayedWithCharacter[i].Value = UnityEngine.Mathf.Max(gamesPlayedWithCharacter[i].Value, other.gamesPlayedWithCharacter[i].Value);
        }

		// Flowers and unlocked characters are taken as a unit from the profile with more all-time
		// flowers, so the current flower count can drop. Example: here 120 all-time and 30
		// current, other 150 and 10, gives 150 and 10 with other's character flags. On a tie
		// nothing is copied.
		if(allTimeFlowers.Value < other.allTimeFlowers.Value)
        {
            allTimeFlowers.Value = other.allTimeFlowers.Value;
            flowers.Value = other.flowers.Value;

			// Copies character flags exactly, so a character unlocked only on this side is
			// relocked when other wins.
			for(int i = 0; i < UnityEngine.Mathf.Min(availableCharacters.Length, other.availableCharacters.Length); i++)
        	{
        	    availableCharacters[i].Value = other.availableCharacters[i].Value;
        	}
        }

		// Last-game data, the day streak and the score history follow the profile with strictly
		// more games played; on a tie this profile's values stay.
		if(gamesPlayed.Value < other.gamesPlayed.Value)
		{
            lastHeight.Value = other.lastHeight.Value;
            lastRevived.Value = other.lastRevived.Value;
			gamesPlayed.Value = other.gamesPlayed.Value;
			yesterdayGameDate = other.yesterdayGameDate;
			// The right side relies on SaltedInt's implicit conversion to int, the same conversion
			// the properties use.
			subsequentDaysPlayed.Value = other.subsequentDaysPlayed;

			for(int i = 0; i < UnityEngine.Mathf.Min(scoreHistory.Length, other.scoreHistory.Length); i++)
            {
                scoreHistory[i].Value = other.scoreHistory[i].Value;
            }

		}
		// Applied regardless of which side won the blocks above.
		presentationSave.Value = presentationSave.Value || other.presentationSave.Value;
	}

    /// <summary>
    /// Parses with SimpleJSON and writes each field only when its key exists, so missing keys keep
    /// whatever the object already held.
    /// </summary>
    public void FromJSON(string json)
    {
		JSONNode obj = JSON.Parse(json);
		if(obj[BEST_SCORE] != null)
		{
		    bestScore.Value = obj[BEST_SCORE].AsInt;
		}
		if(obj[BEST_HEIGHT] != null)
		{
		    bestHeight.Value = obj[BEST_HEIGHT].AsInt;
		}
		if(obj[BEST_STARS] != null)
		{
		    bestStars.Value = obj[BEST_STARS].AsInt;
		}
		if(obj[BEST_FLOWERS] != null)
		{
		    bestFlowers.Value = obj[BEST_FLOWERS].AsInt;
		}
		if(obj[LAST_HEIGHT] != null)
		{
		    lastHeight.Value = obj[LAST_HEIGHT].AsInt;
		}
		if(obj[FLOWERS] != null)
		{
		    flowers.Value = obj[FLOWERS].AsInt;
		}
		if(obj[ALL_TIME_FLOWERS] != null)
        {
            allTimeFlowers.Value = obj[ALL_TIME_FLOWERS].AsInt;
        }
        if(obj[ALL_TIME_STARS] != null)
        {
            allTimeStars.Value = obj[ALL_TIME_STARS].AsInt;
        }
        if(obj[ALL_TIME_HEIGHT] != null)
        {
            allTimeHeight.Value = obj[ALL_TIME_HEIGHT].AsInt;
        }
        if(obj[LAST_REVIVED] != null)
        {
            // Booleans are stored as integers; any positive number reads as true.
            lastRevived.Value = obj[LAST_REVIVED].AsInt > 0;
        }
        if(obj[ALL_TIME_REVIVED] != null)
        {
            allTimeRevived.Value = obj[ALL_TIME_REVIVED].AsInt;
        }
        if(obj[ALL_TIME_MAGNETS] != null)
        {
            allTimeMagnets.Value = obj[ALL_TIME_MAGNETS].AsInt;
        }
        if(obj[ALL_TIME_POWER_JUMPS] != null)
        {
            allTimePowerJumps.Value = obj[ALL_TIME_POWER_JUMPS].AsInt;
        }
        if(obj[ALL_TIME_JUMPS] != null)
        {
            allTimeJumps.Value = obj[ALL_TIME_JUMPS].AsInt;
        }
        if(obj[BATS_ENCOUNTERED] != null)
        {
            batsEncountered.Value = obj[BATS_ENCOUNTERED].AsInt;
        }
        if(obj[TUTORIAL_PLAYED] != null)
        {
            tutorialPlayed = obj[TUTORIAL_PLAYED].AsInt > 0;
        }
        if(obj[ADS_REMOVED] != null)
        {
            adsRemoved.Value = obj[ADS_REMOVED].AsInt > 0;
        }
		if(obj[POWER_UPS_TUTORIAL_PLAYED] != null)
        {
            powerUpsTutorialPlayed.Value = obj[POWER_UPS_TUTORIAL_PLAYED].AsInt > 0;
        }
        if(obj[GAMES_PLAYED] != null)
        {
            gamesPlayed.Value = obj[GAMES_PLAYED].AsInt;
        }
        if(obj[YESTERDAY_GAME_DATE] != null)
		{
			// Assigns the node through SimpleJSON's implicit string conversion.
			yesterdayGameDate = obj[YESTERDAY_GAME_DATE];
		}
		if(obj[SUBSEQUENT_DAYS_PLAYED] != null)
		{
			subsequentDaysPlayed.Value = obj[SUBSEQUENT_DAYS_PLAYED].AsInt;
		}
		if(obj[AVAILABLE_CHARACTERS] != null)
		{
			JSONArray availableCharactersJson = obj[AVAILABLE_CHARACTERS].AsArray;
			// Reads only as many flags as both the JSON and the current array hold, so extra JSON
			// entries are dropped and missing ones keep their defaults.
			for(int i = 0; i < System.Math.Min(availableCharactersJson.Count, availableCharacters.Length); i++)
		    {
		        // Unlike the other booleans, a character counts as unlocked only when its value is
		        // exactly 1; a stored 2 reads as false here.
		        availableCharacters[i].Value = availableCharactersJson[i].AsInt == 1;
		    }
		}
		if(obj[SCORE_HISTORY] != null)
		{
		    JSONArray scoreHistoryJson = obj[SCORE_HISTORY].AsArray;
		    // Fills slots from index 0 in JSON order, so index 0 stays the newest score.
		    for(int i = 0; i < scoreHistoryJson.Count; i++)
		    {
		        scoreHistory[i].Value = scoreHistoryJson[i].AsInt;
		    }
		}
		if(obj[GAMES_PLAYED_WITH_CHARACTER] != null)
        {
            JSONArray gamesPlayedWithCharacterArrayJson = obj[GAMES_PLAYED_WITH_CHARACTER].AsArray;
            for(int i = 0; i < gamesPlayedWithCharacterArrayJson.Count; i++)
            {
                gamesPlayedWithCharacter[i].Value = gamesPlayedWithCharacterArrayJson[i].AsInt;
            }
        }
		if(obj[PRESENTATION_SAVE] != null)
        {
            presentationSave.Value= obj[PRESENTATION_SAVE].AsInt > 0;
        }
    }

    public string ToJSON()
    {
        // Starts from an empty object; each assignment through a missing key makes SimpleJSON
        // create that entry.
        JSONNode obj = JSON.Parse("{}");
        obj[BEST_SCORE].AsInt = bestScore.Value;
        // The wrapper is converted implicitly to int, giving the same value as reading .Value as
        // on the line above.
        obj[BEST_HEIGHT].AsInt = bestHeight;
        obj[BEST_STARS].AsInt = bestStars;
        obj[BEST_FLOWERS].AsInt = bestFlowers;
        obj[LAST_HEIGHT].AsInt = lastHeight;
        obj[FLOWERS].AsInt = flowers;
        obj[ALL_TIME_FLOWERS].AsInt = allTimeFlowers;
        obj[ALL_TIME_STARS].AsInt = allTimeStars;
        obj[ALL_TIME_HEIGHT].AsInt = allTimeHeight;
        // Booleans are written as 1 or 0, which FromJSON reads back with > 0, or == 1 for
        // characters.
        obj[TUTORIAL_PLAYED].AsInt = tutorialPlayed ? 1 : 0;
        obj[ADS_REMOVED].AsInt = adsRemoved.Value ? 1 : 0;
        obj[POWER_UPS_TUTORIAL_PLAYED].AsInt = powerUpsTutorialPlayed.Value ? 1 : 0;
        obj[LAST_REVIVED].AsInt = lastRevived.Value ? 1 : 0;
        obj[ALL_TIME_REVIVED].AsInt = allTimeRevived;
        obj[ALL_TIME_MAGNETS].AsInt = allTimeMagnets;
        obj[ALL_TIME_POWER_JUMPS].AsInt = allTimePowerJumps;
        obj[ALL_TIME_JUMPS].AsInt = allTimeJumps;
        obj[BATS_ENCOUNTERED].AsInt = batsEncountered;
        obj[GAMES_PLAYED].AsInt = gamesPlayed;
        obj[YESTERDAY_GAME_DATE] = yesterdayGameDate;
        obj[SUBSEQUENT_DAYS_PLAYED].AsInt = subsequentDaysPlayed;

		JSONArray availableCharactersArray = new JSONArray();
        for(int i = 0; i < availableCharacters.Length; i++)
        {
            // Assigning through the next index appends to the SimpleJSON array, so the array ends
            // up the same length as the field.
            availableCharactersArray[i].AsInt = availableCharacters[i].Value ? 1 : 0;
        }
        obj[AVAILABLE_CHARACTERS] = availableCharactersArray;

        JSONArray scoreHistoryArray = new JSONArray();
        for(int i = 0; i < scoreHistory.Length; i++)
        {
            scoreHistoryArray[i].AsInt = scoreHistory[i].Value;
        }
        obj[SCORE_HISTORY] = scoreHistoryArray;

        JSONArray gamesPlayedWithCharacterArray = new JSONArray();
        for(int i = 0; i < gamesPlayedWithCharacter.Length; i++)
        {
            gamesPlayedWithCharacterArray[i].AsInt = gamesPlayedWithCharacter[i].Value;
        }
		obj[GAMES_PLAYED_WITH_CHARACTER] = gamesPlayedWithCharacterArray;

        // All fields are always written, so the output holds every key FromJSON looks for.
        return obj.ToString();
    }

	/// <summary>
	/// Keeps the most recent scores, newest first. Example with 10 slots [5, 4, 3, …, x]: adding 9
	/// gives [9, 5, 4, 3, …] and the oldest value x is dropped.
	/// </summary>
	public void AddScoreToHistory(int score)
	{
        // Runs from the end backwards so each slot is read before it is overwritten; a forward
        // loop would copy slot 0 into every slot.
        for(int i = scoreHistory.Length - 1; i >= 1; i--)
        {
            scoreHistory[i].Value = scoreHistory[i-1].Value;
        }
		scoreHistory[0].Value = score;
	}

	public void AddGamePlayedWithCharacter(int characterIndex)
	{
		// Indexes outside the fixed 10 slots are silently ignored, including valid character
		// indexes of 10 or more when numCharacters exceeds 10.
		if(characterIndex < 0 || characterIndex >= gamesPlayedWithCharacter.Length)
		{
			return;
		}

		gamesPlayedWithCharacter[characterIndex].Value++;
	}

	/// <summary>
	/// Getters rely on the wrappers converting implicitly to int or bool; setters go through
	/// .Value.
	/// </summary>
	public int BestScore { get { return bestScore; } set { bestScore.Value = value; } }
	public int BestHeight { get { return bestHeight; } set { bestHeight.Value = value; } }
	public int BestStars { get { return bestStars; } set { bestStars.Value = value; } }
	public int BestFlowers { get { return bestFlowers; } set { bestFlowers.Value = value; } }
	public int LastHeight { get { return lastHeight; } set { lastHeight.Value = value; } }
	public int Flowers { get { return flowers; } set { flowers.Value = value; } }
	public int AllTimeFlowers { get { return allTimeFlowers; } set { allTimeFlowers.Value = value; } }
	public int AllTimeStars { get { return allTimeStars; } set { allTimeStars.Value = value; } }
	public int AllTimeHeight { get { return allTimeHeight; } set { allTimeHeight.Value = value; } }
	public bool TutorialPlayed { get { return tutorialPlayed; } set { tutorialPlayed = value; } }
    public bool AdsRemoved { get { return adsRemoved; } set { adsRemoved.Value = value; } }
	public int GamesPlayed { get { return gamesPlayed; } set { gamesPlayed.Value = value; } }
	public bool LastRevived { get { return lastRevived; } set { lastRevived.Value = value; } }
	public int AllTimeRevived { get { return allTimeRevived; } set { allTimeRevived.Value = value; } }
    public string YesterdayGameDate { get { return yesterdayGameDate; } set { yesterdayGameDate = value; } }
    public int SubsequentDaysPlayed { get { return subsequentDaysPlayed; } set { subsequentDaysPlayed.Value = value; } }
    public int AllTimeMagnets { get { return allTimeMagnets; } set { allTimeMagnets.Value = value; } }
    public int AllTimePowerJumps { get { return allTimePowerJumps; } set { allTimePowerJumps.Value = value; } }
    public int AllTimeJumps { get { return allTimeJumps; } set { allTimeJumps.Value = value; } }
    public int BatsEncountered { get { return batsEncountered; } set { batsEncountered.Value = value; } }
    public bool PowerUpsTutorialPlayed { get { return powerUpsTutorialPlayed; } set { powerUpsTutorialPlayed.Value = value; } }
    public bool[] AvailableCharacters
    {
        get
        {
			// Returns a new array, so changing it does not change the stored flags; assign it back
			// through the setter to apply changes.
			bool[] result = new bool[availableCharacters.Length];
			for(int i = 0; i < result.Length; i++)
			{
				result[i] = availableCharacters[i].Value;
			}
            return result;
        }
        set
        {
			// Loops over the stored length and reads value at the same positions, copying element
			// by element instead of replacing the array.
			for(int i = 0; i < availableCharacters.Length; i++)
			{
				availableCharacters[i].Value = value[i];
			}
        }
    }
    public int[] ScoreHistory
    {
        get
        {
            // Newest first, matching AddScoreToHistory; the caller gets a copy.
            int[] result = new int[scoreHistory.Length];
            for(int i = 0; i < scoreHistory.Length; i++)
            {
                result[i] = scoreHistory[i].Value;
            }
            return result;
        }
    }

    public int[] GamesPlayedWithCharacter
    {
        get
        {
            // A copy of all 10 counters, indexed by character.
            int[] result = new int[gamesPlayedWithCharacter.Length];
            for(int i = 0; i < gamesPlayedWithCharacter.Length; i++)
            {
                result[i] = gamesPlayedWithCharacter[i].Value;
            }
            return result;
        }
    }
}
