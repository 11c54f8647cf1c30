/*
 * Registers as the "gameconfig" CMS service and copies remote values into static fields that ad
 * pacing reads, and switches cross-promo as the config says; when a key is absent, the current
 * value is kept.
 */
using Alpha;
using Hive.Cms;
using Hive.Json;
using Hive.LLSdk;

public class GameConfigService : CustomConfigCmsService
{
	public static int TapdaqPeriodOnResult = 4;
	public static bool ShowTapdaqOnStart;
	public static bool CrossPromoEnabled;

	public static int StagedInterstitialMin = 6;
	public static int StagedInterstitialMax = 10;

	public GameConfigService()
	{
	}

	public override string ServiceIdentifier
	{
		get { return "gameconfig"; }
	}

	protected override void FillProperties(JsonObject data)
	{
		CrossPromoEnabled = data.OptBoolean("crossPromoEnabled", CrossPromoEnabled);
		// Cross-promo follows the config, but never comes back under no-ads.
		AdvertisingManager.Instance.EnableCrossPromo = CrossPromoEnabled && !Player.Instance.NoAds;
		ShowTapdaqOnStart = data.OptBoolean("tapdaqOnStart", ShowTapdaqOnStart);
		TapdaqPeriodOnResult = data.OptInt32("tapdaqPeriodOnResult", TapdaqPeriodOnResult);
		
		// A zero or negative period becomes int.MaxValue, so the period is effectively unbounded.
		if (TapdaqPeriodOnResult <= 0)
			TapdaqPeriodOnResult = int.MaxValue;

		// Min and max feed AdHelper's Random.Range, whose int max is exclusive, so a max equal to
		// min yields min.
		StagedInterstitialMin = data.OptInt32("stagedInterstitialMin", StagedInterstitialMin);
		StagedInterstitialMax = data.OptInt32("stagedInterstitialMax", StagedInterstitialMax);
	}
}
