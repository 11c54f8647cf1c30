/*
 * Collects static gameplay routines shared by the game screen. Ending a game adds the session fee
 * to spending totals, counts the session, hides the game UI and shows the result screen, waiting
 * for the root control to close when there is one. The event helpers show war, popular-passion and
 * cataclysm dialogs, set the session state at once, and open a report when the dialog is answered.
 * Other helpers reset a session and submit its score, apply reputation patterns, play fog, flash,
 * money and confetti effects, offer the VIP dialog and send one analytics result per session.
 */
using System;
using Alpha;
using Hive.LLSdk;
using Hive.GameCenter;
using Hive.InAppPurchases;
using UnityEngine;
using UnityEngine.Analytics;
using Tween;
using System.Collections.Generic;

public static class GameplayHelper
{
    public static void EndGame()
    {
        // The fee is added to both session and lifetime spending before TotalSessions is
        // incremented. SendResultAnalytiics later derives its session number from that incremented
        // count.
        GameSession.Current.MoneySpend += GameSession.Current.Fee;
        Player.Instance.TotalMoneySpend += GameSession.Current.Fee;
        Player.Instance.TotalSessions++;
        Gameplay.Instance.HideGui();
        Gameplay.Instance.DestroyAdsPlane();
        BackButtonHelper.Instance.Free(Gameplay.Instance);

        // With a root control, the result waits until its Close callback runs; otherwise it is
        // shown at once.
        if (Gameplay.Instance.RootControl != null)
        {
            Gameplay.Instance.RootControl.Close(() => {
                ShowResult();
            });
        }
        else
        {
            ShowResult();
        }
    }

    static void ShowResult()
    {
        Gameplay.Instance.StopCataclysmEffect();
        Gameplay.Instance.StopWarEffect();

        // Only a longer rule replaces the record; an equal turn count leaves it unchanged.
        if (Player.Instance.LongestRule < GameSession.Current.Turns)
        {
            Player.Instance.LongestRule = GameSession.Current.Turns;
        }

        // Every TapdaqPeriodOnResult-th result screen shows an interstitial.
        if (Player.Instance.TotalSessions % GameConfigService.TapdaqPeriodOnResult == 0)
            AdHelper.ShowInterstitial("gameplay_result");

        var go = new GameObject("ResultControl");
        go.transform.parent = Gameplay.Instance.transform;

        var control = go.AddComponent<ResultControl>();
        control.Load();
    }

    public static void ShowWarVictoryDialog()
    {
        // The callback ignores the dialog result, so any close opens the report. The state is set
        // right after showing, before the player answers.
        SceneController.Instance.DialogsPool.ShowDialog(Dialogs.WarVictoryDialog(
			delegate(DialogResult res) {
                // Открыть отчет
                ReportControl report = new GameObject("Report").AddComponent<ReportControl>();
                report.transform.parent = Gameplay.Instance.transform;

                Answer ansver = new Answer();
                // One entry per faction: every position gets +1 except index 1, which gets 0.
                ansver.Reputation = new int[] { 1, 0, 1, 1,   1, 1 };
                report.Load(ansver, true);
            }));
        GameSession.Current.State = GameSession.States.WarVictory;
    }

    public static void ShowPassionDialog(Faction faction, int who = -1)
    {
        SceneController.Instance.DialogsPool.ShowDialog(Dialogs.PopularPassionDialog(faction,
            delegate(DialogResult res) {

                // Only Positive counts as accepting. Cancel or any other result takes the declined
                // path, with the protest sound and the negative report.
                if (res == DialogResult.Positive)
                {
                    SoundManager.Instance.PlaySfx("Audio/SFX/crowd_cheer", true);
                    OpenPassionResult(faction, true);
                    Player.Instance.PopularPassionsAccepted++;
                }
                else
                {
                    SoundManager.Instance.PlaySfx("Audio/SFX/event_protest", true);
                    OpenPassionResult(faction, false);
                    Player.Instance.PopularPassionsDeclined++;
                }
            }, who));
        GameSession.Current.State = GameSession.States.Passion;

        // Insert info for next window
        GameSession.Current.AddValue("Faction", faction.Id);
        // who is stored as passed, so the default -1 is written too.
        GameSession.Current.AddValue("Who", who);
    }

    public static void ShowWarDialog()
    {
        SceneController.Instance.DialogsPool.ShowDialog(Dialogs.StartWarDialog(
            delegate(DialogResult res) {
                // The war starts whatever the dialog result is.
                Gameplay.Instance.StartWar();
            }));
        GameSession.Current.State = GameSession.States.War;
    }

