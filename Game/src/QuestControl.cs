/*
 * The quest button on the menu line at ButtonY, kept across scenes: shown on the main menu, hidden
 * on request, relabelled on a language change.
 */
using Alpha;
using Hive.Singletons;
using Tween;
using UnityEngine;

public class QuestControl : UnitySingleton<QuestControl>
{
	private KSlicedButton _button;

	/// <summary>
	/// Y of the quest button's line.
	/// </summary>
	public float ButtonY
	{
		get { return GameConst.GUI_BOTTOM_STD; }
	}

	/// <summary>
	/// Shows the quest button while the main menu is on screen.
	/// </summary>
	public void TryShow(bool animated)
	{
		if (SceneTranslatorManager.Instance.CurrentScene != "MainMenu")
			return;

		if (_button == null)
		{
			_button = new GameObject("QuestButton").AddComponent<KSlicedButton>();
			_button.transform.parent = transform;
			_button.transform.position = new Vector3(DScreen.Center.x, ButtonY, 0f);
			_button.CollectionPath = "Atlases/Gameplay/Gameplay";
			_button.NormalSpritePath = "Rect";
			_button.FontPath = "Fonts/PT_Sans-Regular";
			_button.FontSize = 36;
			_button.NormalColor = Palette.QuestRed;
			_button.TextColor = Color.white;
			_button.Text = LangLibrary.GetText("Quest.Button");
			_button.Load();
			_button.Size = new Vector2(DScreen.RefSize.x * 0.65f, 115f);
			// There are no quest rules, so the list the button opens is empty.
			_button.OnPressed += delegate
			{
				SceneController.Instance.DialogsPool.ShowDialog(Dialogs.MessageBox(LangLibrary.GetText("Quest.Empty")));
			};
		}

		UpdateLocalization(reloadButtonText: true);
		_button.StopAllActions();
		_button.Visible = true;
		if (animated)
		{
			_button.Scale = Vector3.zero;
			_button.RunAction(new EaseElasticOut(new ScaleTo(1f, 0.5f)));
		}
		else
			_button.Scale = Vector3.one;
	}

	public void HideButton(bool animated)
	{
		if (_button == null || !_button.Visible)
			return;

		_button.StopAllActions();
		if (animated)
			_button.RunAction(new Sequence(new ScaleTo(0f, 0.2f), new InvokeDelegate(target => _button.Visible = false)));
		else
			_button.Visible = false;
	}

	/// <summary>
	/// Re-reads the button's text from LangLibrary when reloadButtonText is true.
	/// </summary>
	public void UpdateLocalization(bool reloadButtonText)
	{
		if (reloadButtonText && _button != null)
			_button.Text = LangLibrary.GetText("Quest.Button");
	}
}
