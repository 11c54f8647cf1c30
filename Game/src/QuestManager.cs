/*
 * Keeps the quests' progress, a count per quest name, and saves it to and loads it from
 * quests.json under persistentDataPath: one JSON object of name -> count (Hive's
 * NewtonsoftJsonSerializer).
 */
using System;
using System.Collections.Generic;
using System.IO;
using Hive.Serializers;
using UnityEngine;

public class QuestManager
{
	public const string FILE_NAME = "quests.json";

	private static QuestManager _instance;

	public static QuestManager Instance
	{
		get { return _instance ?? (_instance = new QuestManager()); }
	}

	/// <summary>
	/// Progress by quest name.
	/// </summary>
	public Dictionary<string, int> Progress = new Dictionary<string, int>();

	/// <summary>
	/// Replaces the progress with the saved one; without a readable file it is left as it is.
	/// </summary>
	public void LoadProgress()
	{
		if (!File.Exists(FilePath))
			return;
		try
		{
			Progress = (Dictionary<string, int>)new NewtonsoftJsonSerializer().Deserialize(File.ReadAllText(FilePath), typeof(Dictionary<string, int>)) ?? new Dictionary<string, int>();
		}
		catch (Exception e)
		{
			Debug.LogError("Cannot read the quests' progress: " + e.Message);
		}
	}

	public void SaveProgress()
	{
		File.WriteAllText(FilePath, new NewtonsoftJsonSerializer().Serialize(Progress));
	}

	private static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
	}
}