    public static void ShowCataclysmDialog()
    {
        // The subtype decides both the dialog and the effect; only non-plague cataclysms also
        // destroy the oil derricks.
        var isPlague = GameSession.Current.Disasters.Cataclysm.SubType == Disaster.SubTypes.Plague;

        GameSession.Current.Disasters.Cataclysm.IsActive = true;
        if (isPlague)
            SceneController.Instance.DialogsPool.ShowDialog(Dialogs.PlagueDialog(CataclysmHandler));
        else
        {
            SceneController.Instance.DialogsPool.ShowDialog(Dialogs.CataclysmDialog(CataclysmHandler));
            Gameplay.Instance.OilButton.DestroyDerricks();
        }

        Gameplay.Instance.StartCataclysmEffect(isPlague);
        // The forced flag is cleared whenever a cataclysm dialog is shown.
        Player.Instance.ForcedCataclysm = false;
        GameSession.Current.State = GameSession.States.Cataclysm;
    }

    public static void CataclysmHandler(DialogResult res)
    {
        // Открыть отчет
        ReportControl report = new GameObject("Report").AddComponent<ReportControl>();
        report.transform.parent = Gameplay.Instance.transform;

        // The subtype is read again when the dialog closes, so the report follows its value at
        // that moment.
        if (GameSession.Current.Disasters.Cataclysm.SubType == Disaster.SubTypes.Plague)
            report.LoadPlague();
        else
            report.LoadCataclysm();
    }


    static void OpenPassionResult(Faction faction, bool isPositive)
    {
        // Positive gives +1 to all six factions and negative gives -1, through GetPassionAnswer.
        Answer answer = GetPassionAnswer(isPositive);

        ReportControl report = new GameObject("Report").AddComponent<ReportControl>();
        report.transform.parent = Gameplay.Instance.transform;

        report.LoadPassion(faction, answer, isPositive);
    }


    public static void ResetGame(bool startNew = true)
    {
        // With no current session nothing is submitted or replaced, but session achievements are
        // still reset below.
        if(GameSession.Current != null)
        {
			// The finished session's turn count is submitted as the score before a new session
			// replaces it.
			GameCenter.Leaderboards.SetScore(Leaderboards.Turns,GameSession.Current.Turns);
			GameCenter.Synchronize();

			AnalyticsHelper.OnMatchCompleted();

            if(startNew)
            {
                GameSession.Current = new GameSession();

                // Set right after construction, overriding whatever the constructor assigned.
                GameSession.Current.Fee = GameConst.DEFAULT_FEE;
            }
        }

        AchievementProgress.ResetSessionAchievements();
    }

    public static void SaveMark(string mark)
    {
        if (mark == null || mark == string.Empty)
            return;

        // The first mark of a session is always kept. A later mark replaces it only when
        // Help.Random.NextDouble() exceeds 0.5.
        if (String.IsNullOrEmpty(GameSession.Current.Mark) || Help.Random.NextDouble() > 0.5)
        {
            GameSession.Current.Mark = mark;

            Debug.Log(string.Format("Saving new mark: \"{0}\"", LangLibrary.GetText(mark)));
        }
        else
            Debug.Log(string.Format("Skiping mark: {0}", LangLibrary.GetText(mark)));
    }

    static Vector2? _crossSize;
    /// <summary>
    /// The cross size is measured once by loading a temporary sprite, then cached in _crossSize and
    /// reused. The sprite's object is destroyed straight after measuring.
    /// </summary>
    public static Vector2 ReportCrossSize
    {
        get
        {
            if (_crossSize == null)
            {
                KSprite sprite = new GameObject("X").AddComponent<KSprite>();
                sprite.Load("Atlases/Gameplay/Gameplay", "X");
                _crossSize = sprite.Size;
                UnityEngine.Object.Destroy(sprite.gameObject);
            }

            return _crossSize.Value;
        }
    }

    public static ShurikenMesh GenerateMist(Color color, Action callBack)
    {
        var e = new GameObject("Fog").AddComponent<ShurikenMesh>();
        e.transform.parent = Gameplay.Instance.transform;
        // Size.x + ZeroPoint.x equals MaxPoint.x, the right edge of the visible extents.
        e.ScreenWidth = DScreen.Size.x + DScreen.ZeroPoint.x;
        e.ScreenHeight = DScreen.Size.y;

        // Fog starts 200 units larger than the visible area, then contracts over 1.5 seconds to
        // 100 narrower and 250 shorter before the callback runs. The returned mesh is what
        // DispelMist takes.
        e.Build(new Vector3(DScreen.Center.x, DScreen.Center.y, Consts.BackgroundDeph), DScreen.Size + new Vector3(200, 200, 0), color, 100);
        e.GetComponent<MeshRenderer>().sortingOrder = 3;
        e.RunAction(new Sequence(
            new ShurikenMesh.ActionMoveTo(new Vector3(DScreen.Center.x, DScreen.Center.y, Consts.BackgroundDeph), DScreen.Size - new Vector3(100, 250, 0f), 1.5f, 250, 0.5f),
            new InvokeDelegate((action) =>
            {
                if (callBack != null)
                    callBack();
            })));
        return e;
    }

