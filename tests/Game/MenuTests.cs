/*
 * Tests the main menu pages, language and audio settings, the terms link, the consul dialog, the
 * achievement registry and progress rules, and question database loading. Field reads private
 * instance fields of pages and dialogs by reflection, so a renamed field breaks these tests at
 * runtime rather than at compile time. Page always returns the menu's current page, so assertions
 * follow page switches. Dispose clears the policy URL variable that some tests set before the base
 * cleanup runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Alpha;
using Hive.GameCenter;
using Hive.LLSdk;
using SmartLocalization;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Url is the name of the environment variable that holds the policy address, not the address
    /// itself.
    /// </summary>
    const string Url = "PRIVACY_POLICY_URL", Terms = "http://terms.example/p";

    static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o); }
    static MMPage Page { get { return UnityEngine.Object.FindObjectOfType<MainMenuController>().CurrentPage; } }
    static GameCenterAchievement Ach(string name) { return GameCenter.Achievements.First(a => a.Name == name); }

    /// <summary>
    /// Open waits until the launch offer has appeared, dismisses it with Back, and then taps the
    /// named button.
    /// </summary>
    void Open(string button) { Boot(4); Back(); Tap(button); }

    public override void Dispose() { Environment.SetEnvironmentVariable(Url, null); base.Dispose(); }

    [Theory]
    [InlineData("statistics", "STATISTICS")]
    [InlineData("settings", "SETTINGS")]
    public void Menu_page_has_header_on_top_back_at_bottom_and_returns_to_general(string button, string header)
    {
        Boot(4); Back();
        // The page transition disables touch, and touch is enabled again within a second.
        Tap(button, 0.1f);
        Assert.False(SceneController.Instance.TouchEnabled);
        Wait(1);
        Assert.True(SceneController.Instance.TouchEnabled);
        Assert.Equal(header, Page.Header.Text);
        // The header sits at 93% of the screen height, and the back button sits on the standard
        // bottom line.
        Assert.Equal(DScreen.Size.y * 0.93f + DScreen.ZeroPoint.y, Page.Header.transform.position.y, 3);
        Assert.Equal(GameConst.GUI_BOTTOM_STD, Page.BackButton.transform.position.y, 3);
        Tap("Back");
        Assert.IsType<MMGeneralPage>(Page);
        Tap(button);
        // The hardware Back key must return to the general page just as the Back button does.
        Back();
        Assert.IsType<MMGeneralPage>(Page);
        Assert.Contains("MAIN MENU", Texts());
    }

    [Theory]
    [InlineData("de-DE", "de", 3)]
    [InlineData("fr-FR", null, 0)]
    public void Options_page_puts_the_selector_on_the_saved_languages_flag(string language, string flag, int selection)
    {
        Boot(4); Back();
        Player.Instance.Language = language;
        Tap("settings");
        var flags = Field<CarrouselListBox>(Page, "_languages");
        var selector = Field<KSprite>(Page, "_selectorSprite");
        Assert.Equal(new[] { "pt", "es", "ru", "de", "en", "ja", "zh" }, Enumerable.Range(0, flags.Count).Select(i => flags[i].name));
        // The saved language selects its flag and centres it at x 0. de-DE maps to index 3, and
        // fr-FR has no flag, so selection falls back to 0 and the selector is hidden.
        Assert.Equal(selection, flags.Selection);
        Assert.Equal(0f, flags[selection].transform.localPosition.x);
        Assert.Equal(flag != null, selector.Visible);
        if (flag != null) Assert.Equal(flag, selector.transform.parent.gameObject.name);
    }

    [Fact]
    public void Tapping_a_flag_stores_the_language_and_relabels_the_page()
    {
        Environment.SetEnvironmentVariable(Url, Terms);
        Open("settings");
        var flags = Field<CarrouselListBox>(Page, "_languages");
        var selector = Field<KSprite>(Page, "_selectorSprite");
        // Tapping a flag moves the selector under that flag, stores the full culture name, and
        // relabels the page at once.
        Tap(flags[2]);
        Assert.Equal("ru", selector.transform.parent.gameObject.name);
        Assert.Equal("(0.0, 0.0, 0.1)", selector.transform.localPosition.ToString());
        Assert.Equal("ru-RU", Player.Instance.Language);
        Assert.Equal("ru-RU", LanguageManager.Instance.CurrentCulture);
        var ru = new[] { "НАСТРОЙКИ", "Назад", "музыка: вкл", "звуки: вкл", "сбросить подсказки", "восстановить покупки", "условия и конфиденциальность" };
        // The texts are compared as sorted sets, so only the labels count, not their order on
        // screen.
        Assert.Equal(ru.OrderBy(t => t), Texts().OrderBy(t => t));
        Tap(flags[3]);
        Assert.Equal("de", selector.transform.parent.gameObject.name);
        Assert.Equal("de-DE", Player.Instance.Language);
        // Ordinal sorting puts the upper-case labels first, so the expected array is already in
        // that order.
        Assert.Equal(new[] { "Back", "SETTINGS", "music: on", "reset hints", "restore purchases", "sound: on", "terms and privacy" }, Texts().OrderBy(t => t, StringComparer.Ordinal));
    }

    [Fact]
    public void Audio_switches_toggle_the_profile_and_the_sound_manager()
    {
        Open("settings");
        Tap("music: on");
        Tap("sound: on");
        Assert.Contains("music: off", Texts());
        Assert.Contains("sound: off", Texts());
        Assert.True(SoundManager.Instance.MuteMusic && SoundManager.Instance.MuteSfx);
        var saved = new Player();
        // Loading a fresh Player from file shows that both switches were persisted, not just
        // applied in memory.
        saved.LoadFromFile(null);
        Assert.False(saved.MusicEnabled || saved.SfxEnabled || Player.Instance.MusicEnabled || Player.Instance.SfxEnabled);
        Tap("music: off");
        Assert.True(Player.Instance.MusicEnabled);
        Assert.False(SoundManager.Instance.MuteMusic);
        // Turning music back on leaves the sound effects muted, so the two switches are
        // independent.
        Assert.True(SoundManager.Instance.MuteSfx);
    }

    [Fact]
    public void Reset_hints_resets_the_tutorial_and_starts_a_game()
    {
        Open("settings");
        Player.Instance.MainTutorial = Player.Instance.ConsulTutorial = false;
        Tap("reset hints", 2);
        Assert.True(Player.Instance.MainTutorial && Player.Instance.ConsulTutorial);
        Assert.Equal("Gameplay", SceneTranslatorManager.Instance.CurrentScene);
        Assert.Equal(GameSession.States.Question, GameSession.Current.State);
        // Reset hints turns both tutorials back on and starts a match straight at a question,
        // without the quests interface.
        Assert.DoesNotContain("Quests", Texts());
    }

    [Theory]
    [InlineData(true, Terms, "No internet connection.\nPlease try again later.")]
    [InlineData(false, null, "Something went wrong.\nPlease try again later.")]
    [InlineData(false, Terms, null)]
    public void Terms_and_privacy_opens_the_url_or_tells_why_not(bool offline, string url, string message)
    {
        Environment.SetEnvironmentVariable(Url, Terms);
        Open("settings");
        Environment.SetEnvironmentVariable(Url, url);
        if (offline) EngineLoop.SetInternetReachability(NetworkReachability.NotReachable);
        bool? touch = null;
        // The callback records the touch state at the moment a Privacy log is written. If it stays
        // null, no such log was written.
        Application.LogCallback during = (m, st, t) => { if (m.StartsWith("Privacy:")) touch = SceneController.Instance.TouchEnabled; };
        Application.logMessageReceived += during;
        Tap("terms and privacy");
        Application.logMessageReceived -= during;
        // Touch is disabled during the Privacy log only when the URL is missing, and it must be
        // enabled again afterwards.
        Assert.Equal(url == null ? false : null, touch);
        Assert.Contains("Analytics terms_and_privacy_clicked {}", Logs);
        Assert.True(SceneController.Instance.TouchEnabled);
        // Offline shows a no-internet message, a missing URL shows a generic error, and only a
        // reachable URL with an address is opened.
        Assert.Equal(message != null, Texts().Contains(message));
        Assert.Equal(message == null, Logs.Contains("OpenURL: " + Terms));
        Assert.Equal(message == null, AdvertisingManager.Instance.CrossPromoSuppressed);
        EngineLoop.Pause(true);
        EngineLoop.Pause(false);
        // Opening the link suppresses cross promotion until the app is paused and resumed.
        Assert.False(AdvertisingManager.Instance.CrossPromoSuppressed);
    }

    [Fact]
    public void Statistics_page_shows_every_counter_and_ticking_play_time()
    {
        Boot(4); Back();
        string[] stats = { "TotalTurns", "LongestRule", "TotalMoneySpend", "TotalMoneyIncome", "ConsulUsed", "Revolutions", "PlotsRemoved", "YesAnswers", "NoAnswers", "AllAudienceCount", "WarningsCount", "GoldCrossGained", "TotalJails", "TotalBribes", "PopularPassionsAccepted", "PopularPassionsDeclined", "SecurityHired", "SecurityKilled", "WarsVictored", "WarsDefeated", "Plagues", "Cataclysms" };
        // Each counter gets its position times 1000, so every value shown can be traced back to
        // its property.
        for (int i = 0; i < stats.Length; i++) typeof(Player).GetProperty(stats[i]).SetValue(Player.Instance, (i + 1) * 1000);
        AchievementProgress.IncreaseBy("Adored", 1);
        AchievementProgress.IncreaseBy("Traitor", 1);
        Back(); Back();
        // Play time is stored ticks plus the running session. 26 hours plus 10 minutes shows as
        // 26:10, and moving the session start back 50 more minutes shows 27:00.
        Player.Instance.InGameTicks = TimeSpan.FromHours(26).Ticks;
        AppDelegate.SessionTicks = DateTime.UtcNow.AddMinutes(-10).Ticks;
        Tap("statistics");
        var items = Field<List<TitledCounter>>(Page, "_items");
        // Only the spend and income counters are shown as money, for example $3,000.
        var values = stats.Select((s, i) => i == 2 || i == 3 ? "$" + (i + 1) + ",000" : (i + 1) * 1000 + "").ToList();
        // The achievement count is inserted at position 7. Adored and Traitor each reached their
        // target, so it reads 2 / 33.
        values.Insert(7, "2 / 33");
        Assert.Equal(values, items.Skip(1).Select(c => c.Text));
        // A title still starting with Stats. would be an untranslated key.
        Assert.DoesNotContain(items, c => c.TitleText.StartsWith("Stats."));
        Assert.StartsWith("26:10:0", items[0].Text);
        AppDelegate.SessionTicks -= TimeSpan.FromMinutes(50).Ticks;
        Wait(0.1f);
        Assert.StartsWith("27:00:0", items[0].Text);
    }

    [Theory]
    [InlineData("-1", "Audio/SFX/consul", DialogResult.Positive)]
    [InlineData("close", null, DialogResult.Cancel)]
    [InlineData("back", null, DialogResult.Cancel)]
    public void Use_consul_dialog_answers_by_its_buttons(string how, string sfx, DialogResult expected)
    {
        Boot(4); Back();
        var answers = new List<DialogResult>();
        // Passing a sound path plays the consul sound when the dialog opens, and passing null
        // plays nothing.
        var dialog = UseConsulDialog.Show(answers.Add, sfx);
        SceneController.Instance.DialogsPool.ShowDialog(dialog);
        Wait(1);
        Assert.Equal(sfx != null, Logs.Contains("Sound: consul"));
        Assert.Contains("Consul", Texts());
        Assert.Contains(LangLibrary.GetText("Consul.UseText"), Texts());
        var use = dialog.GetComponentInChildren<KSlicedButton>();
        Assert.Equal("-1", use.Text);
        Assert.Contains(use.transform.Cast<Transform>(), t => t.GetComponent<KSprite>()?.Sprite.spriteName == "ConsulIcon");
        var panel = Field<StackPanel>(dialog, "_panel");
        // The dialog is 90% of the reference width plus 16, and as tall as its panel plus 120.
        Assert.Equal(new Vector2(DScreen.RefSize.x * 0.9f + 16, panel.Size.y + 120), dialog.Size);
        var close = Field<KSpriteButton>(dialog, "_closeButton");
        // The close button is placed 56 units in from the right edge and 60 units down from the
        // top edge.
        Assert.Equal(new Vector3(dialog.Size.x / 2 - 56, dialog.Size.y / 2 - 60, 0), new Vector3(close.transform.localPosition.x, close.transform.localPosition.y, 0));
        if (how == "back") Back(); else Tap(how == "close" ? (Component)close : use);
        Assert.Equal(new[] { expected }, answers);
        // Each way of answering delivers exactly one result, -1 as Positive and close or Back as
        // Cancel, and the dialog is destroyed.
        Assert.True(dialog == null);
    }

    [Fact]
    public void Boot_registers_the_33_achievements_under_their_platform_ids()
    {
        Boot();
        var all = GameCenter.Achievements.Cast<Achievement>().ToArray();
        // The 33 names must be distinct, and every one must have an id that matches the id
        // mapping.
        Assert.Equal(33, all.Select(a => a.Name).Distinct().Count());
        Assert.All(all, a => Assert.Equal(Achievements.GetAchievementId(a.Name), a.Id));
        Assert.DoesNotContain(null, all.Select(a => a.Id));
        // Nine achievements are session achievements, listed here in registration order.
        Assert.Equal(new[] { "BudgetMaster", "SayNo", "Traitor", "Plots", "Monarch", "XXX", "Rich", "Armageddon", "BlackGold" }, all.Where(a => a.IsSession).Select(a => a.Name));
        Assert.Equal(6, Ach("AllGold").Target);
        Assert.Equal(1000, Ach("Peace").Target);
        Assert.Equal(new[] { 1097, 1383, 1478, -1160 }, ((Achievement)Ach("Hetero")).QuestionIds);
    }

    [Theory]
    [InlineData("Peace", "ACHIEVEMENT_ID_PATRIOT")]
    [InlineData("Patriot", null)]
    public void GetAchievementId_maps_names_and_answers_null_for_unknown(string name, string id)
    {
        // Lookup is by achievement name, so a name used as another achievement's id still returns
        // null.
        Assert.Equal(id, Achievements.GetAchievementId(name));
    }

    [Fact]
    public void Spending_to_the_target_gains_BudgetMaster_and_offers_to_share_it()
    {
        Boot(4); Back();
        GameSession.Current.MoneySpend += 4000000;
        Wait(1);
        // A spend of 4,000,000 is below the target and 5,000,000 reaches it. The unlock dialog
        // appears only once the target is reached.
        Assert.False(Ach("BudgetMaster").Gained);
        Assert.DoesNotContain("Achievement unlocked!", Texts());
        GameSession.Current.MoneySpend += 1000000;
        Wait(1);
        Assert.True(Ach("BudgetMaster").Gained);
        Assert.Contains("You have earned the achievement \"BudgetMaster\". Tell your friends!", Texts());
        Tap("Share");
        Assert.Contains("Share: You have earned the achievement \"BudgetMaster\". Tell your friends!", Logs);
        GameSession.Current.MoneySpend = 0;
        // Once gained, the achievement stays gained after the spend drops back to 0.
        Assert.True(Ach("BudgetMaster").Gained);
    }

    [Fact]
    public void Progress_never_goes_below_zero_and_unknown_names_are_ignored()
    {
        Boot();
        AchievementProgress.IncreaseBy("Thinker", 3);
        AchievementProgress.IncreaseBy("Thinker", -5);
        AchievementProgress.IncreaseBy("Nobody", 1);
        // Progress is clamped at zero, so 3 - 5 gives 0. An unknown name changes nothing and logs
        // nothing.
        Assert.Equal(0, Ach("Thinker").Progress);
        Assert.DoesNotContain(Logs, l => l.Contains("no achievement"));
    }

    [Fact]
    public void A_new_game_resets_the_session_achievements_not_gained()
    {
        Boot(4); Back();
        AchievementProgress.IncreaseBy("SayNo", 3);
        AchievementProgress.IncreaseBy("Traitor", 1);
        AchievementProgress.IncreaseBy("Thinker", 3);
        Back();
        Tap("play", 2);
        Assert.Equal("Gameplay", SceneTranslatorManager.Instance.CurrentScene);
        // A new game resets SayNo to 0. Traitor keeps 1, having reached its target, and Thinker
        // keeps 3, not being a session achievement.
        Assert.Equal(new[] { 0, 1, 3 }, new[] { "SayNo", "Traitor", "Thinker" }.Select(n => Ach(n).Progress));
    }

    [Fact]
    public void DataBase_loads_the_shipped_questions()
    {
        var questions = DataBase.Instance.Questions;
        Assert.Equal(5, questions.Count);
        var q = questions[0];
        Assert.Equal((1, 0, Question.Types.Normal), (q.Id, q.FactionId, q.Type));
        Assert.StartsWith("The generals want new tanks", q.Text);
        Assert.Equal(("Buy the tanks", "Mark.Militarist", 300000), (q.Positive.Text, q.Positive.Mark, q.Positive.Cost));
        // Each answer carries one reputation entry per faction, six in all.
        Assert.Equal(new[] { 2, -1, -1, 0, 0, 0 }, q.Positive.Reputation);
        Assert.Equal(("The old ones will do", "", 0), (q.Negative.Text, q.Negative.Mark, q.Negative.Cost));
        Assert.Equal(new[] { -2, 1, 0, 0, 0, 0 }, q.Negative.Reputation);
        Assert.Equal(Enumerable.Range(1, 5), questions.Select(x => x.Id));
        Assert.All(questions, x => Assert.Equal(12, x.Positive.Reputation.Concat(x.Negative.Reputation).Count()));
        // The question list is loaded once and the same instance is returned on later reads.
        Assert.Same(questions, DataBase.Instance.Questions);
    }

    [Fact]
    public void No_questions_for_a_count_not_above_zero()
    {
        // The stream holds only the count -2, so nothing is read after it.
        Assert.Empty(Serializer.DeserializeQuestions(new BinaryReader(new MemoryStream(BitConverter.GetBytes(-2)))));
    }

    [Fact]
    public void A_truncated_database_throws()
    {
        var bytes = File.ReadAllBytes(Path.Combine(EngineLoop.ResourcesPath, "dictatordb.bytes"));
        // Skipping the first 8 bytes and the last byte leaves a stream that ends partway through a
        // record.
        Assert.Throws<EndOfStreamException>(() => Serializer.DeserializeQuestions(new BinaryReader(new MemoryStream(bytes, 8, bytes.Length - 9))));
    }
}
