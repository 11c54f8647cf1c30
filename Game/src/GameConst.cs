/*
 * Collects the gameplay tuning numbers and screen layout offsets that game logic and interface
 * code read. Most entries are compile-time constants, but several are computed properties that
 * depend on the device, the player's ad state or the current session, so their value can change
 * between reads. GUI_BOTTOM_STD is calculated once when the type first initialises, and
 * REPUTATION_MAX_TWICE is cached on first read and feeds OVERFLOW_WARNING_ZONE. The starting
 * values are public static fields rather than constants, so code can reassign them at runtime.
 */
using UnityEngine;
using System;
using Hive;

public static class GameConst
{
    // general
    public const float GUI_DEPTH = -1f;
    public static readonly Version VERSION = new Version(1, 0);

    // The level of reputation when the warning starts popping out
    public const int REPUTATION_WARNING_LEVEL = 3;

    // The first level above the warning one when the player can quit the warning mode by rising reputation
    public const int REPUTATION_SAFE_ZONE = 4;

    // Maximum possible reputation for a faction, when reaching this reputation the faction will explode by chance
    public const int REPUTATION_MAX_LEVEL = 10;

    // a bonus for using all golden reputation icons in a question
    public const int GOLD_CROSS_BONUS = 20000;

    // This amount is being taken from your account for saving them from jail
    public const int JAIL_SPENDINGS = 30000;

    // STARTING REPUTATION VALUES
    public const int STARTING_REPUTATION = 7;
    public const int JAIL_BY = 3;
    public const int JAILED_REPUTATION = 5;
    /// <summary>
    /// Computed once from DScreen the first time GameConst is touched, so it reflects the screen
    /// size at that moment and ignores any later change.
    /// </summary>
    public static readonly float GUI_BOTTOM_STD = (DScreen.Size.y * 0.11f) + DScreen.ZeroPoint.y;

    public static float GUI_BOTTOM_BANNER_OFFSET
    {
        get
        {
            // Reserves 100 units for the banner when iPhone.IsIPhoneX is true and 50 otherwise.
            return iPhone.IsIPhoneX ? 100 : 50;
        }
    }

    public static float GUI_BOTTOM
    {
        get
        {
            // A player with NoAds set gets no banner space. Otherwise the banner offset is added,
            // for example GUI_BOTTOM_STD plus 50 on a device where iPhone.IsIPhoneX is false.
            if (Alpha.Player.Instance.NoAds)
            {
                return GUI_BOTTOM_STD;
            }
            return GUI_BOTTOM_STD + GUI_BOTTOM_BANNER_OFFSET;
        }
    }

    public static int GUI_TOP
    {
        // Yields 87 when iPhone.IsIPhoneX is true and 47 otherwise.
        get { return iPhone.IsIPhoneX ? 87 : 47; }
    }

    public static float GUI_TOP_SECOND
    {
        // Sits 100 below GUI_TOP, giving 147 or 187 depending on iPhone.IsIPhoneX.
        get { return GUI_TOP + 100; }
    }

    // gold beam warning area (better to leave it unchanged)

    public static int OVERFLOW_WARNING_ZONE
    {
        // With REPUTATION_MAX_TWICE at 20 this evaluates to 17.
        get { return REPUTATION_MAX_TWICE - 3; }
    }

    // amount of money, that is taken from your account, if you kill somebody
    public const int DEFAULT_FEE = -100000;

    // The amount of days (turns) you can't take the money from your account
    public const int DISORDER_TURNS = 3;

    // ALARM BEAM CONSTANTS
    // amount of turns you should avoid extremely poor reputation to got rid of the WARNING
    public const int TURNS_TO_POPULAR_PASSION = 10;

    // Allowed amount of turns without being poor till the alarm disappears
    public const int POPULAR_PASSION_ROLLBACK = 4;

    // WARS CONSTANTS
    public const int WAR_NORMAL_REPUTATION = 5; // just below the middle
    public const int WAR_BAD_REPUTATION = 3; // when warning appears