    public static void DispelMist(ShurikenMesh fog, float speed = 1f)
    {
        // Duration scales inversely with speed: the default 1 takes 1.5 seconds and speed 2 takes
        // 0.75. The fog expands to the reference size plus 200, and its GameObject is destroyed
        // when the move ends.
        fog.RunAction(new Sequence(
            new ShurikenMesh.ActionMoveTo(new Vector3(DScreen.Center.x, DScreen.Center.y, Consts.BackgroundDeph), DScreen.RefSize + new Vector3(200, 200, 0), 1.5f / speed, -1f, 0f),
            new InvokeDelegate((action) => GameObject.Destroy(fog.gameObject))));
    }

    public static ShurikenMesh ScreenFlash(Color color, Action callback = null)
    {
        var e = new GameObject("Flash").AddComponent<ShurikenMesh>();
        e.ScreenWidth = DScreen.Size.x + DScreen.ZeroPoint.x;
        e.ScreenHeight = DScreen.Size.y;

        // Built fully transparent and left unparented, it is raised to 0.6 opacity, pulsed to full
        // three times and faded out before DestroyObject removes it.
        e.Build(new Vector3(DScreen.Center.x, DScreen.Center.y, Consts.BackgroundDeph), DScreen.Size - new Vector3(90, 150, 0f), color.SetOpacity(0), 100);
        e.GetComponent<MeshRenderer>().sortingOrder = 3;
        e.RunAction(new Sequence(
            new OpacityTo(0.6f, 0.7f),
            new Delay(0.75f),
            new EaseSinIn(new OpacityTo(1f, 0.1f)),
            new OpacityTo(0.6f, 0.3f),
            new Delay(0.2f),
            new EaseSinIn(new OpacityTo(1f, 0.1f)),
            new OpacityTo(0.6f, 0.3f),
            new Delay(0.2f),
            new EaseSinIn(new OpacityTo(1f, 0.1f)),
            new OpacityTo(0.6f, 0.3f),
            new Delay(1f),
            new OpacityTo(0f, 1f),
            new DestroyObject(e.gameObject)));
        return e;
    }

    public static KText ShowMoneyBonus(int value, Transform parent, Vector3 position, TextLabel.VerticalAlignment vert = TextLabel.VerticalAlignment.Top, TextLabel.HorizontalAlignment hor = TextLabel.HorizontalAlignment.Center)
    {
        KText bonus = new GameObject("Bonus").AddComponent<KText>();
        bonus.VerticalAlignment = vert;
        bonus.HorizontalAlignment = hor;
        bonus.FontPath = "Fonts/PT_Sans-Regular";
        bonus.FontSize = 48;
        bonus.Text = Help.FormatMoney(value);
        bonus.transform.parent = parent;
        bonus.transform.position = position;

        // Zero is treated like a loss: no plus sign and red colour. A value of 250 shows "+"
        // before the formatted amount, in green.
        if (value > 0)
        {
            bonus.Text = "+" + bonus.Text;
            bonus.Color = Palette.GreenLight;
        }
        else
            bonus.Color = Palette.Red;

        // The label starts at zero scale and eases up to full size.
        bonus.transform.localScale = new Vector3(0, 0, 0);
        bonus.RunAction(new EaseExponentialIn(new ScaleTo(1f, 0.3f)));
        Animations.FlyAway(bonus, 1, () =>
        {
            // Only positive values add to lifetime income, and only when this first FlyAway
            // callback runs. The second callback destroys the label, so the returned KText must
            // not be used after that.
            if (value > 0)                
                Player.Instance.TotalMoneyIncome += value;
            
            SoundManager.Instance.PlaySfx("Audio/SFX/ui_digit_bonus", false);
        }
        , () =>
        {
            GameObject.Destroy(bonus.gameObject);
        });

        return bonus;
    }

    public static Answer GetPassionAnswer(bool isPositive)
    {
        var answer = new Answer();
        // Every faction moves by the same step: +1 each when positive, -1 each otherwise.
        if (isPositive)
        {
            answer.Reputation = new int[] { 1, 1, 1, 1, 1, 1 };
        }
        else
        {
            answer.Reputation = new int[] { -1, -1, -1, -1, -1, -1 };
        }

        return answer;
    }

