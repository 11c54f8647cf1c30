/*
 * Builds a vertical, round-style carousel of labelled counters from the player's lifetime totals
 * and the Game Center achievements, all read once in Awake. LoadItem creates each counter and
 * appends it to _items in call order, and the carousel spacing comes from the last counter's
 * height. Update then rewrites the first counter every frame with a play time that includes the
 * running session.
 */
using System;
using System.Collections.Generic;
using Alpha;
using Hive.GameCenter;
using UnityEngine;

public class MMStatisticPage : MMPage
{
	private KButton _backButton;

	/// <summary>
	/// Counters in creation order; index 0 must stay the play-time item because Update writes to
	/// it.
	/// </summary>
	private List<TitledCounter> _items = new List<TitledCounter>();

	private void Awake()
	{
		CreateHeader(LangLibrary.GetText("Stats.Title"));
		_backButton = CreateBackButton();
		_backButton.OnPressed += delegate
		{
			_mm.SwithToPage(MainMenuPages.General);
		};
		float top = _guiTopLevel - 50f;
		float bottom = GameConst.GUI_BOTTOM_STD + 50f;
		CarrouselListBox carrouselListBox = new GameObject("Scroll").AddComponent<CarrouselListBox>();
		Vector2 colliderSize = new Vector2(DScreen.RefSize.x * 0.8f, 0f);
		// Counts gained achievements; entries that are not Achievement objects are skipped.
		int gainedAchievements = 0;
		AchievementsCollection achievements = GameCenter.Achievements;
		for (int i = 0; i < achievements.Count; i++)
		{
			Achievement achievement = achievements[i] as Achievement;
			if (achievement != null && achievement.Gained)
			{
				gainedAchievements++;
			}
		}
		// A DateTime formatted as HH:mm:ss shows only the hour of the day. Update replaces this
		// text each frame with a total-hours count, for example 26:05:03.
		LoadItem("Time", LangLibrary.GetText("Stats.TimeSpend"), new DateTime(Player.Instance.InGameTicks).ToString("HH:mm:ss"));
		LoadItem("Turns", LangLibrary.GetText("Stats.Turns"), Player.Instance.TotalTurns.ToString());
		LoadItem("Turns", LangLibrary.GetText("Stats.LongestRule"), Player.Instance.LongestRule.ToString());
		LoadItem("Money", LangLibrary.GetText("Stats.MoneySpend"), Help.FormatMoney(Player.Instance.TotalMoneySpend));
		LoadItem("Money", LangLibrary.GetText("Stats.MoneyIncome"), Help.FormatMoney(Player.Instance.TotalMoneyIncome));
		LoadItem("Consul", LangLibrary.GetText("Stats.ConsulUsed"), Player.Instance.ConsulUsed.ToString());
		LoadItem("Revolutions", LangLibrary.GetText("Stats.Revolutions"), Player.Instance.Revolutions.ToString());
		LoadItem("Plots", LangLibrary.GetText("Stats.PlotsRemoved"), Player.Instance.PlotsRemoved.ToString());
		LoadItem("Achievements", LangLibrary.GetText("Stats.AchievementsGained"), $"{gainedAchievements} / {achievements.Count}");
		LoadItem("YesAnswers", LangLibrary.GetText("Stats.Yes"), Player.Instance.YesAnswers.ToString());
		LoadItem("NoAnswers", LangLibrary.GetText("Stats.No"), Player.Instance.NoAnswers.ToString());
		LoadItem("Audience", LangLibrary.GetText("Stats.Audience"), Player.Instance.AllAudienceCount.ToString());
		LoadItem("Warnings", LangLibrary.GetText("Stats.Warnings"), Player.Instance.WarningsCount.ToString());
		LoadItem("GoldCross", LangLibrary.GetText("Stats.GoldCross"), Player.Instance.GoldCrossGained.ToString());
		LoadItem("Jails", LangLibrary.GetText("Stats.FactionsJailed"), Player.Instance.TotalJails.ToString());
		LoadItem("Bribes", LangLibrary.GetText("Stats.Bribes"), Player.Instance.TotalBribes.ToString());
		LoadItem("Passions", LangLibrary.GetText("Stats.PassionsAccepted"), Player.Instance.PopularPassionsAccepted.ToString());
		LoadItem("Passions", LangLibrary.GetText("Stats.PassionsDeclined"), Player.Instance.PopularPassionsDeclined.ToString());
		LoadItem("SecurityKilled", LangLibrary.GetText("Stats.SecurityHired"), Player.Instance.SecurityHired.ToString());
		LoadItem("SecurityKilled", LangLibrary.GetText("Stats.SecurityKilled"), Player.Instance.SecurityKilled.ToString());
		LoadItem("WarsVictored", LangLibrary.GetText("Stats.WarsVictored"), Player.Instance.WarsVictored.ToString());
		LoadItem("WarsDefeated", LangLibrary.GetText("Stats.WarsDefeated"), Player.Instance.WarsDefeated.ToString());
		LoadItem("Plagues", LangLibrary.GetText("Stats.Plagues"), Player.Instance.Plagues.ToString());
		TitledCounter titledCounter = LoadItem("Cataclysms", LangLibrary.GetText("Stats.Cataclysms"), Player.Instance.Cataclysms.ToString());
		carrouselListBox.transform.parent = transform;
		// Centers the carousel halfway between 50 below the header line and 50 above the standard
		// bottom line.
		carrouselListBox.transform.localPosition = new Vector3(DScreen.Center.x, bottom + (top - bottom) * 0.5f, 0f);
		carrouselListBox.Orientation = CarrouselMenu.ScrollOrientation.Vertical;
		carrouselListBox.Style = CarrouselMenu.ScrollStyle.Round;
		// Each step is one counter height plus 30, and the touch area is 7.9 steps tall. iPhone X
		// gets 10 more per step and 80 more height.
		carrouselListBox.DistanceStep = titledCounter.Size.y + 30f;
		carrouselListBox.ScaleStep = 0.3f;
		colliderSize = DScreen.RefSize * 0.8f;
		colliderSize.y = carrouselListBox.DistanceStep * 7.9f;
		if (Hive.iPhone.IsIPhoneX)
		{
			carrouselListBox.DistanceStep += 10f;
			colliderSize.y += 80f;
		}
		carrouselListBox.ColliderSize = colliderSize;
		carrouselListBox.AddChilds(_items.ToArray());
		carrouselListBox.Load();
		// After Load creates the side colliders, both are set to the screen width and made 50
		// shorter than the right one was. The left one is then shifted up 25 and the right one
		// down 25.
		carrouselListBox.LeftCollider.size = carrouselListBox.RightCollider.size = new Vector2(DScreen.Size.x, carrouselListBox.RightCollider.size.y - 50f);
		carrouselListBox.LeftCollider.offset += new Vector2(0f, 25f);
		carrouselListBox.RightCollider.offset -= new Vector2(0f, 25f);
	}

	/// <summary>
	/// Load runs before the value is assigned; the counter is kept in _items so the carousel can
	/// take it.
	/// </summary>
	private TitledCounter LoadItem(string name, string title, string value)
	{
		TitledCounter titledCounter = new GameObject(name).AddComponent<TitledCounter>();
		titledCounter.TextColor = Color.white;
		titledCounter.TitleColor = Palette.TextGray;
		titledCounter.TitleText = title;
		titledCounter.Load();
		titledCounter.Text = value;
		_items.Add(titledCounter);
		return titledCounter;
	}

	protected override void Update()
	{
		// Stored play ticks plus SafeUtcNow ticks minus AppDelegate.SessionTicks. With one stored
		// hour and a session mark ten minutes back, the counter reads 1:10:00.
		TimeSpan playTime = new TimeSpan(Player.Instance.InGameTicks + (Player.Instance.SafeUtcNow.Ticks - AppDelegate.SessionTicks));
		// TotalHours is not capped at 24; minutes and seconds are padded to two digits.
		_items[0].Text = $"{(int)playTime.TotalHours}:{playTime.Minutes:00}:{playTime.Seconds:00}";
		base.Update();
	}
}
