/*
 * Sends the game's analytics events, one Analytics.CustomEvent per call with plain parameters, and
 * builds purchase payloads. The startup subscription dialog reports every step as the event
 * "startup_subscription_dialog" with its "step".
 */
using System;
using System.Collections.Generic;
using Alpha;
using Hive.InAppPurchases;
using UnityEngine.Analytics;

public static class AnalyticsHelper
{
	/// <summary>
	/// Events of the subscription dialog shown at startup.
	/// </summary>
	public static class StartupSubscriptionDialog
	{
		public static void OnShow()
		{
			Step("show");
		}

		public static void OnSkip()
		{
			Step("skip");
		}

		public static void OnPurchasing()
		{
			Step("purchasing");
		}

		public static void OnPurchased()
		{
			Step("purchased");
		}

		public static void OnRestoringPurchases()
		{
			Step("restoring");
		}

		public static void OnRestoringComplete()
		{
			Step("restored");
		}

		private static void Step(string step)
		{
			Analytics.CustomEvent("startup_subscription_dialog", new Dictionary<string, object> { { "step", step } });
		}
	}

	/// <summary>
	/// A game is over: its turns and the player's sessions so far.
	/// </summary>
	public static void OnMatchCompleted()
	{
		Analytics.CustomEvent("match_completed", new Dictionary<string, object>
		{
			{ "turns", GameSession.Current != null ? GameSession.Current.Turns : 0 },
			{ "sessions", Player.Instance.TotalSessions }
		});
	}

	public static void OnClickTermsAndPrivacy()
	{
		Analytics.CustomEvent("terms_and_privacy_clicked", new Dictionary<string, object>());
	}

	public static void OnPurchase(InAppProduct product, InAppEventArgs args)
	{
		Analytics.CustomEvent("purchase", new Dictionary<string, object>
		{
			{ "product", product.Identifier },
			{ "price", product.Price },
			{ "result", args.ResultCode.ToString() }
		});
	}

	/// <summary>
	/// The developer payload sent with a purchase: a new unique id, 32 hex digits.
	/// </summary>
	public static string CreatePayload()
	{
		return Guid.NewGuid().ToString("N");
	}
}
