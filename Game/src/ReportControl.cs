/*
 * The report shown after an answer or an event: each faction's reputation change, applied to the
 * session, or the disaster that struck; OK closes it and the turn goes on.
 */
using Alpha;
using Tween;
using UnityEngine;

public class ReportControl : MonoBehaviour
{
	private enum Kinds
	{
		Answer,
		Passion,
		Plague,
		Cataclysm
	}

	/// <summary>
	/// Faction string keys ("Faction.<Name>"), by faction id, as the dialogs name them.
	/// </summary>
	private static readonly string[] FACTION_NAMES = { "Army", "Liberals", "People", "Police", "Riches", "Church" };

	private Kinds _kind;

	private int[] _reputation;

	private bool _positive;

	private int _faction = -1;

	private bool _closing;

	private System.Action _onClosed;

	private KSlicedSprite _back;

	/// <summary>
	/// Reports the answer given (isPositive: it was a yes) and applies its reputation change.
	/// </summary>
	public void Load(Answer answer, bool isPositive)
	{
		GameplayHelper.ApplyReputation(answer.Reputation);
		Show(Kinds.Answer, answer.Reputation, isPositive, -1);
	}

	public void LoadPlague()
	{
		Player.Instance.Plagues++;
		Show(Kinds.Plague, null, false, -1);
	}

	public void LoadCataclysm()
	{
		Player.Instance.Cataclysms++;
		Show(Kinds.Cataclysm, null, false, -1);
	}

	/// <summary>
	/// Reports the popular passion of the faction, accepted or declined.
	/// </summary>
	public void LoadPassion(Faction faction, Answer answer, bool isPositive)
	{
		GameplayHelper.ApplyReputation(answer.Reputation);
		Show(Kinds.Passion, answer.Reputation, isPositive, faction.Id);
	}

	/// <summary>
	/// Shows again the report a restored session was saved with; its change is already applied.
	/// </summary>
	public static void Restore(GameSession session)
	{
		var values = session.StateValues;
		if (!values.ContainsKey("Report"))
			return;
		var kind = (Kinds)(int)values["Report"];
		int[] reputation = null;
		if (kind == Kinds.Answer || kind == Kinds.Passion)
		{
			reputation = new int[Factions.ORDER.Length];
			for (int i = 0; i < reputation.Length; i++)
				reputation[i] = values.ContainsKey("Rep" + i) ? (int)values["Rep" + i] : 0;
		}
		var report = new GameObject("Report").AddComponent<ReportControl>();
		report.transform.parent = Gameplay.Instance.transform;
		report.Show(kind, reputation, values.ContainsKey("Positive") && (int)values["Positive"] != 0,
			values.ContainsKey("Faction") ? (int)values["Faction"] : -1);
	}

