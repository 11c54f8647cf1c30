/*
 * Describes every store product the game sells, namely five crystal packs, an ad-removal purchase
 * and three subscriptions, and derives each store identifier from the application's bundle id.
 * Every product is created lazily by its property getter and cached in a private field, and All
 * collects them through those same getters so it holds the same instances. The subscription
 * helpers read purchase state back from those cached objects. Static field initialisers run in the
 * order they appear, so bundleId and the period names must stay above All, or All would build
 * identifiers from null strings.
 */
using Hive.InAppPurchases;
using Hive.LLSdk;

public static class InAppProducts
{
    /// <summary>
    /// Read once from AppProfile.Instance when the class first initialises, so every product
    /// identifier uses the bundle id present at that moment.
    /// </summary>
    private static string bundleId = AppProfile.Instance.BundleId;
    /// <summary>
    /// The three period names become identifier suffixes, for example ".iap.diamondweekly" appended
    /// to the bundle id.
    /// </summary>
    private static string week = "diamondweekly";
    private static string month = "diamondmonthly";
    private static string year = "diamondyearly";

    private static LLInAppProduct _crystals1 = null;
    public static LLInAppProduct Crystals1
    {
        get
        {
            // The null-coalescing assignment builds the product on first read and returns the
            // cached object after that. Its store identifier is the bundle id followed by
            // ".iap.crystals.s".
            return _crystals1 ?? (_crystals1 = new LLInAppProduct("100 Crystals", 2,
                bundleId + ".iap.crystals.s", InAppProductType.Managed));
        }
    }

    private static LLInAppProduct _crystals2 = null;
    public static LLInAppProduct Crystals2
    {
        get
        {
            return _crystals2 ?? (_crystals2 = new LLInAppProduct("250 Crystals", 4, 
                bundleId + ".iap.crystals.m", InAppProductType.Managed));
        }
    }

    private static LLInAppProduct _crystals3 = null;
    public static LLInAppProduct Crystals3
    {
        get
        {
            return _crystals3 ?? (_crystals3 = new LLInAppProduct("700 Crystals", 10,
                bundleId + ".iap.crystals.l", InAppProductType.Managed));
        }
    }

    private static LLInAppProduct _crystals4 = null;
    public static LLInAppProduct Crystals4
    {
        get
        {
            // The crystal counts in these product names, 100 through 8000, match the
            // GameConst.IAP_TIER values, so any change has to be made in both places.
            return _crystals4 ?? (_crystals4 = new LLInAppProduct("3500 Crystals", 50,
                bundleId + ".iap.crystals.xl", InAppProductType.Managed));
        }
    }

    private static LLInAppProduct _crystals5 = null;
    public static LLInAppProduct Crystals5
    {
        get
        {
            return _crystals5 ?? (_crystals5 = new LLInAppProduct("8000 Crystals", 60,
                bundleId + ".iap.crystals.xxl", InAppProductType.Managed));
        }
    }

    private static LLInAppProduct _noAds = null;
    public static LLInAppProduct NoAds
    {
        get
        {
            return _noAds ?? (_noAds = new LLInAppProduct("Remove ads", 5,
                bundleId + ".iap.noads", InAppProductType.Consumable));
        }
    }

    private static LLInAppProduct _monthlySubscription = null;
    public static LLInAppProduct MonthlySubscription
    {
        get
        {
            // The identifier is built from the month field, giving the bundle id followed by
            // ".iap.diamondmonthly".
            return _monthlySubscription ?? (_monthlySubscription = new LLInAppProduct("Monthly Subscription", 20,
                bundleId + ".iap." + month, InAppProductType.Subscription));
        }
    }

    private static LLInAppProduct _yearlySubscription = null;
    public static LLInAppProduct YearlySubscription
    {
        get
        {
            return _yearlySubscription ?? (_yearlySubscription = new LLInAppProduct("Yearly Subscription", 60,
                bundleId + ".iap." + year, InAppProductType.Subscription));
        }
    }

    private static LLInAppProduct _weeklySubscription = null;
    public static LLInAppProduct WeeklySubscription
    {
        get
        {
            return _weeklySubscription ?? (_weeklySubscription = new LLInAppProduct("Weekly Subscription", 8,
                bundleId + ".iap." + week, InAppProductType.Subscription));
        }
    }

    /// <summary>
    /// Filling All calls each getter, so the collection and the properties share the same product
    /// objects and no product gets created twice.
    /// </summary>
    public static readonly InAppProductsCollection All = new InAppProductsCollection
    {
        Crystals1,
        Crystals2,
        Crystals3,
        Crystals4,
        Crystals5,
        NoAds,
        MonthlySubscription,
        YearlySubscription,
        WeeklySubscription
    };

    public static bool SubscriptionActive
    {
        get
        { 
            // True as soon as any one of the three subscription periods reports an active
            // subscription.
            return WeeklySubscription.SubscriptionActive || MonthlySubscription.SubscriptionActive || YearlySubscription.SubscriptionActive;
        }
    }

    public static bool TrialSubscriptionAvailable
    {
        get
        {
            // Looks only at the weekly product, so a trial counts as available until a weekly
            // purchase date has been recorded, whatever the monthly or yearly state.
            return !WeeklySubscription.SubscriptionPurchasingDate.HasValue;
        }
    }

    public static string GetPayload()
    {
        // Hands off to AnalyticsHelper.CreatePayload, so the purchase payload format is defined
        // there.
        return AnalyticsHelper.CreatePayload();
    }

    public static string TermsAndPolicyMessage
    {
        get
        {
            // Inserts the store name into the localised text at its first placeholder, so the
            // wording has to include a {0} slot for the name to appear.
            return string.Format(LangLibrary.GetText("Vip.TermsAndPolicy"), "Google Play Store");
        }
    }
}
