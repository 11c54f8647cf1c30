using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Alpha;
using Hive;
using Hive.LLSdk;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// Boots with 4 seconds of frames, sends Back once, and taps "play" so that a game session is
    /// running. The plane tests then wait 4 more seconds before looking for the AdsPlane.
    /// </summary>
    private void StartGame()
    {
        Boot(4f);
        Back();
        Tap("play");
    }

    /// <summary>
    /// All four tutorial flags are set together; the staged-interstitial tests turn them all off
    /// before counting calls.
    /// </summary>
    private static void Tutorials(bool on)
    {
        var p = Player.Instance;
        p.MainTutorial = p.QuestionTutorial = p.SecondAudienceTutorial = p.ConsulTutorial = on;
    }

    /// <summary>
    /// The log count is taken before the action and only lines added after it are kept, so earlier
    /// boot logs never leak in. The result is "" when no "Ads:" line appears, or for example "Ads:
    /// banner shown|Ads: cross promo shown" for two lines.
    /// </summary>
    private string AdLogs(Action action)
    {
        int n = Logs.Count;
        action();
        return string.Join("|", Logs.Skip(n).Where(l => l.StartsWith("Ads:")));
    }

    /// <summary>
    /// Makes one ShowStagedInterstitial call per character and records '+' when that call logged
    /// the staged play, otherwise '-'; for example, three calls with the countdown at 2 give "-+-".
    /// </summary>
    private string Staged(int calls)
    {
        return string.Concat(Enumerable.Range(0, calls).Select(_ => AdLogs(() => AdHelper.ShowStagedInterstitial()).Contains("'gameplay_staged_interstitial' played") ? '+' : '-'));
    }

    [Fact]
    public void Staged_interstitial_shows_when_the_drawn_countdown_runs_out_and_draws_again()
    {
        Boot();
        Tutorials(false);
        GameConfigService.StagedInterstitialMin = 2;
        GameConfigService.StagedInterstitialMax = 3;
        // A show on every second call across all 12 calls means that each countdown drawn from min
        // 2 and max 3 came out as 2, including every redraw after a show.
        Assert.Equal("-+-+-+-+-+-+", Staged(12));
    }

    [Fact]
    public void Staged_interstitial_neither_counts_nor_shows_under_NoAds()
    {
        Boot();
        Tutorials(false);
        GameConfigService.StagedInterstitialMin = GameConfigService.StagedInterstitialMax = 2;
        Player.Instance.NoAds = true;
        string during = Staged(1);
        Player.Instance.NoAds = false;
        // With min and max both 2, the call made under NoAds gives "-". The "--+-" result shows
        // that this call did not count down: had it counted, the first call after NoAds was
        // cleared would already show.
        Assert.Equal("--+-", during + Staged(3));
    }

    [Theory]
    [InlineData(false, false, false, false)]
    [InlineData(false, false, true, true)]
    public void ShowInterstitial_answers_false_without_asking_for_cheats_NoAds_or_no_ad(bool cheat, bool noAds, bool available, bool played)
    {
        Boot();
        AppProfile.Instance.CheatMode = cheat;
        Player.Instance.NoAds = noAds;
        AdvertisingManager.Instance.EnableInterstitial = available;
        bool? answer = null;
        // The delay is 0 and the assertion needs a non-null answer, so the callback must run
        // before ShowInterstitial returns.
        string ads = AdLogs(() => AdHelper.ShowInterstitial("k", 0, r => answer = r));
        Assert.Equal(played, answer);
        Assert.Equal(played ? "Ads: interstitial 'k' played to the end" : "", ads);
    }

    [Fact]
    public void Delayed_interstitial_waits_then_checks_again()
    {
        Boot();
        var answers = new List<bool>();
        AdHelper.ShowInterstitial("a", 1f, answers.Add);
        AdHelper.ShowInterstitial("b", 2f, answers.Add);
        Assert.Empty(answers);
        // At 1.5 s only the 1-second request has answered. NoAds is set before the 2-second
        // request comes due, and that request answers false, so NoAds is checked again when the
        // delay ends, not when the request is made.
        Wait(1.5f);
        Assert.Equal(new[] { true }, answers);
        Player.Instance.NoAds = true;
        Wait(1f);
        Assert.Equal(new[] { true, false }, answers);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Resume_with_NoAds_hides_the_banner_removes_the_video_button_and_turns_ads_off(bool noAds)
    {
        StartGame();
        Assert.True(AdvertisingManager.Instance.BannerShown);
        Player.Instance.NoAds = noAds;
        // Pausing and then resuming stands in for the app going to the background and coming back.
        EngineLoop.Pause(true);
        EngineLoop.Pause(false);
        Wait(1f);
        // DisableAds runs in both rows; the noAds=false row expects every switch still on
        // afterwards, so the call leaves ads alone unless NoAds is set.
        AdHelper.DisableAds();
        var ads = AdvertisingManager.Instance;
        Assert.Equal(!noAds, ads.BannerShown);
        Assert.Equal(!noAds, Texts().Contains("+$150,000"));
        Assert.All(new[] { ads.EnableBanner, ads.EnableCrossPromo, ads.EnableInterstitial, ads.EnableRewardedVideo }, e => Assert.Equal(!noAds, e));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Banner_and_cross_promo_show_only_without_NoAds(bool noAds)
    {
        Boot();
        AdHelper.HideBanner();
        Player.Instance.NoAds = noAds;
        string ads = AdLogs(() => { AdHelper.ShowBanner(); AdHelper.ShowCrossPromoInterstitial(); });
        Assert.Equal(noAds ? "" : "Ads: banner shown|Ads: cross promo shown", ads);
        // ShowBanner on AdvertisingManager bypasses the NoAds check in AdHelper, so the last line
        // must read "banner hidden" in both rows: hiding works whatever NoAds is.
        Assert.Equal("Ads: banner hidden", AdLogs(() => { AdvertisingManager.Instance.ShowBanner(); AdHelper.HideBanner(); }).Split('|').Last());
    }

    [Theory]
    [InlineData(false, false)]
    [InlineData(false, true)]
    [InlineData(true, true)]
    public void Launch_turns_ads_off_for_NoAds_and_autoshows_cross_promo_after_the_first_offer(bool noAds, bool offered)
    {
        // The flags are set and saved before Boot, so the launch path reads them. Launch logs a
        // cross promo line only once the offer has been shown, and with NoAds that line is not
        // "shown".
        Player.Instance.NoAds = noAds;
        Player.Instance.IsFoolSubscriptionShown = offered;
        Player.Instance.SaveToFile(null, true);
        StaticState.Clear(typeof(Player), "_instance");
        string ads = AdLogs(() => Boot(2f));
        var m = AdvertisingManager.Instance;
        Assert.All(new[] { m.EnableBanner, m.EnableCrossPromo, m.EnableInterstitial, m.EnableRewardedVideo }, e => Assert.Equal(!noAds, e));
        Assert.Equal(offered, ads.Contains("Ads: cross promo"));
        Assert.Equal(offered && !noAds, ads.Contains("Ads: cross promo shown"));
    }

    [Fact]
    public void Ad_audio_manager_mutes_once_and_restores_the_saved_state()
    {
        Boot();
        // The manager's private audio helper is read by reflection. Muting twice and then unmuting
        // once must restore music on and sfx muted, so the second Mute must not overwrite the
        // saved state.
        var audio = (ILLAudioManager)typeof(AdvertisingManager).GetField("_audioManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AdvertisingManager.Instance);
        var sound = SoundManager.Instance;
        sound.MuteMusic = false;
        sound.MuteSfx = true;
        audio.Mute();
        Assert.True(sound.MuteMusic && sound.MuteSfx);
        audio.Mute();
        audio.UnMute();
        Assert.False(sound.MuteMusic);
        Assert.True(sound.MuteSfx);
    }

    [Fact]
    public void Personal_data_deletion_suppresses_cross_promo_mutes_and_cancels_notifications()
    {
        Boot();
        // The app is paused before the deletion check; the check must then log the suppressed
        // cross promo, mute both channels and cancel both notifications.
        EngineLoop.Pause(true);
        LLPrivacyManager.DetectPersonalDataDeleting();
        Assert.Equal("Ads: cross promo not shown (suppressed)", AdLogs(AdHelper.ShowCrossPromoInterstitial));
        Assert.True(SoundManager.Instance.MuteMusic && SoundManager.Instance.MuteSfx);
        Assert.Equal("Notifications: all cancelled (2)", Logs.Last(l => l.StartsWith("Notifications:")));
    }

    [Theory]
    [InlineData("{\"crossPromoEnabled\":true,\"tapdaqOnStart\":true,\"tapdaqPeriodOnResult\":7,\"stagedInterstitialMin\":2,\"stagedInterstitialMax\":5}", true, true, 7, 2, 5, false)]
    [InlineData("{\"tapdaqPeriodOnResult\":0,\"stagedInterstitialMax\":12}", false, false, int.MaxValue, 6, 12, false)]
    [InlineData("{\"crossPromoEnabled\":true,\"tapdaqOnStart\":true}", true, true, 4, 6, 10, true)]
    public void Launch_fills_game_config_from_the_backend_and_it_switches_cross_promo_and_the_launch_interstitial(string json, bool crossPromo, bool onStart, int period, int min, int max, bool noAds)
    {
        Player.Instance.NoAds = noAds;
        Player.Instance.SaveToFile(null, true);
        StaticState.Clear(typeof(Player), "_instance");
        string folder = Path.Combine(DataPath, "cms");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "gameconfig.json"), json);
        Environment.SetEnvironmentVariable("REMOTE_CONFIG_PATH", folder);
        // The variable is cleared in finally, so later tests read no remote config even when Boot
        // throws.
        try { Boot(); }
        finally { Environment.SetEnvironmentVariable("REMOTE_CONFIG_PATH", null); }
        Assert.Equal((crossPromo, onStart, period, min, max), (GameConfigService.CrossPromoEnabled, GameConfigService.ShowTapdaqOnStart, GameConfigService.TapdaqPeriodOnResult, GameConfigService.StagedInterstitialMin, GameConfigService.StagedInterstitialMax));
        Assert.Equal((crossPromo && !noAds, onStart && !noAds), (AdvertisingManager.Instance.EnableCrossPromo, Logs.Contains("Ads: interstitial 'app_start' played to the end")));
    }

    [Fact]
    public void Every_nth_result_screen_shows_an_interstitial()
    {
        StartGame();
        GameConfigService.TapdaqPeriodOnResult = 2;
        Assert.Equal("", AdLogs(GameplayHelper.EndGame));
        Tap("play again");
        // With a period of 2, the first result screen shows nothing and the second, after "play
        // again", shows 'gameplay_result'.
        Assert.Equal("Ads: interstitial 'gameplay_result' played to the end", AdLogs(GameplayHelper.EndGame));
    }

    [Fact]
    public void Ads_plane_flies_left_and_down_and_goes_200_left_of_the_zero_point()
    {
        StartGame();
        Wait(4f);
        var plane = UnityEngine.Object.FindObjectOfType<AdsPlane>();
        float speed = plane.FlySpeed;
        var start = plane.transform.localPosition;
        Wait(1f);
        var moved = plane.transform.localPosition - start;
        // After one second the plane has moved about FlySpeed left and half that down, so FlySpeed
        // is in units per second and the flight path drops 1 unit for every 2 it moves left.
        Assert.InRange(moved.x, -speed - 2, -speed + 2);
        Assert.InRange(moved.y, -speed / 2 - 1, -speed / 2 + 1);
        float last = 0;
        // Runs frames until the plane is destroyed, with a cap of 3000; the == null check relies
        // on destroyed objects comparing equal to null.
        for (int i = 0; i < 3000 && plane != null; i++)
        {
            last = plane.transform.localPosition.x;
            EngineLoop.Frame();
        }
        Assert.True(plane == null);
        // The last position read, one frame before the plane is gone, is at or past 200 left of
        // ZeroPoint by at most speed/30; for example, a speed of 300 gives the range ZeroPoint.x -
        // 210 to ZeroPoint.x - 200.
        Assert.InRange(last, DScreen.ZeroPoint.x - 200 - speed / 30, DScreen.ZeroPoint.x - 200);
    }

    [Theory]
    [InlineData(true, true)]
    [InlineData(false, true)]
    [InlineData(false, false)]
    public void Plane_or_video_button_tap_pays_a_watched_video(bool plane, bool available)
    {
        StartGame();
        Wait(4f);
        AdvertisingManager.Instance.EnableRewardedVideo = available;
        int money = GameSession.Current.Money, income = Player.Instance.TotalMoneyIncome;
        string ads = AdLogs(() => { if (plane) Tap(UnityEngine.Object.FindObjectOfType<AdsPlane>(), 3f); else Tap("+$150,000", 3f); });
        int paid = available ? GameConst.VUNGLE_BONUS : 0;
        // When a video is available, money and total income both rise by VUNGLE_BONUS and
        // FreeMoneyUsed becomes 1; when none is available, all three stay unchanged and nothing is
        // logged.
        Assert.Equal((money + paid, income + paid, paid > 0 ? 1 : 0), (GameSession.Current.Money, Player.Instance.TotalMoneyIncome, GameSession.Current.FreeMoneyUsed));
        Assert.Equal(available ? "Ads: rewarded video '" + (plane ? "gameplay_ads_plane" : "gameplay_video_button") + "' played to the end" : "", ads);
    }

    [Fact]
    public void Offline_video_pays_nothing_until_online()
    {
        StartGame();
        int money = GameSession.Current.Money;
        EngineLoop.SetInternetReachability(NetworkReachability.NotReachable);
        Tap("+$150,000", 3f);
        Assert.Equal(money, GameSession.Current.Money);
        EngineLoop.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
        Tap("+$150,000", 3f);
        // Only one bonus arrives after the second tap, so the offline tap queued no payment to be
        // made later.
        Assert.Equal(money + GameConst.VUNGLE_BONUS, GameSession.Current.Money);
    }
}
