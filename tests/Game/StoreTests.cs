/*
 * Drives the subscription dialog, purchases, restores and daily VIP rewards. Once PayingStore is
 * assigned to InAppPurchases.Store it answers every request; without it, purchases are logged as
 * cancelled. Start boots offline so no launch offer opens, then goes online. Show opens the dialog
 * through the dialog pool, and Buttons lists the subscription buttons from top to bottom.
 * Assertions read analytics and store lines from Logs and the texts on screen, so the order of
 * taps and waits decides what has been logged by each check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alpha;
using Hive.InAppPurchases;
using Hive.LLSdk;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>A store that pays: purchases succeed, a restore owns Owned; Hold keeps the answer in Answer.</summary>
class PayingStore : IInAppStore
{
    /// <summary>
    /// Request names in arrival order: 'data' for product data and 'buy' for purchases. Restores
    /// are not recorded.
    /// </summary>
    public readonly List<string> Calls = new List<string>();
    /// <summary>
    /// Products a restore hands back. The list is empty by default, so a plain restore gains
    /// nothing.
    /// </summary>
    public InAppProduct[] Owned = new InAppProduct[0];
    /// <summary>
    /// Hold defers every reply until Answer is called. Invalid marks the requested products invalid
    /// after a data request. Fail makes a restore answer Failed.
    /// </summary>
    public bool Hold, Invalid, Fail;
    /// <summary>
    /// The latest reply. Each new request overwrites it, so with Hold on only the most recent
    /// request can be answered, and calling Answer again repeats that reply.
    /// </summary>
    public Action Answer;

    void Reply(EventHandler<InAppEventArgs> cb, InAppEventArgs args)
    {
        Answer = () => cb(this, args);
        if (!Hold) Answer();
    }

    public void RequestProductsData(InAppProduct[] products, EventHandler<InAppEventArgs> cb)
    {
        Calls.Add("data");
        // The product data itself comes from UnpaidInAppStore, with its reply routed through Reply
        // so that Hold applies. Invalid is applied after this call returns, so with Hold on the
        // products are already invalid when Answer runs.
        new UnpaidInAppStore().RequestProductsData(products, (s, a) => Reply(cb, a));
        if (Invalid) foreach (var p in products) p.State = InAppProductState.Invalid;
    }

    public void PurchaseProduct(InAppProduct product, string payload, EventHandler<InAppEventArgs> cb)
    {
        Calls.Add("buy");
        // Every purchase answers Ok with only the product asked for. The payload is not used.
        Reply(cb, new InAppEventArgs(InAppResultCodes.Ok, null) { Products = new[] { product } });
    }

    public void RestorePurchases(InAppProduct[] products, EventHandler<InAppEventArgs> cb)
    {
        // A restore answers Failed or Ok, and in both cases it hands back Owned.
        Reply(cb, new InAppEventArgs(Fail ? InAppResultCodes.Failed : InAppResultCodes.Ok, null) { Products = Owned });
    }
}

public class StoreTests : GameTest
{
    /// <summary>
    /// The trial button's label and the log line of the celebration sound, both compared exactly.
    /// </summary>
    const string Trial = "3 days free, then $7.99 a week", Won = "Sound: event_war_won";
    /// <summary>
    /// xUnit creates a new instance of the class for each test, so each test gets a fresh store.
    /// </summary>
    readonly PayingStore _store = new PayingStore();
    static Player P { get { return Player.Instance; } }
    static AdvertisingManager Ads { get { return AdvertisingManager.Instance; } }

    /// <summary>Boots offline (no launch offer), then goes online.</summary>
    AppDelegate Start()
    {
        EngineLoop.SetInternetReachability(NetworkReachability.NotReachable);
        var app = Boot();
        // Reachability is restored after the boot so later offers, data requests and restores can
        // run.
        EngineLoop.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
        return app;
    }

    static SubscriptionDialog Show(bool compact = false, bool fullscreen = false)
    {
        // Builds the dialog with the given flags and lets the pool show it. After a one-second
        // wait, the first SubscriptionDialog found is returned.
        SceneController.Instance.DialogsPool.ShowDialog(SubscriptionDialog.Show(null, compact, fullscreen));
        Wait(1);
        return Object.FindObjectOfType<SubscriptionDialog>();
    }

    static void Buy(LLInAppProduct product) { InAppPurchases.PurchaseProduct(product, InAppProducts.GetPayload(), null); }

    static SubscriptionButton[] Buttons()
    {
        // Sorted by descending world y, so index 0 is the topmost button. The layout tests compare
        // labels in that order.
        return Object.FindObjectsOfType(typeof(SubscriptionButton)).Cast<SubscriptionButton>().OrderByDescending(b => b.transform.position.y).ToArray();
    }

    /// <summary>
    /// Waits first, then taps the first KSpriteButton under the dialog, which the tests treat as
    /// its close button.
    /// </summary>
    static void Close(SubscriptionDialog d, float wait = 0) { Wait(wait); Tap(d.GetComponentInChildren<KSpriteButton>()); }

    /// <summary>
    /// Width of the sliced background sprite on the dialog's first child. Fullscreen dialogs expect
    /// the screen width plus 100, and windowed ones the Windowed value.
    /// </summary>
    static float BackWidth(SubscriptionDialog d) { return d.transform.GetChild(0).GetComponent<KSlicedSprite>().Size.x; }

    /// <summary>
    /// Expected windowed width: 95% of the reference width plus 30% of any extra screen width. For
    /// example, a reference width of 1000 on a 1200-wide screen gives 950 + 60 = 1010.
    /// </summary>
    static float Windowed { get { return DScreen.RefSize.x * 0.95f + (DScreen.Size.x - DScreen.RefSize.x) * 0.3f; } }

    /// <summary>
    /// Single throws unless exactly one vip_screen_is_used line was logged, so each call also
    /// checks that the dialog reported only once.
    /// </summary>
    string Report() { return Logs.Single(l => l.StartsWith("Analytics vip_screen_is_used ")); }

    /// <summary>
    /// Pausing and then unpausing runs the app's resume path. The wait lets any resume dialogs
    /// appear.
    /// </summary>
    static void Resume() { EngineLoop.Pause(true); EngineLoop.Pause(false); Wait(1); }

    [Theory, InlineData(6), InlineData(8)]
    public void Products_come_from_the_bundle_id_and_any_subscription_makes_vip(int bought)
    {
        var all = new[] { InAppProducts.Crystals1, InAppProducts.Crystals2, InAppProducts.Crystals3, InAppProducts.Crystals4, InAppProducts.Crystals5,
            InAppProducts.NoAds, InAppProducts.MonthlySubscription, InAppProducts.YearlySubscription, InAppProducts.WeeklySubscription };
        // The list must match InAppProducts.All in this exact order. The theory's indexes rely on
        // it: 6 is monthly and 8 is weekly.
        Assert.True(all.SequenceEqual(InAppProducts.All));
        var names = new[] { "crystals.s", "crystals.m", "crystals.l", "crystals.xl", "crystals.xxl", "noads", "diamondmonthly", "diamondyearly", "diamondweekly" };
        // Each identifier is the application identifier, then '.iap.', then the short name.
        Assert.Equal(names.Select(n => Application.identifier + ".iap." + n), all.Select(p => p.Identifier));
        Assert.False(InAppProducts.SubscriptionActive || P.Vip);
        Assert.True(InAppProducts.TrialSubscriptionAvailable);
        InAppPurchases.Store = _store;
        Buy(all[bought]);
        Assert.True(InAppProducts.SubscriptionActive && P.Vip);
        // Either subscription makes the player VIP. Only buying the weekly one, which carries the
        // trial, makes the trial unavailable; after buying monthly the trial is still offered.
        Assert.Equal(bought != 8, InAppProducts.TrialSubscriptionAvailable);
        Assert.Matches("^[0-9a-f]{32}$", InAppProducts.GetPayload());
        // The payload is 32 lowercase hex characters and differs on every call.
        Assert.NotEqual(InAppProducts.GetPayload(), InAppProducts.GetPayload());
        Assert.Contains("your Google Play Store account", InAppProducts.TermsAndPolicyMessage);
    }

    [Fact]
    public void Launch_offer_is_fullscreen_weekly_only_links_open_and_close_reports_once()
    {
        Boot();
        var d = Object.FindObjectOfType<SubscriptionDialog>();
        // Booting while online opens the launch offer and sets the profile flag that records it
        // was shown.
        Assert.True(P.IsFoolSubscriptionShown);
        Assert.Equal(new[] { Trial }, Buttons().Select(b => b.Text));
        Assert.Equal(DScreen.Size.x + 100, BackWidth(d));
        // The close button starts hidden. Close waits three seconds before tapping, so the button
        // must appear within that time.
        Assert.False(d.GetComponentInChildren<KSpriteButton>().gameObject.activeSelf);
        foreach (var link in new[] { "Auto-renewable subscription", "Privacy Policy", "Terms of Use" }) Tap(link, 0.1f);
        // Each legal link logs an OpenURL line, and each is also marked as clicked in the final
        // report.
        foreach (var url in new[] { Urls.AutoRenewableSubscriptionPageUrl, Urls.PrivacyPolicyUrl, Urls.TermsOfUseUrl }) Assert.Contains("OpenURL: " + url, Logs);
        // The banner stays hidden while the dialog is up and must return once the dialog closes.
        Assert.False(Ads.BannerShown);
        Close(d, 3);
        Assert.False(SubscriptionDialog.Shown);
        Assert.EndsWith("result=closed, autorenewable_clicked=True, privacy_policy_clicked=True, terms_of_use_clicked=True}", Report());
        Assert.Contains("Analytics startup_subscription_dialog {step=skip}", Logs);
        Assert.True(Ads.BannerShown);
        Assert.Null(Object.FindObjectOfType<SubscriptionDialog>());
    }

    [Fact]
    public void Offers_skip_a_shown_dialog_a_busy_pool_offline_and_vip_and_later_ones_are_compact()
    {
        var app = Boot();
        var pool = SceneController.Instance.DialogsPool;
        // Boot opened the launch offer, so this call comes while a subscription dialog is already
        // shown. After one dialog is closed the pool must be idle.
        app.OnShowSubscriptionsOffer(false, 2);
        Close(Object.FindObjectOfType<SubscriptionDialog>(), 3);
        Assert.False(pool.InAction);
        pool.ShowDialog(Dialogs.MessageBox("busy"));
        // With a message box in the pool the offer is dropped, not queued: once OK closes the box,
        // the pool is idle again.
        app.OnShowSubscriptionsOffer(false, 3);
        Wait(1);
        Tap("OK");
        Assert.False(pool.InAction);
        EngineLoop.SetInternetReachability(NetworkReachability.NotReachable);
        // While offline the compact dialog refuses to open and returns false.
        Assert.False(GameplayHelper.ShowCompactVipDialog());
        EngineLoop.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
        P.IsFoolSubscriptionShown = false;
        // With the launch-offer flag cleared the offer shows nothing, and the flag stays false, so
        // this path does not set it.
        app.OnShowSubscriptionsOffer(false, 4);
        Assert.False(pool.InAction || P.IsFoolSubscriptionShown);
        P.IsFoolSubscriptionShown = true;
        app.OnShowSubscriptionsOffer(false, 5);
        Wait(1);
        var d = Object.FindObjectOfType<SubscriptionDialog>();
        Assert.Equal(new[] { Trial }, Buttons().Select(b => b.Text));
        // A later offer is compact: it shows only the trial button and uses the windowed width.
        Assert.Equal(Windowed, BackWidth(d), 3);
        Close(d);
        InAppPurchases.Store = _store;
        Buy(InAppProducts.MonthlySubscription);
        app.OnShowSubscriptionsOffer(false, 6);
        // Once the player is VIP, neither the offer nor the compact dialog opens.
        Assert.False(pool.InAction || GameplayHelper.ShowCompactVipDialog());
        // Across all the offers in this test, exactly one step=show line is expected.
        Assert.Single(Logs, l => l.Contains("step=show"));
    }

    [Theory]
    [InlineData(true, false, false, "Monthly $19.99|Yearly $59.99|" + Trial)]
    [InlineData(true, true, true, Trial)]
    [InlineData(false, true, false, "Weekly $7.99|Monthly $19.99|Yearly $59.99")]
    public void Layout_follows_trial_compact_and_fullscreen(bool trial, bool compact, bool fullscreen, string buttons)
    {
        Start();
        // Activating the weekly subscription nine days back uses up the trial. The layout then
        // offers a priced weekly button in place of the trial one.
        if (!trial) InAppProducts.WeeklySubscription.ActivateSubscription(DateTime.UtcNow.AddDays(-9));
        var d = Show(compact, fullscreen);
        Assert.Equal(buttons.Split('|'), Buttons().Select(b => b.Text));
        // '3 days free' must appear as a text of its own exactly when the trial is offered.
        // Contains matches whole strings, so the longer trial button label does not count.
        Assert.Equal(trial, Texts().Contains("3 days free"));
        Assert.Equal(fullscreen ? DScreen.Size.x + 100 : Windowed, BackWidth(d), 3);
    }

    [Fact]
    public void Buttons_wait_for_the_store_and_an_invalid_product_is_requested_again()
    {
        Start();
        _store.Hold = _store.Invalid = true;
        InAppPurchases.Store = _store;
        Show();
        var monthly = Buttons()[0];
        // The button stays locked while the held data request is outstanding. The tap made now
        // must not send another request, as Calls shows later.
        Assert.True(monthly.Locked);
        Tap(monthly);
        _store.Answer();
        // An invalid product shows its bare name without a price, and the button unlocks.
        Assert.Equal("Monthly", monthly.Text);
        Assert.False(monthly.Locked);
        _store.Invalid = false;
        // Tapping an invalid product sends a new data request rather than a purchase, so Calls
        // holds two data entries and no buy.
        Tap(monthly);
        Assert.Equal(new[] { "data", "data" }, _store.Calls);
        Assert.True(monthly.Locked);
        // Answer now carries the second request's reply. Invalid was off when that request ran, so
        // the price is shown.
        _store.Answer();
        Assert.Equal("Monthly $19.99", monthly.Text);
    }

    [Fact]
    public void Unpaid_purchase_brings_the_dialog_back_with_nothing_granted()
    {
        Start();
        var d = Show();
        int consul = P.Consul, coins = P.StarCoins, money = GameSession.Current.Money;
        // No store has been assigned, so each tap ends in a logged cancellation. The two-second
        // wait lets the dialog come back.
        Tap("Monthly $19.99", 2);
        // The second tap finds its button only because the cancelled purchase reactivated the
        // dialog.
        Tap("Monthly $19.99", 2);
        Assert.Equal(2, Logs.Count(l => l.StartsWith("Store: purchase of") && l.EndsWith("diamondmonthly cancelled")));
        Assert.True(d.gameObject.activeSelf && SubscriptionDialog.Shown);
        Assert.Equal(new[] { consul, coins, money }, new[] { P.Consul, P.StarCoins, GameSession.Current.Money });
        // A cancelled purchase closes nothing, so no vip_screen_is_used report is logged yet and
        // no celebration sound plays.
        Assert.False(P.Vip || Logs.Any(l => l.Contains("vip_screen_is_used") || l == Won));
    }

    [Theory]
    [InlineData(true, false, "Monthly $19.99", "monthly")]
    [InlineData(true, false, "Yearly $59.99", "yearly")]
    [InlineData(true, false, "3 days free", "trial_full")]
    [InlineData(true, true, "3 days free", "trial_compact")]
    [InlineData(false, false, "Weekly $7.99", "weekly")]
    public void Paid_purchase_grants_tops_up_celebrates_closes_and_reports(bool trial, bool compact, string button, string result)
    {
        Start();
        if (!trial) InAppProducts.WeeklySubscription.ActivateSubscription(DateTime.UtcNow.AddDays(-9));
        InAppPurchases.Store = _store;
        Show(compact);
        int consul = P.Consul, coins = P.StarCoins, money = GameSession.Current.Money;
        // The 1.5-second wait is long enough for the grant and the celebration, but the dialog is
        // still open.
        Tap(button, 1.5f);
        Assert.Equal(consul + GameConst.CONSUL_VIP_BONUS, P.Consul);
        Assert.Equal(coins + GameConst.COINS_VIP_BONUS, P.StarCoins);
        // The running session is topped up by the gap between the VIP and normal starting money,
        // not reset to the VIP amount. For example, amounts of 1,000,000 and 1,500,000 would add
        // 500,000 to whatever the session holds.
        Assert.Equal(money + GameConst.STARTING_MONEY_VIP - GameConst.STARTING_MONEY, GameSession.Current.Money);
        Assert.True(P.Vip && SubscriptionDialog.Shown && Logs.Contains(Won));
        Wait(2);
        // The dialog stays up for the celebration and closes on its own within the next two
        // seconds.
        Assert.False(SubscriptionDialog.Shown);
        Assert.Null(Object.FindObjectOfType<SubscriptionDialog>());
        // The result names the button and, for the trial, whether the dialog was full or compact.
        // The trailing comma stops a shorter result from matching a longer value.
        Assert.Contains("result=" + result + ",", Report());
        // One purchase analytics line, even though the dialog also logs its own report.
        Assert.Single(Logs, l => l.StartsWith("Analytics purchase "));
    }

    [Theory, InlineData(false), InlineData(true)]
    public void Restore_celebrates_only_a_gain_and_the_banner_comes_back_unless_no_ads(bool noAds)
    {
        Start();
        if (noAds) _store.Owned = new InAppProduct[] { InAppProducts.NoAds };
        InAppPurchases.Store = _store;
        AdHelper.ShowBanner();
        var d = Show();
        // The banner shown before the dialog is hidden while the dialog is up.
        Assert.False(Ads.BannerShown);
        // A restore that returns nothing neither celebrates nor closes the dialog. A restore that
        // returns NoAds grants it, plays the sound and closes the dialog.
        Tap("Restore\npurchases", 4);
        Assert.Equal(noAds, P.NoAds);
        Assert.Equal(noAds, Logs.Contains(Won));
        Assert.Equal(!noAds, SubscriptionDialog.Shown);
        if (!noAds) Close(d);
        Assert.Null(Object.FindObjectOfType<SubscriptionDialog>());
        // After the dialog is gone, the banner comes back only when the player has no NoAds.
        Assert.Equal(!noAds, Ads.BannerShown);
    }

    [Fact]
    public void Cheat_mode_is_free_and_simulates_restore_and_purchase()
    {
        Start();
        AppProfile.Instance.CheatMode = true;
        Show();
        // Cheat mode replaces every price with 'Free', including inside the trial label.
        Assert.Equal(new[] { "Monthly Free", "Yearly Free", "3 days free, then Free a week" }, Buttons().Select(b => b.Text));
        Tap("Restore\npurchases", 3.5f);
        // The simulated restore leaves the dialog open and plays no celebration.
        Assert.True(SubscriptionDialog.Shown);
        Assert.DoesNotContain(Won, Logs);
        int consul = P.Consul;
        Tap("Yearly Free", 6);
        Assert.Equal(consul + GameConst.CONSUL_VIP_BONUS, P.Consul);
        // The simulated purchase grants the consul bonus and closes the dialog but leaves Vip
        // false. Nothing reaches the store or the purchase analytics.
        Assert.False(SubscriptionDialog.Shown || P.Vip);
        Assert.Contains("result=yearly,", Report());
        Assert.DoesNotContain(Logs, l => l.StartsWith("Store: purchase") || l.StartsWith("Analytics purchase "));
    }

    [Theory]
    [InlineData(false, "Your purchases have been restored.", DialogResult.Positive)]
    [InlineData(true, "The transaction was cancelled.", DialogResult.Negative)]
    public void Options_restore_waits_in_a_waiting_dialog_and_grants_no_ads(bool fail, string text, DialogResult result)
    {
        Start();
        _store.Hold = true;
        _store.Fail = fail;
        _store.Owned = new InAppProduct[] { InAppProducts.NoAds };
        InAppPurchases.Store = _store;
        Tap("settings");
        Tap("restore purchases");
        DialogResult? closed = null;
        Object.FindObjectOfType<WaitingDialog>().OnCloseHandler += r => closed = r;
        // Back does not dismiss the waiting dialog: it still shows 'Please wait...' and no Ok
        // button.
        Back();
        Assert.Contains("Please wait...", Texts());
        Assert.DoesNotContain("Ok", Texts());
        // Cross-promo is suppressed only until the store answers.
        Assert.True(Ads.CrossPromoSuppressed);
        _store.Answer();
        Wait(0.5f);
        Assert.False(Ads.CrossPromoSuppressed);
        // Fail still hands Owned back, yet NoAds is granted only on success, so the result code
        // decides the outcome, not the product list.
        Assert.Equal(!fail, P.NoAds);
        Assert.Contains(text, Texts());
        Tap("Ok");
        // Tapping Ok closes the dialog with Positive after a success and Negative after a failure.
        Assert.Equal(result, closed);
        Assert.Null(Object.FindObjectOfType<WaitingDialog>());
    }

    [Fact]
    public void Offline_restore_shows_the_failed_message()
    {
        Start();
        EngineLoop.SetInternetReachability(NetworkReachability.NotReachable);
        Tap("settings");
        Tap("restore purchases");
        // Offline, the restore shows the failure message without any store being assigned or
        // asked.
        Assert.Contains("The transaction was cancelled.", Texts());
    }

    [Fact]
    public void Resume_gives_the_vip_reward_once_a_utc_day_and_the_second_day_reward_once()
    {
        Start();
        // Without VIP, a day-old LastVipReward gives nothing.
        P.LastVipReward = DateTime.UtcNow.AddDays(-1);
        // Twenty hours back is not yet enough for the second-day reward, so no dialog opens on
        // this resume.
        P.AdvicesBonusTime = DateTime.UtcNow.AddHours(-20);
        Resume();
        Assert.False(SceneController.Instance.DialogsPool.InAction);
        InAppPurchases.Store = _store;
        Buy(InAppProducts.MonthlySubscription);
        // Two days back qualifies for the second-day reward.
        P.AdvicesBonusTime = DateTime.UtcNow.AddDays(-2);
        int consul = P.Consul, coins = P.StarCoins;
        Resume();
        // The VIP reward dialog comes first and the welcome-back dialog second. Each needs its own
        // OK.
        Assert.Contains("VIP reward", Texts());
        Tap("OK");
        Assert.Contains("Welcome back!", Texts());
        Tap("OK");
        Assert.Equal(consul + GameConst.CONSUL_VIP_BONUS + GameConst.SECOND_DAY_CONSUL, P.Consul);
        Assert.Equal(coins + GameConst.COINS_VIP_BONUS, P.StarCoins);
        // The reward date is set to today's UTC date and the second-day flag is set, so the next
        // resume opens nothing.
        Assert.True(P.AdvicesBonusRecieved && P.LastVipReward.Date == DateTime.UtcNow.Date);
        Resume();
        Assert.False(SceneController.Instance.DialogsPool.InAction);
    }
}
