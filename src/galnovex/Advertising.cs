/*
 * Manages a list of ad providers behind one AdsUnit interface and decides when an interstitial is
 * allowed. Init fills the list and must run before ShowAds. Each ShowAds call counts as one
 * opportunity. An ad is shown only once both the configured call count and the minimum time since
 * the last ad (or since Init) are reached, and the providers that are ready at that moment take
 * turns. Rewarded ads go through ShowRewardAds, which stores the caller's callback so the provider
 * can report the outcome later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// Unity
using UnityEngine.Analytics;
using UnityEngine.Advertisements;


namespace galnovex
{
public class Advertising : Singleton<Advertising>
{
	public enum AdsShowResult {
        Finished,
        Skipped,
        Failed
    }

	public delegate void AdsShowCallback(AdsShowResult result);

	/// <summary>
	/// Base type for each ad provider. The public ShowRewardAds entry point stores the callback
	/// first, so a provider's result handler has a callback to report to when the ad ends.
	/// </summary>
	abstract public class AdsUnit
	{
		public abstract void Init();

		public abstract bool IsReady();
		public abstract bool IsReadyReward();

		public abstract void ShowAds();
		public abstract void ShowRewardAdsInternal();

		public void ShowRewardAds(AdsShowCallback callback)
		{
			callbackFct = callback;
            ShowRewardAdsInternal();
		}

		protected AdsShowCallback callbackFct;
	}

	public class UnityAds : AdsUnit
	{
		public override void Init()
		{
			Debug.Log("Init UnityAds");
		}
		
		public override bool IsReady()
		{
			var isReady = Advertisement.IsReady();

			Debug.Log(string.Format("UnityAds IsReady {0}", isReady));
			return isReady;
		}
		public override bool IsReadyReward()
		{
			var isReady = Advertisement.IsReady("rewardedVideoZone");

			Debug.Log(string.Format("UnityAds IsReadyReward {0}", isReady));
			return isReady;
		}

		public override void ShowAds()
		{
				Advertisement.Show();
		}

		public override void ShowRewardAdsInternal ()
		{
			Debug.Log ("SHOW UNITY REWARD ADS");
			ShowOptions options = new ShowOptions();
			// Unity Ads reports the outcome asynchronously to HandleShowResult, which maps it onto
			// the provider-neutral AdsShowResult.
			options.resultCallback = HandleShowResult;
			Advertisement.Show("rewardedVideoZone", options);
		}


			
		void HandleShowResult (ShowResult result)
		{
			switch (result) {
			case ShowResult.Finished:
				callbackFct(AdsShowResult.Finished);
				break;
			case ShowResult.Skipped:
				callbackFct(AdsShowResult.Skipped);
				break;
			case ShowResult.Failed:
				callbackFct(AdsShowResult.Failed);
				break;
			}
		}
	}


	public class KidozAds : AdsUnit
	{
		public override void Init()
		{
			Debug.Log("Init KidozAds");
			KidozSDK.Kidoz.generateInterstitial();

			KidozSDK.Kidoz.interstitialReady += interstitialReady;
			KidozSDK.Kidoz.interstitialClose += interstitialClose;
			KidozSDK.Kidoz.interstitialOnLoadFail += interstitialOnLoadFail;
			KidozSDK.Kidoz.interstitialOnNoOffers += interstitialOnNoOffers;
			
			KidozSDK.Kidoz.feedReady += feedReady;
		}
		
		void interstitialReady (string message) 
		{
			Debug.Log ("KidozAds |interstitialReadyCallBack");
		}
		
		void feedReady (string message)
		{
			Debug.Log ("KidozAds |feedReady");
		}
		
		void interstitialClose (string value)
		{			
			// Asks for a new interstitial after each one closes, so IsReady can become true again
			// for the next show.
			KidozSDK.Kidoz.generateInterstitial();
		}
		
		void interstitialOnLoadFail (string value)
		{
			Debug.Log ("KidozAds |interstitialOnLoadFail");
		}
		void interstitialOnNoOffers (string value)
		{
			Debug.Log ("KidozAds |interstitialOnNoOffers");
		}

		public override bool IsReady()
		{
			return KidozSDK.Kidoz.getIsInterstitialLoaded();
		}
		public override bool IsReadyReward()
		{
			// This provider offers no rewarded ads, so it never reports rewarded readiness and its
			// internal show does nothing.
			return false;
		}

		public override void ShowAds()
		{
			KidozSDK.Kidoz.showInterstitial();
		}

		public override void ShowRewardAdsInternal ()
		{}
	}


	public void Awake()
	{
	}

	public void Init()
	{
		Debug.Log("InitAds");

		_adsUnits.Add(new UnityAds());
		_adsUnits.Add(new KidozAds());

		foreach (var it in _adsUnits)
			it.Init();

		_toAdsTime = Time.time;
	}

	public void ShowAds()
	{
		long adsInAppFrequency = Game.Config.GetAdsFrequency();
		float adsInterval = Game.Config.GetAdsInterval();
		Debug.Log(string.Format("Try to show Ads. adsInAppFrequency = {0}, adsInterval = {1}", adsInAppFrequency, adsInterval));

		_toAdsCount += 1;

		// For example, with frequency 3 and interval 60, the first two calls only raise the count.
		// The third shows an ad if at least 60 seconds have passed since the last show. If no
		// provider is ready, the method returns without resetting the count, so the next call
		// tries again.
		if (_toAdsCount >= adsInAppFrequency && Time.time >= _toAdsTime + adsInterval)
		{
			var readyAdsUnit = new List<AdsUnit>();
			foreach (var it in _adsUnits) 
			{
				if ( it.IsReady() )
					readyAdsUnit.Add(it);
			}
			
			Debug.Log("ShowAds. ready - " + readyAdsUnit.Count);
			if (readyAdsUnit.Count == 0)
				return;
			
			// Round-robin over the providers ready at this moment. For example, with _adsIndex at
			// 3 and two units ready, index 1 is picked. The ready set can change between calls, so
			// the rotation follows the index, not a fixed provider.
			int index = _adsIndex % readyAdsUnit.Count;
			_adsIndex += 1;
			
			var unit = readyAdsUnit[index];
			Game.Analytics.LogEvent("ADS", "Show Ads. Type - " + unit.GetType().Name, "", 0);
			unit.ShowAds();

			// Both gates restart only after an ad is actually shown.
			_toAdsCount = 0;
			_toAdsTime = Time.time;
		}
	}

	int _toAdsCount;
	float _toAdsTime;
	int _adsIndex;

	List<AdsUnit> _adsUnits = new List<AdsUnit>();
}       
}
