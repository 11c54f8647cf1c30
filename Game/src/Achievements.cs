/*
 * Maps the game's internal achievement names to the identifiers used when reporting achievements
 * to the platform service. Each public constant is an internal name, and a private dictionary
 * filled once in the static constructor turns each name into its platform identifier. Callers use
 * the constants when unlocking and call GetAchievementId to translate one just before reporting
 * it. The numbered trailing comments count the first thirty entries and do not affect lookups.
 */
using System.Collections.Generic;

public static class Achievements
{
    public const string AllGold = "AllGold";//1
    public const string Anarchy = "Anarchy";//2
    public const string SayNo = "SayNo";//3
    public const string BudgetMaster = "BudgetMaster";//4
    public const string Rich = "Rich";//5
    public const string Conqueror = "Conqueror";//6
    public const string ForTheArmy = "ForTheArmy";//7
    public const string ForTheFreedom = "ForTheFreedom";//8
    public const string ForThePeople = "ForThePeople";//9
    public const string ForThePolice = "ForThePolice";//10
    public const string ForTheRiches = "ForTheRiches";//11
    public const string Hetero = "Hetero";//12
    public const string Hitler = "Hitler";//13
    public const string Monarch = "Monarch";//14
    /// <summary>
    /// The key stored for this constant is its value, "Peace", and not the field name, because the
    /// dictionary is keyed on the constants' values.
    /// </summary>
    public const string Patriot = "Peace";//15
    public const string Plots = "Plots";//16
    public const string SoRich = "SoRich";//17
    public const string Thinker = "Thinker";//18
    public const string XXX = "XXX";//19
    public const string Traitor = "Traitor";//20
    public const string Adored = "Adored";//21
    public const string Brain = "Brain";//22
    public const string Performer = "Performer";//23
    public const string Castro = "Castro";//24
    public const string StoneWall = "StoneWall";//25
    public const string Untouchable = "Untouchable";//26
    public const string Punisher = "Punisher";//27
    public const string Victory = "Victory";//28
    public const string TrueLeader = "TrueLeader";//29
    public const string Armageddon = "Armageddon";//30
    public const string OilKing = "OilKing";
    public const string BlackGold = "BlackGold";
    public const string EarthGold = "EarthGold";

    /// <summary>
    /// Filled once by the static constructor and never changed afterwards, so reads after type
    /// initialisation always see the full mapping.
    /// </summary>
    private static Dictionary<string, string> _achievementsIds;

    /// <summary>
    /// Runs once before the first use of any member. A duplicate key in the initialiser would throw
    /// during type initialisation and make the whole class unusable.
    /// </summary>
    static Achievements()
    {
        // Every constant above appears exactly once as a key, so a new achievement needs both a
        // constant and an entry here before GetAchievementId can resolve it.
        _achievementsIds = new Dictionary<string, string>
        {
            {BudgetMaster, "ACHIEVEMENT_ID_BUDGET_MASTER"},
            {SayNo, "ACHIEVEMENT_ID_SAY_NO"},
            {ForTheFreedom, "ACHIEVEMENT_ID_FOR_THE_FREEDOM"},
            {ForThePeople, "ACHIEVEMENT_ID_FOR_THE_PEOPLE"},
            {Thinker, "ACHIEVEMENT_ID_THINKER"},
            {TrueLeader, "ACHIEVEMENT_ID_TRUE_LEADER"},
            {Traitor, "ACHIEVEMENT_ID_TRAITOR"},
            {Adored, "ACHIEVEMENT_ID_ADORED"},
            {Brain, "ACHIEVEMENT_ID_BRAIN"},
            {Plots, "ACHIEVEMENT_ID_PLOTS"},
            {Performer, "ACHIEVEMENT_ID_PERFORMER"},
            {Untouchable, "ACHIEVEMENT_ID_UNTOUCHABLE"},
            {AllGold, "ACHIEVEMENT_ID_ALL_GOLD"},
            {Hitler, "ACHIEVEMENT_ID_HITLER"},
            {Monarch, "ACHIEVEMENT_ID_MONARCH"},
            {Punisher, "ACHIEVEMENT_ID_PUNISHER"},
            {StoneWall, "ACHIEVEMENT_ID_STONE_WALL"},
            {XXX, "ACHIEVEMENT_ID_XXX"},
            {Conqueror, "ACHIEVEMENT_ID_CONQUEROR"},
            {Rich, "ACHIEVEMENT_ID_RICH"},
            {ForTheArmy, "ACHIEVEMENT_ID_FOR_THE_ARMY"},
            {ForThePolice, "ACHIEVEMENT_ID_FOR_THE_POLICE"},
            {ForTheRiches, "ACHIEVEMENT_ID_FOR_THE_RICHES"},
            {Victory, "ACHIEVEMENT_ID_VICTORY"},
            {Hetero, "ACHIEVEMENT_ID_HETERO"},
            {Armageddon, "ACHIEVEMENT_ID_ARMAGEDDON"},
            {Anarchy, "ACHIEVEMENT_ID_ANARCHY"},
            {Castro, "ACHIEVEMENT_ID_CASTRO"},
            {SoRich, "ACHIEVEMENT_ID_SO_RICH"},
            {Patriot, "ACHIEVEMENT_ID_PATRIOT"},
            {OilKing, "ACHIEVEMENT_ID_OIL_KING"},
            {BlackGold, "ACHIEVEMENT_ID_BLACK_GOLD"},
            {EarthGold, "ACHIEVEMENT_ID_EARTH_GOLD"}
        };
    }

    /// <summary>
    /// Returns the platform identifier for a known name, such as "ACHIEVEMENT_ID_SAY_NO" for
    /// "SayNo", and null for any unknown name, so callers must check for null before reporting. A
    /// null argument makes Dictionary.TryGetValue throw an ArgumentNullException.
    /// </summary>
    public static string GetAchievementId(string achievementName)
    {
        string id;
        return _achievementsIds.TryGetValue(achievementName, out id) ? id : null;
    }
}
