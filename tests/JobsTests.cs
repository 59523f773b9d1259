/*
 * One test a job of the loading scene, through the scripts as the game joins them, with frames
 * played by the engine stand-in and HTTP only to TestServer. Static state means one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Engine, PlayerPrefs, GameEvents and Globals state is static and carries from test to test, so
/// tests reset Globals.config, the LocalData cache or listeners themselves where it matters.
/// </summary>
public class JobsTests
{
    // 5 ms frames: a request's 10 s timeout lasts about 2000 frames, a few seconds of real time.
    static void RunUntil(Func<bool> done)
    {
        // The 3000-frame cap stops a wait that never ends, so the test fails on its asserts
        // instead of hanging.
        for (int i = 0; i < 3000 && !done(); i++)
        {
            MonoBehaviour.RunFrame(0.005f);
            // The sleep gives the thread-pool request from WWW real time to finish between frames.
            Thread.Sleep(1);
        }
    }

    static void Frames(int count, float deltaTime)
    {
        // No sleeping, so this only suits frames that wait on no HTTP answer.
        for (int i = 0; i < count; i++) MonoBehaviour.RunFrame(deltaTime);
    }

    [Fact]
    public void HostRunsTheSceneUntilTheLoaderHides()
    {
        TestServer.Pages["/host"] = "{\"picture\": \"p\", \"index\": 0}";
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Program.Main(new[] { TestServer.Url + "host" });
        // Main returns once the loader hides; index 0 is expected to give type True and picture p
        // gives main p.php.
        Assert.Contains("Loading 100%\nConfig: main p.php, type True", output.ToString());
    }

    [Theory]
    [InlineData("{\"picture\": \"p\", \"index\": 0}", "p.php", true)]
    [InlineData("{\"picture\": \"p\", \"index\": 2}", "p.php", false)]
    [InlineData("not json", null, null)]
    [InlineData(null, null, null)]
    public void SettingsBecomeConfigAndAreDispatched(string body, string main, bool? type)
    {
        // A null body leaves the path out of Pages, so TestServer answers 404.
        TestServer.Pages["/settings"] = body;
        Globals.config = null;
        // The string "none" marks "not yet dispatched", so a null payload from a failed or
        // non-JSON answer still ends the wait.
        object payload = "none";
        GameEvents.EventData handler = data => payload = data;
        GameEvents.addListener(GameEvents.LOAD_MAIN_CONFIG, handler);
        HTTPRequest.CreateRequest().Get(TestServer.Url + "settings", HTTPParser.MainConfigParse);
        RunUntil(() => payload as string != "none");
        // Removed so that later tests' dispatches don't write into this closure.
        GameEvents.removeListener(GameEvents.LOAD_MAIN_CONFIG, handler);
        // The dispatched object must be the very one stored in Globals.config, or both null.
        Assert.Same(Globals.config, payload);
        Assert.Equal((main, type), (Globals.config?.main, Globals.config?.type));
    }

    [Theory]
    [InlineData(", \"eraseInfo\": true", "")]
    [InlineData("", "stored")]
    public void GameCoreStoresTheUserOnceSettingsLoad(string extra, string suc)
    {
        StorageManager.SaveUserInfo(new UserInfo { Suc = "stored" });
        TestServer.Pages["/history/museum/italy"] = "{\"picture\": \"p\", \"index\": 1" + extra + "}";
        Globals.DATA = TestServer.Url + "history/museum/italy";
        Globals.config = null;
        new GameObject("GameCore").AddComponent<GameCore>();
        // Awake loads the stored user before any frame runs, so Suc is already "stored".
        Assert.Equal("stored", GameCore.Instance.User.Suc);
        RunUntil(() => Globals.config != null);
        // With eraseInfo true the saved Suc is expected to become empty; without it, "stored"
        // survives the resave.
        Assert.Equal(suc, StorageManager.LoadUserInfo().Suc);
    }

    [Fact]
    public void LoaderFillsSlowlyThenHidesForGood()
    {
        // Steps any coroutines still in the static list from earlier tests before this loader
        // starts.
        MonoBehaviour.RunFrame(1f);
        LoaderView view = Program.Loader(out Text text, out Image image);
        Frames(4, 1f);
        Assert.Equal(("Loading 50%", 0.5f), (text.text, image.fillAmount));
        // A Config with type false doesn't take the fast path, so the slow fill goes on.
        GameEvents.Dispatch(GameEvents.LOAD_MAIN_CONFIG, new Config { type = false });
        Frames(5, 1f);
        Assert.True(view.gameObject.activeSelf);
        Frames(1, 1f);
        // The loader is still shown after five more one-second frames and hides on the sixth.
        Assert.False(view.gameObject.activeSelf);
        GameEvents.Dispatch(GameEvents.ENGINE_CHANGE_STATE, null);
        // Events after hiding: the frame that follows must leave the text at Loading 100%.
        view.FastClose();
        Frames(1, 1f);
        Assert.Equal("Loading 100%", text.text);
    }

    [Theory]
    [InlineData("LOAD_MAIN_CONFIG", null)]
    [InlineData("LOAD_MAIN_CONFIG", true)]
    [InlineData("ENGINE_CHANGE_STATE", null)]
    public void LoaderFinishesFastOnNullOrTypeTrueConfigOrEngineChange(string eventName, bool? type)
    {
        MonoBehaviour.RunFrame(0.1f);
        LoaderView view = Program.Loader(out Text text, out Image image);
        // Nine 0.1 s frames, 0.9 s of slow filling before the event.
        Frames(9, 0.1f);
        GameEvents.Dispatch(eventName, type == null ? null : new Config { type = type.Value });
        // Five 0.25 s frames, 1.25 s, in which the fast finish must reach full and hide.
        Frames(5, 0.25f);
        Assert.False(view.gameObject.activeSelf);
        Assert.Equal(("Loading 100%", 1f), (text.text, image.fillAmount));
    }

    [Fact]
    public void SplashFillsTheScreenHeight()
    {
        SplashView splash = Program.Splash();
        Assert.Equal((10000f, (float)Screen.height), (splash.rect.sizeDelta.x, splash.rect.sizeDelta.y));
    }

    [Fact]
    public void RequestsCallBackWithTheBodyOrClientErrorUnlessTest()
    {
        byte[] data = Encoding.UTF8.GetBytes("body");
        HTTPResponse[] responses = new HTTPResponse[5];
        // /echo gives "GET  ": method, empty X-Token, empty body, joined by single spaces.
        HTTPRequest.CreateRequest().Get(TestServer.Url + "echo", r => responses[0] = r);
        HTTPRequest.CreateRequest().POST(TestServer.Url + "echo", data, r => responses[1] = r);
        HTTPRequest.CreateRequest().POST(TestServer.Url + "echo", data, new Dictionary<string, string> { { "X-Token", "t" } }, r => responses[2] = r);
        // The 404 comes back as ClientError with WWW's status line "404 Not Found" as message.
        HTTPRequest.CreateRequest().Get(TestServer.Url + "missing", r => responses[3] = r);
        HTTPRequest hanging = HTTPRequest.CreateRequest();
        hanging.TIME_OUT = 1;
        // /hang never answers, so this one ends by timeout, expected as ClientError with an empty
        // message.
        hanging.Get(TestServer.Url + "hang", r => responses[4] = r);
        bool testCalledBack = false;
        HTTPRequest test = HTTPRequest.CreateRequest();
        test.TEST = true;
        WWW www = test.Get(TestServer.Url + "echo", r => testCalledBack = true);
        RunUntil(() => Array.TrueForAll(responses, r => r != null) && www.isDone);
        // Two more frames give the TEST request frames in which a callback could wrongly arrive.
        Frames(2, 0.1f);
        Assert.Equal(("GET  ", false), (www.text, testCalledBack));
        Assert.Equal(new[] { "OK GET  ", "OK POST  body", "OK POST t body", "ClientError 404 Not Found", "ClientError " },
            Array.ConvertAll(responses, r => r.status + " " + r.message));
    }

    [Fact]
    public void UserStorageKeepsSucAndDefaultsToEmpty()
    {
        StorageManager.SaveUserInfo(new UserInfo { Suc = "abc" });
        Assert.Equal("abc", StorageManager.LoadUserInfo().Suc);
        PlayerPrefs.SetString("data", "{}");
        // "{}" has no Suc field, so Suc defaults to empty; after DeleteAll the key is gone and it
        // is empty too.
        Assert.Equal(string.Empty, StorageManager.LoadUserInfo().Suc);
        PlayerPrefs.DeleteAll();
        Assert.Equal(string.Empty, StorageManager.LoadUserInfo().Suc);
    }

    [Fact]
    public void LocalDataReadsTheAssetTrimmedOrIsEmpty()
    {
        string asset = Path.Combine(AppContext.BaseDirectory, "Resources", "LocalData.asset");
        Directory.CreateDirectory(Path.GetDirectoryName(asset));
        File.Delete(asset);
        FieldInfo instance = typeof(LocalData).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
        // Clearing the private cached instance makes the next LocalData.Instance load the asset
        // again.
        instance.SetValue(null, null);
        Assert.Equal(string.Empty, LocalData.Instance.OneSignalKey);
        File.WriteAllText(asset, "MonoBehaviour:\n  m_EditorClassIdentifier: Assembly-CSharp::LocalData\n"
            + "  _OneSignalKey: ' key '\n  _OneSignalProject: project\n  _YandexMetrics: metrics\n");
        instance.SetValue(null, null);
        LocalData local = LocalData.Instance;
        Assert.Equal(("key", "project", "metrics"), (local.OneSignalKey, local.OneSignalProject, local.YandexMetrics));
    }

    [Fact]
    public void EventsReachTheirHandlersUntilRemoved()
    {
        List<object> seen = new List<object>();
        GameEvents.EventData first = data => seen.Add(data);
        GameEvents.EventData second = data => seen.Add("second");
        GameEvents.addListener("test", first);
        GameEvents.addListener("test", second);
        GameEvents.Dispatch("test", 1);
        GameEvents.removeListener("test", second);
        GameEvents.Dispatch("test", 2);
        // An event with no handlers does nothing and must not throw.
        GameEvents.Dispatch("no handlers", 3);
        // Handlers run in the order they were added; second is gone before the dispatch of 2.
        Assert.Equal(new object[] { 1, "second", 2 }, seen);
    }

    [Fact]
    public void UnixTimeIsNow()
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // One second either way allows for the clock ticking between the two reads.
        Assert.InRange(Globals.GetUnixTime(), now - 1, now + 1);
    }
}
