/*
 * Keeps a serialized list of achievements in step with the social platform. Once the player is
 * logged in, it loads the player's achievements and marks matching local entries completed. After
 * each round it checks every incomplete entry against the round report and reports positive
 * progress. Awake builds the id lookup that the load callback later relies on. ShowAchievements
 * logs the player in first if needed, then retries through LoginHandler.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31.MessageKit;

public class AchievementsController : MonoBehaviour
{
	[SerializeField] Achievement[] achievements;
	
	Dictionary<string, Achievement> achievementsDictionary;
	
	void Awake()
	{		
		achievementsDictionary = new Dictionary<string, Achievement>();
		
		for(int i=0; i<achievements.Length; i++)
		{
			// Duplicate ids overwrite each other, so the last entry with a given id wins.
			achievementsDictionary[achievements[i].Id] = achievements[i];
		}
	}
	
	void Start()
	{
		// Handles a login that happened before this object started, since the observer added below
		// only hears later changes.
		if(Game.Social.LoggedIn)
		{
			LoginChangedHandler(true);
		}
		
		MessageKit<bool>.addObserver(MessageType.LoggedInChanged, LoginChangedHandler);
	}
	
	void LoginChangedHandler(bool loggedIn)
	{
		if(loggedIn)
		{
			UnityEngine.Social.LoadAchievements(AchievementsLoaded);
		}
	}
	
	void AchievementsLoaded(UnityEngine.SocialPlatforms.IAchievement[] achievements)
	{		
		if(achievements.Length > 0)
		{
			Debug.Log("Got " + achievements.Length + " achievement instances");
			
			string myAchievements = "My achievements:\n";

			foreach(UnityEngine.SocialPlatforms.IAchievement achievement in achievements)
			{
				if(achievement.completed)
				{
					// Completed ids from the platform that have no local entry are logged as
					// errors and otherwise ignored.
					if(!achievementsDictionary.ContainsKey(achievement.id))
					{
						Debug.LogError("No achievement with id: " + achievement.id);
					}
					else
					{
						achievementsDictionary[achievement.id].Completed = true;
					}
				}
							
				myAchievements += "\t" +
					achievement.id + " " +
						achievement.percentCompleted + " " +
						achievement.completed + " " +
						achievement.lastReportedDate + "\n";
			}
			
			Debug.Log(myAchievements);
		}
		else
		{
			Debug.Log("No achievements returned");
		}
	}
	
	public void ShowAchievements()
	{
		if(!Game.Social.LoggedIn)
		{
			Game.Social.LogIn(LoginHandler);
			return;
		}
		
		UnityEngine.Social.ShowAchievementsUI();
	}
	
	void LoginHandler(bool success)
	{
		if(success)
		{
			// After a successful login ShowAchievements runs again to open the UI; a failed login
			// does nothing.
			ShowAchievements();
		}
	}
	
	public void GameEndedHandler(ProfileManager.RoundReport roundReport)
	{
		for(int i = 0; i<achievements.Length; i++)
		{
			// Entries already marked completed, for example by AchievementsLoaded, are skipped so
			// they are not reported again.
			if(achievements[i].Completed)
			{
				continue;
			}
			
			Achievement achievement = achievements[i];
			float value = achievement.Check(roundReport);
			if(value > 0)
			{
				// ReportProgress takes a percentage, so a Check result of 0.5 is reported as 50.
				value = value * 100;
				
				// The callback captures the loop-local achievement, so each log names its own
				// entry.
				UnityEngine.Social.ReportProgress(achievement.Id, value, (bool success) => {
					if(success)
					{
						Debug.Log("Reported achievement: " + achievement.gameObject.name + " (id: " + achievement.Id + ")");
					}
					else
					{
						Debug.Log("Error reporting achievement: " + achievement.gameObject.name + " (id: " + achievement.Id + ")");
					}
				});
			}
		}
	}
}
