/*
 * The scene-wide singleton kept across scenes: it owns the action manager, the dialogs pool, the
 * tk2d camera and the touch switch.
 */
using Hive.Singletons;
using UnityEngine;

namespace Alpha
{
	public class SceneController : UnitySingleton<SceneController>
	{
		/// <summary>
		/// True once the application is quitting (or the controller is gone); from then on nothing
		/// may reach the controller, so teardown creates no new one.
		/// </summary>
		public static bool IsShuttingDown { get; private set; }

		public Tween.ActionManager ActionManager { get; private set; }

		public DialogsPool DialogsPool { get; private set; }

		/// <summary>
		/// The scene camera, at the native 720×1280 resolution; DScreen reads its metrics.
		/// </summary>
		public tk2dCamera tk2dCamera { get; private set; }

		/// <summary>
		/// False: taps reach nothing.
		/// </summary>
		public bool TouchEnabled
		{
			get { return TouchScript.TouchManager.Enabled; }
			set { TouchScript.TouchManager.Enabled = value; }
		}

		private void Awake()
		{
			IsShuttingDown = false;
			DontDestroyOnLoad(gameObject);
			ActionManager = gameObject.AddComponent<Tween.ActionManager>();
			GameObject camera = new GameObject("Camera");
			camera.transform.SetParent(transform, false);
			tk2dCamera = camera.AddComponent<tk2dCamera>();
			DialogsPool = gameObject.AddComponent<DialogsPool>();
			// The back key reaches the dialogs even before any screen captures it.
			if (FindObjectOfType<BackButtonHelper>() == null)
			{
				gameObject.AddComponent<BackButtonHelper>();
			}
		}

		private void OnApplicationQuit()
		{
			IsShuttingDown = true;
		}

		private void OnDestroy()
		{
			IsShuttingDown = true;
		}
	}
}
