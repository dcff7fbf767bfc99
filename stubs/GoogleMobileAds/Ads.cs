// Stand-in for Google Mobile Ads (AdMob, an ad service, not rebuilt): ads load at once; Show raises OnAdClosed
// (interstitial), or OnAdRewarded then OnAdClosed (rewarded), on the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class Reward : EventArgs { }

	public class InterstitialAd
	{
		private readonly string adUnitId;
		private bool loaded;

		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		/// <summary>
		/// Loads at once and never fails in this stub; the real LoadAd loads over the network and
		/// may raise OnAdFailedToLoad.
		/// </summary>
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Destroy() { loaded = false; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Debug.Log("Ad: interstitial " + adUnitId + " shown");
			Engine.NextFrame(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
		}

		public override string ToString() { return "InterstitialAd " + adUnitId; }
	}

	public class RewardBasedVideoAd
	{
		private static RewardBasedVideoAd instance;
		private bool loaded;
		private string adUnitId;

		static RewardBasedVideoAd()
		{
			Engine.OnReset(() => instance = null);
		}

		public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			this.adUnitId = adUnitId;
			loaded = true;
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Debug.Log("Ad: rewarded video " + adUnitId + " shown");
			Engine.NextFrame(() =>
			{
				OnAdRewarded?.Invoke(this, new Reward());
				OnAdClosed?.Invoke(this, EventArgs.Empty);
			});
		}
	}
}
