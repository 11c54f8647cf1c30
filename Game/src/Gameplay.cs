/*
 * The game screen's root: its GUI, the consul, oil and video-ads buttons, the ads plane, war and
 * cataclysm effects, the open report, and the turn: the next question, its answer and report.
 */
using System.Collections;
using Alpha;
using UnityEngine;

public class Gameplay : MonoBehaviour
{
	/// <summary>
	/// The game screen while it exists; null otherwise.
	/// </summary>
	public static Gameplay Instance { get; private set; }

	/// <summary>
	/// The report open on screen; null when none.
	/// </summary>
	public ReportControl RootControl { get; set; }

	public OilButton OilButton { get; private set; }

	public KSpriteButton ConsulButton { get; private set; }

	/// <summary>
	/// World position of the coins counter.
	/// </summary>
	public Vector3 CoinsPosition
	{
		get { return _coins.transform.position; }
	}

	private GameObject _gui;

	/// <summary>
	/// The bottom line of the GUI: consul button, fee and oil button.
	/// </summary>
	private GameObject _bottom;

	private TitledCounter _money;
	private TitledCounter _turns;
	private TitledCounter _fee;
	private TitledCounter _coins;
	private KText _consulCount;
	private KSlicedButton _videoButton;
	private AdsPlane _adsPlane;
	private ShurikenMesh _fog;
	private bool _war;

	/// <summary>
	/// The question on screen and its dialog; null when none is up.
	/// </summary>
	private Question _question;
	private MessageDialog _questionDialog;

	private void Awake()
	{
		Instance = this;
		QuestControl.Instance.HideButton(false);
		// The back key leaves the game for the main menu: the session is kept in the MainMenu state
		// (the next save stores it so), and Play there starts a new game.
		BackButtonHelper.Instance.Capture(this, () =>
		{
			GameSession.Current.State = GameSession.States.MainMenu;
			SceneTranslatorManager.Instance.SwitchScene("MainMenu", new LinearSceneTranslator(LinearSceneTranslator.Type.Left));
		});

		var session = GameSession.Current;
		_gui = new GameObject("GUI");
		_gui.transform.parent = transform;
		var top = new GameObject("Top");
		top.transform.parent = _gui.transform;
		top.transform.localPosition = new Vector3(0f, DScreen.MaxPoint.y - GameConst.GUI_TOP - 40f, 0f);
		_money = CreateCounter(top, "Gameplay.Money", DScreen.ZeroPoint.x + DScreen.Size.x * 0.2f, Help.FormatMoney(session.Money));
		_turns = CreateCounter(top, "Stats.Turns", DScreen.Center.x, session.Turns.ToString());
		_coins = CreateCounter(top, "Gameplay.Coins", DScreen.MaxPoint.x - DScreen.Size.x * 0.2f, Player.Instance.StarCoins.ToString());

		_bottom = new GameObject("Bottom");
		_bottom.transform.parent = _gui.transform;
		_fee = CreateCounter(_bottom, "Gameplay.Fee", DScreen.Center.x, Help.FormatMoney(session.Fee));

		ConsulButton = new GameObject("ConsulButton").AddComponent<KSpriteButton>();
		ConsulButton.transform.parent = _bottom.transform;
		ConsulButton.transform.localPosition = new Vector3(DScreen.ZeroPoint.x + DScreen.Size.x * 0.15f, 0f, 0f);
		ConsulButton.CollectionPath = "Atlases/Gameplay/Gameplay";
		ConsulButton.NormalSpritePath = "ConsulIcon";
		ConsulButton.NormalColor = Color.white;
		ConsulButton.Load();
		ConsulButton.OnPressed += delegate { UseConsul(); };
		_consulCount = new GameObject("Count").AddComponent<KText>();
		_consulCount.transform.parent = ConsulButton.transform;
		_consulCount.transform.localPosition = new Vector3(0f, -60f, -1f);
		_consulCount.FontPath = "Fonts/PT_Sans-Regular";
		_consulCount.FontSize = 30;
		_consulCount.Color = Palette.GreenConsul;
		_consulCount.Text = Player.Instance.Consul.ToString();
		_consulCount.Load();

		OilButton = new GameObject("OilButton").AddComponent<OilButton>();
		OilButton.transform.parent = _bottom.transform;
		OilButton.transform.localPosition = new Vector3(DScreen.MaxPoint.x - DScreen.Size.x * 0.15f, 0f, 0f);
		OilButton.Load();
		FixGUI();

		if (!Player.Instance.NoAds)
		{
			_videoButton = new GameObject("VideoButton").AddComponent<KSlicedButton>();
			_videoButton.transform.parent = _gui.transform;
			_videoButton.transform.localPosition = new Vector3(DScreen.Center.x, DScreen.MaxPoint.y - GameConst.GUI_TOP_SECOND - 40f, 0f);
			_videoButton.CollectionPath = "Atlases/Gameplay/Gameplay";
			_videoButton.NormalSpritePath = "Rect";
			_videoButton.FontPath = "Fonts/PT_Sans-Regular";
			_videoButton.FontSize = 30;
			_videoButton.Text = "+" + Help.FormatMoney(GameConst.VUNGLE_BONUS);
			_videoButton.NormalColor = Palette.RewardedVideo;
			_videoButton.TextColor = Color.white;
			_videoButton.Load();
			_videoButton.OnPressed += delegate { ShowRewardedVideo("gameplay_video_button"); };
		}

		Events.Instance.AddListener<MoneyChangedEvent>(OnMoneyChanged);
		Events.Instance.AddListener<TurnsChangedEvent>(OnTurnsChanged);
		Events.Instance.AddListener<FeeChangedEvent>(OnFeeChanged);
	}

