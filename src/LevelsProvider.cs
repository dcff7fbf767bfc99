/*
 * Picks which level to play next from lists held in a LevelsList asset. Awake stamps each list's
 * entries with their type. GetFirstLevel picks a random tutorial or start level. GetNextLevel
 * reads the level history to choose the next type, then picks a random level of that type whose
 * difficulty lies in a window around the current difficulty, widening the window when nothing
 * fits. Current difficulty grows with Game.Round.Height, so the same history yields harder picks
 * higher up.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class LevelsProvider : MonoBehaviour 
{
	public LevelsList levelsList;
	public float startingDifficulty;
	public int maxDifficultyHeight = 1000;
	public int difficultyRange = 20;
	
	/// <summary>
	/// Scratch list reused by every GetNextLevel call; CalculatePossibleLevels clears and refills
	/// it, so its contents are only meaningful right after that call.
	/// </summary>
	List<LevelInfo> possibleLevels;

	public void Awake()
	{
		possibleLevels = new List<LevelInfo>();

		// The type is written onto the LevelInfo objects themselves, so GetLastLevelOfType and
		// CalculateNextLevelType can read a level's type straight from the history.
		SetLevelsType(levelsList.tutorialLevels, LevelInfo.Type.Tutorial);
		SetLevelsType(levelsList.startLevels, LevelInfo.Type.Start);
		SetLevelsType(levelsList.normalLevels, LevelInfo.Type.Normal);
		SetLevelsType(levelsList.challengeLevels, LevelInfo.Type.Challenge);
		SetLevelsType(levelsList.rewardLevels, LevelInfo.Type.Reward);
	}

	void SetLevelsType (List<LevelInfo> levels, LevelInfo.Type type)
	{
		for(int i=0; i<levels.Count; i++)
		{
			levels[i].type = type;
		}
	}

	public LevelInfo GetFirstLevel()
	{
		Debug.Log("LevelsProvider, ShowTutorial: " + Game.Settings.ShowTutorial);
		LevelInfo.Type firstLevelType;
		if(Game.Settings.ShowTutorial) 
		{
			firstLevelType = LevelInfo.Type.Tutorial;
			// Only this path sets the round's tutorial flag; the Start path leaves it untouched.
			Game.Round.Tutorial = true;
		}
		else
		{
			firstLevelType = LevelInfo.Type.Start;
		}
		var startLevels = GetLevelsOfType(firstLevelType);
		// Random.Range with int bounds excludes the upper bound; on an empty list it yields 0 and
		// ElementAtOrDefault returns null instead of throwing.
		return startLevels.ElementAtOrDefault(Random.Range(0, startLevels.Count()));
	}

	public LevelInfo GetNextLevel(List<LevelInfo> levelsHistory)
	{
		int difficulty = this.CalculateCurrentDifficulty();
		int currentRange = this.difficultyRange;

		// The last played level of the chosen type is excluded from the candidates so it isn't
		// repeated straight away.
		LevelInfo.Type nextLevelType = CalculateNextLevelType(difficulty, levelsHistory);
		List<LevelInfo> levelsOfNextType = GetLevelsOfType(nextLevelType);
		LevelInfo lastLevelOfType = GetLastLevelOfType(levelsHistory, nextLevelType);

		while(true)
		{
			// Example: difficulty 60 with range 20 gives 40..80. At difficulty 130 the lower bound
			// is capped at 100 - range, giving 80..100, so the window keeps its width at the top
			// of the scale. With no match the range grows by difficultyRange until it reaches 100.
			int minDifficulty = Mathf.Min(Mathf.Max(difficulty - currentRange, 0), 100 - currentRange);
			int maxDifficulty = Mathf.Min(difficulty + currentRange, 100);
			this.CalculatePossibleLevels(possibleLevels, levelsOfNextType, lastLevelOfType, minDifficulty, maxDifficulty);
			if(possibleLevels.Any() == false && currentRange < 100) 
				currentRange += difficultyRange;
			else
				break;
		}

		// Nothing fits even after widening, e.g. the list holds only the last level of this type:
		// that level is replayed, or null is returned if the history has none.
		if(possibleLevels.Any() == false)
			return lastLevelOfType;

		return possibleLevels[Random.Range(0, possibleLevels.Count)];
	}

	void CalculatePossibleLevels(List<LevelInfo> possibleLevels, List<LevelInfo> fromLevels, LevelInfo lastLevel, int minDifficulty, int maxDifficulty)
	{
		possibleLevels.Clear();
		for(int i=0; i<fromLevels.Count; i++)
		{
			LevelInfo level = fromLevels[i];
			if(level.difficulty < minDifficulty || level.difficulty > maxDifficulty)
				continue;

			if(level.Equals(lastLevel))
				continue;

			possibleLevels.Add(level);
		}
	}

	LevelInfo GetLastLevelOfType(List<LevelInfo> levelsHistory, LevelInfo.Type levelType)
	{
		for(int i=levelsHistory.Count-1; i>=0; i--) 
		{
			if(levelsHistory[i].type == levelType) 
				return levelsHistory[i];
		}
		return null;
	}

	/// <summary>
	/// Needs a non-empty history. After Start, Tutorial or Reward comes Normal. A run of Normal
	/// levels turns into Challenge once it is CalculateNumNormalLevels long, and a run of Challenge
	/// levels turns into Reward in the same way.
	/// </summary>
	LevelInfo.Type CalculateNextLevelType(int difficulty, List<LevelInfo> levelsHistory)
	{
		LevelInfo.Type lastLevelType = levelsHistory[levelsHistory.Count-1].type;

		if(lastLevelType == LevelInfo.Type.Start || lastLevelType == LevelInfo.Type.Tutorial) 
		{
			return LevelInfo.Type.Normal;
		}

		if(lastLevelType == LevelInfo.Type.Reward) 
		{
			return LevelInfo.Type.Normal;
		}
		
		if(lastLevelType == LevelInfo.Type.Challenge)	
		{
			int numChallengeLevels = CalculateNumChallengeLevels(difficulty);
			if(numChallengeLevels == 1) 
			{
				return LevelInfo.Type.Reward;
			}
			
			// Checks the numChallengeLevels-1 entries before the last one, and any non-challenge
			// among them means the run is still too short. Example: difficulty 70 needs 2, so
			// [Normal, Challenge] gives Challenge and [Challenge, Challenge] gives Reward.
			for(int i=0; i<(numChallengeLevels-1); i++) 
			{	
				if(levelsHistory[levelsHistory.Count-numChallengeLevels+i].type != LevelInfo.Type.Challenge)
					return LevelInfo.Type.Challenge;
			}
			return LevelInfo.Type.Reward;
		}
		
		if(lastLevelType == LevelInfo.Type.Normal) 
		{
			int numNormalLevels = CalculateNumNormalLevels(difficulty);
			if(numNormalLevels == 1) 
			{
				return LevelInfo.Type.Challenge;
			}
			
			for(int i=0; i<(numNormalLevels-1); i++) 
			{	
				if(levelsHistory[levelsHistory.Count-numNormalLevels+i].type != LevelInfo.Type.Normal)
					return LevelInfo.Type.Normal;
			}
			return LevelInfo.Type.Challenge;
		}

		// Reached only for a type that none of the branches above handle.
		return LevelInfo.Type.Start;
	}

	/// <summary>
	/// Normal levels needed before a challenge: 2 below difficulty 50, otherwise 1.
	/// </summary>
	int CalculateNumNormalLevels(int difficulty)
	{
		if(difficulty<10) return 2;
		if(difficulty<50) return 2;
		if(difficulty<100) return 1;
		if(difficulty<150) return 1;
		return 1;
	}

	/// <summary>
	/// Challenge run length grows from 1 below 50 to 4 from 150 up.
	/// </summary>
	int CalculateNumChallengeLevels(int difficulty)
	{
		if(difficulty<50) return 1;
		if(difficulty<100) return 2;
		if(difficulty<150) return 3;
		return 4;
	}

	List<LevelInfo> GetLevelsOfType(LevelInfo.Type nextLevelType)
	{
		if(nextLevelType == LevelInfo.Type.Normal) 
		{
			return levelsList.normalLevels;
		}
		
		if(nextLevelType == LevelInfo.Type.Challenge) 
		{
			return levelsList.challengeLevels;
		}

		if(nextLevelType == LevelInfo.Type.Reward) 
		{
			return levelsList.rewardLevels;
		}

		if(nextLevelType == LevelInfo.Type.Tutorial) 
		{
			return levelsList.tutorialLevels;
		}
		
		// Start and any type not matched above fall back to the start list.
		return levelsList.startLevels;
	}

	string LevelsListToString(List<LevelInfo> list)
	{
		string result = string.Empty;
		foreach(LevelInfo level in list)
		{
			result += level.name + ",";
		}
		// Drops the trailing comma left by the loop.
		result = result.Substring(0, result.Length - 1);
		return result;
	}

	public int CurrentDifficulty 
	{
		get { return this.CalculateCurrentDifficulty(); }
	}

	int CalculateCurrentDifficulty()
	{
		// Difficulty rises by 100 per maxDifficultyHeight of height: starting 10, height 500 and
		// max 1000 give 10 + 50 = 60. It isn't capped at 100; GetNextLevel clamps its window
		// instead.
		return Mathf.RoundToInt(this.startingDifficulty + Game.Round.Height * 100f / this.maxDifficultyHeight);
	}
}
