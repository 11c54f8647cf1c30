/*
 * Gathers every audio asset reference the game plays, as string constants grouped into background
 * music, interface and event effects, oil derrick sounds and tutorial voice clips. Callers pass
 * these strings to whatever plays sound, so the class only names assets and never loads or plays
 * them. Almost every member is a compile-time constant with no shared state, except FlipSfx, which
 * builds a different path each time it is read. Because const strings are copied into calling code
 * at compile time, renaming an asset means updating the string here and rebuilding everything that
 * uses it.
 */
using System;

public static class Audio
{
	/// <summary>
	/// Music entries live under an Audio/BGM folder and effects under Audio/SFX, and every path
	/// leaves off the file extension.
	/// </summary>
	public const string MainMenuBgm = "Audio/BGM/Dictator_menu_theme_loud";
    public const string ReputationWarningBgm = "Audio/BGM/Dictator_warning_theme";
    public const string MainBackBgm = "Audio/BGM/ambient_music";
    public const string WarBgm = "Audio/BGM/Dictator_war_theme";
    public const string CataclysmBgm = "Audio/BGM/Dictator_disaster_theme";

	public const string PlayButtonSfx = "Audio/SFX/ui_click_play"; // plays on play button
	public const string GetAchievementSfx = "Audio/SFX/achievement"; // plays when achievement was just obtained
	public const string YesButtonSfx = "Audio/SFX/ui_decision_accept"; // plays on dialog yes button
	public const string NoButtonSfx = "Audio/SFX/ui_decision_deny"; // plays on dialog no button
	public const string ButtonSfx = "Audio/SFX/ui_click"; // plays on regular button
	public const string QuestionSfx = "Audio/SFX/ui_decision_window_appear"; // plays when new question occurs
	public const string BuyMoneySfx = "Audio/SFX/ui_buy"; // plays when the player buys money
    /// <summary>
    /// Reputation rising and falling each have their own short interface cue, separate from the
    /// threshold sounds that follow.
    /// </summary>
    public const string ReputationUpSfx = "Audio/SFX/ui_x_appear";
    public const string ReputationDownSfx = "Audio/SFX/ui_gray_x";

    /// <summary>
    /// The threshold of 3 matches GameConst.REPUTATION_WARNING_LEVEL, so the two values should
    /// change together.
    /// </summary>
    public const string ReputationWarningSfx = "Audio/SFX/reputation_fall"; // plays when there is lass than 3 reputation in a faction
    public const string ReputationSafeSfx = "Audio/SFX/reputation_grow"; // when there is less than 10 reputation
    /// <summary>
    /// The level of 10 matches GameConst.REPUTATION_MAX_LEVEL, so this cue lines up with the point
    /// where reputation is capped.
    /// </summary>
    public const string ReputationGoldSfx = "Audio/SFX/reputation_grow_gold"; // plays when reputation is over 10
    public const string PlotSfx = "Audio/SFX/event_conspiracy"; // plays when plot success
	public const string RevolutionSfx = "Audio/SFX/event_revolt"; // plays when monarchs kills you
	public const string AttemptSfx = "Audio/SFX/event_attempt"; // plays when assassination attempt succeed

	// flip icon sfxs. there are 3 of them
	public static string FlipSfx
	{
		// The integer overload of UnityEngine.Random.Range leaves out its upper bound, so Range(1,
		// 4) yields 1, 2 or 3, producing paths such as ui_icon_fold1 through ui_icon_fold3. A
		// fresh pick happens on every read, so a caller that wants the same variant twice must
		// store the result first.
		get { return "Audio/SFX/ui_icon_fold" + UnityEngine.Random.Range(1, 4); }
	}

	/// <summary>
	/// Unlike FlipSfx this is a single fixed asset, so the larger report flip always sounds the
	/// same.
	/// </summary>
	public const string FlipTargetSfx = "Audio/SFX/ui_icon_big_fold"; // plays each turn in report
	public const string ReportOpenSfx = "Audio/SFX/ui_stats_window_appear";
	public const string ReportCloseSfx = "Audio/SFX/ui_stats_window_disappear";

	// consul answer
	public const string ConsulSfx = "Audio/SFX/use_hint";

