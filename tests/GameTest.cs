using System.Linq;
using System.Reflection;
using TouchScript;
using UnityEngine;

/// <summary>
/// A game test: Boot starts the game the way the host does (the first scene's AppDelegate with
/// its LoadingSplash); the helpers tap, press back and find what the screen shows.
/// </summary>
public abstract class GameTest : EngineTest
{
    protected AppDelegate Boot(float seconds = 1f)
    {
        var splash = new GameObject("LoadingSplash").AddComponent<LoadingSplash>();
        var root = new GameObject("AppDelegate");
        root.SetActive(false);
        var app = root.AddComponent<AppDelegate>();
        typeof(AppDelegate).GetField("_loadingSplash", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(app, splash);
        root.SetActive(true);
        Wait(seconds);
        return app;
    }

    /// <summary>Every active text on screen.</summary>
    protected static string[] Texts()
    {
        return Object.FindObjectsOfType(typeof(tk2dTextMesh)).Cast<tk2dTextMesh>().Select(t => t.text).ToArray();
    }

    /// <summary>Taps the active tappable object whose own or child text is the given one, then lets a second pass.</summary>
    protected static void Tap(string text, float seconds = 1f)
    {
        var mesh = Object.FindObjectsOfType(typeof(tk2dTextMesh)).Cast<tk2dTextMesh>().First(t => t.text == text);
        var target = mesh.transform;
        while (target != null && target.GetComponent<TouchScript.Gestures.TapGesture>() == null) target = target.parent;
        TouchManager.Tap(target.gameObject);
        Wait(seconds);
    }

    protected static void Tap(Component target, float seconds = 1f)
    {
        TouchManager.Tap(target.gameObject);
        Wait(seconds);
    }

    protected static void Back(float seconds = 1f)
    {
        EngineLoop.PressKey(KeyCode.Escape);
        Wait(seconds);
    }
}