	private void Show(Kinds kind, int[] reputation, bool isPositive, int faction)
	{
		_kind = kind;
		_reputation = reputation;
		_positive = isPositive;
		_faction = faction;
		Gameplay.Instance.RootControl = this;
		GameSession.Current.State = GameSession.States.Report;
		SoundManager.Instance.PlaySfx(Audio.ReportOpenSfx);

		float width = DScreen.RefSize.x * 0.8f;
		_back = new GameObject("Back").AddComponent<KSlicedSprite>();
		_back.transform.parent = transform;
		_back.transform.localPosition = new Vector3(DScreen.Center.x, DScreen.Center.y, -5f);
		_back.Color = Palette.DialogBack;
		_back.Load("Atlases/Gameplay/Gameplay", "DialogBack");
		_back.SetBorder(0.5f, 0.5f, 0.5f, 0.5f);

		var panel = new GameObject("Panel").AddComponent<StackPanel>();
		panel.transform.parent = _back.transform;
		panel.transform.localPosition = new Vector3(0f, 0f, Consts.DialogFrontOffset);
		panel.Offset = 30;

		switch (kind)
		{
			case Kinds.Answer:
				panel.AddChild(CreateText(LangLibrary.GetText("Report.Title"), 48, Color.white, width));
				break;
			case Kinds.Passion:
				var title = LangLibrary.GetText(isPositive ? "Report.PassionAccepted" : "Report.PassionDeclined");
				panel.AddChild(CreateText(faction < 0 ? title : title + "\n" + LangLibrary.GetText("Faction." + FACTION_NAMES[faction]), 48, Color.white, width));
				break;
			default:
				var key = kind == Kinds.Plague ? "Report.Plague" : "Report.Cataclysm";
				panel.AddChild(CreateText(LangLibrary.GetText(key), 48, Palette.CataclysmRed, width));
				panel.AddChild(CreateText(LangLibrary.GetText(key + "Text"), 30, Color.white, width));
				break;
		}

		if (reputation != null)
		{
			// One line per faction with its change: +n, -n or 0.
			for (int i = 0; i < reputation.Length; i++)
			{
				int change = reputation[i];
				var line = LangLibrary.GetText("Faction." + FACTION_NAMES[i]) + "   " + (change > 0 ? "+" + change : change.ToString());
				panel.AddChild(CreateText(line, 36, change > 0 ? Palette.GreenLight : change < 0 ? Palette.Red : Palette.TextGray, width));
			}
		}

		var ok = new GameObject("OkButton").AddComponent<KSlicedButton>();
		ok.CollectionPath = "Atlases/Gameplay/Gameplay";
		ok.NormalSpritePath = "Rect";
		ok.FontPath = "Fonts/PT_Sans-Regular";
		ok.FontSize = 36;
		ok.Text = LangLibrary.GetText("Dialog.Button.OK");
		ok.NormalColor = Palette.ButtonBlue;
		ok.TextColor = Palette.AlmostBlack;
		ok.Load();
		ok.Size = new Vector2(width * 0.6f, 100f);
		ok.OnPressed += delegate { Close(Gameplay.Instance.NextTurn); };
		panel.AddChild(ok);

		panel.Sort();
		_back.Size = new Vector2(width + 40f, panel.Size.y + 80f);
		_back.Scale = Vector3.zero;
		_back.RunAction(new EaseExponentialOut(new ScaleTo(1f, 0.3f)));
	}

	private KText CreateText(string text, int size, Color color, float width)
	{
		var label = new GameObject("Text").AddComponent<KText>();
		label.FontPath = "Fonts/PT_Sans-Regular";
		label.FontSize = size;
		label.Color = color;
		label.MaxWidth = width;
		label.Text = text;
		label.Load();
		return label;
	}

	/// <summary>
	/// Closes the report, then calls onClosed: the game goes back to the audience.
	/// </summary>
	public void Close(System.Action onClosed)
	{
		_onClosed += onClosed;
		if (_closing)
			return;
		_closing = true;
		if (Gameplay.Instance != null && Gameplay.Instance.RootControl == this)
			Gameplay.Instance.RootControl = null;
		if (GameSession.Current.State == GameSession.States.Report)
			GameSession.Current.State = GameSession.States.Audience;
		SoundManager.Instance.PlaySfx(Audio.ReportCloseSfx);

		_back.StopAllActions();
		_back.RunAction(new Sequence(
			new EaseExponentialIn(new ScaleTo(0f, 0.2f)),
			new InvokeDelegate(target =>
			{
				Destroy(gameObject);
				if (_onClosed != null)
					_onClosed();
			})));
	}

	/// <summary>
	/// Stores what the report needs to be shown again into the session's state values.
	/// </summary>
	public void SaveState(GameSession session)
	{
		session.AddValue("Report", (int)_kind);
		session.AddValue("Positive", _positive ? 1 : 0);
		session.AddValue("Faction", _faction);
		if (_reputation == null)
			return;
		for (int i = 0; i < _reputation.Length; i++)
			session.AddValue("Rep" + i, _reputation[i]);
	}
}
