/*
 * Exercises the gameplay helpers through a booted game and checks their results through session
 * and player counters, screen texts, and log lines for analytics, sound, music and GameCenter.
 * Most tests start a match with Play and then drive dialogs with Answer, which waits one second so
 * the dialog can take input. Reps snapshots the six faction reputations so that the changes made
 * by dialogs can be compared entry by entry. The last tests cover ActionObject transforms and
 * actions, which need a live SceneController.
 */
using System;
using System.Linq;
using Alpha;
using Hive.GameCenter;
using Tween;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Sub = Disaster.SubTypes;

public class GameplayTests : GameTest
{
    /// <summary>
    /// Both shortcuts read the current singletons on every access, so they follow a session that
    /// ResetGame replaces during a test.
    /// </summary>
    static GameSession S { get { return GameSession.Current; } }
    static Player P { get { return Player.Instance; } }
    /// <summary>
    /// Only the first six factions are read, matching the six reputation entries that
    /// ApplyReputation accepts.
    /// </summary>
    static int[] Reps() { return Enumerable.Range(0, 6).Select(i => S.Factions[i].Reputation).ToArray(); }
    static T Find<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }
    int Count(string prefix) { return Logs.Count(l => l.StartsWith(prefix)); }
    /// <summary>
    /// Boot runs for four seconds so the launch offer is fully shown, and Back then closes it.
    /// Without that first Back the offer would still block input when the match starts.
    /// </summary>
    void Play() { Boot(4f); Back(); MMGeneralPage.StartGame(); Wait(1f); }
    /// <summary>
    /// A null tap stands for the hardware Back key, so each Theory can check that Back gives the
    /// same outcome as a button.
    /// </summary>
    static void Answer(string tap) { Wait(1f); if (tap == null) Back(); else Tap(tap); }

    [Fact]
    public void EndGame_adds_fee_hides_gui_and_result_restart_sends_analytics_once()
    {
        Play();
        Wait(5f);
        Assert.NotNull(Find<AdsPlane>());
        // These values feed the analytics line checked below. Turns 12 is sent unrounded as
        // steps=12, GemsCollected 13 is rounded to gems=15, FreeReputationUsed 2 becomes
        // reputation_add=2, and FreeMoneyUsed 1 becomes dollar_video=1.
        S.Turns = 12; S.GemsCollected = 13; S.FreeReputationUsed = 2; S.FreeMoneyUsed = 1;
        int fee = S.Fee, spend = S.MoneySpend, total = P.TotalMoneySpend;
        GameplayHelper.EndGame();
        Assert.NotNull(Find<ResultControl>());
        Wait(1f);
        // Ending the match adds the fee to both the session spend and the lifetime spend, and
        // counts exactly one finished session.
        Assert.Equal(new[] { spend + fee, total + fee, 1 }, new[] { S.MoneySpend, P.TotalMoneySpend, P.TotalSessions });
        Assert.Null(Find<AdsPlane>());
        Assert.DoesNotContain("Treasury", Texts());
        Tap("play again");
        // The analytics event has to appear exactly once, only when the result screen is left.
        // session_number=0 marks it as a tutorial match.
        Assert.Equal(1, Logs.Count(l => l == "Analytics tutorial {session_number=0, reputation_add=2, dollar_video=1, gems=15, steps=12, result=restart}"));
        // Restarting brings back the gameplay interface that the result screen had hidden.
        Assert.Contains("Treasury", Texts());
    }

    [Fact]
    public void EndGame_with_open_report_waits_for_its_close_and_frees_the_back_key()
    {
        Play();
        var report = new GameObject("Report").AddComponent<ReportControl>();
        report.transform.parent = Gameplay.Instance.transform;
        report.Load(GameplayHelper.GetPassionAnswer(true), true);
        Wait(1f);
        // The report is still open, so the result screen must not appear yet.
        GameplayHelper.EndGame();
        Assert.Null(Find<ResultControl>());
        // Closing the report with Back lets the deferred result screen appear, and the gameplay
        // instance stays alive under it.
        Back(0.1f);
        Wait(1f);
        Assert.NotNull(Find<ResultControl>());
        Assert.NotNull(Gameplay.Instance);
    }

    [Theory]
    [InlineData(0, 5, false, "Analytics tutorial {session_number=0,", "ready")]
    [InlineData(3, 12, false, "Analytics in_game {session_number=3,", "ready")]
    [InlineData(3, 20, true, "Analytics in_game {session_number=3,", "exit")]
    public void Result_keeps_the_longer_record_and_sends_once(int sessions, int record, bool pause, string prefix, string result)
    {
        Play();
        P.TotalSessions = sessions; P.LongestRule = record; S.Turns = 12;
        GameplayHelper.EndGame();
        Wait(1f);
        // The stored record keeps the larger value. With a record of 12 or 20 and 12 turns, the
        // record stays 12 or 20; with a record of 5, it becomes 12.
        Assert.Equal(Math.Max(12, record), P.LongestRule);
        Assert.Contains(P.LongestRule.ToString(), Texts());
        // A pause and resume on the result screen changes the reported result from ready to exit.
        // With zero sessions the event is named tutorial, and with three it is named in_game.
        if (pause) { EngineLoop.Pause(true); EngineLoop.Pause(false); }
        Tap("main menu");
        Assert.Equal(1, Logs.Count(l => l.StartsWith("Analytics tutorial") || l.StartsWith("Analytics in_game")));
        Assert.Contains(Logs, l => l.StartsWith(prefix) && l.EndsWith("result=" + result + "}"));
        // The leaderboard is submitted with the turns of this match, not with the record.
        Assert.Contains("GameCenter: leaderboard Turns score 12 (best 12)", Logs);
        Assert.Contains("MAIN MENU", Texts());
    }

    [Theory]
    [InlineData(12, 10)]
    [InlineData(13, 15)]
    public void AnalyticsRound_rounds_to_nearest_five(int value, int rounded)
    {
        // 12 rounds down to 10 and 13 rounds up to 15.
        Assert.Equal(rounded, GameplayHelper.AnalyticsRound(value));
    }

    [Theory]
    [InlineData("OK")]
    [InlineData(null)]
    public void WarVictory_sets_state_at_once_and_any_answer_reports_plus_one_but_index_1(string tap)
    {
        Play();
        var before = Reps();
        GameplayHelper.ShowWarVictoryDialog();
        // The state changes as soon as the dialog is requested, before it is shown or answered.
        Assert.Equal(GameSession.States.WarVictory, S.State);
        Answer(tap);
        // Both OK and Back add one to every faction except the one at index 1.
        Assert.Equal(before.Select((r, i) => i == 1 ? r : r + 1), Reps());
        Assert.Contains("Report", Texts());
        Assert.NotNull(Gameplay.Instance.RootControl);
    }

    [Theory]
    [InlineData("Accept", 3, 1, "crowd_cheer")]
    [InlineData("Decline", -1, -1, "event_protest")]
    [InlineData(null, 2, -1, "event_protest")]
    public void Passion_accepted_only_on_positive(string tap, int who, int step, string sfx)
    {
        Play();
        var before = Reps();
        // A who of -1 means the overload without a who argument was used, and StateValues must
        // then record -1 as Who.
        if (who == -1) GameplayHelper.ShowPassionDialog(S.Factions[2]); else GameplayHelper.ShowPassionDialog(S.Factions[2], who);
        Assert.Equal(GameSession.States.Passion, S.State);
        Assert.Equal(new[] { 2, who }, new[] { (int)S.StateValues["Faction"], (int)S.StateValues["Who"] });
        // Accept gives +1 to every faction and plays a cheer. Decline gives -1 and plays a
        // protest. Back is treated as Decline even when a who of 2 was supplied.
        Answer(tap);
        Assert.Contains("Sound: " + sfx, Logs);
        Assert.Equal(before.Select(r => r + step), Reps());
        // Only one of the two counters increases, depending on the sign of the change.
        Assert.Equal(step > 0 ? new[] { 1, 0 } : new[] { 0, 1 }, new[] { P.PopularPassionsAccepted, P.PopularPassionsDeclined });
        Assert.Contains(step > 0 ? "You gave in to the demand\nPeople" : "You refused the demand\nPeople", Texts());
    }

    [Fact]
    public void War_dialog_sets_state_and_any_answer_starts_the_war()
    {
        Play();
        GameplayHelper.ShowWarDialog();
        Assert.Equal(GameSession.States.War, S.State);
        Wait(1f);
        Assert.DoesNotContain("Music: Dictator_war_theme", Logs);
        Back();
        Assert.Contains("Music: Dictator_war_theme", Logs);
    }

    [Theory]
    [InlineData(Sub.Plague, Sub.Plague, "Plague!", 5)]
    [InlineData(Sub.Flood, Sub.Flood, "Cataclysm!", 0)]
    [InlineData(Sub.Earthquake, Sub.Plague, "Cataclysm!", 0)]
    public void Cataclysm_dialog_by_subtype_and_report_by_subtype_at_close(Sub type, Sub atClose, string title, int oil)
    {
        Play();
        // Oil progress survives only a plague, and is reset to 0 for other subtypes. The forced
        // flag is consumed when the dialog opens.
        S.OilBuildProgress = 5; P.ForcedCataclysm = true; S.Disasters.Cataclysm.SubType = type;
        GameplayHelper.ShowCataclysmDialog();
        Assert.Equal((oil, false, GameSession.States.Cataclysm, true), (S.OilBuildProgress, P.ForcedCataclysm, S.State, S.Disasters.Cataclysm.IsActive));
        Wait(1f);
        Assert.Contains(title, Texts());
        // The fog tint depends on the subtype at opening, but the counter below depends on the
        // subtype at closing. For example, Earthquake changed to Plague shows Cataclysm! and grey
        // fog but counts a plague.
        Assert.Equal((type == Sub.Plague ? Palette.PlagueFog : Palette.Fog).r, Find<ShurikenMesh>().Color.r);
        Assert.Contains("Music: Dictator_disaster_theme", Logs);
        S.Disasters.Cataclysm.SubType = atClose;
        Tap("OK");
        Assert.Equal(atClose == Sub.Plague ? new[] { 1, 0 } : new[] { 0, 1 }, new[] { P.Plagues, P.Cataclysms });
    }

    [Theory]
    [InlineData(true, true)]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void ResetGame_submits_turns_and_resets_session_achievements(bool session, bool startNew)
    {
        Boot(2f);
        var old = S;
        S.Turns = 7;
        // Without a current session, ResetGame must submit nothing: no leaderboard score, no
        // synchronization and no match_completed event.
        if (!session) GameSession.Current = null;
        AchievementProgress.IncreaseBy("Plots", 3); AchievementProgress.IncreaseBy("Thinker", 3);
        int syncs = Count("GameCenter: synchronized");
        GameplayHelper.ResetGame(startNew);
        // Plots is a session achievement, so its progress resets to 0, while Thinker keeps its
        // progress of 3 whether or not a session exists.
        Assert.Equal(new[] { 0, 3 }, new[] { "Plots", "Thinker" }.Select(n => GameCenter.Achievements.First(a => a.Name == n).Progress));
        Assert.Equal(session, Logs.Contains("GameCenter: leaderboard Turns score 7 (best 7)"));
        Assert.Equal(session ? 1 : 0, Count("GameCenter: synchronized") - syncs);
        Assert.Equal(session ? 1 : 0, Count("Analytics match_completed {turns=7"));
        // A new session replaces the old one only when there was a session and startNew is set.
        // The new session starts with a fee of -100000.
        Assert.Equal(session && startNew, S != old && S != null);
        if (session && startNew) Assert.Equal(-100000, S.Fee);
    }

    [Fact]
    public void SaveMark_ignores_empty_keeps_first_and_replaces_later_by_chance()
    {
        Boot();
        // Empty and null marks are ignored, and the mark stays as the empty string.
        GameplayHelper.SaveMark(""); GameplayHelper.SaveMark(null);
        Assert.Equal("", S.Mark);
        GameplayHelper.SaveMark("A");
        Assert.Equal("A", S.Mark);
        // After the first mark, each of the 40 later marks is kept or skipped by chance, so the
        // test only requires at least one of each. Saves then equal 41 minus skips: one for "A"
        // plus the 40 marks that were not skipped.
        for (int i = 0; i < 40; i++) GameplayHelper.SaveMark("B" + i);
        Assert.InRange(Count("Skiping mark"), 1, 39);
        Assert.Equal(41 - Count("Skiping mark"), Count("Saving new mark"));
        Assert.Contains(Logs, l => l == "Saving new mark: \"" + S.Mark + "\"");
    }

    [Theory]
    [InlineData(new[] { 2, -1 }, false)]
    [InlineData(new[] { 1, 1, 1, 1, 1, 1, 1 }, true)]
    public void ApplyReputation_adds_1_to_6_entries_else_logs(int[] rep, bool wrong)
    {
        // A fresh session without booting is enough, because ApplyReputation only touches faction
        // data.
        GameSession.Current = new GameSession();
        var before = Reps();
        GameplayHelper.ApplyReputation(rep);
        // A two-entry pattern changes only the first two factions. A seven-entry pattern is
        // rejected whole and logs a single warning.
        Assert.Equal(before.Select((r, i) => wrong || i >= rep.Length ? r : r + rep[i]), Reps());
        Assert.Equal(wrong ? 1 : 0, Count("Trying to apply wrong reputation pattern!"));
    }

    [Theory]
    [InlineData(250, "+$250")]
    [InlineData(0, "$0")]
    [InlineData(-250, "-$250")]
    public void ShowMoneyBonus_colours_counts_positive_income_and_goes(int value, string text)
    {
        Boot();
        int income = P.TotalMoneyIncome;
        var label = GameplayHelper.ShowMoneyBonus(value, null, Vector3.zero);
        // Only a strictly positive value is green. Zero is shown as "$0" in red, like a loss.
        Assert.Equal((text, value > 0 ? Palette.GreenLight : Palette.Red), (label.Text, label.Color));
        Wait(1.1f);
        // Income grows only by positive values, and only after the label has run for about a
        // second.
        Assert.Equal(income + Math.Max(value, 0), P.TotalMoneyIncome);
        Assert.Contains("Sound: ui_digit_bonus", Logs);
        Assert.True(label != null);
        Wait(1.1f);
        // The label destroys itself between 1.1 and 2.2 seconds after it was created.
        Assert.True(label == null);
    }

    [Fact]
    public void Mist_contracts_calls_back_then_dispels_and_goes()
    {
        Play();
        bool called = false;
        var fog = GameplayHelper.GenerateMist(Palette.Fog, () => called = true);
        Assert.Equal(Gameplay.Instance.transform, fog.transform.parent);
        // The mist starts 200 units larger than the screen in each axis and shrinks to the screen
        // size less 100 by 250. The callback fires between 1.4 and 1.6 seconds.
        Assert.Equal((Vector2)(DScreen.Size + new Vector3(200, 200)), fog.Size);
        Wait(1.4f);
        Assert.False(called);
        Wait(0.2f);
        Assert.True(called);
        Assert.Equal((Vector2)(DScreen.Size - new Vector3(100, 250)), fog.Size);
        GameplayHelper.DispelMist(fog, 2f);
        Wait(0.7f);
        // The mist still exists 0.7 seconds after DispelMist and is gone by 0.8 seconds.
        Assert.True(fog != null);
        Wait(0.1f);
        Assert.True(fog == null);
    }

    [Fact]
    public void ScreenFlash_and_confetti_animate_and_remove_themselves()
    {
        Boot();
        var flash = GameplayHelper.ScreenFlash(Palette.Red);
        // The flash starts unparented and fully transparent, and reaches an alpha of about 0.6
        // after one second.
        Assert.Equal((null, 0f), (flash.transform.parent, flash.Color.a));
        Wait(1f);
        Assert.Equal(0.6f, flash.Color.a, 2);
        var confetti = GameplayHelper.ExplodeConfetti(1f);
        // Confetti is placed 400 units above the screen centre, and its 40 pieces appear only
        // after the one-second delay, between 0.9 and 1.1 seconds.
        Assert.Equal(Help.Translate(DScreen.Center, 0, 400, 0), confetti.transform.position);
        Wait(0.9f);
        Assert.Equal(0, confetti.transform.childCount);
        Wait(0.2f);
        Assert.Equal(40, confetti.transform.childCount);
        Wait(2.5f);
        // The confetti is gone 3.6 seconds after it was created, while the flash, created a second
        // earlier, lasts until about 6.1 seconds.
        Assert.True(confetti == null && flash != null);
        Wait(1.5f);
        Assert.True(flash == null);
    }

    [Theory]
    [InlineData(false, false, 50, 47)]
    [InlineData(false, true, 100, 87)]
    [InlineData(true, true, 0, 87)]
    public void Gui_offsets_follow_NoAds_and_iPhoneX(bool noAds, bool iPhoneX, float banner, int top)
    {
        Play();
        try
        {
            // The environment variable stands in for the device check and is cleared in finally,
            // so a failing assertion cannot leak it into other tests.
            Environment.SetEnvironmentVariable("IPHONE_X", iPhoneX ? "1" : null);
            P.NoAds = noAds;
            Gameplay.Instance.FixGUI();
            var bottom = Gameplay.Instance.ConsulButton.transform.parent;
            // The bottom bar sits at 11% of the screen height plus the banner gap. The gap is 50
            // normally, 100 on iPhone X, and 0 with NoAds.
            Assert.Equal(DScreen.Size.y * 0.11f + DScreen.ZeroPoint.y + banner, bottom.localPosition.y, 3);
            // The top offset is 47, or 87 on iPhone X, and the second row is always 100 below it.
            Assert.Equal((top, top + 100f), (GameConst.GUI_TOP, GameConst.GUI_TOP_SECOND));
        }
        finally { Environment.SetEnvironmentVariable("IPHONE_X", null); }
    }

    [Theory]
    [InlineData(11, 100000)]
    [InlineData(10, 50000)]
    public void Derricks_bonus_doubles_only_above_max_reputation(int riches, int bonus)
    {
        GameSession.Current = new GameSession();
        S.Factions.Riches.Reputation = riches;
        // A Riches reputation of 11 doubles the bonus from 50000 to 100000, and a reputation of 10
        // does not.
        Assert.Equal(bonus, GameConst.DERRICKS_BONUS);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ActionObject_position_and_rotation_follow_local_mode(bool local)
    {
        // ActionObject relies on the SceneController that exists in the test scene.
        Assert.NotNull(SceneController.Instance);
        var parent = new GameObject("Parent").transform;
        parent.position = new Vector3(10, 0, 0);
        parent.rotation = Quaternion.Euler(0, 0, 30);
        var o = new GameObject("O").AddComponent<ActionObject>();
        o.transform.SetParent(parent, false);
        o.transform.localPosition = new Vector3(1, 0, 0);
        o.transform.localRotation = Quaternion.Euler(0, 0, 15);
        o.ActionsLocalMode = local;
        // In local mode Position and Rotation read the local transform. Otherwise the test expects
        // the parent's values to be added: x 10 + 1 = 11 and angle 30 + 15 = 45.
        Assert.Equal(local ? new Vector3(1, 0, 0) : new Vector3(11, 0, 0), o.Position);
        Assert.Equal(local ? 15f : 45f, o.Rotation.z, 3);
        o.Position = new Vector3(20, 0, 0);
        o.Rotation = new Vector3(0, 0, 60);
        // Setting world values subtracts the parent's values again, so x 20 becomes a local 10 and
        // 60 degrees becomes a local 30.
        Assert.Equal(local ? 20f : 10f, o.transform.localPosition.x, 3);
        Assert.Equal(local ? 60f : 30f, o.transform.localRotation.eulerAngles.z, 3);
    }

    [Fact]
    public void ActionObject_runs_and_stops_by_action_tag_and_all_and_not_after_shutdown()
    {
        var o = new GameObject("O").AddComponent<ActionObject>();
        o.Scale = new Vector3(2, 2, 2); o.Color = Palette.Red; o.Visible = false;
        Assert.Equal((new Vector3(2, 2, 2), Palette.Red, false), (o.transform.localScale, o.Color, o.gameObject.activeSelf));
        o.Visible = true;
        var byAction = new PositionBy(10, 0, 1f);
        o.RunAction(byAction);
        o.RunAction(new PositionBy(0, 10, 1f) { Tag = 7 });
        o.RunAction(new ScaleTo(3f, 1f));
        Wait(0.5f);
        // The untagged move is stopped by reference and the tagged move by tag 7, both halfway
        // through, so each ends at 5. The scale action keeps running and reaches 3.
        o.StopAction(byAction); o.StopAction(7);
        Wait(1f);
        Assert.Equal((5f, 5f, 3f), ((float)Math.Round(o.LocalPosition.x), (float)Math.Round(o.LocalPosition.y), o.Scale.x));
        o.RunAction(new ScaleTo(1f, 1f));
        // StopAllActions also cancels an action started in the same frame, so the scale stays 3.
        o.StopAllActions();
        Wait(1f);
        Assert.Equal(3f, o.Scale.x);
        Object.Destroy(SceneController.Instance.gameObject);
        Wait(0.1f);
        // After the SceneController is destroyed, running and stopping actions must not throw, and
        // no new controller may be created.
        o.RunAction(new ScaleTo(1f, 1f));
        o.StopAllActions();
        Assert.Null(Find<SceneController>());
    }
}
