/*
 * A plain message dialog: an optional title, a text and one or two buttons (positive, negative) in
 * a row under it.
 */
using System.Collections.Generic;
using Alpha;
using Tween;
using UnityEngine;

public class MessageDialog : BaseAnimationDialog
{
	public string Title;

	public string Text;

	/// <summary>
	/// Label of the button that answers Positive.
	/// </summary>
	public string PositiveButtonText;

	/// <summary>
	/// Label of the button that answers Negative; no second button when null.
	/// </summary>
	public string NegativeButtonText;

	/// <summary>
	/// The background's size, set by Load.
	/// </summary>
	public override Vector2 Size
	{
		get { return _back.Size; }
	}

	/// <summary>
	/// Builds and loads the dialog; onClose hears the answer (Cancel for the back key).
	/// </summary>
	public static MessageDialog Create(string title, string text, string positiveButtonText, string negativeButtonText = null, DialogHandler onClose = null)
	{
		MessageDialog dialog = new GameObject("MessageDialog").AddComponent<MessageDialog>();
		dialog.Title = title;
		dialog.Text = text;
		dialog.PositiveButtonText = positiveButtonText;
		dialog.NegativeButtonText = negativeButtonText;
		dialog.Load();
		if (onClose != null)
		{
			dialog.OnCloseHandler += onClose;
		}
		return dialog;
	}

	public override void Load()
	{
		DefaultCloseAnswer = DialogResult.Cancel;
		_targets = new Dictionary<ITarget, bool>();
		gameObject.layer = Consts.UiLayer;
		float width = DScreen.RefSize.x * 0.9f;

		_back = new GameObject("Back").AddComponent<KSlicedSprite>();
		_back.Layer = Consts.UiLayer;
		_back.transform.SetParent(transform, false);
		_back.Load("Atlases/Gameplay/Gameplay", "DialogBack");
		_back.SetBorder(0.5f, 0.5f, 0.5f, 0.5f);
		_back.Color = Palette.DialogBack;

		_panel = new GameObject("Panel").AddComponent<StackPanel>();
		_panel.Layer = Consts.UiLayer;
		_panel.Offset = 40;
		_panel.transform.SetParent(transform, false);
		_panel.transform.localPosition = new Vector3(0f, 0f, Consts.DialogFrontOffset);
		if (Title != null)
		{
			AddPart(CreateText("Title", Title, 48, 0f));
		}
		AddPart(CreateText("Text", Text, 32, width - 80f));

		StackPanel buttons = new GameObject("Buttons").AddComponent<StackPanel>();
		buttons.Horizontal = true;
		buttons.Offset = 30;
		_panel.AddChild(buttons);
		buttons.AddChild(CreateButton("PositiveButton", PositiveButtonText, Palette.ButtonGreen, DialogResult.Positive));
		if (NegativeButtonText != null)
		{
			buttons.AddChild(CreateButton("NegativeButton", NegativeButtonText, Palette.ButtonsGray, DialogResult.Negative));
		}
		buttons.Sort();
		_targets.Add(buttons, false);
		_panel.Sort();

		_back.Size = new Vector2(width, _panel.Size.y + 100f);
		base.Load();
	}

	private void AddPart(KGUI part)
	{
		_panel.AddChild(part);
		_targets.Add(part, false);
	}

	private static KText CreateText(string name, string text, int fontSize, float maxWidth)
	{
		KText label = new GameObject(name).AddComponent<KText>();
		label.FontPath = "Fonts/PT_Sans-Regular";
		label.FontSize = fontSize;
		label.MaxWidth = maxWidth;
		label.Color = Color.white;
		label.Text = text;
		label.Load();
		return label;
	}

	private KSlicedButton CreateButton(string name, string text, Color color, DialogResult answer)
	{
		KSlicedButton button = new GameObject(name).AddComponent<KSlicedButton>();
		button.FontPath = "Fonts/PT_Sans-Regular";
		button.FontSize = 32;
		button.Text = text;
		button.NormalColor = color;
		button.TextColor = Color.white;
		button.Load();
		button.Size = new Vector2(240f, 90f);
		button.OnPressed += delegate
		{
			OnCloseHandler(answer);
		};
		return button;
	}
}
