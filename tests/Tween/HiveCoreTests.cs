/*
 * Exercises Hive runtime pieces against a simulated engine: prefab and ScriptableObject
 * singletons, the frame-time averager, request matching for native replies, the Newtonsoft
 * serializers, and the unsupported-platform paths of toasts and the rate dialog. The nested Panel,
 * Settings and path classes give the generic singleton bases concrete types whose Init calls can
 * be observed. The constructor resets the singletons' static fields because xUnit builds a new
 * instance for every test, so a cached singleton would otherwise carry over into the next test.
 */
using System;
using System.IO;
using Hive;
using Hive.Json;
using Hive.NativeDialogs;
using Hive.NativeToasts;
using Hive.Serializers;
using Hive.Singletons;
using Hive.TimeUtils;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HiveCoreTests : EngineTest
{
    public class Panel : UnityPrefabSingleton<Panel, PanelPath>
    {
        public GameObject InitRoot;
        /// <summary>
        /// Keeps the root handed to Init so a test can check that it is the instantiated copy, not
        /// the prefab asset.
        /// </summary>
        protected override void Init(GameObject root) { InitRoot = root; }
    }

    public class PanelPath : IPrefabPath
    {
        public string GetPrefabPath() { return "Prefabs/Panel"; }
    }

    public class Settings : ScriptableObjectSingleton<Settings, SettingsPath>
    {
        public int Inits;
        /// <summary>
        /// Counts Init calls, so a test can show the asset is initialised once however often
        /// Instance is read.
        /// </summary>
        protected override void Init() { Inits++; }
    }

    public class SettingsPath : IScriptableObjectPath
    {
        public string GetFolder() { return "Assets/Resources/Settings"; }
        public string GetObjectName() { return "GameSettings"; }
    }

    private class Request : NativeRequest
    {
        public Request(int id) : base(id) { }
    }

    public class Save
    {
        public string Name;
        public int Score;
        public Color Tint;
    }

    public HiveCoreTests()
    {
        // Each closed generic type has its own statics, so these fields are cleared on the exact
        // base types the singletons use.
        StaticState.Clear(typeof(UnityPrefabSingleton<Panel, PanelPath>), "applicationIsQuitting");
        StaticState.Clear(typeof(UnityPrefabSingleton<Panel, PanelPath>), "_instance");
        StaticState.Clear(typeof(ScriptableObjectSingleton<Settings, SettingsPath>), "_instance");
    }

    [Fact]
    public void UnityPrefabSingleton_uses_the_scene_object()
    {
        // A Panel already in the scene is returned instead of loading the prefab, and the choice
        // is logged with the object's name.
        var placed = new GameObject("placed").AddComponent<Panel>();
        Assert.Same(placed, Panel.Instance);
        Assert.Contains("Using _instance already created: placed", Logs);
    }

    [Fact]
    public void UnityPrefabSingleton_instantiates_its_prefab_once_and_stops_after_destruction()
    {
        var prefab = (GameObject)Resources.Load("Prefabs/Panel");
        // The loaded prefab gets a Panel so that Instance can return the Panel on the copy it
        // instantiates, which the next assertions tell apart from the asset.
        prefab.AddComponent<Panel>();

        var panel = Panel.Instance;
        Assert.NotSame(prefab, panel.gameObject);
        Assert.Same(panel.gameObject, panel.InitRoot);
        Assert.Same(panel, Panel.Instance);
        // The singleton must survive a scene load; the != check uses Unity's overloaded equality,
        // which treats destroyed objects as null.
        SceneManager.LoadScene("next");
        EngineLoop.Frame();
        Assert.True(panel != null);

        // After destruction, Instance returns null rather than instantiating the prefab again.
        UnityEngine.Object.Destroy(panel.gameObject);
        EngineLoop.Frame();
        Assert.Null(Panel.Instance);
    }

    [Fact]
    public void ScriptableObjectSingleton_creates_a_missing_asset_and_inits_it_once()
    {
        var settings = Settings.Instance;
        Assert.NotNull(settings);
        Assert.Same(settings, Settings.Instance);
        Assert.Equal(1, settings.Inits);
    }

    [Fact]
    public void BaseTimeManager_averages_frames_once_its_buffer_is_full()
    {
        // At a target rate of 4, the first three frames report their own delta; the fourth reports
        // the mean, (0.1 + 0.2 + 0.3 + 0.4) / 4 = 0.25.
        Application.targetFrameRate = 4;
        var clock = BaseTimeManager.Instance;
        foreach (var dt in new[] { 0.1f, 0.2f, 0.3f })
        {
            EngineLoop.Frame(dt);
            Assert.Equal(dt, clock.GetDeltaTime());
        }
        EngineLoop.Frame(0.4f);
        Assert.Equal(0.25f, clock.GetDeltaTime(), 5);
    }

    [Fact]
    public void RequestsDispatcher_matches_a_reply_to_its_request_once()
    {
        var dispatcher = new NativeRequestsDispatcher<Request>();
        var first = new Request(1);
        dispatcher.Add(first);
        dispatcher.Add(new Request(2));
        // A null request is accepted without error, but a second id 1 throws because ids must be
        // unique.
        dispatcher.Add(null);
        Assert.Throws<ArgumentException>(() => dispatcher.Add(new Request(1)));

        JsonNode json;
        Request request;
        // Replies match by requestId and the match is consumed, so parsing id 1 again fails with a
        // null request.
        Assert.True(dispatcher.ParseJsonResponse("{\"requestId\":1,\"ok\":true}", out json, out request));
        Assert.Same(first, request);
        Assert.True(json.OptBoolean("ok", false));
        Assert.False(dispatcher.ParseJsonResponse("{\"requestId\":1}", out json, out request));
        Assert.Null(request);
        // A reply without requestId fails but still returns the parsed JSON.
        Assert.False(dispatcher.ParseJsonResponse("{\"ok\":true}", out json, out request));
        Assert.NotNull(json);
        Assert.False(dispatcher.ParseJsonResponse("", out json, out request));

        // Removal matches by id: a new Request(2) removes the stored one, leaving nothing for id
        // 2.
        Assert.True(dispatcher.Remove(new Request(2)));
        Assert.False(dispatcher.Remove(2));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Serializers_round_trip_a_colour_by_stream_and_by_string(bool bson)
    {
        var save = new Save { Name = "Ann", Score = 7, Tint = new Color(0.25f, 0.5f, 0.75f, 1) };
        object serializer = bson ? new NewtonsoftBsonSerializer() : new NewtonsoftJsonSerializer(new JsonSerializerSettings { Formatting = Formatting.Indented });
        var stream = new MemoryStream();
        ((IStreamSerializer)serializer).Serialize(stream, save);
        var byStream = (Save)((IStreamSerializer)serializer).Deserialize(new MemoryStream(stream.ToArray()), typeof(Save));
        var text = ((IStringSerializer)serializer).Serialize(save);
        // Only JSON must have a string form equal to its stream bytes decoded as UTF-8; BSON is
        // checked by round trip alone.
        if (!bson) Assert.Equal(System.Text.Encoding.UTF8.GetString(stream.ToArray()), text);
        var byString = (Save)((IStringSerializer)serializer).Deserialize(text, typeof(Save));
        foreach (var copy in new[] { byStream, byString })
        {
            Assert.Equal(save.Name, copy.Name);
            Assert.Equal(save.Score, copy.Score);
            Assert.Equal(save.Tint, copy.Tint);
        }
    }

    [Fact]
    public void Toasts_need_a_started_Hive_and_off_Android_are_unsupported_and_show_nothing()
    {
        // Toasts throw InvalidOperationException until a Hive host has been built and run.
        Assert.Throws<InvalidOperationException>(() => ToastsManager.ShowText("early"));
        HiveFoundation.CreateHost().BuildAndRun();
        int logs = Logs.Count;
        Assert.False(ToastsManager.Supported);
        ToastsManager.ShowText("Saved");
        Assert.Equal(logs, Logs.Count);
    }

    [Fact]
    public void RateDialog_is_unsupported_and_Show_does_nothing()
    {
        HiveFoundation.CreateHost().BuildAndRun();
        int logs = Logs.Count;
        Assert.False(RateDialog.Supported);
        RateDialog.Show();
        Assert.Equal(logs, Logs.Count);
    }
}