	/// <summary>
	/// Shows again what the restored session was in: a war, a cataclysm, an open report or the
	/// result; in the audience or on a question, the next question is asked. The ads plane comes
	/// after a while.
	/// </summary>
	private void Start()
	{
		var session = GameSession.Current;
		if (session.State == GameSession.States.Result)
		{
			PlayMusic();
			HideGui();
			BackButtonHelper.Instance.Free(this);
			var result = new GameObject("ResultControl");
			result.transform.parent = transform;
			result.AddComponent<ResultControl>().Load();
			return;
		}

		_war = session.State == GameSession.States.War;
		if (session.Disasters.Cataclysm.IsActive)
			StartCataclysmEffect(session.Disasters.Cataclysm.SubType == Disaster.SubTypes.Plague);
		else
			PlayMusic();
		if (session.State == GameSession.States.Report)
			ReportControl.Restore(session);
		else if (session.State == GameSession.States.Audience || session.State == GameSession.States.Question)
			AskQuestion();
		if (!Player.Instance.NoAds)
			StartCoroutine(SpawnAdsPlane());
	}

	private void Update()
	{
		// The player's coins and consuls change without an event.
		var coins = Player.Instance.StarCoins.ToString();
		if (_coins.Text != coins)
			_coins.Text = coins;
		var consul = Player.Instance.Consul.ToString();
		if (_consulCount.Text != consul)
			_consulCount.Text = consul;
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
		Events.Instance.RemoveListener<MoneyChangedEvent>(OnMoneyChanged);
		Events.Instance.RemoveListener<TurnsChangedEvent>(OnTurnsChanged);
		Events.Instance.RemoveListener<FeeChangedEvent>(OnFeeChanged);
		BackButtonHelper.Instance.Free(this);
	}

	private TitledCounter CreateCounter(GameObject line, string titleKey, float x, string value)
	{
		var counter = new GameObject(titleKey).AddComponent<TitledCounter>();
		counter.transform.parent = line.transform;
		counter.transform.localPosition = new Vector3(x, 0f, 0f);
		counter.TextColor = Color.white;
		counter.TitleColor = Palette.TextGray;
		counter.TitleText = LangLibrary.GetText(titleKey);
		counter.Load();
		counter.Text = value;
		return counter;
	}

	private void OnMoneyChanged(MoneyChangedEvent e)
	{
		_money.Text = Help.FormatMoney(e.Money);
	}

	private void OnTurnsChanged(TurnsChangedEvent e)
	{
		_turns.Text = e.Turns.ToString();
	}

	private void OnFeeChanged(FeeChangedEvent e)
	{
		_fee.Text = Help.FormatMoney(e.Fee);
	}

	/// <summary>
	/// After a report: the staged interstitial, then the next question.
	/// </summary>
	public void NextTurn()
	{
		AdHelper.ShowStagedInterstitial();
		AskQuestion();
	}

	/// <summary>
	/// Asks the first question of the database not yet answered in this session; with none left the
	/// game ends. The question stays on the game screen, not in the dialogs pool, so the consul
	/// button can be used while it is up; one already up stays as it is.
	/// </summary>
	private void AskQuestion()
	{
		if (_question != null)
			return;
		var session = GameSession.Current;
		_question = DataBase.Instance.Questions.Find(q => !session.RemovedQuestions.Contains(q.Id));
		if (_question == null)
		{
			GameplayHelper.EndGame();
			return;
		}
		session.State = GameSession.States.Question;
		SoundManager.Instance.PlaySfx(Audio.QuestionSfx);
		ShowQuestion();
	}

	/// <summary>
	/// Shows the open question, with the consul's advice once one was spent on it.
	/// </summary>
	private void ShowQuestion()
	{
		var question = _question;
		_questionDialog = Dialogs.QuestionDialog(question, IsAdvised(question), res => OnAnswered(question, res == DialogResult.Positive));
		_questionDialog.transform.parent = transform;
		_questionDialog.transform.localPosition = new Vector3(DScreen.Center.x, DScreen.Center.y, -10f);
		_questionDialog.AnimateIn();
	}

	private static bool IsAdvised(Question question)
	{
		SerializableValue advised;
		return GameSession.Current.StateValues.TryGetValue("Advice", out advised) && (int)advised == question.Id;
	}

