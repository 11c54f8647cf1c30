/*
 * Gates every ad request on no-ads state and availability, and answers callbacks with false when
 * an ad cannot play. Staged interstitials count calls down from a random number drawn from the
 * remote config range and show only when the counter runs out. Delayed requests go through a
 * coroutine on the scene controller.
 */
using System;
using System.Collections;

using Alpha;

using Hive.LLSdk;

using UnityEngine;

public static class AdHelper
{
	/// <summary>
	/// After the wait it calls back into ShowInterstitial with zero delay, so no-ads and
	/// availability are checked at that later moment rather than at request time.
	/// </summary>
	private static IEnumerator ShowInterstitialCoroutine(string analyticsKey, float delay = 0, Action<bool> callback = null)
	{
		yield return new WaitForSeconds(delay);
		ShowInterstitial(analyticsKey, 0, callback);
	}

	public static bool HasInterstitial
	{
		get { return AdvertisingManager.Instance.IsInterstitialAvailable(string.Empty); }
	}

	public static bool HasRewardedVideo
	{
		get { return AdvertisingManager.Instance.IsVideoAvailable(string.Empty); }
	}

	/// <summary>
	/// The value -1 means no countdown has been drawn yet. Example: a draw of 6 lets calls one to
	/// five drop step to 5..1 and return; the sixth call brings it to 0, resets it to -1 and shows
	/// the ad.
	/// </summary>
	private static int step = -1;

	public static void RefreshStagedInterstitialDelay()
	{
		// The int overload of Random.Range excludes the max, so the defaults give 6 to 9.
		step = UnityEngine.Random.Range(GameConfigService.StagedInterstitialMin, GameConfigService.StagedInterstitialMax);
	}
	
	public static void ShowStagedInterstitial(float delay = 0)
	{
		// No staged ads while no-ads is owned or any of these tutorials is active, and the
		// countdown does not advance during them.
		if (Player.Instance.NoAds || Player.Instance.MainTutorial || Player.Instance.QuestionTutorial || Player.Instance.SecondAudienceTutorial || Player.Instance.ConsulTutorial)
			return;
		
		if (step == -1)
			RefreshStagedInterstitialDelay();

		step--;
		
		if (step > 0)
			return;

		step = -1;
		
		ShowInterstitial("gameplay_staged_interstitial", delay);
	}
	
	public static void ShowInterstitial(string analyticsKey, float delay = 0, Action<bool> callback = null)
	{
		// Cheat mode and no-ads both end the request at once with a false callback.
		if (AppProfile.Instance.CheatMode || Player.Instance.NoAds)
		{
			if (callback != null) callback(false);
			return;
		}
		
		if (delay > 0)
		{
			SceneController.Instance.StartCoroutine(ShowInterstitialCoroutine(analyticsKey, delay, callback));
			return;
		}
		
		if (!HasInterstitial)
		{
			if (callback != null) callback(false);
			return;
		}
		
		AdvertisingManager.Instance.ShowInterstitial(analyticsKey, callback);
	}
	
	public static void ShowRewaredVideo(string analyticsKey, Action<bool> callback)
	{
		if (!HasRewardedVideo)
		{
			if (callback != null) callback(false);
			return;
		}
		
		AdvertisingManager.Instance.ShowVideo(string.Empty, analyticsKey, res =>
		{
			if (callback != null)
				callback(res);
		});
	}
	
	/// <summary>
	/// Acts only when the player has no-ads: it hides the banner, removes the in-game video button
	/// and refits the GUI, then turns off every ad type in the manager.
	/// </summary>
	public static void DisableAds()
	{
		if (!Player.Instance.NoAds)
			return;

		HideBanner();
		
		if (Gameplay.Instance != null)
		{
			Gameplay.Instance.DestroyVideoAdsButton();
			Gameplay.Instance.FixGUI();
		}

		AdvertisingManager.Instance.EnableCrossPromo = false;
		AdvertisingManager.Instance.EnableInterstitial = false;
		AdvertisingManager.Instance.EnableBanner = false;
		AdvertisingManager.Instance.EnableRewardedVideo = false;
	}
	
	public static void ShowBanner()
	{
		if (!Player.Instance.NoAds)
			AdvertisingManager.Instance.ShowBanner();
	}

	public static void HideBanner()
	{
		AdvertisingManager.Instance.HideBanner();
	}

	public static void LoadCrossPromoInterstitial()
	{
	}

	public static void ShowCrossPromoInterstitial()
	{
		if (!Player.Instance.NoAds)
			AdvertisingManager.Instance.ShowCrossPromo(0f, 0f);
	}
}
