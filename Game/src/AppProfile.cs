/*
 * The application's profile settings: its bundle id (the application identifier) and the cheat
 * mode switch. Loaded from the Resources/Settings/AppProfile asset, or made with defaults when the
 * game ships none: cheat mode then stays off.
 */
using Hive.Singletons;

public class AppProfile : ScriptableObjectSingleton<AppProfile, AppProfilePath>
{
	public string BundleId
	{
		get { return UnityEngine.Application.identifier; }
	}

	/// <summary>
	/// True: no interstitials, and the subscription dialog simulates free purchases and restores.
	/// </summary>
	public bool CheatMode { get; set; }
}

/// <summary>
/// Where the AppProfile asset lives.
/// </summary>
public class AppProfilePath : IScriptableObjectPath
{
	public string GetFolder()
	{
		return "Resources/Settings";
	}

	public string GetObjectName()
	{
		return "AppProfile";
	}
}
