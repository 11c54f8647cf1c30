// The host stand-in: it loads the first scene (the AppDelegate with its LoadingSplash), runs the
// engine's frames and plays the phone: taps, the back key, pause/resume and the network. After
// each command it prints the screen: every active object that shows text or takes a tap. It also
// plays the privacy SDK's notice that the player asked for their personal data to be deleted.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Hive.LLSdk;
using TouchScript;
using TouchScript.Gestures;
using UnityEngine;

static class Program
{
    const float SettleSeconds = 1f;

    static List<GameObject> _screen = new List<GameObject>();

    static void Main()
    {
        LoadFirstScene();
        EngineLoop.Run(SettleSeconds);
        PrintScreen();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            if (!Run(words)) break;
            PrintScreen();
        }
        if (!EngineLoop.Quitting) Quit();
    }

    /// <summary>The first scene: AppDelegate's serialized field is filled before it wakes, as Unity does.</summary>
    static void LoadFirstScene()
    {
        var splash = new GameObject("LoadingSplash").AddComponent<LoadingSplash>();
        var root = new GameObject("AppDelegate");
        root.SetActive(false);
        var appDelegate = root.AddComponent<AppDelegate>();
        typeof(AppDelegate).GetField("_loadingSplash", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(appDelegate, splash);
        root.SetActive(true);
    }

    static bool Run(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                int n;
                if (words.Length < 2 || !int.TryParse(words[1], out n) || n < 1 || n > _screen.Count)
                    Console.WriteLine("tap N: N is a number from the screen list");
                else if (!TouchManager.Tap(_screen[n - 1]))
                    Console.WriteLine("nothing takes a tap there");
                EngineLoop.Run(SettleSeconds);
                return true;
            case "back":
                EngineLoop.PressKey(KeyCode.Escape);
                EngineLoop.Run(SettleSeconds);
                return true;
            case "wait":
                float seconds;
                if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    Console.WriteLine("wait SECONDS");
                else
                    EngineLoop.Run(seconds);
                return true;
            case "pause":
                EngineLoop.Pause(true);
                return true;
            case "resume":
                EngineLoop.Pause(false);
                EngineLoop.Run(SettleSeconds);
                return true;
            case "offline":
            case "online":
                EngineLoop.SetInternetReachability(words[0] == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
                return true;
            case "deletedata":
                LLPrivacyManager.DetectPersonalDataDeleting();
                return true;
            case "quit":
                Quit();
                return false;
            default:
                Console.WriteLine("commands: tap N, back, wait SECONDS, pause, resume, offline, online, deletedata, quit");
                return true;
        }
    }

    /// <summary>The app goes to the background (it saves there) and closes.</summary>
    static void Quit()
    {
        EngineLoop.Pause(true);
        EngineLoop.Quit();
    }

    /// <summary>Numbers every active object that shows text or takes a tap; a tappable object
    /// shows the text of everything below it.</summary>
    static void PrintScreen()
    {
        _screen = new List<GameObject>();
        foreach (var root in EngineLoop.RootObjects) Collect(root.transform);
        Console.WriteLine(EngineLoop.Paused ? "--- screen (paused) ---" : "--- screen ---");
        for (int i = 0; i < _screen.Count; i++)
        {
            var go = _screen[i];
            bool tappable = go.GetComponent<TapGesture>() != null;
            var text = TextOf(go.transform, tappable);
            Console.WriteLine("{0,3}{1} {2}", i + 1, tappable ? " [tap]" : "      ", text.Length > 0 ? text : "(" + go.name + ")");
        }
    }

    static void Collect(Transform node)
    {
        var go = node.gameObject;
        if (!go.activeInHierarchy) return;
        if (go.GetComponent<TapGesture>() != null)
        {
            _screen.Add(go);
            return;
        }
        if (go.GetComponent<tk2dTextMesh>() != null) _screen.Add(go);
        foreach (Transform child in node) Collect(child);
    }

    static string TextOf(Transform node, bool withChildren)
    {
        var texts = new List<string>();
        var mesh = node.GetComponent<tk2dTextMesh>();
        if (mesh != null && !string.IsNullOrEmpty(mesh.text)) texts.Add(mesh.text.Replace("\n", " "));
        if (withChildren)
        {
            foreach (Transform child in node)
            {
                if (!child.gameObject.activeInHierarchy) continue;
                var text = TextOf(child, true);
                if (text.Length > 0) texts.Add(text);
            }
        }
        return string.Join(" | ", texts);
    }
}
