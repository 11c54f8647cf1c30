/*
 * Exercises the game session, the player profile, events and quest progress, mostly through a
 * booted game driven by Tap and Back, with assertions on session fields, profile fields and
 * on-screen texts. The state under test lives in shared singletons: GameSession.Current,
 * Player.Instance, QuestManager.Instance and Events.Instance. The save tests therefore depend on a
 * fixed order: set values, pause, relaunch with Launch(true), then read. The relaunch resets the
 * static state, so the values read afterwards come from new instances and not from the ones set
 * before the pause.
 */
using System;
using System.IO;
using System.Linq;
using Alpha;
using Hive.GameCenter;
using SmartLocalization;
using UnityEngine;
using Xunit;

public class SessionTests : GameTest
{
    /// <summary>
    /// Boots with a four-second wait and then presses Escape once through Back.
    /// </summary>
    private void Launch(bool relaunch = false)
    {
        // Resetting the engine loop and the static state before the second boot drops
        // GameSession.Current, Player and QuestManager. Without it, a relaunch would hand back the
        // same objects that were set before the pause.
        if (relaunch) { EngineLoop.Reset(); StaticState.Reset(); }
        Boot(4f);
        Back();
    }

    private static int BudgetMaster()
    {
        // Finds the BudgetMaster achievement by name and returns its Progress. First throws if no
        // achievement with that name is registered.
        return GameCenter.Achievements.OfType<Achievement>().First(a => a.Name == "BudgetMaster").Progress;
    }

    [Fact]
    public void Events_reach_exact_type_listeners_once_until_removed()
    {
        int money = 0, calls = 0, bases = 0;
        Events.EventDelegate<MoneyChangedEvent> onMoney = e => { calls++; money = e.Money; };
        Events.Instance.AddListener(onMoney);
        // The same delegate is added twice, yet the first assertion expects calls to be 1, so a
        // duplicate add must not give a second call per raise.
        Events.Instance.AddListener(onMoney);
        // This listener is on the base GameEvent type. Because bases stays 0 after a
        // MoneyChangedEvent, dispatch matches the exact event type and not its base types.
        Events.Instance.AddListener<GameEvent>(e => bases++);
        Events.Instance.Raise(new MoneyChangedEvent(5));
        Assert.Equal((1, 5, 0), (calls, money, bases));
        // Raising a plain GameEvent reaches only the base-type listener, so bases becomes 1.
        Events.Instance.Raise(new GameEvent());
        // A single RemoveListener must be enough to stop the twice-added delegate: after it,
        // raising 6 leaves calls at 1 and money at 5.
        Events.Instance.RemoveListener(onMoney);
        Events.Instance.Raise(new MoneyChangedEvent(6));
        Assert.Equal((1, 5, 1), (calls, money, bases));
    }

