/*
 * Base for main menu pages: it keeps the menu controller passed to Load and builds the shared
 * header and back button. By default it returns to the general page on back and re-enables touch
 * once the page has finished entering.
 */
using Alpha;
using UnityEngine;

public abstract class MMPage : KGUI
{
	protected MainMenuController _mm;

	public KText Header;

	public KSimpleButton BackButton;

	/// <summary>
	/// Header line at 93% of the screen height, measured from the bottom edge.
	/// </summary>
	protected float _guiTopLevel = DScreen.Size.y * 0.93f + DScreen.ZeroPoint.y;

	public virtual void Load(MainMenuController mm)
	{
		_mm = mm;
	}

	protected KText CreateHeader(string text)
	{
		Header = new GameObject("Header").AddComponent<KText>();
		Header.transform.parent = base.transform;
		Header.NativePosition(0.5f, _guiTopLevel, -4f);
		Header.FontPath = "Fonts/PT_Sans-Bold";
		Header.FontSize = 52;
		Header.Color = Color.white;
		Header.Text = text.ToUpper();
		Header.Load();
		return Header;
	}

	protected KSimpleButton CreateBackButton()
	{
		BackButton = new GameObject("BackButton").AddComponent<KSimpleButton>();
		BackButton.transform.parent = base.transform;
		// Sets world position rather than local position, at the standard bottom GUI line.
		BackButton.transform.position = new Vector3(DScreen.Center.x, GameConst.GUI_BOTTOM_STD, 0f);
		BackButton.FontPath = "Fonts/PT_Sans-Regular";
		BackButton.FontSize = 32;
		BackButton.Text = LangLibrary.GetText("Message.Back");
		BackButton.Size = KSimpleButton.DEFAULT_SIZE;
		BackButton.NormalColor = Palette.ButtonDark;
		BackButton.TextColor = Color.white;
		BackButton.Load();
		return BackButton;
	}

	/// <summary>
	/// Requires CreateBackButton to have run, since BackButton is only set there.
	/// </summary>
	protected void UpdateBackButtonView()
	{
		BackButton.Text = LangLibrary.GetText("Message.Back");
	}

	protected internal virtual void OnEnterTransitionComplete(bool effect)
	{
		SceneController.Instance.TouchEnabled = true;
	}

	protected internal virtual void OnBackButtonPressed(MainMenuController mm)
	{
		mm.SwithToPage(MainMenuPages.General);
	}

	/// <summary>
	/// Empty so that subclasses can override it and call base.
	/// </summary>
	protected virtual void Update()
	{
	}
}
