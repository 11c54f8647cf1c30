/*
 * Builds a modal dialog that asks the player to spend one consul. It has a title, a message, a
 * wide use button showing "-1" beside a consul icon, and a close button. Show creates the host
 * object, runs Load to lay out every part and attaches the caller's close handler. Load stacks
 * title, text and button in a panel and sizes the background from the panel height. Only then does
 * it pin the close button to the background's top-right corner, so the background must be sized
 * before that corner is computed. The use button closes with Positive and the close button with
 * Cancel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alpha;
using Tween;

public class UseConsulDialog : BaseAnimationDialog
{

    private const int VERTICAL_OFFSET = 55;

    #region IDialog implementation

    /// <summary>
    /// Reports the background's size, which Load sets from the stacked content, so the value is
    /// only meaningful after Load.
    /// </summary>
    public override Vector2 Size
    {
        get
        {
            return _back.Size;
        }
    }

    /// <summary>
    /// Load runs before the handler is attached. The sound clip is looked up only when a path is
    /// given, so a null openSFX leaves openSfx untouched.
    /// </summary>
    public static UseConsulDialog Show(DialogHandler onClose, string openSFX = null)
    {
        var go = new GameObject("Message");
        UseConsulDialog dialog = go.AddComponent<UseConsulDialog>();
        dialog.Load();

        if (onClose != null)
            dialog.OnCloseHandler += onClose;

        if (openSFX != null)
            dialog.openSfx = SoundManager.Instance.GetClip(openSFX);

        return dialog;
    }

    #endregion


    #region BaseDialog implementation

    public override void Load()
    {
        DefaultCloseAnswer = DialogResult.Cancel;
        _targets = new Dictionary<ITarget, bool>();
        _back = gameObject.AddComponent<KSlicedSprite>();
        _back.SortingOrder = 1;
        _back.Color = Palette.DialogBack;
        _back.Load("Atlases/Gameplay/Gameplay", "DialogBack");
        _back.SetBorder(0.5f, 0.5f, 0.5f, 0.5f);
        gameObject.layer = Consts.UiLayer;

        // All widths derive from the camera's native width. For a 640-unit reference, width is
        // 576, the text wraps at 502.4, the button is 495 wide and the background 592.
        float width = DScreen.RefSize.x * 0.9f;

        _title = new GameObject("Title").AddComponent<KText>();
        _title.FontPath = "Fonts/PT_Sans-Regular";
        _title.FontSize = 48;
        _title.Color = Color.white;
        _title.Text = LangLibrary.GetText("Consul.Title");
        _title.Load();

        _text = new GameObject("Text").AddComponent<KText>();
        _text.FontPath = "Fonts/PT_Sans-Regular";
        _text.FontSize = 30;
        _text.Color = Color.white;
        _text.MaxWidth = width * 0.9f - 16;
        _text.Text = LangLibrary.GetText("Consul.UseText");
        _text.Load();

        _useButton = new GameObject("BuyButton").AddComponent<KSlicedButton>();
        _useButton.CollectionPath = "Atlases/Gameplay/Gameplay";
        _useButton.NormalSpritePath = "Rect";
        _useButton.NormalColor = Palette.DarkBlue;
        _useButton.TextColor = Color.white;
        _useButton.FontPath = "Fonts/PT_Sans-Regular";
        _useButton.FontSize = 42;
        _useButton.Text = "-1";
        _useButton.OnPressed += delegate {
            OnCloseHandler(DialogResult.Positive);
        };
        _useButton.Load();
        _useButton.Label.HorizontalAlignment = TextLabel.HorizontalAlignment.Right;
        // The button's final size is set after its Load and before the panel is sorted.
        _useButton.Size = new Vector2(width - 16 - 55 - 10, 110);

        // The icon is parented to the button, so it moves with the button wherever the panel
        // places it.
        var buttonIcon = new GameObject("Icon").AddComponent<KSprite>();
        buttonIcon.Layer = Consts.UiLayer;
        buttonIcon.SortingOrder = 1;
        buttonIcon.transform.parent = _useButton.transform;
        buttonIcon.Load("Atlases/Gameplay/Gameplay", "ConsulIcon");
        buttonIcon.SetInnerScale(0.8f, 0.8f);

        _panel = new GameObject("Panel").AddComponent<StackPanel>();
        _panel.SortingOrder = 1;
        _panel.Layer = Consts.UiLayer;
        _panel.transform.parent = transform;
        _panel.Offset = 50;
        _panel.transform.localPosition = new Vector3(0, 0, Consts.DialogFrontOffset);

        _panel.AddChild(_title);
        _targets.Add(_title, false);

        _panel.AddChild(_text);
        _targets.Add(_text, false);

        _panel.AddChild(_useButton);
        _targets.Add(_useButton, false);

        // The icon placement and the background height below are computed after Sort, from the
        // label size and the panel height.
        _panel.Sort();

        // The icon sits half the label width plus 15 to the left of the button centre, and the
        // label is then shifted right by half the icon width plus 15. The small negative z moves
        // here and below bring label, title and text in front of the background.
        buttonIcon.transform.localPosition = new Vector3(_useButton.Label.Size.x * -0.5f - 15f, 0, Consts.DialogFrontOffset);
        _useButton.Label.transform.Translate(buttonIcon.Size.x * 0.5f + 15f, 0, -2f);

        // Width adds 16 to the content width and height adds 120 (40 plus 80) to the panel height,
        // so a panel 300 high gives a 420-high background.
        _back.Size = new Vector3(width + 16, _panel.Size.y + 40 + 80, 0);
        _title.transform.Translate(0, 0, -4f);
        _text.transform.Translate(0, 0, -2f);

        _closeButton = new GameObject("CloseButton").AddComponent<KSpriteButton>();
        _closeButton.transform.parent = _back.transform;
        // Parented to the background and placed 56 units in from its right edge and 60 down from
        // its top, so it relies on the background size set just above.
        _closeButton.transform.localPosition = new Vector3(_back.Size.x * 0.5f - 16 - 40, _back.Size.y * 0.5f - 20 - 40, Consts.DialogFrontOffset / 2);
        _closeButton.gameObject.layer = Consts.UiLayer;
        _closeButton.SortingOrder = 1;
        _closeButton.CollectionPath = "Atlases/Gameplay/Gameplay";
        _closeButton.NormalSpritePath = "CloseButton";
        _closeButton.NormalColor = Palette.CloseGray;
        _closeButton.Load();
        _closeButton.OnPressed += delegate {
            OnCloseHandler(DialogResult.Cancel);
        };

        // base.Load runs last, after every part is registered in _targets and positioned.
        base.Load();
    }

    #endregion

    private KText _title;
    private KText _text;
    private KSlicedButton _useButton;
    private KSpriteButton _closeButton;
}