    [Fact]
    public void Session_setters_update_the_game_screen()
    {
        Launch();
        Tap("play");
        GameSession.Current.Money = 1234567;
        GameSession.Current.Turns = 42;
        GameSession.Current.Fee = 2500;
        // The short wait lets the screen refresh. Except keeps any expected string that no text
        // mesh shows, so money and fee must be formatted with a dollar sign and thousands commas,
        // and turns as a plain number.
        Wait(0.1f);
        Assert.Empty(new[] { "$1,234,567", "42", "$2,500" }.Except(Texts()));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Money_starts_at_the_vip_or_normal_amount(bool vip)
    {
        // The subscription is activated before the session is constructed, and the assertion
        // checks only the amount set at construction.
        if (vip) InAppProducts.MonthlySubscription.ActivateSubscription(DateTime.UtcNow);
        Assert.Equal(vip ? GameConst.STARTING_MONEY_VIP : GameConst.STARTING_MONEY, new GameSession().Money);
    }

    [Fact]
    public void Lowering_the_fee_counts_as_spent_and_ResetFee_records_nothing()
    {
        Launch();
        var session = new GameSession();
        int total = Player.Instance.TotalMoneySpend, progress = BudgetMaster(), fees = 0;
        // Counts every FeeChangedEvent raised from here on. The count is checked after ResetFee.
        Events.Instance.AddListener<FeeChangedEvent>(e => fees++);
        session.Fee = 50;
        session.Fee = 30;
        // The expected 20 is the drop from 50 to 30. It must appear in three places: the session's
        // MoneySpend, and the lifetime total and BudgetMaster progress, both measured against the
        // values captured before the first assignment.
        Assert.Equal((20, total + 20, progress + 20), (session.MoneySpend, Player.Instance.TotalMoneySpend, BudgetMaster()));
        session.ResetFee();
        // ResetFee zeroes the fee but leaves MoneySpend at 20, and it raises no event: the
        // listener counted only the two setter calls.
        Assert.Equal((0, 20, 2), (session.Fee, session.MoneySpend, fees));
    }

    [Theory]
    [InlineData(90, 90)]
    [InlineData(-90, 0)]
    [InlineData(null, 0)]
    public void Coins_bundle_sale_time_counts_down_to_zero_and_resets_in_any_time_zone(int? ahead, int expected)
    {
        var tz = Environment.GetEnvironmentVariable("TZ");
        try
        {
            // The local zone is pinned to one that differs from UTC. The cached zone data is then
            // cleared so it is read again with the new setting.
            Environment.SetEnvironmentVariable("TZ", "America/New_York");
            TimeZoneInfo.ClearCachedData();
            var session = new GameSession();
            // The timestamp is set in local time. The 90-second row therefore checks that a local
            // timestamp in a non-UTC zone still reads as about 90 seconds left.
            if (ahead.HasValue) Player.Instance.CoinsBundleOfferTimeStamp = DateTime.Now.AddSeconds(ahead.Value);
            else session.ResetCoinsBundleSaleTime();
            // The range allows up to two seconds of elapsed time. For 90 ahead, any value from 88
            // to 90 passes. A timestamp 90 seconds in the past and a reset both expect 0, the
            // lower end being -2.
            Assert.InRange(session.GetCoinsBundleSaleTime(), expected - 2, expected);
        }
        finally
        {
            // Restores the previous TZ, where null removes the variable. The cache is cleared
            // again so later tests see the original zone.
            Environment.SetEnvironmentVariable("TZ", tz);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void Pause_saves_the_session_and_its_open_report_for_the_next_launch()
    {
        Launch();
        Tap("play");
        var s = GameSession.Current;
        s.Money = 777;
        s.Turns = 12;
        s.Fee = 40;
        s.Mark = "Tyrant";
        s.RemovedQuestions.Add(1051);
        s.Factions[Factions.POLICE].Reputation = 3;
        s.LastAudienceFaction = s.Factions[Factions.CHURCH];
        s.Disasters.Cataclysm.SubType = Disaster.SubTypes.Flood;
        s.OilBuildProgress = 5;
        // Accepting the Army's demand opens a report with its reputation changes. The pause below
        // must save the session while that report is open.
        GameplayHelper.ShowPassionDialog(s.Factions[Factions.ARMY]);
        Wait(1);
        Tap("Accept");
        // Pausing writes the session. Launch(true) then drops the static session and profile, so
        // the session read next is built from what the pause saved.
        EngineLoop.Pause(true);
        Launch(true);
        s = GameSession.Current;
        Assert.Equal((GameSession.States.Report, 777, 12, 40, "Tyrant"), (s.State, s.Money, s.Turns, s.Fee, s.Mark));
        // Police was set to 3 and reads 4 after the relaunch, which matches the report's 'Police
        // +1' line. Army reads 8 after the accepted demand.
        Assert.Equal((1051, 8, 4, Factions.CHURCH), (s.RemovedQuestions.Single(), s.Factions[Factions.ARMY].Reputation, s.Factions[Factions.POLICE].Reputation, s.LastAudienceFaction.Id));
        // StateValues stores objects, and the unboxing cast to int succeeds only if the restored
        // value is a boxed int.
        Assert.Equal((Disaster.SubTypes.Flood, 5, -1), (s.Disasters.Cataclysm.SubType, s.OilBuildProgress, (int)s.StateValues["Who"]));
        Assert.Contains("You gave in to the demand\nArmy", Texts());
        Assert.Contains("Police   +1", Texts());
    }

    [Theory]
    [InlineData(null, false, "MainMenu", 1, -100000)]
    [InlineData("menu", true, "MainMenu", 9, 0)]
    [InlineData("game", true, "Gameplay", 9, 0)]
    [InlineData("corrupt", true, "MainMenu", 1, -100000)]
    [InlineData("version", true, "MainMenu", 1, 0)]
    public void Load_opens_the_saved_scene_or_the_menu(string save, bool loaded, string scene, int turns, int fee)
    {
        Launch();
        // The save file lives under DataPath with the session's own file name. Save writes there
        // and Load reads there.
        var path = Path.Combine(DataPath, GameSession.FILE_NAME);
        if (save != null)
        {
            // The saved session has 9 turns. An Audience state is expected to open the Gameplay
            // scene, and a MainMenu state the MainMenu scene.
            new GameSession { State = save == "game" ? GameSession.States.Audience : GameSession.States.MainMenu, Turns = 9 }.Save();
            var bytes = File.ReadAllBytes(path);
            // The version row overwrites the second byte of the file with the character '0'. The
            // corrupt row cuts the file to its first eight bytes.
            if (save == "version") bytes[1] = (byte)'0';
            if (save == "corrupt") Array.Resize(ref bytes, 8);
            File.WriteAllBytes(path, bytes);
        }
        // Load returns true in every row where a file exists, including the corrupt and version
        // rows. The turns and fee columns show which rows replaced the session: the corrupt row
        // keeps the no-file row's values, the version row gets 1 and 0, and only menu and game get
        // the saved 9.
        Assert.Equal(loaded, GameSession.Current.Load());
        Wait(1);
        Assert.Equal(scene, SceneTranslatorManager.Instance.CurrentScene);
        Assert.Equal((turns, fee), (GameSession.Current.Turns, GameSession.Current.Fee));
    }

    [Fact]
    public void Profile_round_trips_every_field_and_starts_new_without_a_file()
    {
        var path = Path.Combine(DataPath, "p.json");
        var fresh = new Player();
        // The file does not exist yet, so loading must leave the constructor's defaults in place
        // rather than fail.
        fresh.LoadFromFile(path);
        Assert.Equal((GameConst.STARTING_CONSUL, GameConst.STARTING_COINS, true, true), (fresh.Consul, fresh.StarCoins, fresh.MusicEnabled, fresh.MainTutorial));
        // The same list of writable properties drives both the setting and the final comparison,
        // so a new writable Player property is covered without changing the test.
        var props = typeof(Player).GetProperties().Where(p => p.CanWrite).ToArray();
        var saved = new Player();
        foreach (var p in props)
        {
            // Nullable properties are filled according to their underlying type.
            var t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
            // Bools are flipped, strings get a locale name, and DateTimes get a fixed UTC instant.
            // Every other type gets 77 through Convert.ChangeType, so each remaining property type
            // must be convertible from an int.
            p.SetValue(saved, t == typeof(bool) ? !(bool)p.GetValue(saved) : t == typeof(string) ? "ru-RU"
                : t == typeof(DateTime) ? new DateTime(2020, 2, 3, 4, 5, 6, DateTimeKind.Utc) : Convert.ChangeType(77, t));
        }
        Directory.CreateDirectory(DataPath);
        saved.SaveToFile(path);
        var loaded = new Player();
        loaded.LoadFromFile(path);
        // Each property of the loaded profile must equal the saved one; Assert.All reports every
        // property that differs.
        Assert.All(props, p => Assert.Equal(p.GetValue(saved), p.GetValue(loaded)));
    }

    [Fact]
    public void Quest_progress_saved_on_pause_comes_back_on_launch()
    {
        Launch();
        // The relaunch below resets QuestManager's instance, so the 3 read back afterwards has to
        // come from what the pause saved.
        QuestManager.Instance.Progress["Oil"] = 3;
        EngineLoop.Pause(true);
        Launch(true);
        Assert.Equal(3, QuestManager.Instance.Progress["Oil"]);
    }

    [Fact]
    public void Quest_button_hides_off_the_first_page_and_rereads_its_text()
    {
        Launch();
        Assert.Contains("Quests", Texts());
        Tap("settings");
        // The button shows only on the first page, so opening settings hides it.
        Assert.DoesNotContain("Quests", Texts());
        // The language is changed while the button is hidden. This checks that the button rereads
        // its text when shown again instead of keeping the English label.
        LanguageManager.Instance.ChangeLanguage("ru-RU");
        Back();
        Assert.Contains("Задания", Texts());
        // The play button is tapped by its label in the new language. Leaving the first page must
        // hide the translated button as well.
        Tap("играть");
        Assert.DoesNotContain("Задания", Texts());
    }
}
