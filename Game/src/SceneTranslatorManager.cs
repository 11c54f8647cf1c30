/*
 * Switches scenes: unloads the current scene's objects and creates the named scene's root.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTranslatorManager
{
	private static SceneTranslatorManager _instance;

	public static SceneTranslatorManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new SceneTranslatorManager();
			return _instance;
		}
	}

	/// <summary>
	/// Name of the scene on screen.
	/// </summary>
	public string CurrentScene { get; private set; }

	/// <summary>
	/// Switches to sceneName ("MainMenu" or "Gameplay"): the objects of the scene on screen go at
	/// the end of the frame (DontDestroyOnLoad ones stay) and the new scene's root is made at once.
	/// The translator only names the slide's direction; the switch is shown without a slide.
	/// </summary>
	public void SwitchScene(string sceneName, LinearSceneTranslator translator)
	{
		SceneManager.LoadScene(sceneName);
		CurrentScene = sceneName;

		var root = new GameObject(sceneName);
		if (sceneName == "MainMenu")
			root.AddComponent<MainMenuController>();
		else if (sceneName == "Gameplay")
			root.AddComponent<Gameplay>();
		else
			Debug.LogError("Unknown scene: " + sceneName);
	}
}
