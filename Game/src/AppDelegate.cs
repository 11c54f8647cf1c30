/*
 * Boots the game: it shows a splash, records the session start, loads the profile and language,
 * subscribes to lifecycle, privacy, subscription and offer events, then builds the Hive host with
 * its extensions. On launch it starts remote config and restores the session and quests. On pause
 * it saves everything and schedules reminders. On resume it cancels those reminders and checks
 * subscriptions and rewards.
 */
using System;

using Alpha;

using Hive;
using Hive.Cms;
using Hive.Facebook;
using Hive.Fabric;
using Hive.GameCenter;
using Hive.InAppPurchases;
using Hive.LLSdk;
using Hive.Unity;

using SmartLocalization;

using UnityEngine;

public class AppDelegate : AppDelegateBase
{
	/// <summary>
	/// UTC ticks at the start of the current session. Init and resume reset it, and pause adds the
	/// elapsed span to the player's in-game time.
	/// </summary>
	public static long SessionTicks;
	
	[SerializeField]
	private LoadingSplash _loadingSplash;

	protected internal override void ApplicationInit()
	{
		if (_loadingSplash != null)
			_loadingSplash.Show();

		SessionTicks = Player.Instance.SafeUtcNow.Ticks;
		
		Application.targetFrameRate = 60;
		Input.multiTouchEnabled = true;

		HiveFoundation.Instance.Launch += HiveFoundation_Launch;
		HiveFoundation.Instance.Pause += HiveFoundation_Pause;
		HiveFoundation.Instance.Resume += HiveFoundation_Resume;
		LLPrivacyManager.OnPersonalDataDeletingDetect += OnDeletePersonalData;

		InAppPurchases.SubscriptionsChanged += (sender, args) => UpdateSubscriptionStatus();
		AdvertisingManager.ShowSubscriptionsOffer += OnShowSubscriptionsOffer;

		InAppPurchases.RequestProductsDataOnStartup = true;

		var host = HiveFoundation.CreateHost();

		var player = Player.Instance;
		// The profile must be loaded before the host is configured, because ConfigureLLSdk reads
		// NoAds and the subscription flag from it.
		player.LoadFromFile(null);
		LanguageManager.Instance.ChangeLanguage(player.Language);

		host
			.AddFacebook(
				setting =>
				{
					setting.DefaultUserPictureSize = new Vector2(85, 85);
					setting.LeadersTableSize = 1;
				})
			.AddInAppPurchase(InAppProducts.All)
			.AddLLSdk(ConfigureLLSdk)
			.AddGameCenter(ConfigureGameCenter)
			.AddFabric()
			.BuildAndRun();
	}

	void ConfigureGameCenter(GameCenterExtension settings)
	{
		var achs = settings.Achievements;

		// Registers achievement names with their targets; four of the achievements below also take
		// an array of integer ids.
		achs.Add(new Achievement("BudgetMaster", 5000000, true));
		achs.Add(new Achievement("SayNo", 15, true));
		achs.Add(new Achievement("ForTheFreedom", 20));
		achs.Add(new Achievement("ForThePeople", 10));
		achs.Add(new Achievement("Thinker", 500));
		achs.Add(new Achievement("TrueLeader", 25));
		achs.Add(new Achievement("Traitor", 1, true));
		achs.Add(new Achievement("Adored", 1));
		achs.Add(new Achievement("OilKing", 25));
		achs.Add(new Achievement("Brain", 20));
		achs.Add(new Achievement("Plots", 10, true));
		achs.Add(new Achievement("Performer", 10));
		achs.Add(new Achievement("Untouchable", 25));
		// These two targets follow Factions.ORDER.Length, so they track the number of factions.
		achs.Add(new Achievement("AllGold", Factions.ORDER.Length));
		achs.Add(new Achievement("Hitler", Factions.ORDER.Length));
		achs.Add(new Achievement("Monarch", 30, true));
		achs.Add(new Achievement("Punisher", 50));
		achs.Add(new Achievement("StoneWall", 25));
		achs.Add(new Achievement("XXX", 10, true));
		achs.Add(new Achievement("Conqueror", 50));
		achs.Add(new Achievement("Rich", 1500000, true));
		achs.Add(new Achievement("EarthGold", 5000000));
		achs.Add(new Achievement("ForTheArmy", 10, false, new[] { 1051, 1052, 1306, 1322 }));
		achs.Add(new Achievement("ForThePolice", 5, false, new[] { 1096, 1098, 1099, 1100, 1101, 1250, 2210, 2218 }));
		achs.Add(new Achievement("ForTheRiches", 10, false, new[] { 1139, 2069 }));
		achs.Add(new Achievement("Victory", 10));
		achs.Add(new Achievement("Hetero", 3, false, new[] { 1097, 1383, 1478, -1160 }));
		achs.Add(new Achievement("Armageddon", 5, true));
		achs.Add(new Achievement("Anarchy", 20));
		achs.Add(new Achievement("Castro", 50));
		achs.Add(new Achievement("BlackGold", 4, true));
		achs.Add(new Achievement("SoRich", 50000000));
		achs.Add(new Achievement("Peace", 1000));
		
		var leaderboards = settings.Leaderboards;

		leaderboards.Add(new Leaderboard("Turns", Leaderboards.Turns));
		
		// The share dialog opens only for a gained achievement whose change comes from the cache
		// source.
		GameCenter.AchievementChanged += ((gcAchievement, source) =>
			                                 {
				                                 if (source == DataSource.Cache && gcAchievement.Gained)
				                                 {
					                                 var ach = gcAchievement as Achievement;
					                                 Alpha.SceneController.Instance.DialogsPool.ShowDialog(Dialogs.ShareAchievementDialog(ach));
				                                 }
			                                 });
	}

