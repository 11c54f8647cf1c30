/*
 * Shows a purchase-waiting dialog: a please-wait message above a waiting indicator, with a hidden
 * OK button. Create builds and loads it and attaches an optional close handler. The caller later
 * reports the outcome through SetDialogResult, which swaps the message, hides the indicator and
 * reveals the button. Pressing that button closes the dialog with the reported result. Until Load
 * has created the indicator, SetDialogResult does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alpha;
using Tween;

public class WaitingDialog : BaseAnimationDialog
{
    public static WaitingDialog Create(DialogHandler onClose = null)
    {
        WaitingDialog dlg = new GameObject("WaitingDialog").AddComponent<WaitingDialog>();
        dlg.Load();

        if (onClose != null)
            dlg.OnCloseHandler += onClose;

        return dlg;
    }

    #region implemented abstract members of BaseDialog

    public override void Load()
    {
        _targets = new Dictionary<ITarget, bool>();
        // The dialog is 95% of the reference width and 500 high. The parts below are placed from
        // this size; for example, the button's y is -250 + 100 = -150.
        Size = new Vector2(DScreen.RefSize.x * 0.95f, 500);

        _back = new GameObject("Back").AddComponent<KSlicedSprite>();
        _back.Layer = Consts.UiLayer;
        _back.transform.parent = transform;
        _back.transform.localPosition = Vector3.zero;
        _back.Load("Atlases/Gameplay/Gameplay", "DialogBack");
        _back.SetBorder(0.5f, 0.5f, 0.5f, 0.5f);
        _back.Color = Palette.DialogBack;
        _back.Size = Size;

        _text = new GameObject("Test").AddComponent<KText>();
        _text.gameObject.layer = Consts.UiLayer;
        _text.FontPath = "Fonts/PT_Sans-Regular";
        _text.FontSize = 40;
        // Text wraps at 85% of the dialog width so it stays inside the background.
        _text.MaxWidth = Size.x * 0.85f;
        _text.Color = Color.white;
        _text.Text = LangLibrary.GetText("IAP.PleaseWait");
        _text.Load();
        _text.transform.parent = transform;
        _text.transform.localPosition = new Vector3(0, 50, Consts.DialogFrontOffset);
        _targets.Add(_text, false);


        _indicator = new GameObject("Waiting").AddComponent<UIWaitingIndicator>();
        _indicator.transform.parent = transform;
        _indicator.transform.localPosition = new Vector3(0, -60, Consts.DialogFrontOffset);
        _indicator.transform.localScale = new Vector3(1, 1, 1);
        _indicator.LayerId = Consts.UiLayer;
        _indicator.Color = Color.white;
        _targets.Add(_indicator, false);

        _button = new GameObject("ResetHintsButton").AddComponent<KSlicedButton>();
        _button.transform.parent = transform;
        _button.transform.localPosition = new Vector3(0, -Size.y * 0.5f + 100, Consts.DialogFrontOffset);
        _button.CollectionPath = "Atlases/Gameplay/Gameplay";
        _button.NormalSpritePath = "Rect";
        _button.FontPath = "Fonts/PT_Sans-Regular";
        _button.FontSize = 30;
        _button.Text = "Ok";
        _button.NormalColor = Palette.ButtonGreen;
        _button.TextColor = Color.white;
        _button.Load();
        _button.Layer = Consts.UiLayer;
        _button.Size = new Vector2(250, 80);
        // The button starts hidden and is shown only by SetDialogResult, so it cannot close the
        // dialog while the purchase is still pending.
        _button.gameObject.SetActive(false);
        _button.OnPressed += delegate(object sender, EventArgs args) {
            // Closes with whatever SetDialogResult stored in DefaultCloseAnswer.
            InvokeClosing(DefaultCloseAnswer);
        };
        _targets.Add(_button, false);


        base.Load();
    }

    public override Action OnBackButtonPressed
    {
        get
        {
            // While the indicator object exists, no back-button action is returned.
            // SetDialogResult only deactivates the indicator, so it stays non-null and this still
            // returns null after the result is shown.
            return _indicator != null ? null : base.OnBackButtonPressed;
        }
    }

    #endregion

    public void SetDialogResult(DialogResult result)
    {
        if (_indicator == null)
            return;

        // Positive shows the restore-success text; every other result, Cancel included, shows the
        // cancelled-transaction text.
        DefaultCloseAnswer = result;
        if (result == DialogResult.Positive)
            _text.Text = LangLibrary.GetText("Market.RestoreSuccess");
        else
            _text.Text = LangLibrary.GetText("IAP.TransactionCanceled");

        _indicator.gameObject.SetActive(false);
        _button.gameObject.SetActive(true);
    }

    KText _text;
    UIWaitingIndicator _indicator;
    KSlicedButton _button;
}
