/*
 * Drives AdMob interstitial and rewarded video ads for the game. Ad SDK events only record a
 * result in an enum field, and Update later acts on that result: it runs the caller's delegate and
 * schedules a reload ten real-time seconds later. Awake must run before Start, because Start loads
 * the rewarded ad through the instance that Awake hooks up. Callers use TryShowAd, which decides
 * whether an interstitial is due, and ShowRewardedAd, which keeps one pair of delegates until that
 * ad closes.
 */
using UnityEngine;
using System.Collections;
using Prime31.MessageKit;
using System;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour {
	public delegate void AdClosed();
	public delegate void AdFinished();

	[Header("Ad Ids")]
	[SerializeField] string iosUnityAdUnitId;
	[SerializeField] string androidUnityAdUnitId;
	
	[SerializeField] string iosAdMobId;
	[SerializeField] string androidAdMobId;	
	[SerializeField] string iosAdMobRewardedId;
	[SerializeField] string androidAdMobRewardedId;
	
	[SerializeField] string defaultZone = "defaultZone";
	[SerializeField] string rewardedZone = "rewardedVideoZone";
	
	enum AdResult
	{
		None,
		AdClosed,
		AdFailedToLoad,
	}
	
	enum RewardedAdResult
	{
		None,
		RewardedAdFailedToLoad,
		RewardedAdClosed,
	}

	//intervals
	[Header("intervals")]
	[SerializeField] int showFirstAdInterval = 1;
	[SerializeField] int showNextAdInterval = 3;
	[SerializeField] float rewardDelay = 60;
	/// <summary>
	/// Minimum seconds of unscaled time between two interstitials. lastAdTime starts at 0, so no
	/// interstitial shows during the first 102.3 seconds of play.
	/// </summary>
	[SerializeField] float minAdDelay = 102.3f;
	
	[SerializeField] bool showInterstitialAd = true;

	int numAdsShowed;
	/// <summary>
	/// Counts TryShowAd calls since the last shown interstitial, but only calls that pass the early
	/// checks.
	/// </summary>
	float gamesWithoutAds;
	
	InterstitialAd interstitial;
	RewardBasedVideoAd rewardedAdMob;
	
	AdClosed adClosedDelegate;
	AdFinished rewardedAdFinishedDelegate;
	AdClosed rewardedAdClosedDelegate;
	
	AdResult adResult;
	RewardedAdResult rewardedAdResult;
	
	/// <summary>
	/// Set only by the reward event and reset by ShowRewardedAd. Update reads it to choose between
	/// the finished and closed delegates.
	/// </summary>
	bool rewardedAdFinished;
	
	float lastAdTime;
	
	void Awake()
	{
		InitRewardedAdMob();
	}
	
	void InitRewardedAdMob()
	{
		rewardedAdMob = RewardBasedVideoAd.Instance;

		// Called when an ad request failed to load.
		rewardedAdMob.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		
		// Called when the user should be rewarded for watching a video.
		rewardedAdMob.OnAdRewarded += HandleRewardBasedVideoRewarded;
		
		// Called when the ad is closed.
		rewardedAdMob.OnAdClosed += HandleRewardBasedVideoClosed;
		
		// Called when the ad click caused the user to leave the application.
		rewardedAdMob.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
	}
	
	void Start()
	{
		LoadAdmobAd();
		
		LoadAdmobRewardedAd();
	}
	
	// Loads Ad via Admob network
	void LoadAdmobRewardedAd()
	{
		string adId = androidAdMobRewardedId;
		
		// Only the Android rewarded id is read here, and a missing id skips the load without an
		// error.
		if (adId == null) return;
		
		// request ad for specified Ad Unit ID
		AdRequest request = new AdRequest.Builder().Build();
		rewardedAdMob.LoadAd(request, adId);
	}
	
	void LoadAdmobAd()
	{
		if(!showInterstitialAd)
		{
			return;
		}
		
		// Unhooks and destroys the previous interstitial first, so an old instance cannot still
		// write adResult after a replacement is created.
		if (interstitial != null)
		{
			interstitial.OnAdFailedToLoad -= OnAdmobAdFailedToLoad;
			interstitial.OnAdClosed -= OnAdmobAdClosed;
			interstitial.Destroy();
		}
		
		// request ad for specified Ad Unit ID
		AdRequest request = new AdRequest.Builder().Build();
		
		string adId = androidAdMobId;

		// create new interstitial
		interstitial = new InterstitialAd(adId);
		
		// register to Ad Close event
		interstitial.OnAdFailedToLoad += OnAdmobAdFailedToLoad;
		interstitial.OnAdClosed += OnAdmobAdClosed;

		// cache it
		interstitial.LoadAd(request);
	}

	/// <summary>
	/// Like the other ad handlers, this only records the event. The delegate call and the reload
	/// wait for the next Update.
	/// </summary>
	void OnAdmobAdClosed(object sender, EventArgs args)
	{		
		adResult = AdResult.AdClosed;
	}
	
	void OnAdmobAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		adResult = AdResult.AdFailedToLoad;
	}

	void Update()
	{
		// Each branch resets its result to None after acting, so a single event triggers exactly
		// one delegate call and one reload.
		if(adResult == AdResult.AdClosed)
		{
			if(adClosedDelegate != null)
			{
				adClosedDelegate();
				adClosedDelegate = null;
			}
			
			// The interstitial is reloaded after it is shown, because each InterstitialAd is used
			// for a single display.
			StartCoroutine(InvokeDelayed(10, LoadAdmobAd));
			
			adResult = AdResult.None;
		}
		else if(adResult == AdResult.AdFailedToLoad)
		{
			StartCoroutine(InvokeDelayed(10, LoadAdmobAd));
			
			adResult = AdResult.None;
		}
		
		if(rewardedAdResult == RewardedAdResult.RewardedAdClosed)
		{
			// The reward event sets rewardedAdFinished as well as the closed result, so a rewarded
			// view runs the finished delegate instead of the closed one. Both delegates are
			// cleared either way.
			if(rewardedAdFinished)
			{
				if(rewardedAdFinishedDelegate != null) 
				{
					rewardedAdFinishedDelegate();
				}
			}
			else
			{
				if(rewardedAdClosedDelegate != null)
				{
					rewardedAdClosedDelegate();
				}
			}

			rewardedAdFinishedDelegate = null;
			rewardedAdClosedDelegate = null;

			rewardedAdResult = RewardedAdResult.None;
			
			StartCoroutine(InvokeDelayed(10, LoadAdmobRewardedAd));
		}
		else if(rewardedAdResult == RewardedAdResult.RewardedAdFailedToLoad)
		{
			rewardedAdResult = RewardedAdResult.None;

			StartCoroutine(InvokeDelayed(10, LoadAdmobRewardedAd));
		}
	}
	
	IEnumerator InvokeDelayed(float delay, Action action)
	{
		// Real-time wait, so the reload still happens when Time.timeScale is 0, for example during
		// a pause.
		yield return new WaitForSecondsRealtime(delay);
		
		action();
	}
	
	public void CanLoadAd()
	{
	}
	
	public bool TryShowAd(AdClosed adClosedDelegate)
	{
		if(Game.Profile.AdsRemoved)
		{
			return false;
		}
		
		if(!showInterstitialAd)
		{
			return false;
		}
		
		// Cooldown check. If the last ad was at t=200 s, calls before t=302.3 s return false and
		// the game counter does not advance.
		if(Time.unscaledTime - lastAdTime < minAdDelay)
		{
			return false;
		}
		
		if(interstitial == null)
		{
			return false;
		}
		
		gamesWithoutAds ++;
		
		Debug.Log("Showing ad: interstitial: " + interstitial + " delegate: " + adClosedDelegate);
		
		// With showFirstAdInterval 1, the first counted call shows an ad. After that, with
		// showNextAdInterval 3, the next two calls return false and the third shows an ad.
		if((numAdsShowed == 0 && gamesWithoutAds >= showFirstAdInterval) ||
			(numAdsShowed > 0 && gamesWithoutAds >= showNextAdInterval))
		{
			if(interstitial.IsLoaded())
			{
				lastAdTime = Time.unscaledTime;
				numAdsShowed ++;
				gamesWithoutAds = 0;
				this.adClosedDelegate = adClosedDelegate;
				interstitial.Show();
				return true;
			}
			else
			{
				// The counter is not reset here, so the next counted call retries as soon as the
				// ad has loaded.
				return false;
			}
		}
		
		return false;
	}
	
	public bool ShowRewardedAd(AdFinished adFinishedDelegate, AdClosed adClosedDelegate)
	{
		// Returns false when no rewarded video is loaded. The caller can check IsRewardedAdReady
		// beforehand to hide the offer.
		if(rewardedAdMob.IsLoaded()) 
		{
			rewardedAdFinishedDelegate = adFinishedDelegate;
			rewardedAdClosedDelegate = adClosedDelegate;
			rewardedAdFinished = false;
			
			rewardedAdMob.Show();
			return true;
		}
		
		return false;
	}
	
	public bool IsRewardedAdReady()
	{
		return rewardedAdMob.IsLoaded();
	}
	
	//AdMob Callbacks
	
	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		rewardedAdResult = RewardedAdResult.RewardedAdFailedToLoad;
	}
	
	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		rewardedAdResult = RewardedAdResult.RewardedAdClosed;
	}
	
	public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
	{
		rewardedAdFinished = true;
		
		rewardedAdResult = RewardedAdResult.RewardedAdClosed;
	}
	
	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		// Leaving the app is treated like a close. If no reward event fired, the closed delegate
		// runs.
		rewardedAdResult = RewardedAdResult.RewardedAdClosed;
	}
}
