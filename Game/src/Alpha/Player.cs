/*
 * The player's profile: settings, tutorial flags, currencies, rewards and lifetime statistics.
 * It is kept as JSON (Hive's NewtonsoftJsonSerializer) in player.json under persistentDataPath:
 * one object whose keys are the settable properties below. Vip and SafeUtcNow are not stored.
 */
using System;
using System.IO;
using System.Reflection;
using Hive.Serializers;
using Newtonsoft.Json;
using UnityEngine;

namespace Alpha
{
	public class Player
	{
		public const string FILE_NAME = "player.json";

		private static Player _instance;

		/// <summary>
		/// The file and JSON last read or written, so an unforced save of an unchanged profile to
		/// the same file is skipped.
		/// </summary>
		private string _savedPath;

		private string _savedJson;

		public static Player Instance
		{
			get { return _instance ?? (_instance = new Player()); }
		}

		/// <summary>
		/// A new profile: starting consuls and coins, sound on, every tutorial pending.
		/// </summary>
		public Player()
		{
			Language = "en-US";
			MusicEnabled = true;
			SfxEnabled = true;
			NotifyAboutAdviser = true;
			Consul = GameConst.STARTING_CONSUL;
			StarCoins = GameConst.STARTING_COINS;
			ResetTutorial();
		}

		#region settings

		/// <summary>
		/// SmartLocalization culture code, such as "en-US".
		/// </summary>
		public string Language { get; set; }

		public bool MusicEnabled { get; set; }

		public bool SfxEnabled { get; set; }

		public bool NotifyAboutAdviser { get; set; }

		#endregion

		#region tutorials (true: still to be shown)

		public bool MainTutorial { get; set; }

		public bool QuestionTutorial { get; set; }

		public bool SecondAudienceTutorial { get; set; }

		public bool ConsulTutorial { get; set; }

		/// <summary>
		/// Sets every tutorial pending again.
		/// </summary>
		public void ResetTutorial()
		{
			MainTutorial = true;
			QuestionTutorial = true;
			SecondAudienceTutorial = true;
			ConsulTutorial = true;
		}

		#endregion

		#region purchases, currencies and rewards

		public bool NoAds { get; set; }

		/// <summary>
		/// True while a subscription is active in the store.
		/// </summary>
		[JsonIgnore]
		public bool Vip
		{
			get { return InAppProducts.SubscriptionActive; }
		}

		public bool IsFoolSubscriptionShown { get; set; }

		public int Consul { get; set; }

		public int StarCoins { get; set; }

		public DateTime LastVipReward { get; set; }

		/// <summary>
		/// When the advices bonus was granted; null before.
		/// </summary>
		public DateTime? AdvicesBonusTime { get; set; }

		public bool AdvicesBonusRecieved { get; set; }

		public DateTime CoinsBundleOfferTimeStamp { get; set; }

		public bool ForcedCataclysm { get; set; }

		#endregion

		#region statistics

		/// <summary>
		/// Time played, in ticks.
		/// </summary>
		public long InGameTicks { get; set; }

		public int TotalSessions { get; set; }

		public int TotalTurns { get; set; }

		public int LongestRule { get; set; }

		public int TotalMoneySpend { get; set; }

		public int TotalMoneyIncome { get; set; }

		public int ConsulUsed { get; set; }

		public int Revolutions { get; set; }

		public int PlotsRemoved { get; set; }

		public int YesAnswers { get; set; }

		public int NoAnswers { get; set; }

		public int AllAudienceCount { get; set; }

		public int WarningsCount { get; set; }

		public int GoldCrossGained { get; set; }

		public int TotalJails { get; set; }

		public int TotalBribes { get; set; }

		public int PopularPassionsAccepted { get; set; }

		public int PopularPassionsDeclined { get; set; }

		public int SecurityHired { get; set; }

		public int SecurityKilled { get; set; }

		public int WarsVictored { get; set; }

		public int WarsDefeated { get; set; }

		public int Plagues { get; set; }

		public int Cataclysms { get; set; }

		#endregion

		/// <summary>
		/// The current UTC time.
		/// </summary>
		[JsonIgnore]
		public DateTime SafeUtcNow
		{
			get { return DateTime.UtcNow; }
		}

		/// <summary>
		/// Reads the profile into this object; path null means the default file. A missing file
		/// keeps the current values, and so does a file that cannot be read (the error is logged).
		/// </summary>
		public void LoadFromFile(string path)
		{
			path = path ?? DefaultPath;
			if (!File.Exists(path))
				return;
			try
			{
				string json = File.ReadAllText(path);
				var loaded = (Player)new NewtonsoftJsonSerializer().Deserialize(json, typeof(Player));
				foreach (PropertyInfo property in typeof(Player).GetProperties(BindingFlags.Public | BindingFlags.Instance))
				{
					if (property.CanWrite)
						property.SetValue(this, property.GetValue(loaded));
				}
				_savedPath = path;
				_savedJson = json;
			}
			catch (Exception e)
			{
				Debug.LogError("Cannot read the profile " + path + ": " + e.Message);
			}
		}

		/// <summary>
		/// Writes the profile; path null means the default file. Unless forced, a profile unchanged
		/// since it was last read or written is not written to it again.
		/// </summary>
		public void SaveToFile(string path = null, bool force = false)
		{
			path = path ?? DefaultPath;
			string json = new NewtonsoftJsonSerializer().Serialize(this);
			if (!force && path == _savedPath && json == _savedJson)
				return;
			File.WriteAllText(path, json);
			_savedPath = path;
			_savedJson = json;
		}

		private static string DefaultPath
		{
			get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
		}
	}
}