	void ConfigureLLSdk(LLSdkExtension settings)
	{
		settings.AnalyticsData = Player.Instance;

		var tds = settings.AdvertisingManagerSettings;
		tds.AudioManager = new LLAudioManager();
		// Cross-promo shows automatically on start only after the first subscription offer has
		// been shown.
		tds.AutoshowCrossPromoOnStart = Player.Instance.IsFoolSubscriptionShown;

		// With no-ads owned, every ad type is off from the start, matching what DisableAds does at
		// runtime.
		if (Player.Instance.NoAds)
		{
			tds.EnableBanner = false;
			tds.EnableCrossPromo = false;
			tds.EnableInterstitial = false;
			tds.EnableRewardedVideo = false;
		}
	}

	/// <summary>
	/// Runs after the host starts. It disables ads again if they are owned, drops the splash,
	/// applies sound settings, starts the remote config service (and shows the interstitial it may
	/// ask for at launch), then restores the saved session and quests.
	/// </summary>
	void HiveFoundation_Launch()
	{
		if (Player.Instance.NoAds)
			AdHelper.DisableAds();

		if (_loadingSplash != null)
			_loadingSplash.Destroy();
		
		SoundManager.Instance.MuteMusic = !Player.Instance.MusicEnabled;
		SoundManager.Instance.MuteSfx = !Player.Instance.SfxEnabled;

		KButton.ClickDefaultSfx = SoundManager.Instance.GetClip("Audio/SFX/ui_click");

		var cmsConfig = new HiveCmsConfig()
			.UseLegacyAzureStorageBackend("http://appconfdata.example/dictator-x")
			.AddService(new GameConfigService());
		
		HiveCms.Instance.Start(cmsConfig);
		if (GameConfigService.ShowTapdaqOnStart)
			AdHelper.ShowInterstitial("app_start");

		GameSession.Current = new GameSession();
		
		// When no saved session loads, the fresh session starts with a Fee of -100000.
		if (!GameSession.Current.Load())
			GameSession.Current.Fee = GameConst.DEFAULT_FEE;

		QuestManager.Instance.LoadProgress();
		QuestControl.Instance.TryShow(true);
	}

	void HiveFoundation_Resume()
	{
		SessionTicks = Player.Instance.SafeUtcNow.Ticks;

		LocalNotifications.CancelAll();
		UpdateSubscriptionStatus();
		CheckVipDailyReward();
		CheckSecondDayReward();
	}
	
	/// <summary>
	/// Works in this order: pending result analytics, in-game time, then saving the profile,
	/// session and quests, and finally scheduling local reminders.
	/// </summary>
	void HiveFoundation_Pause()
	{
		if (GameSession.Current.ResultReadyToSend)
			GameplayHelper.SendResultAnalytiics("exit");
		
		var wPlayer = Player.Instance;
		
		// Adds the ticks elapsed since the session start; resume resets SessionTicks, so the same
		// span is never counted twice.
		wPlayer.InGameTicks += ((Player.Instance.SafeUtcNow.Ticks - SessionTicks));
		
		wPlayer.SaveToFile(null, true);
		
		GameSession.Current.Save();
		
		QuestManager.Instance.SaveProgress();
		
		var now = wPlayer.SafeUtcNow;

		var localNow = now.ToLocalTime();

		DateTime notifyAt;

		// Quest reminder at noon. Paused before 04:00 it fires the same day, otherwise the next
		// day. For example, a pause at 15:00 gives tomorrow at 12:00, and a pause at 02:00 gives
		// today at 12:00.
		if (System.DateTime.Now.Hour < 4)
			notifyAt = new DateTime(localNow.Year, localNow.Month, localNow.Day, 12, 0, 0, DateTimeKind.Local);
		else
			notifyAt = new DateTime(localNow.Year, localNow.Month, localNow.Day, 12, 0, 0, DateTimeKind.Local).AddDays(1);
			
		LocalNotifications.Schedule("Notify.Quest", LangLibrary.GetText("Notify.Quest"), notifyAt);
		
		// Daily reminder at 21:00. A pause at 22:00 schedules tomorrow's 21:00, while a pause at
		// 20:00 schedules today's.
		if (localNow.Hour >= 21)
			LocalNotifications.Schedule("Notify.Daily", LangLibrary.GetText("Notify.Daily"), new DateTime(localNow.Year, localNow.Month, localNow.Day, 21, 0, 0, DateTimeKind.Local).AddDays(1));
		else
			LocalNotifications.Schedule("Notify.Daily", LangLibrary.GetText("Notify.Daily"), new DateTime(localNow.Year, localNow.Month, localNow.Day, 21, 0, 0, DateTimeKind.Local));

		// The adviser reminder needs the opt-in, a bonus time, and the one-day mark still ahead;
		// it fires exactly one day after the bonus time.
		if (Player.Instance.NotifyAboutAdviser)
		{
			if (Player.Instance.AdvicesBonusTime.HasValue)
			{
				if (now < Player.Instance.AdvicesBonusTime.Value.AddDays(1))
				{
					LocalNotifications.Schedule("Notify.BonusAdvices", LangLibrary.GetText("Second.Notification"), Player.Instance.AdvicesBonusTime.Value.AddDays(1));
				}
			}
		}
	}