	/// <summary>
	/// The money decrease and increase cues are meant to play alongside button presses that change
	/// the balance, not as standalone events.
	/// </summary>
	public const string MoneyDecreaseSfx = "Audio/SFX/ui_money_decrease"; // side effect of buttons
	public const string MoneyIncreaseSfx = "Audio/SFX/ui_money_increase"; // side effect of buttons
    public const string MoneyBonusSfx = "Audio/SFX/ui_digit_bonus"; // plays when the player earns something, for example - oil rigs, chest or VIP
	public const string SetJailSfx = "Audio/SFX/ui_faction_in_jail"; // plays in faction icon when in jail
	public const string FactionInJailSfx = "Audio/SFX/ui_faction_jail_click"; // plays when icon is clicked
	public const string NotAvailableSfx = "Audio/SFX/ui_can_not_select"; // click not available icon in jail
	public const string StartWarSfx = "Audio/SFX/event_war_start"; // plays when war is arrived
	public const string WarVictorySfx = "Audio/SFX/event_war_won"; // plays on victory screen
	public const string WarDefeatSfx = "Audio/SFX/event_war_lost"; // plays on defeat screen
	public const string StartPassionSfx = "Audio/SFX/crowd_demonstration"; // plays when you see the passion screen
	public const string AcceptPassionSfx = "Audio/SFX/crowd_cheer"; // plays when you accept the passion plan
	public const string DeclinePassionSfx = "Audio/SFX/event_protest"; // plays when you decline the passion plan
	public const string ReputationOverflowSfx = "Audio/SFX/ui_faction_pre_explode"; // plays when overflow warning is appearing on the screen
	/// <summary>
	/// Follows ReputationOverflowSfx and closes the overflow sequence, which matches factions
	/// exploding once they reach the maximum level.
	/// </summary>
	public const string ReputationExplodeSfx = "Audio/SFX/ui_faction_explode";

	public const string AttemptWarningSfx = "Audio/SFX/ui_faction_threat"; // plays when assassination attempt is about to happen
	public const string ShieldCreatedSfx = "Audio/SFX/ui_shield_appear"; // plays when shield occurs (car flips and moves to the left)
	public const string ShieldDestroyedSfx = "Audio/SFX/ui_shield_destroyed"; // plays when we destroy attempt with shield (car flips and moves to the right with the sparks)
	public const string CataclysmEventSfx = "Audio/SFX/event_disaster"; // plays on the screen of a disaster
	public const string PlagueEventSfx = "Audio/SFX/event_epidemic"; // plays on the screen of a disaster
	/// <summary>
	/// A looping asset, so whatever plays it has to stop it explicitly rather than waiting for it
	/// to end.
	/// </summary>
	public const string RainSfx = "Audio/SFX/rain_loop"; // plays on cataclysm victory ballon

	public const string DialogAnimationInSfx = "Audio/SFX/window_open"; // plays on dialog enter animation
	public const string DialogAnimationOutSfx = "Audio/SFX/window_close"; // plays on dialog exit animation
	public const string ShopDialogSfx = "Audio/SFX/click_shop"; // plays on Shop classic button
	public const string BuyStarsSfx = "Audio/SFX/ui_buy_star"; // plays when buying something for star

	/// <summary>
	/// These four constants drop the Sfx suffix yet point into the same Audio/SFX folder as the
	/// rest.
	/// </summary>
	public const string SecurityButtonAppears = "Audio/SFX/security_button"; // plays when security button cliks
	public const string QuestCompleted = "Audio/SFX/task_completed"; // plays on win quest action
	public const string PushMessage = "Audio/SFX/push_message"; // plays on local push message
	public const string MoneyPuff = "Audio/SFX/money_puff"; // in case Vungle case, chest or oilrigs sound
	public const string QuestsChest = "Audio/SFX/mission_accomplished"; // plays when quest chest appears

	// oil derricks
	public const string OilDerricksClickSfx = "Audio/SFX/ui_oilrig_click";
	/// <summary>
	/// Plays while a derrick is working, between the click cue above and the filled cue below.
	/// </summary>
	public const string DerricksProgressSfx = "Audio/SFX/ui_oilrig_work";
	public const string OilDerricksReadySfx = "Audio/SFX/event_oil_filled";

	// tutorial
	public const string TutorialWelcome = "dictator_tutorial_01";
	public const string TutorialAudience = "dictator_tutorial_06";
	public const string TutorialQuestion = "dictator_tutorial_07";
	public const string TutorialReport = "dictator_tutorial_08";
	public const string TutorialConsul = "dictator_tutorial_10";
	public const string TutorialConsulYay = "dictator_tutorial_11";
	public const string TutorialGoldCross = "dictator_tutorial_12";
	public const string TutorialWarning = "dictator_tutorial_13";
	public const string TutorialPlot = "dictator_tutorial_14";
	public const string TutorialThatIsAll = "dictator_tutorial_15";
	public const string TutorialJail = "dictator_tutorial_16";
	public const string TutorialQuests = "dictator_tutorial_17";
	public const string TutorialOverflow = "dictator_tutorial_18";
	public const string TutorialAttempt = "dictator_tutorial_19";
	public const string TutorialAttemptEnd = "dictator_tutorial_20";
	public const string TutorialBuySecurity = "dictator_tutorial_21";
	public const string TutorialPassion = "dictator_tutorial_22";
	public const string TutorialWar = "dictator_tutorial_23";
	public const string TutorialYouCanEarn = "dictator_tutorial_24";
	public const string TutorialCataclysm = "dictator_tutorial_25";
    public const string TutorialCanDestroyOil = "dictator_tutorial_32";
}
