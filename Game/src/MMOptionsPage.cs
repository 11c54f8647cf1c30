/*
 * Builds the settings page once in Awake: a language carousel of flag buttons, an audio control,
 * and a column of buttons (back, reset hints, restore purchases, terms and privacy) stacked upward
 * from the quest button line. Each flag button made by LangButton stores the chosen language on
 * the player, switches SmartLocalization and calls UpdateText, which re-reads every localized
 * label on the page. Restore purchases and terms and privacy start asynchronous Hive calls. Until
 * their callbacks arrive, the page shows a waiting dialog or blocks touch, and it keeps
 * cross-promotion ads suppressed around them.
 */
using System;
using Alpha;
using Hive.GameCenter;
using Hive.InAppPurchases;
using Hive.LLSdk;
using SmartLocalization;
using Tween;
using UnityEngine;

public class MMOptionsPage : MMPage
{
	private KText _title;

	private KSimpleButton _backButton;

	private CarrouselListBox _languages;

	private AudioControl _audioControl;

	private KSlicedButton _btnResetHints;

	private KSlicedButton _btnRestoreIap;

	private KSlicedButton _btnTermsAndPrivacy;

	/// <summary>
	/// Highlight for the current language's flag; LangButton moves it under whichever flag is
	/// selected.
	/// </summary>
	private KSprite _selectorSprite;

