/*
 * The end-of-game screen: the turns ruled and the record, with restart and menu buttons.
 */
using Alpha;
using Tween;
using UnityEngine;

public class ResultControl : MonoBehaviour
{
	/// <summary>
	/// Set by the first Leave; later calls from the other button or the back key return at once, so
	/// the result is sent and the scene switched only once.
	/// </summary>
	private bool _left;

	public void Load()
	{
		// The session is marked as at the result, with a result ready to send, before the screen
		// is built.
		GameSession.Current.ResultReadyToSend = true;
		GameSession.Current.State = GameSession.States.Result;
		// The back key acts like the menu button; OnDestroy releases this capture.
		BackButtonHelper.Instance.Capture(this, () => Leave(false));

		// Panel width is 80% of the reference screen width; buttons take 80% of that and the
		// backing adds 40.
		float width = DScreen.RefSize.x * 0.8f;
		var back = new GameObject("Back").AddComponent<KSlicedSprite>();
		back.transform.parent = transform;
		back.transform.localPosition = new Vector3(DScreen.Center.x, DScreen.Center.y, -5f);
		back.Color = Palette.DialogBack;
		back.Load("Atlases/Gameplay/Gameplay", "DialogBack");
		back.SetBorder(0.5f, 0.5f, 0.5f, 0.5f);

		var panel = new GameObject("Panel").AddComponent<StackPanel>();
		panel.transform.parent = back.transform;
		panel.transform.localPosition = new Vector3(0f, 0f, Consts.DialogFrontOffset);
		panel.Offset = 40;
		var title = new GameObject("Title").AddComponent<KText>();
		title.FontPath = "Fonts/PT_Sans-Bold";
		title.FontSize = 48;
		title.Color = Color.white;
		title.MaxWidth = width;
		title.Text = LangLibrary.GetText("Result.Title");
		title.Load();
		panel.AddChild(title);
		panel.AddChild(CreateCounter("Stats.Turns", GameSession.Current.Turns.ToString()));
		panel.AddChild(CreateCounter("Stats.LongestRule", Player.Instance.LongestRule.ToString()));
		panel.AddChild(CreateButton("RestartButton", "Result.Restart", Palette.MMGreen, width, true));
		panel.AddChild(CreateButton("MenuButton", "Result.Menu", Color.white, width, false));
		panel.Sort();
		// The backing is sized from the sorted panel, so Sort must run first: a panel 500 units
		// tall gives a backing 580 tall.
		back.Size = new Vector2(width + 40f, panel.Size.y + 80f);
		// The dialog starts at scale zero and eases out to full size.
		back.Scale = Vector3.zero;
		back.RunAction(new EaseExponentialOut(new ScaleTo(1f, 0.3f)));
	}

	private void OnDestroy()
	{
		BackButtonHelper.Instance.Free(this);
	}

	/// <summary>
	/// Sends the result, then starts a new game (restart) or goes to the main menu with a fresh
	/// session.
	/// </summary>
	private void Leave(bool restart)
	{
		if (_left)
			return;
		_left = true;
		// The analytics label tells a restart from a return to the menu.
		GameplayHelper.SendResultAnalytiics(restart ? "restart" : "ready");
		if (restart)
		{
			MMGeneralPage.StartGame();
			return;
		}
		// Only the menu path resets the game before switching; restart goes straight to
		// MMGeneralPage.StartGame.
		GameplayHelper.ResetGame();
		SceneTranslatorManager.Instance.SwitchScene("MainMenu", new LinearSceneTranslator(LinearSceneTranslator.Type.Left));
	}

	private TitledCounter CreateCounter(string titleKey, string value)
	{
		var counter = new GameObject(titleKey).AddComponent<TitledCounter>();
		counter.TitleColor = Palette.TextGray;
		counter.TextColor = Color.white;
		counter.TitleText = LangLibrary.GetText(titleKey);
		counter.Load();
		counter.Text = value;
		return counter;
	}

	private KSlicedButton CreateButton(string name, string textKey, Color color, float width, bool restart)
	{
		var button = new GameObject(name).AddComponent<KSlicedButton>();
		button.CollectionPath = "Atlases/Gameplay/Gameplay";
		button.NormalSpritePath = "Rect";
		button.FontPath = "Fonts/PT_Sans-Regular";
		button.FontSize = 36;
		button.Text = LangLibrary.GetText(textKey).ToLower();
		button.NormalColor = color;
		button.TextColor = Palette.AlmostBlack;
		button.Load();
		button.Size = new Vector2(width * 0.8f, 110f);
		// Each button captures its own restart flag, so both go through the same guarded Leave.
		button.OnPressed += delegate { Leave(restart); };
		return button;
	}
}
