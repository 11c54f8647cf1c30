/*
 * The main menu's first page: Play, Options and Statistics buttons.
 */
using Alpha;
using UnityEngine;

public class MMGeneralPage : MMPage
{
	private void Awake()
	{
		CreateHeader(LangLibrary.GetText("Menu.Title"));
		// The buttons stand above the quest button's line, Play on top.
		float y = QuestControl.Instance.ButtonY + 200f;
		CreateButton("StatisticsButton", "Menu.Statistics", Color.white, y).OnPressed += delegate
		{
			_mm.SwithToPage(MainMenuPages.Statistic);
		};
		CreateButton("OptionsButton", "Menu.Options", Color.white, y + 145f).OnPressed += delegate
		{
			_mm.SwithToPage(MainMenuPages.Options);
		};
		CreateButton("PlayButton", "Menu.Play", Palette.MMGreen, y + 330f).OnPressed += delegate
		{
			SoundManager.Instance.PlaySfx(Audio.PlayButtonSfx);
			StartGame();
		};
	}

	private KSlicedButton CreateButton(string name, string textKey, Color color, float y)
	{
		var button = new GameObject(name).AddComponent<KSlicedButton>();
		button.transform.parent = transform;
		button.transform.localPosition = new Vector3(DScreen.Center.x, y, 0f);
		button.CollectionPath = "Atlases/Gameplay/Gameplay";
		button.NormalSpritePath = "Rect";
		button.FontPath = "Fonts/PT_Sans-Regular";
		button.FontSize = 36;
		button.Text = LangLibrary.GetText(textKey).ToLower();
		button.NormalColor = color;
		button.TextColor = Palette.AlmostBlack;
		button.Load();
		button.Size = new Vector2(DScreen.RefSize.x * 0.65f, 115f);
		return button;
	}

	/// <summary>
	/// Starts a new game on the gameplay scene.
	/// </summary>
	public static void StartGame()
	{
		GameplayHelper.ResetGame();
		GameSession.Current.State = GameSession.States.Audience;
		SceneTranslatorManager.Instance.SwitchScene("Gameplay", new LinearSceneTranslator(LinearSceneTranslator.Type.Right));
	}

	/// <summary>
	/// The general page is the first one: the back key leaves it where it is.
	/// </summary>
	protected internal override void OnBackButtonPressed(MainMenuController mm)
	{
	}
}