	private void Awake()
	{
		_title = CreateHeader(LangLibrary.GetText("Settings.Title"));
		bool isPrivacyButtonAvailable = LLPrivacyManager.Instance.IsPrivacyButtonAvailable;
		// Buttons are 65% of the reference width and 115 units tall; the gap between them is wider
		// on iPhone X.
		Vector2 buttonSize = new Vector2(DScreen.RefSize.x * 0.65f, 115f);
		float buttonDist = Hive.iPhone.IsIPhoneX ? 50 : 30;
		float languageY = _guiTopLevel - DScreen.Size.y * 0.14f;
		float controlY = QuestControl.Instance.ButtonY;
		_backButton = CreateBackButton();
		_backButton.Size = buttonSize;
		// This label lasts only until UpdateText runs at the end of Awake, which replaces it with
		// the localized back text.
		_backButton.Text = "OK";
		_backButton.transform.localPosition = new Vector3(DScreen.Center.x, controlY, 0f);
		_backButton.OnPressed += delegate
		{
			_mm.SwithToPage(MainMenuPages.General);
		};
		// controlY starts at the quest button line and moves upward: each button is placed, then
		// controlY grows by that button's height plus buttonDist. With a 30 gap, the 115-tall back
		// button adds 145, and the next line adds another 60 before the first settings button.
		controlY += _backButton.Size.y + buttonDist;
		controlY += buttonDist * 2f;
		// With the privacy button present, three buttons must fit, so the rest shrink to 90 tall
		// with 20 gaps. The back button keeps 115 because it already holds its own copy of the
		// Vector2.
		if (isPrivacyButtonAvailable)
		{
			buttonSize.y = 90f;
			buttonDist = 20f;
		}
		_selectorSprite = new GameObject("CurrentLocale").AddComponent<KSprite>();
		_selectorSprite.Load("Atlases/MainMenu/MainMenu", "CurrentLocale");
		_selectorSprite.ActionsLocalMode = true;
		_selectorSprite.Visible = false;
		_languages = new GameObject("Languages").AddComponent<CarrouselListBox>();
		_languages.transform.parent = base.transform;
		_languages.transform.localPosition = new Vector3(DScreen.Center.x, languageY, 0f);
		_languages.ColliderSize = new Vector2(DScreen.Size.x - 100f, 130f);
		_languages.ScaleStep = 0f;
		_languages.ScaleToAlpha = 0f;
		_languages.DistanceStep = 110f;
		_languages.ChildsZMargin = -1f;
		_languages.ScaleStep = 0.1f;
		_languages.Load();
		// Each LangButton call attaches the selector to the flag matching
		// Player.Instance.Language. The loop below finds the current language by looking for the
		// flag that parents the selector; if none matches, no selection is set and the selector
		// stays hidden.
		_languages.AddChilds(LangButton("pt", "pt-PT"), LangButton("es", "es-ES"), LangButton("ru", "ru-RU"), LangButton("de", "de-DE"), LangButton("en", "en-US"), LangButton("ja", "ja-JP"), LangButton("zh", "zh-CHS"));
		for (int i = 0; i < _languages.Count; i++)
		{
			if (_selectorSprite.transform.parent == _languages[i].transform)
			{
				_languages.SetSelection(i);
				_languages.CorrectSelection();
				break;
			}
		}
		// Arrows are drawn only when the row of flags, DistanceStep apart, is wider than the
		// screen; otherwise the carousel ignores input. The left arrow reuses the same sprite,
		// mirrored by an x scale of -1.
		if (DScreen.Size.x < _languages.DistanceStep * _languages.Count)
		{
			KSprite rightArrow = new GameObject("rArrow").AddComponent<KSprite>();
			rightArrow.transform.parent = base.transform;
			rightArrow.transform.localPosition = new Vector3(DScreen.MaxPoint.x - 20f, _languages.transform.localPosition.y, 0f);
			rightArrow.Load("Atlases/MainMenu/MainMenu", "Arrow");
			KSprite leftArrow = new GameObject("lArrow").AddComponent<KSprite>();
			leftArrow.transform.parent = base.transform;
			leftArrow.transform.localPosition = new Vector3(DScreen.ZeroPoint.x + 20f, _languages.transform.localPosition.y, 0f);
			leftArrow.Load("Atlases/MainMenu/MainMenu", "Arrow");
			leftArrow.Sprite.scale = new Vector3(-1f, 1f, 1f);
		}
		else
		{
			_languages.UserInteractive = false;
		}
		// Places the audio control 180 units below the language row.
		languageY -= 180f;
		_audioControl = AudioControl.Create(-1f);
		_audioControl.transform.parent = base.transform;
		_audioControl.transform.localPosition = new Vector3(DScreen.Center.x, languageY, -1f);
		_audioControl.Load();
		_btnResetHints = new GameObject("ResetHintsButton").AddComponent<KSlicedButton>();
		_btnResetHints.transform.parent = base.transform;
		_btnResetHints.transform.localPosition = new Vector3(DScreen.Center.x, controlY, 0f);
		_btnResetHints.CollectionPath = "Atlases/Gameplay/Gameplay";
		_btnResetHints.NormalSpritePath = "Rect";
		_btnResetHints.FontPath = "Fonts/PT_Sans-Regular";
		_btnResetHints.FontSize = 30;
		_btnResetHints.Text = LangLibrary.GetText("Settings.ResetHints").ToLower();
		_btnResetHints.NormalColor = Color.white;
		_btnResetHints.TextColor = Palette.AlmostBlack;
		_btnResetHints.Load();
		_btnResetHints.Size = buttonSize;
		// Resetting hints hides the quest button, clears tutorial progress and starts a game
		// straight away.
		_btnResetHints.OnPressed += delegate
		{
			QuestControl.Instance.HideButton(true);
			Player.Instance.ResetTutorial();
			MMGeneralPage.StartGame();
		};
		controlY += _btnResetHints.Size.y + buttonDist;
		_btnRestoreIap = new GameObject("RestoreButton").AddComponent<KSlicedButton>();
		_btnRestoreIap.transform.parent = base.transform;
		_btnRestoreIap.transform.localPosition = new Vector3(DScreen.Center.x, controlY, 0f);
		_btnRestoreIap.CollectionPath = "Atlases/Gameplay/Gameplay";
		_btnRestoreIap.NormalSpritePath = "Rect";
		_btnRestoreIap.FontPath = "Fonts/PT_Sans-Regular";
		_btnRestoreIap.FontSize = 30;
		_btnRestoreIap.Text = LangLibrary.GetText("IAP.RestorePurchases").ToLower();
		_btnRestoreIap.NormalColor = Palette.MoneyGreen;
		_btnRestoreIap.TextColor = Palette.AlmostBlack;
		_btnRestoreIap.Load();
		_btnRestoreIap.Size = buttonSize;
		_btnRestoreIap.OnPressed += OnRestoreIapPressed;
		controlY += _btnRestoreIap.Size.y + buttonDist;
		_btnTermsAndPrivacy = new GameObject("TermsAndPrivacy").AddComponent<KSlicedButton>();
		// The terms button is always created and laid out, but it is only active when the privacy
		// manager offers it, which matches the smaller sizes chosen above.
		_btnTermsAndPrivacy.gameObject.SetActive(isPrivacyButtonAvailable);
		_btnTermsAndPrivacy.transform.parent = base.transform;
		_btnTermsAndPrivacy.transform.localPosition = new Vector3(DScreen.Center.x, controlY, 0f);
		_btnTermsAndPrivacy.CollectionPath = "Atlases/Gameplay/Gameplay";
		_btnTermsAndPrivacy.NormalSpritePath = "Rect";
		_btnTermsAndPrivacy.FontPath = "Fonts/PT_Sans-Regular";
		_btnTermsAndPrivacy.FontSize = 30;
		_btnTermsAndPrivacy.Text = LangLibrary.GetText("Settings.TermsAndPrivacy").ToLower();
		_btnTermsAndPrivacy.NormalColor = Palette.MoneyGreen;
		_btnTermsAndPrivacy.TextColor = Palette.AlmostBlack;
		_btnTermsAndPrivacy.Load();
		_btnTermsAndPrivacy.Size = buttonSize;
		_btnTermsAndPrivacy.OnPressed += OnTermsAndPrivacyPressed;
		controlY += _btnTermsAndPrivacy.Size.y + buttonDist;
		// Runs once here so every label, including the back button, starts in the current
		// language.
		UpdateText();
	}