    #region wait control
    /// <summary>
    /// Creates the waiting control and adds it to parent transform.
    /// </summary>
    /// <returns>The waiting control.</returns>
    /// <param name="parent">Parent.</param>
    public static WaitingControl CreateWaitingControl(Transform parent)
    {
        WaitingControl control = new GameObject("splash").AddComponent<WaitingControl>();
        control.transform.parent = parent;
        control.transform.localPosition = Vector3.zero;
        control.Layer = Consts.UiLayer;
        // 80% of the reference width by 500, centred on the parent through the zero local
        // position.
        control.Size = new Vector2(DScreen.RefSize.x * 0.8f, 500);
        control.Load();

        return control;
    }
    #endregion

    #region ExplodeConfetti()
    public static Confetti ExplodeConfetti(float delay = 1.6f)
    {
        // Loads the Confetti prefab from Resources on every call and places the copy 400 units
        // above the screen centre before exploding it after delay seconds.
        var confetti = GameObject.Instantiate(Resources.Load<Confetti>("Confetti"));
        confetti.transform.position = Help.Translate(DScreen.Center, 0, 400, 0);
        confetti.Explode(delay);

        return confetti;
    }
    #endregion

    #region ApplyReputation()
    public static void ApplyReputation(int[] rep)
    {
        // Accepts 1 to 6 entries; anything else is logged and ignored, so no faction changes.
        if (rep == null || rep.Length == 0 || rep.Length > 6)
        {
            Debug.LogError("Trying to apply wrong reputation pattern!");
            return;
        }

        // Entry i is added to faction i. A shorter array leaves later factions untouched, so {2,
        // -1} changes only the first two.
        for (int i = 0; i < rep.Length; i++)
        {
            GameSession.Current.Factions[i].Reputation += rep[i];
        }
    }
    #endregion

    /// <summary>
    /// Extension method: the glow becomes a child of the gems sprite at unit scale, nudged 0.01
    /// along z. It takes the same layer and sorting order as the gems sprite.
    /// </summary>
    public static KSprite CreateGemsGlow(this KSprite gems)
    {
        KSprite glow = new GameObject("Glow").AddComponent<KSprite>();
        glow.transform.parent = gems.transform;
        glow.transform.localScale = Vector3.one;
        glow.transform.localPosition = new Vector3(0, 0, 0.01f);
        glow.gameObject.layer = gems.Layer;
        glow.SortingOrder = gems.SortingOrder;

        glow.Load("Atlases/Gameplay/Gameplay", "GoldGlow");

        return glow;
    }

    /// <summary>
    /// Показывает диалог с предложением оформить VIP подписку, если она отсуствует.
    /// </summary>
    /// <returns> true, если диалог был выведен на экран.</returns>
    /// <param name="fullscreen">Влияет на выбор диалога.</param>
    /// <param name="startup">Влияет на то, на каком экране основной блок.</param>
    public static bool ShowCompactVipDialog(bool fullscreen = false, bool startup = false)
    {
        // VIP players and devices with no network reachability get no dialog and a false result.
        if (Player.Instance.Vip || Application.internetReachability == NetworkReachability.NotReachable)
            return false;

        SceneController.Instance.DialogsPool.ShowDialog(Dialogs.VipSubscription(null, true, fullscreen, startup));
        return true;
    }

    /// <summary>
    /// Check that current user have active trial.
    /// </summary>
    public static bool HaveActiveTrial { get { return InAppProducts.WeeklySubscription.SubscriptionPurchasingDate == null; } }

    public static int AnalyticsRound(int value)
    {
        // Rounds to the nearest multiple of 5 using integer division, so values ending in 3 or 8
        // round up: 12 gives 10, 13 gives 15, 17 gives 15 and 18 gives 20.
        return (value + 2) / 5 * 5;
    }

    /// <summary>
    /// Sends the session result to analytics.
    /// </summary>
    /// <param name="action">READY / RESTART / REVIVE </param>
    public static void SendResultAnalytiics(string action)
    {
        // ResultSend makes this run at most once per session; it is set only after the event is
        // sent.
        if (GameSession.Current.ResultSend)
            return;
        int sessionNumber = Player.Instance.TotalSessions - 1;
        // Because EndGame has already incremented TotalSessions, the first game yields 0 and is
        // reported as tutorial; later games are reported as in_game.
        string eventType = sessionNumber == 0 ? "tutorial" : "in_game";


        var eventData = new Dictionary<string, object>();

        eventData.Add("session_number", sessionNumber);
        eventData.Add("reputation_add", GameSession.Current.FreeReputationUsed);
        eventData.Add("dollar_video", GameSession.Current.FreeMoneyUsed);
        // Gems are rounded to multiples of 5 by AnalyticsRound; the other values are sent as
        // recorded.
        eventData.Add("gems", AnalyticsRound(GameSession.Current.GemsCollected));
        eventData.Add("steps", GameSession.Current.Turns);
        eventData.Add("result", action);

        Analytics.CustomEvent(eventType, eventData);

        GameSession.Current.ResultSend = true;
    }
}