    // If 1 on 2 factions below this line then the assassination attempt could occur
    public const int EVENTS_SAFE_ZONE = 10;

    /// <summary>
    /// Draws a new value from Help.Random on every read, so a caller needing a stable delay has to
    /// store it.
    /// </summary>
    public static int ADS_PLANE_DELAY { get { return Help.Random.Next(2, 5); } }
    
    public const int CATACLYSM_LENGTH = 5; // how long cataclysm last

    // RATE IT DELAY
    public const int RATE_IT_DELAY = 10;

    /// <summary>
    /// Unlike the constants, these starting values are plain static fields, so assigning a new
    /// value at runtime changes what every later reader gets.
    /// </summary>
    public static int STARTING_MONEY = 1500000;
    public static int STARTING_CONSUL = 3;
    public static int SECOND_DAY_CONSUL = 3;
    public static int STARTING_COINS = 100;

    /// <summary>
    /// The VIP starting money is twice the standard 1500000.
    /// </summary>
    public static int STARTING_MONEY_VIP = 3000000;
    public static int COINS_VIP_BONUS = 100;
    public static int CONSUL_VIP_BONUS = 3;

    public const int VUNGLE_BONUS = 150000;
    public const int VUNGLE_TURNS_DELAY = 2;

    public const int BASE_DERRICKS_BONUS = 50000;
    public static int DERRICKS_BONUS
    {
        get
        {
            // The comparison is strict, so Riches reputation of 11 gives 100000 while exactly 10
            // still gives the base 50000. The read relies on GameSession.Current holding a
            // session.
            if (GameSession.Current.Factions.Riches.Reputation > REPUTATION_MAX_LEVEL)
            {
                return BASE_DERRICKS_BONUS * 2;
            }
            return BASE_DERRICKS_BONUS;
        }
    }

    public const int QUEST_CHEST = 30;

    // STARS
    public const int STARS_FOR_MONEY = 50;
    /// <summary>
    /// STARS_FOR_MONEY and MONEY_FOR_STARS form one exchange, with 50 stars buying 1000000 money.
    /// </summary>
    public const int MONEY_FOR_STARS = 1000000;
    public const int STARS_FOR_CONSUL = 100;
    public const int CONSULS_IN_PACK = 10;
    public const int STARS_FOR_SECURITY = 100;
    public const int MONEY_FOR_SECURITY = 1000000;
    public const int MONEY_FOR_DERRICK = 500000;
    public const int STARS_FOR_DERRICK = 100;

    // IN APP PAYMENTS BONUSES
    public const int IAP_TIER1 = 100;
    /// <summary>
    /// The tier amounts match the crystal counts in the InAppProducts names, and each tier is
    /// paired with a bonus that grows from 0 to 3000.
    /// </summary>
    public const int IAP_TIER1_BONUS = 0;

    public const int IAP_TIER2 = 250;
    public const int IAP_TIER2_BONUS = 50;

    public const int IAP_TIER3 = 700;
    public const int IAP_TIER3_BONUS = 200;

    public const int IAP_TIER4 = 3500;
    public const int IAP_TIER4_BONUS = 1000;

    public const int IAP_TIER5 = 8000;
    public const int IAP_TIER5_BONUS = 3000;

    public const int IAP_REMOVE_ADS_BONUS = 500000;

    /// <summary>
    /// Comes to 172800 seconds.
    /// </summary>
    public const float COINS_BUNDLE_SALE_TIME = 60 * 60 * 24 * 2; // 2 days

    /// <summary>
    /// int.MaxValue marks the value as not yet set.
    /// </summary>
    private static int _reputationMaxTwice = int.MaxValue;
    public static int REPUTATION_MAX_TWICE
    {
        get
        {
            // The first read replaces the sentinel with 20, and every later read returns that
            // cached value.
            if (_reputationMaxTwice == int.MaxValue)
            {
                _reputationMaxTwice = 20;
            }
            return _reputationMaxTwice;
        }
    }
}