	/// <summary>
	/// The answer is paid from the treasury as spending, may leave its mark, counts a day and the
	/// lifetime statistics and opens its report.
	/// </summary>
	private void OnAnswered(Question question, bool isPositive)
	{
		var answer = isPositive ? question.Positive : question.Negative;
		var session = GameSession.Current;
		_question = null;
		session.RemovedQuestions.Add(question.Id);
		session.Money -= answer.Cost;
		session.MoneySpend += answer.Cost;
		Player.Instance.TotalMoneySpend += answer.Cost;
		GameplayHelper.SaveMark(answer.Mark);
		session.Turns++;
		Player.Instance.TotalTurns++;
		Player.Instance.AllAudienceCount++;
		if (isPositive)
			Player.Instance.YesAnswers++;
		else
			Player.Instance.NoAnswers++;
		var report = new GameObject("Report").AddComponent<ReportControl>();
		report.transform.parent = transform;
		report.Load(answer, isPositive);
	}

	/// <summary>
	/// With consuls left and a question up not yet advised, offers to spend one; spent, the question
	/// shows how each answer changes each faction's reputation.
	/// </summary>
	private void UseConsul()
	{
		if (Player.Instance.Consul <= 0 || _question == null || IsAdvised(_question))
			return;
		var question = _question;
		SceneController.Instance.DialogsPool.ShowDialog(UseConsulDialog.Show(res =>
		{
			if (res != DialogResult.Positive || _question != question)
				return;
			Player.Instance.Consul--;
			Player.Instance.ConsulUsed++;
			GameSession.Current.AddValue("Advice", question.Id);
			Destroy(_questionDialog.gameObject);
			ShowQuestion();
		}, Audio.ConsulSfx));
	}

	public void HideGui()
	{
		_gui.SetActive(false);
	}

	/// <summary>
	/// Places the bottom GUI at GameConst.GUI_BOTTOM.
	/// </summary>
	public void FixGUI()
	{
		_bottom.transform.localPosition = new Vector3(0f, GameConst.GUI_BOTTOM, 0f);
	}

	/// <summary>
	/// A watched video pays GameConst.VUNGLE_BONUS into the session.
	/// </summary>
	private void ShowRewardedVideo(string analyticsKey)
	{
		AdHelper.ShowRewaredVideo(analyticsKey, watched =>
		{
			if (!watched || this == null)
				return;
			GameSession.Current.FreeMoneyUsed++;
			GameSession.Current.Money += GameConst.VUNGLE_BONUS;
			GameplayHelper.ShowMoneyBonus(GameConst.VUNGLE_BONUS, transform, Help.Translate(_money.transform.position, 0f, -80f, -5f));
		});
	}

	public void DestroyVideoAdsButton()
	{
		if (_videoButton != null)
			Destroy(_videoButton.gameObject);
		_videoButton = null;
	}

	/// <summary>
	/// A plane that flies across the screen; tapping it offers the rewarded video.
	/// </summary>
	private IEnumerator SpawnAdsPlane()
	{
		yield return new WaitForSeconds(GameConst.ADS_PLANE_DELAY);
		if (Player.Instance.NoAds)
			yield break;

		var plane = new GameObject("AdsPlane");
		plane.transform.parent = transform;
		plane.transform.localPosition = new Vector3(DScreen.MaxPoint.x + 100f, DScreen.Center.y + DScreen.Size.y * 0.25f, -2f);
		plane.AddComponent<BoxCollider2D>().size = new Vector2(200f, 100f);
		_adsPlane = plane.AddComponent<AdsPlane>();
		_adsPlane.FlySpeed = 100f;
		var sprite = new GameObject("Sprite").AddComponent<KSprite>();
		sprite.transform.parent = plane.transform;
		sprite.transform.localPosition = Vector3.zero;
		sprite.Load("Atlases/Gameplay/Gameplay", "AdsPlane");
		_adsPlane.TapGesture.Tapped += delegate
		{
			if (!SceneController.Instance.DialogsPool.TapReaches(_adsPlane))
				return;
			DestroyAdsPlane();
			ShowRewardedVideo("gameplay_ads_plane");
		};
	}

	public void DestroyAdsPlane()
	{
		StopAllCoroutines();
		if (_adsPlane != null)
			Destroy(_adsPlane.gameObject);
		_adsPlane = null;
	}

	public void StartWar()
	{
		_war = true;
		GameSession.Current.State = GameSession.States.War;
		PlayMusic();
	}

	public void StopWarEffect()
	{
		if (!_war)
			return;
		_war = false;
		PlayMusic();
	}

	/// <summary>
	/// Covers the screen with fog (yellow for a plague) and plays the disaster music.
	/// </summary>
	public void StartCataclysmEffect(bool isPlague)
	{
		if (_fog != null)
			return;
		_fog = GameplayHelper.GenerateMist(isPlague ? Palette.PlagueFog : Palette.Fog, null);
		PlayMusic();
	}

	public void StopCataclysmEffect()
	{
		if (_fog == null)
			return;
		GameplayHelper.DispelMist(_fog);
		_fog = null;
		PlayMusic();
	}

	private void PlayMusic()
	{
		SoundManager.Instance.PlayMusic(_fog != null ? Audio.CataclysmBgm : _war ? Audio.WarBgm : Audio.MainBackBgm);
	}
}
