/*
 * Activates the Google Play Games plug-in on Awake and signs the player in and out through Unity's
 * Social API; each sign-in result, and every sign-out as false, is posted as a LoggedInChanged
 * message.
 */
using System;
using GooglePlayGames;
using Prime31.MessageKit;
using UnityEngine;

/// <summary>
/// Sign-in to Google Play Games
/// </summary>
public class SocialController : MonoBehaviour
{
	private void Awake()
	{
		PlayGamesPlatform.Activate();
	}

	public bool LoggedIn
	{
		get { return Social.localUser.authenticated; }
	}

	public void LogIn(Action<bool> callback)
	{
		Social.localUser.Authenticate(success => {
			if (callback != null)
			{
				callback(success);
			}

			MessageKit<bool>.post(MessageType.LoggedInChanged, success);
		});
	}

	public void LogOut()
	{
		PlayGamesPlatform.Instance.SignOut();
		MessageKit<bool>.post(MessageType.LoggedInChanged, false);
	}
}