	/// <summary>
	/// Creates one flag button whose sprite is named after locale. language is the
	/// SmartLocalization code that is stored on the player and passed to ChangeLanguage.
	/// </summary>
	private KSpriteButton LangButton(string locale, string language)
	{
		KSpriteButton flagButton = new GameObject(locale).AddComponent<KSpriteButton>();
		flagButton.CollectionPath = "Atlases/MainMenu/MainMenu";
		flagButton.NormalSpritePath = locale;
		flagButton.NormalColor = Color.white;
		flagButton.Load();
		flagButton.OnPressed += delegate
		{
			_selectorSprite.Visible = true;
			_selectorSprite.StopAllActions();
			_selectorSprite.transform.parent = flagButton.transform;
			// Reparenting keeps the selector's world position, so it then slides to the flag's
			// center at z 0.1 and scales to 1 with an elastic ease.
			_selectorSprite.RunAction(new EaseElasticOut(new Union(new PositionTo(0f, 0f, 0.1f, 0.3f), new ScaleTo(1f, 0.3f)), Mathf.PI / 4f));
			Player.Instance.Language = language;
			// The player record is updated first; the language switch and UpdateText then refresh
			// what is on screen.
			LanguageManager.Instance.ChangeLanguage(language);
			UpdateText();
		};
		// The Visible check lets only the first flag matching the saved language take the selector
		// while the carousel is built.
		if (!_selectorSprite.Visible && Player.Instance.Language == language)
		{
			_selectorSprite.transform.parent = flagButton.transform;
			_selectorSprite.transform.localPosition = new Vector3(0f, 0f, 0.1f);
			_selectorSprite.Visible = true;
		}
		return flagButton;
	}

	/// <summary>
	/// Re-reads every label from LangLibrary after a language change. It upper-cases the title as
	/// CreateHeader does and lower-cases button text. It also refreshes the audio control, the back
	/// button and the quest control, without reloading the quest button text.
	/// </summary>
	private void UpdateText()
	{
		_title.Text = LangLibrary.GetText("Settings.Title").ToUpper();
		_btnRestoreIap.Text = LangLibrary.GetText("IAP.RestorePurchases").ToLower();
		_btnResetHints.Text = LangLibrary.GetText("Settings.ResetHints").ToLower();
		_btnTermsAndPrivacy.Text = LangLibrary.GetText("Settings.TermsAndPrivacy").ToLower();
		_audioControl.UpdateText();
		UpdateBackButtonView();
		QuestControl.Instance.UpdateLocalization(reloadButtonText: false);
	}

	/// <summary>
	/// Shows a waiting dialog at once and suppresses cross-promotion until the Hive restore
	/// callback arrives. The callback lifts the suppression in both outcomes. On success it grants
	/// no-ads when the restored products include the no-ads item, refreshes subscription status and
	/// closes the dialog as positive; on failure it closes the dialog as negative.
	/// </summary>
	private void OnRestoreIapPressed(object sender, EventArgs e)
	{
		WaitingDialog dlg = WaitingDialog.Create();
		SceneController.Instance.DialogsPool.ShowDialogImmediate(dlg);
		ManualCrossPromoSuppressionStrategy cps = new ManualCrossPromoSuppressionStrategy(suppress: true);
		AdvertisingManager.Instance.SuppressCrossPromo(cps);
		InAppPurchases.RestorePurchases(delegate(object sndr, InAppEventArgs args)
		{
			cps.SuppressManually = false;
			if (args.Succeeded)
			{
				if (args.FindProduct(InAppProducts.NoAds.Identifier) != null)
				{
					Player.Instance.NoAds = true;
				}
				AppDelegate.UpdateSubscriptionStatus();
				dlg.SetDialogResult(DialogResult.Positive);
			}
			else
			{
				dlg.SetDialogResult(DialogResult.Negative);
			}
		});
	}

	private void OnTermsAndPrivacyPressed(object sender, EventArgs e)
	{
		// The click is logged before the connection check, so offline taps are counted too.
		AnalyticsHelper.OnClickTermsAndPrivacy();
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			SceneController.Instance.DialogsPool.ShowDialog(Dialogs.MessageBox(LangLibrary.GetText("Common.NoInternetConnection")));
			return;
		}
		// Touch stays off while the URL is requested and is turned back on in the callback on both
		// paths. On success, cross-promotion is held until the app resumes and the URL opens
		// outside the game.
		SceneController.Instance.TouchEnabled = false;
		LLPrivacyManager.Instance.GetTermsAndPolicyURI(delegate(bool success, string url)
		{
			SceneController.Instance.TouchEnabled = true;
			if (success)
			{
				AutoResetCrossPromoSuppressionStrategy suppression = new AutoResetCrossPromoSuppressionStrategy();
				suppression.SuppressUntilAppResume = true;
				AdvertisingManager.Instance.SuppressCrossPromo(suppression);
				Application.OpenURL(url);
			}
			else
			{
				SceneController.Instance.DialogsPool.ShowDialog(Dialogs.MessageBox(LangLibrary.GetText("Common.SomethingWentWrong")));
			}
		});
	}
}