    /// <summary>
    /// Skipped while a subscription dialog is shown, the dialog pool is in action, or the player is
    /// VIP. The first offer on an app launch passes true to the dialog and sets
    /// IsFoolSubscriptionShown; later offers pass false, and before that first one, non-launch
    /// offers are ignored.
    /// </summary>
    public void OnShowSubscriptionsOffer(bool appLaunch, int sessionNum)
    {
        if (SubscriptionDialog.Shown ||
            SceneController.Instance.DialogsPool.InAction ||
            Player.Instance.Vip)
            return;
        if (!Player.Instance.IsFoolSubscriptionShown && appLaunch)
        {
            Player.Instance.IsFoolSubscriptionShown = true;
            GameplayHelper.ShowCompactVipDialog(true, appLaunch);
        }
        else if (Player.Instance.IsFoolSubscriptionShown)
        {
            GameplayHelper.ShowCompactVipDialog(false, appLaunch);
        }
	}

    /// <summary>
    /// On a personal data deletion notice it suppresses cross-promo, mutes all sound and cancels
    /// pending notifications.
    /// </summary>
    void OnDeletePersonalData()
	{
		var manualSuppression = new ManualCrossPromoSuppressionStrategy(true);
		AdvertisingManager.Instance.SuppressCrossPromo(manualSuppression);

		SoundManager.Instance.MuteMusic = true;
		SoundManager.Instance.MuteSfx = true;
		LocalNotifications.CancelAll();
	}
	
	public static void UpdateSubscriptionStatus()
	{
		if (Player.Instance.NoAds)
			AdHelper.DisableAds();
	}

	/// <summary>
	/// Offers the VIP reward at most once per UTC calendar day, judged against LastVipReward; the
	/// dialog callback grants it regardless of its result.
	/// </summary>
	public static void CheckVipDailyReward()
	{
		if (!Player.Instance.Vip || Player.Instance.LastVipReward.Date == Player.Instance.SafeUtcNow.Date)
			return;

		SceneController.Instance.DialogsPool.ShowDialog(Dialogs.VipReward(GameConst.COINS_VIP_BONUS,
																		  GameConst.CONSUL_VIP_BONUS,
																		  res =>
																		  {
																			  ApplySubscriptionRewards();
																		  }));
	}

	/// <summary>
	/// Stamping LastVipReward with the current time is what blocks a second grant on the same day.
	/// </summary>
	public static void ApplySubscriptionRewards()
	{
		Player.Instance.Consul += GameConst.CONSUL_VIP_BONUS;
		Player.Instance.StarCoins += GameConst.COINS_VIP_BONUS;
		Player.Instance.LastVipReward = Player.Instance.SafeUtcNow;
	}

	/// <summary>
	/// Grants the second-day bonus once: it needs a bonus time, at least one day elapsed since it,
	/// and no earlier receipt. The callback ignores the dialog result.
	/// </summary>
	public static void CheckSecondDayReward()
	{
		if (Player.Instance.AdvicesBonusRecieved || !Player.Instance.AdvicesBonusTime.HasValue || Player.Instance.SafeUtcNow < Player.Instance.AdvicesBonusTime.Value.AddDays(1)) return;

		SceneController.Instance.DialogsPool.ShowDialog(Dialogs.SecondDayReward(res =>
		{
			Player.Instance.Consul += GameConst.SECOND_DAY_CONSUL;
			Player.Instance.AdvicesBonusRecieved = true;
		}));
	}
}

/// <summary>
/// Saves the music and sfx mute states on Mute and restores them on UnMute. Because of _muted,
/// repeated calls do nothing, so a second Mute cannot overwrite the saved states with true.
/// </summary>
class LLAudioManager : ILLAudioManager
{
	private bool _muted;
	private bool _muteMusic;
	private bool _muteSfx;

	public void Mute()
	{
		if (_muted)
			return;

		_muted = true;
		_muteMusic = SoundManager.Instance.MuteMusic;
		_muteSfx = SoundManager.Instance.MuteSfx;

		SoundManager.Instance.MuteMusic = true;
		SoundManager.Instance.MuteSfx = true;
	}

	public void UnMute()
	{
		if (!_muted)
			return;

		_muted = false;
		SoundManager.Instance.MuteMusic = _muteMusic;
		SoundManager.Instance.MuteSfx = _muteSfx;
	}
}
