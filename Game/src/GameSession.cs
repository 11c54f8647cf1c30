/*
 * Holds the game in progress: its state, money, turns, fees, factions, disasters and free-form
 * state values, with static Current as the live session. Serialize and Deserialize write and read
 * the fields in one fixed order, led by a version string, and Save and Load pass the object to
 * StorageOld under the session file name. Load replaces Current, then switches to the main menu or
 * gameplay scene according to the restored state, and resets the game when the stored data cannot
 * be read. The money, turns and fee setters raise change events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Alpha;
using Hive;
using UnityEngine;

public class GameSession : ISerializable
{
	/// <summary>
	/// Stored as one byte with explicit values, so renumbering them would change what existing
	/// saves mean.
	/// </summary>
	public enum States : byte
	{
		Audience = 0,
		Question = 1,
		Report = 2,
		Result = 3,
		Passion = 4,
		War = 5,
		Cataclysm = 6,
		WarVictory = 8,
		MainMenu = 10,
		Splash = 11
	}

	public const string FILE_NAME = "session";

	public States State = States.MainMenu;

	private Factions _factions;

	private Disasters _disasters;

	/// <summary>
	/// int.MinValue marks money that is not yet set; the first read of Money replaces it with the
	/// VIP or normal starting amount.
	/// </summary>
	private int _money = int.MinValue;

	private int _turns = 1;

	public List<int> RemovedQuestions = new List<int>();

	private int _fee;

	private int _moneySpend;

	public int PlotsCount;

	public int RedFactionsCount;

	public bool SecurityBought;

	public bool SecurityKilled;

	public Faction LastAudienceFaction;

	public bool NeedToCheckEvents;

	public bool Defeated;

	public int OilBuildProgress;

	public int OilLastPayment = -1;

	public int GemsCollected;

	public int BuyMoneyMultiplier = 1;

	public int RateItDelay = GameConst.RATE_IT_DELAY;

	public int FreeReputationUsed;

	public int FreeMoneyUsed;

	public string Mark = string.Empty;

	public bool ResultReadyToSend;

	public bool ResultSend;

	/// <summary>
	/// Extra values, written after all the fixed fields.
	/// </summary>
	public Dictionary<string, SerializableValue> StateValues = new Dictionary<string, SerializableValue>();

	public static GameSession Current;

	public Factions Factions
	{
		get
		{
			if (_factions == null)
			{
				_factions = new Factions();
			}
			return _factions;
		}
		set
		{
			_factions = value;
		}
	}

	public Disasters Disasters
	{
		get
		{
			if (_disasters == null)
			{
				_disasters = new Disasters();
			}
			return _disasters;
		}
		set
		{
			_disasters = value;
		}
	}

	public int Money
	{
		get
		{
			if (_money == int.MinValue)
			{
				_money = (Player.Instance.Vip ? GameConst.STARTING_MONEY_VIP : GameConst.STARTING_MONEY);
			}
			return _money;
		}
		set
		{
			// The event carries the new value and is raised before the field changes.
			Events.Instance.Raise(new MoneyChangedEvent(value));
			_money = value;
		}
	}

	public int Turns
	{
		get
		{
			return _turns;
		}
		set
		{
			Events.Instance.Raise(new TurnsChangedEvent(value));
			_turns = value;
		}
	}

	public int Fee
	{
		get
		{
			return _fee;
		}
		set
		{
			Events.Instance.Raise(new FeeChangedEvent(value));
			// Lowering the fee counts the difference as spent: going from 50 to 30 adds 20 both to
			// this session's MoneySpend and to the player's lifetime total. Raising it records
			// nothing.
			if (_fee > value)
			{
				int spent = _fee - value;
				MoneySpend += spent;
				Player.Instance.TotalMoneySpend += spent;
			}
			_fee = value;
		}
	}

	/// <summary>
	/// Clears the fee without the event or the spending record that the setter would make.
	/// </summary>
	public void ResetFee()
	{
		_fee = 0;
	}

	public int MoneySpend
	{
		get
		{
			return _moneySpend;
		}
		set
		{
			// Achievement progress grows by the difference, so setting a lower value passes a
			// negative step.
			AchievementProgress.IncreaseBy("BudgetMaster", value - _moneySpend);
			_moneySpend = value;
		}
	}

	public GameSession()
	{
	}

	public GameSession(BinaryReader reader)
	{
		Deserialize(reader);
	}

	/// <summary>
	/// Replaces an existing key instead of throwing as Dictionary.Add would.
	/// </summary>
	public void AddValue(string key, SerializableValue value)
	{
		if (StateValues.ContainsKey(key))
		{
			StateValues[key] = value;
		}
		else
		{
			StateValues.Add(key, value);
		}
	}

	/// <summary>
	/// Seconds left until the coin bundle offer timestamp, never negative: a stamp 90 seconds ahead
	/// gives 90, and a past one gives 0. Both times are compared in UTC.
	/// </summary>
	public float GetCoinsBundleSaleTime()
	{
		DateTime now = Player.Instance.SafeUtcNow;
		float seconds = (float)Player.Instance.CoinsBundleOfferTimeStamp.ToUniversalTime().Subtract(now).TotalSeconds;
		if (seconds < 0f)
		{
			seconds = 0f;
		}
		return seconds;
	}

	public void ResetCoinsBundleSaleTime()
	{
		Player.Instance.CoinsBundleOfferTimeStamp = Player.Instance.SafeUtcNow;
	}

	public void Save()
	{
		StorageOld.Save(this, FILE_NAME);
	}

	public bool Load()
	{
		// Without a save, the main menu opens and false is returned. With one, a fresh Current is
		// filled, and the scene switch happens in LoadFromSave.
		if (StorageOld.FileExists(FILE_NAME))
		{
			Current = new GameSession();
			Current.LoadFromSave();
			return true;
		}
		SceneTranslatorManager.Instance.SwitchScene("MainMenu", new LinearSceneTranslator(LinearSceneTranslator.Type.Left));
		return false;
	}

	private void LoadFromSave()
	{
		// If the read fails, the game is reset and the main menu is shown.
		if (StorageOld.Load(Current, FILE_NAME))
		{
			if (State == States.MainMenu)
			{
				SceneTranslatorManager.Instance.SwitchScene("MainMenu", new LinearSceneTranslator(LinearSceneTranslator.Type.Left));
			}
			else
			{
				SceneTranslatorManager.Instance.SwitchScene("Gameplay", new LinearSceneTranslator(LinearSceneTranslator.Type.Left));
			}
			return;
		}
		Debug.LogError("Backup corrupted to so we just loading the main menu. Sorry for that :(");
		GameplayHelper.ResetGame();
		SceneTranslatorManager.Instance.SwitchScene("MainMenu", new LinearSceneTranslator(LinearSceneTranslator.Type.Left));
	}

	public void Serialize(BinaryWriter writer)
	{
		// The version string comes first so Deserialize can reject data written by another
		// version.
		writer.Write(GameConst.VERSION.ToString());
		writer.Write((byte)State);
		writer.Write(_money);
		writer.Write(_turns);
		writer.Write(_fee);
		writer.Write(_moneySpend);
		writer.Write(PlotsCount);
		writer.Write(RedFactionsCount);
		writer.Write(SecurityBought);
		writer.Write(SecurityKilled);
		writer.Write(BuyMoneyMultiplier);
		writer.Write(GemsCollected);
		writer.Write(FreeReputationUsed);
		writer.Write(FreeMoneyUsed);
		writer.Write(RateItDelay);
		// A missing faction is written as -1, which Deserialize reads as none.
		if (LastAudienceFaction == null)
		{
			writer.Write(-1);
		}
		else
		{
			writer.Write(LastAudienceFaction.Id);
		}
		writer.Write(RemovedQuestions.Count);
		foreach (int removedQuestion in RemovedQuestions)
		{
			writer.Write(removedQuestion);
		}
		writer.Write(Mark);
		Factions.Serialize(writer);
		Disasters.Serialize(writer);
		writer.Write(OilLastPayment);
		writer.Write(OilBuildProgress);
		writer.Write(Defeated);
		writer.Write(NeedToCheckEvents);
		// The root control saves its state here, before StateValues is written, so anything it
		// adds through AddValue goes into this same save.
		if (Gameplay.Instance != null && Gameplay.Instance.RootControl != null)
		{
			Gameplay.Instance.RootControl.SaveState(this);
		}
		// A null dictionary is saved as zero entries.
		if (StateValues == null)
		{
			writer.Write(0);
			return;
		}
		writer.Write(StateValues.Count);
		foreach (KeyValuePair<string, SerializableValue> stateValue in StateValues)
		{
			writer.Write(stateValue.Key);
			stateValue.Value.Serialize(writer);
		}
	}

	public void Deserialize(BinaryReader reader)
	{
		// On a version mismatch nothing else is read, and all fields keep their current values.
		if (new Version(reader.ReadString()) != GameConst.VERSION)
		{
			return;
		}
		State = (States)reader.ReadByte();
		_money = reader.ReadInt32();
		_turns = reader.ReadInt32();
		_fee = reader.ReadInt32();
		_moneySpend = reader.ReadInt32();
		PlotsCount = reader.ReadInt32();
		RedFactionsCount = reader.ReadInt32();
		SecurityBought = reader.ReadBoolean();
		SecurityKilled = reader.ReadBoolean();
		BuyMoneyMultiplier = reader.ReadInt32();
		GemsCollected = reader.ReadInt32();
		FreeReputationUsed = reader.ReadInt32();
		FreeMoneyUsed = reader.ReadInt32();
		RateItDelay = reader.ReadInt32();
		// The faction id is read here but resolved only after Factions is rebuilt, since the
		// lookup needs the loaded factions.
		int lastFactionId = reader.ReadInt32();
		int removedCount = reader.ReadInt32();
		for (int i = 0; i < removedCount; i++)
		{
			RemovedQuestions.Add(reader.ReadInt32());
		}
		Mark = reader.ReadString();
		_factions = new Factions(reader);
		_disasters = new Disasters(reader);
		if (lastFactionId >= 0)
		{
			LastAudienceFaction = Factions[lastFactionId];
		}
		OilLastPayment = reader.ReadInt32();
		OilBuildProgress = reader.ReadInt32();
		Defeated = reader.ReadBoolean();
		NeedToCheckEvents = reader.ReadBoolean();
		int valuesCount = reader.ReadInt32();
		if (valuesCount <= 0)
		{
			return;
		}
		for (int j = 0; j < valuesCount; j++)
		{
			// Uses Add, so a key that is already present throws; the dictionary is expected to be
			// empty at this point.
			StateValues.Add(reader.ReadString(), new SerializableValue(reader));
		}
	}
}
