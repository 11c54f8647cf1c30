/*
 * Plays the first turns of a new game through the game screen, checking session and profile state
 * after each tap. Play boots, presses back and taps play. Relaunch pauses so the session is saved,
 * resets the engine and static state, and boots again without pressing back, so tests press back
 * themselves when needed. Every test starts on the Army's tanks question, and the expected numbers
 * come from answering it.
 */
using System.Linq;
using Alpha;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's turn as the game screen joins it: the question database's questions asked one by
/// one, their answers and reports, the consul and the end of the game.
/// </summary>
public class TurnTests : GameTest
{
    const string Tanks = "The generals want new tanks for the national day parade. Shall we buy them?";
    static GameSession S { get { return GameSession.Current; } }
    static Player P { get { return Player.Instance; } }

    void Play() { Boot(4f); Back(); Tap("play"); }

    /// <summary>
    /// Pause must come first so the session is written before the reset drops GameSession.Current
    /// and Player.
    /// </summary>
    void Relaunch() { EngineLoop.Pause(true); EngineLoop.Reset(); StaticState.Reset(); Boot(4f); }

    [Fact]
    public void A_new_game_asks_the_first_question_under_its_factions_name()
    {
        Play();
        Assert.Equal(GameSession.States.Question, S.State);
        // Takes the four texts starting at 'Army', in the returned order: the faction, the
        // question and both answers.
        Assert.Equal(new[] { "Army", Tanks, "Buy the tanks", "The old ones will do" }, Texts().SkipWhile(t => t != "Army").Take(4));
    }

    [Fact]
    public void An_answer_is_paid_marked_counted_and_reported_and_its_close_asks_the_next_question()
    {
        Play();
        // Tutorials are turned off, and the staged interstitial range is lowered from
        // StaticState's 6–10 to 1–2, so the interstitial is expected when this first report
        // closes.
        P.MainTutorial = P.QuestionTutorial = P.SecondAudienceTutorial = P.ConsulTutorial = false;
        GameConfigService.StagedInterstitialMin = 1;
        GameConfigService.StagedInterstitialMax = 2;
        int money = S.Money, spend = S.MoneySpend, total = P.TotalMoneySpend, army = S.Factions[Factions.ARMY].Reputation;
        Tap("Buy the tanks");
        // Buying the tanks costs 300,000: money drops by that amount, and both the session spend
        // and the lifetime spend rise by it. Question 1 is marked as removed.
        Assert.Equal((1, money - 300000, spend + 300000, total + 300000), (S.RemovedQuestions.Single(), S.Money, S.MoneySpend, P.TotalMoneySpend));
        // After the first answer, Turns reads 2, the Army gains 2 reputation and the session moves
        // to Report.
        Assert.Equal(("Mark.Militarist", 2, 2, GameSession.States.Report), (S.Mark, S.Turns, S.Factions[Factions.ARMY].Reputation - army, S.State));
        Assert.Contains("$1,200,000", Texts());
        Assert.Contains("Army   +2", Texts());
        Tap("OK");
        Assert.Contains(Logs, l => l == "Ads: interstitial 'gameplay_staged_interstitial' played to the end");
        Assert.Equal(GameSession.States.Question, S.State);
        Assert.Contains("People", Texts());
    }

    [Fact]
    public void Answers_count_the_lifetime_days_yes_and_no_answers_and_audiences()
    {
        Play();
        Tap("Buy the tanks");
        Tap("OK");
        Tap("Let them buy it");
        // After the tanks answer and the next audience's answer: two lifetime turns, one yes, one
        // no and two audiences.
        Assert.Equal((2, 1, 1, 2), (P.TotalTurns, P.YesAnswers, P.NoAnswers, P.AllAudienceCount));
    }

    [Fact]
    public void A_report_closed_while_a_question_is_up_leaves_that_one_question_on_screen()
    {
        Play();
        // A war-victory report is put over the open question. Closing it must leave exactly one
        // copy of the question text on screen.
        GameplayHelper.ShowWarVictoryDialog();
        Wait(1f);
        Tap("OK");
        Tap("OK");
        Assert.Single(Texts(), t => t == Tanks);
    }

    [Fact]
    public void With_no_question_left_the_game_ends_on_the_result_screen()
    {
        Play();
        // With questions 2 to 5 removed, none is left after question 1, so closing its report ends
        // the game.
        S.RemovedQuestions.AddRange(new[] { 2, 3, 4, 5 });
        Tap("The old ones will do");
        Tap("OK");
        Assert.Equal(GameSession.States.Result, S.State);
        Assert.Contains("play again", Texts());
    }

    [Fact]
    public void A_relaunch_asks_the_saved_question_again_or_shows_the_saved_report_then_goes_on()
    {
        Play();
        Relaunch();
        // Relaunching while a question is open asks that same question again.
        Assert.Equal(GameSession.States.Question, S.State);
        Assert.Contains(Tanks, Texts());
        Back();
        Tap("Buy the tanks");
        // Relaunching after the answer shows the saved report. Closing it goes on to the People
        // question.
        Relaunch();
        Back();
        Assert.Contains("Army   +2", Texts());
        Tap("OK");
        Assert.Contains("People", Texts());
    }

    [Fact]
    public void A_consul_spent_on_a_question_tells_each_answers_reputation_changes()
    {
        Play();
        Tap(Gameplay.Instance.ConsulButton);
        Tap("-1");
        // Spending one consul leaves 2 and records one use. The question text then lists each
        // answer's reputation changes for every faction.
        Assert.Equal((2, 1), (P.Consul, P.ConsulUsed));
        Assert.Contains("2", Texts());
        Assert.Contains(Texts(), t => t.StartsWith(Tanks) && t.EndsWith("The old ones will do: Army -2, Liberals +1, People 0, Police 0, Riches 0, Church 0"));
    }

    [Fact]
    public void An_advised_question_offers_no_second_consul()
    {
        Play();
        Tap(Gameplay.Instance.ConsulButton);
        Tap("-1");
        Tap(Gameplay.Instance.ConsulButton);
        // Opening the consul button again on the already advised question offers no '-1' and
        // spends nothing more.
        Assert.DoesNotContain("-1", Texts());
        Assert.Equal(2, P.Consul);
    }

    [Theory]
    [InlineData("no consul")]
    [InlineData("no question")]
    [InlineData("close")]
    public void The_consul_dialog_spends_nothing_on_close_and_opens_only_with_a_consul_and_a_question(string how)
    {
        Play();
        if (how == "no consul") P.Consul = 0;
        if (how == "no question") Tap("Buy the tanks");
        Tap(Gameplay.Instance.ConsulButton);
        if (how == "close") Back();
        // In every row the consul dialog has either closed or never opened, no consul is spent and
        // no reputation changes are revealed.
        Assert.DoesNotContain("Consul", Texts());
        Assert.Equal(0, P.ConsulUsed);
        Assert.DoesNotContain(Texts(), t => t.Contains("Army -2"));
    }
}
