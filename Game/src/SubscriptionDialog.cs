/*
 * Builds the premium-membership dialog in code, offers the weekly, monthly and yearly plans, and
 * runs their purchase or restore through the in-app purchase service. Load assembles the whole
 * layout once, using the flags that Show set beforehand, then either fetches store prices or, in
 * cheat mode, switches to a free mode that fakes every purchase. Buying or restoring follows the
 * same steps each time: suppress cross-promo, hide the dialog, show a waiting control, call the
 * store, then bring the dialog back. On success the dialog plays a short celebration and closes
 * itself after two seconds. A single analytics event per dialog records how it ended and which
 * links were tapped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TouchScript.Gestures;
using Alpha;
using Hive;
using Hive.InAppPurchases;
using Hive.LLSdk;
using UnityEngine;
using UnityEngine.Analytics;
using Tween;

/// <summary>
/// Purchase state lives in fields because the store calls back later: _purchaseIdInProgress, _cps
/// and _waiting are set before a store call and read or released in its response handler.
/// </summary>
public class SubscriptionDialog : BaseAnimationDialog
{
	/// <summary>
	/// Index into _products (a Subscription value cast to int) for the purchase now under way; -1
	/// means none, and the index is reset only once the waiting control has closed after the
	/// response.
	/// </summary>
	private int _purchaseIdInProgress = -1;
	private bool _trialActive = true;

	private const int DESCR_TEXT_SIZE = 33;
	private const int TERMS_TEXT_SIZE = 18;

	/// <summary>
	/// Set at construction from the player's language; it shrinks the panel spacing (25 instead of
	/// 30), the buy button height (105 instead of 115) and the outer-button nudges (15 instead of
	/// 18).
	/// </summary>
	private bool _shortMode = Player.Instance.Language == "de-DE";

	private KText _title;
	private KSprite _logo;
	private StackPanel _description;
	private KSpriteButton _closeButton;
	/// <summary>
	/// What a tap on the close button does; the back key does the same.
	/// </summary>
	private EventHandler _closePressed;
	private StackPanel _subsLink;
	private KText _terms;
	private StackPanel _policyLinks;

	/// <summary>
	/// Created for each purchase or restore attempt and released in the matching response handler,
	/// so cross-promo stays suppressed for the whole store round trip.
	/// </summary>
	private ManualCrossPromoSuppressionStrategy _cps = null;

	private WaitingControl _waiting;

    private KSprite _gems;
    private KSprite _consul;

	private bool _compact;
	private bool _fullscreen;
	private bool _startupSubscription;
	private bool _freeMode;
	/// <summary>
	/// Purchase outcome reported by SendAnalytics; it stays "closed" unless a purchase succeeds and
	/// replaces it.
	/// </summary>
	private string _result = "closed";
	private bool _viewDescr = false;
	private bool _viewPolicy = false;
	private bool _viewTerms = false;
	/// <summary>
	/// Guards SendAnalytics so only one event is sent, even if closing follows a reported purchase.
	/// </summary>
	private bool _analyticsSent = false;

	/// <summary>
	/// The order must match the Subscription enum values (Monthly 0, Yearly 1, Weekly 2), because
	/// buttons and purchases index this array with (int)Subscription.
	/// </summary>
	private LLInAppProduct[] _products;
	/// <summary>
	/// Always three slots; which slot holds which plan depends on trial state, and in compact trial
	/// mode only slot 1 is filled.
	/// </summary>
	private SubscriptionButton[] _buyButtons;
	private SubscriptionButton _weeklyButton;
	private SubscriptionButton _monthlyButton;
	private SubscriptionButton _yearlyButton;
	private VipButtonAnimation _trialBlinkEffect;

	/// <summary>
	/// The numeric values double as indices into _products; Trial is an alias that shares Weekly's
	/// value 2.
	/// </summary>
	private enum Subscription
	{
		Monthly,
		Yearly,
		Weekly,
		Trial = Weekly,
	};

	/// <summary>
	/// The flags must be set before Load, which reads them while building the layout; the callback
	/// is attached after Load, so it only hears the later close.
	/// </summary>
	public static SubscriptionDialog Show(DialogHandler callback, bool compact = false, bool fullscreen = false, bool startup = false)
	{
		var result = new GameObject("SubscriptionDialog").AddComponent<SubscriptionDialog>();
		result._compact = compact;
		result._fullscreen = fullscreen;
		result._startupSubscription = startup;
        result.Load();
		if (callback != null)
		{
			result.OnCloseHandler += callback;
		}
		return result;
	}

    /// <summary>
    /// True from Load until the close button or DelayedClose reports the close.
    /// </summary>
    public static bool Shown { get; private set; }

    /// <summary>
    /// The back key does what the close button does, and nothing while a tap on the close button
    /// would not arrive (the button hidden, or touch off).
    /// </summary>
    public override Action OnBackButtonPressed
    {
        get
        {
            if (!_closeButton.gameObject.activeInHierarchy || !SceneController.Instance.TouchEnabled)
            {
                return null;
            }
            return () => _closePressed(_closeButton, EventArgs.Empty);
        }
    }

    public override void Load()
    {
        Shown = true;
        if (_startupSubscription)
        {
            AnalyticsHelper.StartupSubscriptionDialog.OnShow();
            AdvertisingManager.Instance.AutoshowCrossPromoOnResume = false;
        }

        _trialActive = GameplayHelper.HaveActiveTrial;
        // Built in a fixed order to match the Subscription enum.
        _products = new LLInAppProduct[]
		{
			InAppProducts.MonthlySubscription,
			InAppProducts.YearlySubscription,
			InAppProducts.WeeklySubscription
		};
		_buyButtons = new SubscriptionButton[3];
		// The close answer defaults to Cancel; only the delayed close after a successful purchase
		// or restore reports Positive.
		DefaultCloseAnswer = DialogResult.Cancel;

		// Each element that gets a _targets entry is registered with a flag that the base dialog
		// reads; the logo and close button are added with true, everything else with false.
		_targets = new Dictionary<ITarget, bool>();

		_back = new GameObject("Back").AddComponent<KSlicedSprite>();
		_back.transform.parent = transform;
		_back.transform.localPosition = new Vector3(0, 0, 0);
		// Everything is drawn on layer 8 with sorting order 1; the celebration effects are also
		// moved to layer 8 so they show above this dialog.
		_back.gameObject.layer = 8;
		_back.SortingOrder = 1;
		_back.Color = Palette.VipBack;
		_back.Load("Atlases/Gameplay/Gameplay", "DialogBack");
		_back.SetBorder(0.5f, 0.5f, 0.5f, 0.5f);

		_panel = new GameObject("Panel").AddComponent<StackPanel>();
		_panel.SortingOrder = 1;
		_panel.Layer = 8;
		_panel.Offset = _shortMode ? 25 : 30;
		_panel.transform.parent = transform;
        _panel.transform.localPosition = new Vector3(0, 24.5f, -1f);
        _panel.Load();

		_logo = new GameObject("Star").AddComponent<KSprite>();
		_logo.Load("Atlases/Gameplay/Gameplay", "VIP");
		_panel.AddChild(_logo);
		_targets.Add(_logo, true);

		_title = new GameObject("Title").AddComponent<KText>();
		_title.FontPath = "Fonts/PT_Sans-Regular";
		_title.FontSize = 42;
		_title.Color = Palette.VipYellow;
		_title.Text = LangLibrary.GetText("Vip.Title").ToUpper();
		_title.Load();
		_panel.AddChild(_title);
		_targets.Add(_title, false);

		_description = new GameObject("Description").AddComponent<StackPanel>();
		_description.Offset = 30;
		_description.Margin = 15;
		_description.Load();
		_panel.AddChild(_description);
		_targets.Add(_description, false);

		var d = new GameObject("Description1").AddComponent<KText>();
		d.FontPath = "Fonts/PT_Sans-Regular";
		d.FontSize = DESCR_TEXT_SIZE;
		d.Color = Color.white;
		d.Text = LangLibrary.GetText("Vip.Descr1");
		d.Load();
		_description.AddChild(d);

		var sd = new GameObject("Description2").AddComponent<StackPanel>();
		sd.Offset = 15;
		sd.Horizontal = true;
		_description.AddChild(sd);

		d = new GameObject("Description2.1").AddComponent<KText>();
		d.FontPath = "Fonts/PT_Sans-Regular";
		d.FontSize = DESCR_TEXT_SIZE;
		d.Color = Color.white;
		d.Text = LangLibrary.GetText("Vip.Descr2");
		d.Load();
		sd.AddChild(d);

		var dicon = new GameObject("Description2icon1").AddComponent<KSprite>();
		dicon.Load("Atlases/Gameplay/Gameplay", "MoneyIcon");
		sd.AddChild(dicon);

		d = new GameObject("Description2.2").AddComponent<KText>();
		d.FontPath = "Fonts/PT_Sans-Regular";
		d.FontSize = DESCR_TEXT_SIZE;
		d.Color = Color.white;
		d.Text = Help.FormatMoney(GameConst.STARTING_MONEY_VIP);
		d.Load();
		sd.AddChild(d);

		// Lays out the horizontal money row; each row is sorted on its own before the outer
		// description panel is sorted.
		sd.Sort();

		sd = new GameObject("Description3").AddComponent<StackPanel>();
		sd.Offset = 15;
		sd.Horizontal = true;
		_description.AddChild(sd);

		_gems = new GameObject("Description3icon1").AddComponent<KSprite>();
        _gems.Load("Atlases/Gameplay/Gameplay", "tokensBundle1");
		sd.AddChild(_gems);

		d = new GameObject("Description3.1").AddComponent<KText>();
		d.FontPath = "Fonts/PT_Sans-Regular";
		d.FontSize = DESCR_TEXT_SIZE;
		d.Color = Color.white;
		d.Text = string.Format("+{0} {1}", GameConst.COINS_VIP_BONUS, LangLibrary.GetText("Vip.And"));
		d.Load();
		sd.AddChild(d);

        _consul = new GameObject("Description3icon2").AddComponent<KSprite>();
        _consul.Load("Atlases/Gameplay/Gameplay", "ConsulIcon");
        _consul.SetInnerScale(0.9f, 0.9f);
        sd.AddChild(_consul);

		d = new GameObject("Description3.2").AddComponent<KText>();
		d.FontPath = "Fonts/PT_Sans-Regular";
		d.FontSize = DESCR_TEXT_SIZE;
		d.Color = Color.white;
		d.Text = string.Format("+{0} {1}", GameConst.CONSUL_VIP_BONUS, LangLibrary.GetText("Vip.Descr4"));
		d.Load();
		sd.AddChild(d);

		sd.Sort();
		// After sorting, the gems icon is nudged 5 right and the last text 10 left to tighten the
		// row around the consul icon.
		sd.First().transform.Translate(5, 0, 0);
		sd.Last().transform.Translate(-10, 0, 0);

		_description.Sort();

		// The highlight plate is parented to the description panel at z 0.1 so it sits behind the
		// text and moves with it.
		var db = new GameObject("DescriptionBack").AddComponent<KSlicedSprite>();
		db.transform.parent = _description.transform;
        db.transform.localPosition = new Vector3(0, 0, 0.1f);
        db.gameObject.layer = 8;
		db.SortingOrder = 1;
		db.Color = Palette.VipHighlight;
		db.Load("Atlases/Gameplay/Gameplay", "Rect");
		db.SetBorder(0.5f, 0.5f, 0.5f, 0.5f);
		// It uses the same width as the buy buttons (78% of the reference width) and adds 20 to
		// the description height for padding, which is why the description panel must be sorted
		// first.
		db.Size = new Vector2(DScreen.RefSize.x * 0.78f, _description.Size.y + 20f);

		// With a trial, the weekly plan comes last and carries the trial styling, or stands alone
		// in slot 1 when compact; without a trial, weekly comes first as a normal button.
		if (_trialActive)
        {
            if (_compact)
            {
				_buyButtons[1] = _weeklyButton = CreateBuyButton(Subscription.Weekly, true);
            }
            else
            {
                _buyButtons[0] = _monthlyButton = CreateBuyButton(Subscription.Monthly);
                _buyButtons[1] = _yearlyButton = CreateBuyButton(Subscription.Yearly);
                _buyButtons[2] = _weeklyButton = CreateBuyButton(Subscription.Weekly, true);
            }
        }
        else
        {
            _buyButtons[0] = _weeklyButton = CreateBuyButton(Subscription.Weekly);
            _buyButtons[1] = _monthlyButton = CreateBuyButton(Subscription.Monthly);
            _buyButtons[2] = _yearlyButton = CreateBuyButton(Subscription.Yearly);
        }

		// Empty slots are skipped so the compact layout adds only its one button to the panel.
		for (int i = 0; i < _buyButtons.Length; ++i)
		{
			if (_buyButtons[i] == null)
			{
				continue;
			}
			_panel.AddChild(_buyButtons[i]);
			_targets.Add(_buyButtons[i], false);
		}

		_terms = new GameObject("Text").AddComponent<KText>();
		// The terms line shows the payment terms; nothing in this class changes that text later.
		_terms.Text = InAppProducts.TermsAndPolicyMessage;
		_terms.FontPath = "Fonts/PT_Sans-Regular";
		_terms.FontSize = TERMS_TEXT_SIZE;
		_terms.Color = Help.SetOpacity(Color.white, 0.5f);
		_terms.MaxWidth = DScreen.RefSize.x * 0.75f;
		_terms.Load();
		_panel.AddChild(_terms);
		_targets.Add(_terms, false);

		_subsLink = new GameObject("SubsDescr").AddComponent<StackPanel>();
		_subsLink.Offset = 10;
		_subsLink.Horizontal = true;
		// Both link rows are parented to _terms so they follow it when it is moved below.
		_subsLink.transform.parent = _terms.transform;
		_subsLink.SortingOrder = 1;
		_subsLink.gameObject.layer = 8;

		var _subsDescr = new GameObject("DescrLink").AddComponent<KText>();
		_subsDescr.FontPath = "Fonts/PT_Sans-Regular";
		_subsDescr.FontSize = TERMS_TEXT_SIZE;
		_subsDescr.Color = Palette.VipYellow;
		_subsDescr.Text = LangLibrary.GetText("Vip.SubDescr");
		_subsDescr.Load();
		_subsLink.AddChild(_subsDescr);
		var sbc = _subsDescr.gameObject.AddComponent<BoxCollider2D>();
		sbc.size = _subsDescr.Size;
		var tgsd = _subsDescr.gameObject.AddComponent<TapGesture>();
		// Tapping only sets a flag that SendAnalytics reports, then opens the page in the system
		// browser.
		tgsd.StateChanged += (object sender, GestureStateChangeEventArgs args) =>
		{
			if (args.State == Gesture.GestureState.Ended)
			{
				_viewDescr = true;
				Application.OpenURL(Urls.AutoRenewableSubscriptionPageUrl);
			}
		};

		var _subsThis = new GameObject("ThisIs").AddComponent<KText>();
		_subsThis.FontPath = "Fonts/PT_Sans-Regular";
		_subsThis.FontSize = TERMS_TEXT_SIZE;
		_subsThis.Color = _terms.Color;
		_subsThis.Text = LangLibrary.GetText("Vip.ThisIs");
		_subsThis.Load();
		_subsLink.AddChild(_subsThis);

		_subsLink.Sort();
		// Puts the row above the terms text, half the combined height plus 7 up: for a 40-tall
		// terms text and a 20-tall row, that is 37.
		_subsLink.transform.localPosition = new Vector3(0, (_terms.Size.y + _subsThis.Size.y) * 0.5f + 7f, 0);

		_policyLinks = new GameObject("TermsAndPolicy").AddComponent<StackPanel>();
		_policyLinks.Offset = 10;
		_policyLinks.Horizontal = true;
		_policyLinks.transform.parent = _terms.transform;
		_policyLinks.SortingOrder = 1;
		_policyLinks.gameObject.layer = 8;

		var _link = new GameObject("PolicyLink").AddComponent<KText>();
		_link.FontPath = "Fonts/PT_Sans-Regular";
		_link.FontSize = TERMS_TEXT_SIZE;
		_link.Color = Palette.VipYellow;
		_link.Text = LangLibrary.GetText("Vip.Policy");
		_link.Load();
		_policyLinks.AddChild(_link);
		var bc = _link.gameObject.AddComponent<BoxCollider2D>();
		bc.size = _link.Size;
		var tg = _link.gameObject.AddComponent<TapGesture>();
		tg.StateChanged += (object sender, GestureStateChangeEventArgs args) =>
		{
			if (args.State == Gesture.GestureState.Ended)
			{
				_viewPolicy = true;
				Application.OpenURL(Urls.PrivacyPolicyUrl);
			}
		};

		var txt = new GameObject("LinksAnd").AddComponent<KText>();
		txt.FontPath = "Fonts/PT_Sans-Regular";
		txt.FontSize = TERMS_TEXT_SIZE;
		txt.Color = _terms.Color;
		txt.Text = LangLibrary.GetText("Vip.And");
		txt.Load();
		_policyLinks.AddChild(txt);
		
		_link = new GameObject("TepmsLink").AddComponent<KText>();
		_link.FontPath = "Fonts/PT_Sans-Regular";
		_link.FontSize = TERMS_TEXT_SIZE;
		_link.Color = Palette.VipYellow;
		_link.Text = LangLibrary.GetText("Vip.Terms");
		_link.Load();
		_policyLinks.AddChild(_link);
		bc = _link.gameObject.AddComponent<BoxCollider2D>();
		bc.size = _link.Size;
		tg = _link.gameObject.AddComponent<TapGesture>();
		tg.StateChanged += (object sender, GestureStateChangeEventArgs args) =>
		{
			if (args.State == Gesture.GestureState.Ended)
			{
				_viewTerms = true;
				Application.OpenURL(Urls.TermsOfUseUrl);
			}
		};

		_policyLinks.Sort();
        // The mirror of the subscription link row: the policy row sits below the terms text at
        // minus half the combined height minus 7.
        _policyLinks.transform.localPosition = new Vector3(0, (_terms.Size.y + _link.Size.y) * -0.5f - 7f, 0);

		// The sort sets the final stacking, so the adjustments after it work on laid-out
		// positions.
		_panel.Sort();

        // Moving elements:
		_description.transform.Translate(0, -15, 0);
		// The first button moves down and the last moves up by 15 or 18 (short mode uses 15); in
		// the compact layout both slots are empty and only slot 1 exists.
		if (_buyButtons[0] != null)
		{
		    _buyButtons[0].transform.Translate(0, _shortMode ? -15f : -18f, 0);
		}
		if (_buyButtons[2] != null)
		{
			_buyButtons[2].transform.Translate(0, _shortMode ? 15 : 18, 0);
		}
        _terms.transform.Translate(0, 5, 0);

		// Calculate back size:
		if (_fullscreen)
		{
			// Fullscreen covers the screen size plus 100 on each axis, as passed to
			// Help.Translate.
			_back.Size = Help.Translate(DScreen.Size, 100f, 100f, 0f);
		}
		else
		{
	        // Width is 95% of the reference width plus 30% of any extra screen width: reference
	        // 720 on an 820-wide screen gives 684 + 30 = 714. Height is the panel height plus 90.
	        _back.Size = new Vector3(DScreen.RefSize.x * 0.95f + (DScreen.Size.x - DScreen.RefSize.x) * 0.3f, _panel.Size.y + 90f, 0f);
		}

		// Additional items:
		if (_trialActive)
		{
			// The compact trial layout has only one button, so it adds 40 of height and shifts the
			// panel, button and terms to make room.
			if (_compact)
			{
				_back.Size += new Vector2(0, 40);
				_panel.transform.Translate(0, 20, 0);
                _buyButtons[1].transform.Translate(0, -25, 0);
                _terms.transform.Translate(0, -45, 0);
			}

            // The weekly button is always created when a trial is active, so _weeklyButton is not
            // null here.
            _trialBlinkEffect = GameObject.Instantiate(Resources.Load<VipButtonAnimation>("Prefabs/VIP"));
            _trialBlinkEffect.transform.parent = _weeklyButton.transform.parent;
            _trialBlinkEffect.transform.localPosition = _weeklyButton.transform.localPosition;
            _trialBlinkEffect.Mask.transform.localScale = new Vector3(3.44f, 1.625f, 1f);
            _trialBlinkEffect.Start();
            _trialBlinkEffect.Layer = 8;
            _trialBlinkEffect.Order = 1;
            _trialBlinkEffect.RepeatTime = 3;

            // The button is reparented into the effect at local zero after the effect takes the
            // button's old position, so the button now moves and renders with the effect.
            _weeklyButton.transform.parent = _trialBlinkEffect.transform;
            _weeklyButton.transform.localPosition = Vector3.zero;
		}

		var restorePurchase = new GameObject("RestorePurchase").AddComponent<KText>();
		restorePurchase.FontPath = "Fonts/PT_Sans-Regular";
		restorePurchase.FontSize = TERMS_TEXT_SIZE;
		restorePurchase.Color = Palette.VipYellow;
		// Every space becomes a line break, so the label is stacked one word per line in the
		// corner.
		restorePurchase.Text = LangLibrary.GetText("IAP.RestorePurchases").Replace(" ", "\n");
		restorePurchase.SortingOrder = 1;
		restorePurchase.Layer = 8;
		restorePurchase.Load();
		restorePurchase.transform.parent = transform;
        // Anchors the label to the back's top-left corner: its left edge 55 in and its top edge 40
        // down, so it must run after _back.Size is final.
        restorePurchase.transform.localPosition = new Vector3((-_back.Size.x + restorePurchase.Size.x) * 0.5f + 55f, (_back.Size.y - restorePurchase.Size.y) * 0.5f - 40f, -0.1f);
        
		// In fullscreen the label moves 25 along x (15 on iPhone X) and -50 along y.
		if (_fullscreen)
		{
			var y = -50;
			var x = 25;
			if (iPhone.IsIPhoneX)
			{
				x -= 10;
			}
			restorePurchase.transform.Translate(x, y, 0);
		}
        var rpbc = restorePurchase.gameObject.AddComponent<BoxCollider2D>();
        rpbc.size = restorePurchase.Size;
        var rptg = restorePurchase.gameObject.AddComponent<TapGesture>();
		// Restoring has no in-progress guard of its own and can start while no purchase is under
		// way.
		rptg.Tapped += (sender, args) =>
		{
			TryRestorePurchase();
		};
		_targets.Add(restorePurchase, false);

		_closeButton = new GameObject("CloseButton").AddComponent<KSpriteButton>();
		_closeButton.transform.parent = transform;
        // Placed 60 in from the back's top-right corner; fullscreen then shifts it by -25 (-45 on
        // iPhone X) in x and -50 in y.
        _closeButton.transform.localPosition = new Vector3(_back.Size.x * 0.5f - 60f, _back.Size.y * 0.5f - 60f, -0.1f);
		if (_fullscreen)
		{
			var x = -25;
			if (iPhone.IsIPhoneX)
			{
				x -= 20;
			}
			_closeButton.transform.Translate(x, -50, 0);
		}
        _closeButton.SortingOrder = 1;
        _closeButton.Layer = 8;
        _closeButton.NormalColor = Palette.VipHighlight;
        _closeButton.CollectionPath = "Atlases/Gameplay/Gameplay";
        _closeButton.NormalSpritePath = "CloseButton";
        // Closing sends the analytics event first, so a plain close reports result "closed" and a
        // close after a purchase reports nothing new because the event was already sent.
        _closeButton.OnPressed += _closePressed = (sender, e) =>
        {
			SendAnalytics();
			if (_startupSubscription)
			{
				AnalyticsHelper.StartupSubscriptionDialog.OnSkip();
				AdvertisingManager.Instance.AutoshowCrossPromoOnResume = true;
			}
			Shown = false;
            OnCloseHandler(DialogResult.Cancel);
		};
        _closeButton.Load(); 
		_targets.Add(_closeButton, true);

        // At startup in fullscreen, the close button is hidden for 3 seconds and then grows from
        // zero width to full size over 0.5 seconds with an exponential ease-out.
        if (_startupSubscription && _fullscreen)
        {
            _closeButton.gameObject.SetActive(false);
            _closeButton.Scale = new Vector3(0f, 1, 1);
            _closeButton.RunAction(new Sequence(
                new Delay(3),
                new InvokeDelegate((t) =>
                {
                    _closeButton.gameObject.SetActive(true);
                    _closeButton.Scale = new Vector3(0f, 1, 1);
                }),
                new EaseExponentialOut(new ScaleTo(1f, 0.5f))
            ));
        }

        GameplayHelper.CreateGemsGlow(_gems);

        // Gives the dialog root a collider as large as the screen.
        BoxCollider2D bc2 = gameObject.AddComponent<BoxCollider2D>();
        bc2.size = DScreen.Size;
        base.Load();
        // The open sound is assigned after base.Load.
        openSfx = SoundManager.Instance.GetClip("Audio/SFX/push_message");

		// In cheat mode no store call is made: buttons show "Free" and purchases and restores are
		// simulated.
		if (AppProfile.Instance.CheatMode)
		{
			_freeMode = true;
			UpdatePrices();
		}
		else
        {
			RequestProductsData();
        }

		// The banner is hidden while the dialog is open and shown again on close only if the
		// player has not got no-ads.
		AdHelper.HideBanner();
		OnClosed += () =>
		{
			if (!Player.Instance.NoAds)
			{
				AdHelper.ShowBanner();
			}
		};
	}

	/// <summary>
	/// Builds a plan button whose label is a plain name until UpdatePrices adds a price. Trial
	/// buttons get blue styling and a second bold headline line.
	/// </summary>
	SubscriptionButton CreateBuyButton(Subscription subscription, bool trial = false)
    {
		var button = new GameObject("BuyButton").AddComponent<SubscriptionButton>();
		switch (subscription)
		{
		default:
			// This default only applies to values other than the three named plans; Trial shares
			// Weekly's value, so it takes the Weekly case.
			button.Text = "Buy";
			break;
		case Subscription.Weekly:
            button.Text = LangLibrary.GetText("Vip.Weekly");
			break;
		case Subscription.Monthly:
            button.Text = LangLibrary.GetText("Vip.Monthly");
			break;
		case Subscription.Yearly:
            button.Text = LangLibrary.GetText("Vip.Yearly");
			break;
		}

        if (trial)
        {
            button.NormalColor = Palette.VipBlue;
            button.TextColor = Color.white;
            button.FontPath = "Fonts/PT_Sans-Regular";
            button.FontSize = 20;
        }
        else
        {
            button.NormalColor = Palette.VipYellow;
            button.PressedColor = Color.yellow;
            button.TextColor = Palette.VipText;
            button.FontPath = "Fonts/PT_Sans-Bold";
            button.FontSize = 34;
        }

        button.Load();
		// The width matches the description plate (78% of reference width); the size is set after
		// Load.
		button.Size = new Vector2(DScreen.RefSize.x * 0.78f, _shortMode ? 105 : 115);

		// The lambda captures the plan, so each button always buys its own plan by enum index.
		button.OnPressed += (sender, args) => TryPurchase(subscription);

        if (trial)
        {
            var text = new GameObject("TrialText").AddComponent<KText>();
            text.FontPath = "Fonts/PT_Sans-Bold";
            text.FontSize = 34;
            text.Color = Color.white;
            text.Text = LangLibrary.GetText("Vip.Trial");
            text.Load();
            text.SortingOrder = 1;
            text.gameObject.layer = 8;
            text.transform.parent = button.transform;

            // Stacks the trial headline above the existing label: for a 24-tall label and a
            // 40-tall headline, the headline sits at y 19 and the label moves to y -21.
            text.transform.localPosition = new Vector3(0, button.Label.Size.y * 0.5f + 7, -2f);
            button.Label.transform.localPosition = new Vector3(0, text.Size.y * -0.5f - 1f, -2f);

            // The indicator sits 10 below the moved label.
            button.IndicatorOffset = Help.Translate(button.Label.transform.localPosition, 0, -10, 0);
        }

        return button;
    }

    /// <summary>
    /// Puts prices onto whichever buttons exist; missing buttons are skipped because the compact
    /// layout has only the weekly one.
    /// </summary>
    void UpdatePrices()
    {
		// Free mode never reads _products, so it works without any store data.
		if (_freeMode)
		{
			if (_monthlyButton != null)
			{
	            _monthlyButton.Text = string.Format("{0} {1}", LangLibrary.GetText("Vip.Monthly"), "Free");
			}
			if (_yearlyButton != null)
			{
	            _yearlyButton.Text = string.Format("{0} {1}", LangLibrary.GetText("Vip.Yearly"), "Free");
			}
			if (_weeklyButton != null)
			{
				if (_trialActive)
				{
					_weeklyButton.Text = string.Format(LangLibrary.GetText("Vip.WithTrial"), "Free");
				}
				else
				{
	                _weeklyButton.Text = string.Format("{0} {1}", LangLibrary.GetText("Vip.Weekly"), "Free");
				}
			}
			return;
		}

        // Only products in the Valid state get a price; other buttons keep the plain plan name set
        // by CreateBuyButton.
        if (_weeklyButton != null && _products[(int)Subscription.Weekly].State == InAppProductState.Valid)
        {
			if (_trialActive)
			{
				// Vip.WithTrial is used as a format string with the price filled into {0}.
				_weeklyButton.Text = string.Format(LangLibrary.GetText("Vip.WithTrial"), _products[(int)Subscription.Weekly].FormattedPrice);
			}
			else
			{
                _weeklyButton.Text = string.Format("{0} {1}", LangLibrary.GetText("Vip.Weekly"), _products[(int)Subscription.Weekly].FormattedPrice);
			}
		}
        if (_monthlyButton != null && _products[(int)Subscription.Monthly].State == InAppProductState.Valid)
        {
            _monthlyButton.Text = string.Format("{0} {1}", LangLibrary.GetText("Vip.Monthly"), _products[(int)Subscription.Monthly].FormattedPrice);
        }
        if (_yearlyButton != null && _products[(int)Subscription.Yearly].State == InAppProductState.Valid)
        {
            _yearlyButton.Text = string.Format("{0} {1}", LangLibrary.GetText("Vip.Yearly"), _products[(int)Subscription.Yearly].FormattedPrice);
        }
    }

	/// <summary>
	/// Buttons stay locked until the store answers; they are unlocked whether the request succeeds
	/// or fails, and on failure the labels stay unpriced.
	/// </summary>
	void RequestProductsData()
	{
		LockButtons();
		InAppPurchases.RequestProductsData(_products, (sender, args) =>
		{
			UnlockButtons();
			if (args.Succeeded)
			{
				UpdatePrices();
			}
		});
	}

	void LockButtons()
    {
		for (int i = 0; i < _buyButtons.Length; ++i)
		{
			if (_buyButtons[i] == null)
			{
				continue;
			}
			_buyButtons[i].LockInterface();
		}
	}

	void UnlockButtons()
    {
		for (int i = 0; i < _buyButtons.Length; ++i)
		{
			if (_buyButtons[i] == null)
			{
				continue;
			}
			_buyButtons[i].UnlockInterface();
		}
	}

	/// <summary>
	/// Starts a purchase by hiding the dialog; the actual store call happens in
	/// InvokePurchaseProcess once the hide animation has finished.
	/// </summary>
	void TryPurchase(Subscription subscription)
	{
		// Refuses a second purchase while one is under way; _purchaseIdInProgress is only reset
		// after the response's waiting control closes.
		if (_purchaseIdInProgress >= 0)
		{
			Debug.LogError("Buying subscription when another purchase is not finished is not allowed!");
			return;
		}
		_purchaseIdInProgress = (int)subscription;

		// A product the store marked Invalid triggers a fresh product request instead of a
		// purchase, and the in-progress id is cleared so the player can try again.
		if (!_freeMode && _products[_purchaseIdInProgress].State == InAppProductState.Invalid)
    	{
			// Try request subscriptions data again
			_purchaseIdInProgress = -1;
			RequestProductsData();
			return;
		}

		_cps = new ManualCrossPromoSuppressionStrategy(true);
        AdvertisingManager.Instance.SuppressCrossPromo(_cps);
        // The waiting control is attached to the dialogs camera, and the response handlers close
        // it again.
        _waiting = GameplayHelper.CreateWaitingControl(SceneController.Instance.DialogsPool.Camera.transform);

        // Subscribed before AnimateOut so the hide callback cannot be missed.
        OnHided += InvokePurchaseProcess;
        AnimateOut(CloseBehavior.TemoraryHide);
	}

	void InvokePurchaseProcess()
    {
        // Unsubscribes first so a later hide, such as one for a restore, does not start another
        // purchase.
        OnHided -= InvokePurchaseProcess;
        // Switched on explicitly so the waiting control under this camera is visible while the
        // dialog is hidden.
        SceneController.Instance.DialogsPool.Camera.gameObject.SetActive(true);
        // The store call waits until the waiting control has finished appearing; free mode runs a
        // fake two-second purchase instead.
        _waiting.Show(() =>
        {
			if (_freeMode)
			{
                // The coroutine runs on HiveFoundation rather than on this dialog, whose object
                // may be hidden at this point.
                HiveFoundation.Instance.StartCoroutine(FreeSimulation());
            }
            else
            {
                if (_startupSubscription)
                {
                    AnalyticsHelper.StartupSubscriptionDialog.OnPurchasing();
                }
				InAppPurchases.PurchaseProduct(_products[_purchaseIdInProgress], InAppProducts.GetPayload(), OnPurchaseResponse);
			}
		});
    }

	/// <summary>
	/// Handles both real and simulated purchase results. Whatever the outcome, it releases
	/// cross-promo suppression and closes the waiting control, then brings the dialog back; on
	/// success it also queues the celebration and the auto-close.
	/// </summary>
	protected virtual void OnPurchaseResponse(object sender, InAppEventArgs args)
	{
		if (_cps != null)
		{
			_cps.Release();
			_cps = null;
		}
        if (args.Succeeded)
        {
            Player.Instance.LastVipReward = Player.Instance.SafeUtcNow;
			AppDelegate.UpdateSubscriptionStatus();
			AppDelegate.ApplySubscriptionRewards();
            Player.Instance.SaveToFile();
			if (GameSession.Current != null)
			{
				// A session already running began with standard money, so only the difference up
				// to the premium starting money is added.
				GameSession.Current.Money += GameConst.STARTING_MONEY_VIP - GameConst.STARTING_MONEY;
			}

			// Store purchase analytics are skipped for simulated free-mode purchases.
			if (!_freeMode)
			{
                AnalyticsHelper.OnPurchase(_products[_purchaseIdInProgress], args);

                if (_startupSubscription)
                {
                    AnalyticsHelper.StartupSubscriptionDialog.OnPurchased();
                }
            }

            // Products are compared by reference with the shared InAppProducts entries, which is
            // how the weekly plan is told apart into trial_compact, trial_full or weekly.
            if (_products[_purchaseIdInProgress] == InAppProducts.WeeklySubscription)
            {
				if (_compact)
				{
					_result = "trial_compact";
				}
				else if (_trialActive)
				{
					_result = "trial_full";
				}
				else
				{
					_result = "weekly";
				}
            }
			else if (_products[_purchaseIdInProgress] == InAppProducts.MonthlySubscription)
			{
				_result = "monthly";
			}
			else if (_products[_purchaseIdInProgress] == InAppProducts.YearlySubscription)
			{
				_result = "yearly";
			}

			// Reports the purchase now, so a later close adds no second event.
			SendAnalytics();

			// The celebration is attached to the next OnOpened, so it plays only after AnimateIn
			// below brings the dialog back.
			OnOpened += () =>
			{
				// Touch input is turned off for the celebration and the two-second auto-close that
				// follows.
				SceneController.Instance.TouchEnabled = false;
				var confetti = GameplayHelper.ExplodeConfetti(1.6f);
				confetti.gameObject.layer = 8;
				var flash = GameplayHelper.ScreenFlash(Palette.VipYellow);
				flash.gameObject.layer = 8;
				MoneyPuff.Show(
					MoneyPuff.Types.Advices,
					GameConst.CONSUL_VIP_BONUS,
					Help.Translate(_consul.transform.position, 0f, 0, -5),
					Gameplay.Instance == null ? new Vector3(DScreen.Center.x, DScreen.ZeroPoint.y - 50f, -10f) : Gameplay.Instance.ConsulButton.transform.position,
					0f, null, 8
				);
				// The coin puff is given a tenth of the coin bonus (integer division), and it
				// flies to the game's coin position or, with no gameplay, above the screen.
				MoneyPuff.Show(
					MoneyPuff.Types.Coins,
					GameConst.COINS_VIP_BONUS / 10,
					Help.Translate(_gems.transform.position, 0f, 0, -5),
					Gameplay.Instance == null ? new Vector3(DScreen.Center.x, DScreen.MaxPoint.y + 50f, -10f) : Gameplay.Instance.CoinsPosition,
					0f, null, layer: 8
				);

				// On close the effects drop back to layer 0 so any that remain are no longer drawn
				// with the dialog.
				OnClosed += () =>
				{
					if (confetti != null)
					{
						confetti.gameObject.layer = 0;
					}
					if (flash != null)
					{
						flash.gameObject.layer = 0;
					}
				};

                SoundManager.Instance.PlaySfx("Audio/SFX/event_war_won");
                HiveFoundation.Instance.StartCoroutine(DelayedClose(2f, DialogResult.Positive));
			};
        }
		// Runs on success and on failure alike: the dialog reappears, and only then is the
		// purchase id freed for another attempt.
		_waiting.Close(() =>
        {
        	gameObject.SetActive(true);
			AnimateIn();
			_purchaseIdInProgress = -1;
        });
    }

	/// <summary>
	/// Follows the same hide, wait and store-call steps as TryPurchase, but without the in-progress
	/// check.
	/// </summary>
	void TryRestorePurchase()
	{
		_cps = new ManualCrossPromoSuppressionStrategy(true);
        AdvertisingManager.Instance.SuppressCrossPromo(_cps);
        _waiting = GameplayHelper.CreateWaitingControl(SceneController.Instance.DialogsPool.Camera.transform);

        OnHided += InvokeRestoreProcess;
        AnimateOut(CloseBehavior.TemoraryHide);
	}

	void InvokeRestoreProcess()
    {
        OnHided -= InvokeRestoreProcess;
        SceneController.Instance.DialogsPool.Camera.gameObject.SetActive(true);
        _waiting.Show(() =>
        {
			if (_freeMode)
			{
                HiveFoundation.Instance.StartCoroutine(FreeRestoreSimulation());
            }
			else
			{
				if (_startupSubscription)
                {
                    AnalyticsHelper.StartupSubscriptionDialog.OnRestoringPurchases();
                }
				// Taken just before the restore so the response can tell whether the restore
				// itself turned the subscription on.
				_subscriptionActiveBeforeRestore = InAppProducts.SubscriptionActive;
				InAppPurchases.RestorePurchases(OnRestoreResponse);
			}
		});
    }

	bool _subscriptionActiveBeforeRestore;
	/// <summary>
	/// A restore is celebrated only when something was gained. Unlike a purchase, it never sets
	/// _result or sends analytics.
	/// </summary>
	protected virtual void OnRestoreResponse(object sender, InAppEventArgs args)
	{
		if (_cps != null)
		{
			_cps.Release();
			_cps = null;
		}
        if (args.Succeeded)
        {
			// True only when no subscription was active before and one is active now; if one was
			// already active, this stays false unless a no-ads product is found.
			bool hasActiveSubscriptionAfterRestore = !_subscriptionActiveBeforeRestore && InAppProducts.SubscriptionActive;
			// Restoring the no-ads product turns ads off and also counts as a success for the
			// celebration.
			if (args.FindProduct(InAppProducts.NoAds.Identifier) != null)
			{
				Player.Instance.NoAds = true;
				hasActiveSubscriptionAfterRestore = true;
			}

			AppDelegate.UpdateSubscriptionStatus();
			Player.Instance.SaveToFile();
			// The startup completion event is only sent for real restores that gained something.
			if (!_freeMode && _startupSubscription && hasActiveSubscriptionAfterRestore)
            {
                AnalyticsHelper.StartupSubscriptionDialog.OnRestoringComplete();
            }

			// A restore that gains nothing simply shows the dialog again with no celebration or
			// auto-close.
			if (hasActiveSubscriptionAfterRestore)
			{
				OnOpened += () =>
				{
					SceneController.Instance.TouchEnabled = false;
					var confetti = GameplayHelper.ExplodeConfetti(1.6f);
					confetti.gameObject.layer = 8;
					var flash = GameplayHelper.ScreenFlash(Palette.VipYellow);
					flash.gameObject.layer = 8;
					OnClosed += () =>
					{
						if (confetti != null)
						{
							confetti.gameObject.layer = 0;
						}
						if (flash != null)
						{
							flash.gameObject.layer = 0;
						}
					};

                    SoundManager.Instance.PlaySfx("Audio/SFX/event_war_won");
                    HiveFoundation.Instance.StartCoroutine(DelayedClose(2f, DialogResult.Positive));
				};
			}
        }
		// The in-progress purchase id is not touched here because restores never set it.
		_waiting.Close(() =>
        {
        	gameObject.SetActive(true);
			AnimateIn();
        });
    }

	/// <summary>
	/// Sends a single custom Unity Analytics event with the session count, the result string and
	/// which of the three links were tapped; later calls do nothing.
	/// </summary>
	void SendAnalytics()
	{
		if (_analyticsSent)
		{
			return;
		}

        var eventName = "vip_screen_is_used";
        var parameters = new Dictionary<string, object>();
        parameters.Add("session_sumber", Player.Instance.TotalSessions);
		parameters.Add("result", _result);
        parameters.Add("autorenewable_clicked", _viewDescr);
        parameters.Add("privacy_policy_clicked", _viewPolicy);
        parameters.Add("terms_of_use_clicked", _viewTerms);
        Analytics.CustomEvent(eventName, parameters);

		_analyticsSent = true;
    }

    /// <summary>
    /// The coroutine runs on HiveFoundation so the wait does not depend on this dialog's own object
    /// staying active. It re-enables cross-promo autoshow for startup dialogs before reporting the
    /// close.
    /// </summary>
    IEnumerator DelayedClose(float delay, DialogResult res)
    {
        yield return new WaitForSeconds(delay);
        if (_startupSubscription)
        {
            AdvertisingManager.Instance.AutoshowCrossPromoOnResume = true;
        }
        Shown = false;
        OnCloseHandler(res);
    }

	/// <summary>
	/// Waits two seconds to mimic the store, then feeds an Ok result with no product data through
	/// the normal purchase handler.
	/// </summary>
	IEnumerator FreeSimulation()
	{
		yield return new WaitForSeconds(2f);
		OnPurchaseResponse(this, new InAppEventArgs(InAppResultCodes.Ok, null));
    }

	/// <summary>
	/// Supplies an empty product array rather than null, so the no-ads lookup in OnRestoreResponse
	/// finds nothing and, in free mode, only a newly active subscription triggers the celebration.
	/// </summary>
	IEnumerator FreeRestoreSimulation()
	{
		yield return new WaitForSeconds(2f);
		OnRestoreResponse(this, new InAppEventArgs(InAppResultCodes.Ok, null) { Products = new InAppProduct[0] });
    }
}
