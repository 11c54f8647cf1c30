/*
 * Resets process-wide state between launches through reflection. Named static fields are set to
 * their type's default: null for references and zero for value types. AdHelper's step and several
 * config values are set to fixed numbers, and pending local notifications are cancelled. Each
 * store product's subscription, state and price properties are cleared. The field names include
 * private fields and auto-property backing fields, so a name that no longer exists leaves GetField
 * returning null, and Clear then throws.
 */
using System;
using System.Reflection;
using Hive;
using Hive.InAppPurchases;
using Hive.LLSdk;

/// <summary>
/// Clears the static state that outlives the engine's objects (singletons, static events, the
/// store's products), so each test starts like a fresh launch.
/// </summary>
public static class StaticState
{
    public static void Reset()
    {
        // These types are named by assembly-qualified string. Type.GetType is called with
        // throwOnError true, so a type that cannot be found fails the reset.
        Clear("Tween.TweenCurvesCollection, Tween", "_instance");
        Clear("Hive.NativeToasts.ToastsManager, Tween", "_instance");
        Clear("Hive.NativeDialogs.RateDialog, Tween", "_instance");
        Clear("Hive.Singletons.ScriptableObjectSingleton`2[[AppProfile, Game],[AppProfilePath, Game]], Tween", "_instance");
        // Both the singleton and its static event are cleared, so handlers subscribed during an
        // earlier launch do not fire after the next one.
        foreach (var field in new[] { "_instance", "ShowSubscriptionsOffer" }) Clear(typeof(AdvertisingManager), field);
        foreach (var field in new[] { "_instance", "OnPersonalDataDeletingDetect" }) Clear(typeof(LLPrivacyManager), field);
        foreach (var field in new[] { "_store", "SubscriptionsChanged" }) Clear(typeof(InAppPurchases), field);
        foreach (var field in new[] { "_achievements", "_leaderboards", "AchievementChanged" }) Clear(typeof(Hive.GameCenter.GameCenter), field);
        Clear(typeof(Hive.Cms.HiveCms), "_instance");
        LocalNotifications.CancelAll();
        Clear(typeof(SmartLocalization.LanguageManager), "_instance");
        Clear(typeof(Alpha.Player), "_instance");
        Clear(typeof(Alpha.SceneController), "<IsShuttingDown>k__BackingField");
        Clear(typeof(Events), "_instanceInternal");
        Clear(typeof(QuestManager), "_instance");
        Clear(typeof(SceneTranslatorManager), "_instance");
        Clear(typeof(SubscriptionDialog), "<Shown>k__BackingField");
        Clear(typeof(GameSession), "Current");
        // step is set to -1 rather than the default 0.
        typeof(AdHelper).GetField("step", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, -1);
        // These config values are put back to fixed numbers on every reset, so a test that lowers
        // the staged interstitial range affects only itself.
        GameConfigService.TapdaqPeriodOnResult = 4;
        GameConfigService.ShowTapdaqOnStart = false;
        GameConfigService.CrossPromoEnabled = false;
        GameConfigService.StagedInterstitialMin = 6;
        GameConfigService.StagedInterstitialMax = 10;
        foreach (InAppProduct product in InAppProducts.All)
        {
            foreach (var property in new[] { "SubscriptionActive", "SubscriptionPurchasingDate", "State", "FormattedPrice" })
            {
                // A product type that lacks one of these properties is skipped. Properties that
                // exist must have a setter, because SetValue needs one.
                var info = product.GetType().GetProperty(property);
                if (info != null) info.SetValue(product, info.PropertyType.IsValueType ? Activator.CreateInstance(info.PropertyType) : null);
            }
        }
    }

    public static void Clear(string typeName, string field) { Clear(Type.GetType(typeName, true), field); }

    /// <summary>Sets a static field back to its type's default value.</summary>
    public static void Clear(Type type, string field)
    {
        var info = type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
        // Activator.CreateInstance gives a value type its zero value, and reference-typed fields
        // get null.
        info.SetValue(null, info.FieldType.IsValueType ? Activator.CreateInstance(info.FieldType) : null);
    }
}
