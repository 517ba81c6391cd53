// One test a job of the hub (../shared/DESIGN.md), through the player's hub scene, then the rules the jobs rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using FairyGUI;
using HyperCasual;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test shares the static engine state, the one local HTTP server and the captured console.
/// The assembly attribute above runs the tests one at a time, so two tests never touch that state
/// at once.
/// </summary>
public class HubTests
{
    static readonly string Root = FindRoot(AppContext.BaseDirectory);
    /// <summary>
    /// Collects everything written to the console once StartServer redirects it, the stub's
    /// Debug.Log and Debug.LogError lines included, so tests can search engine output.
    /// </summary>
    static readonly StringWriter Log = new StringWriter();
    /// <summary>
    /// Static initializers run in textual order, so Root and Log exist before StartServer redirects
    /// the console into Log.
    /// </summary>
    static readonly int Port = StartServer();
    /// <summary>
    /// xUnit makes a new instance for every test, so each test starts with its own empty temporary
    /// directory. Boot hands it to Hub.Start, and the pack test expects downloaded bundles there.
    /// </summary>
    string persist = Directory.CreateTempSubdirectory("hub").FullName;

    /// <summary>
    /// Walks up from the build output to the first directory that holds src/Resources. With no such
    /// ancestor the walk reaches null, Path.Combine throws, and the type fails to initialize.
    /// </summary>
    static string FindRoot(string dir) => Directory.Exists(Path.Combine(dir, "src", "Resources")) ? dir : FindRoot(Path.GetDirectoryName(dir));

    static int StartServer()
    {
        // Binding to port 0 lets the OS choose a free port; stopping at once frees that number for
        // Server.Start.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Server.Start(port, 800);
        Environment.SetEnvironmentVariable("WEB_HOST", "http://127.0.0.1:" + port);
        // StringWriter is not thread-safe, so the synchronized wrapper serializes console writes
        // from any thread into Log.
        Console.SetOut(TextWriter.Synchronized(Log));
        return port;
    }

    /// <summary>A new app run: the hub scene built by the player, with the activity's answers and the settings given.</summary>
    void Boot(string config, params (string key, string value)[] extra)
    {
        // Reading Port makes sure the static initializers, and with them the server and the
        // WEB_HOST redirect, have run before the app starts.
        Assert.True(Port > 0);
        // Quit first destroys every object, running OnDestroy on awake components, and clears the
        // frame queues and open bundles. The static resets come after it, so anything those
        // OnDestroy calls change is reset as well.
        Engine.Quit();
        EventManager.GetInstance.RemoveAllEvent();
        ADManager.Dispose();
        // Quit does not reach CopyFile's private static saveDownLoad, so reflection sets it back
        // to null. If the field is renamed, GetField returns null and this line throws
        // NullReferenceException.
        typeof(CopyFile).GetField("saveDownLoad", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        CopyFile.Inspect = new[] { 1, 1, 0, 1, 1, 0, 1, 1, 1 };
        AndroidJavaObject.Calls.Clear();
        AndroidJavaObject.Answers.Clear();
        // The {0} in GetIconURL is a format slot; the icon test's expected URL for n44/1 shows it
        // filled with 1.
        var settings = new Dictionary<string, string>
        {
            ["local"] = "SaveBall,HoleBall,PianoGame", ["SceneIndex"] = config, ["GetIconCount"] = "2",
            ["GetIconURL"] = "http://icons.example/{0}.png", ["getDefaultFeeInfo"] = "true",
        };
        // The indexer overwrites, so an extra pair replaces a default with the same key or adds a
        // new one. For example, the platform test swaps getDefaultFeeInfo "true" for "false" and
        // GetIconCount "2" for "0".
        foreach (var (key, value) in extra) settings[key] = value;
        Hub.Start(settings, Root, persist);
    }

    static GComponent Tile(int i) => Hub.Find("n40/" + i).asCom;
    static MovieClip Clip(int i) => Tile(i).GetChild("n42").asLoader.movieClip;
    /// <summary>
    /// The stub changes the active scene only in a frame tick. Progress goes 0.3, 0.6, 0.9 over
    /// three frames and the scene activates on the fourth, so tests Wait before reading it.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// In the stub, GameObject.Find sees only active objects named exactly Music, so a missing or
    /// inactive Music object makes this throw NullReferenceException.
    /// </summary>
    static AudioSource Music => GameObject.Find("Music").GetComponent<AudioSource>();

    [Fact]
    public void HomeScreenLaysOutTheConfiguredTiles()
    {
        Boot("4,9,5,2,8,7");
        Hub.Wait(1.3);
        Assert.True(Hub.Find("").visible);
        // Six configured games fill six of the eight tiles, and the rest are expected hidden. Data
        // must hold boxed ints, because a string "4" or a long 4 does not equal the int in the
        // expected array.
        Assert.Equal(new object[] { 4, 9, 5, 2, 8, 7, null, null }, Enumerable.Range(0, 8).Select(i => Tile(i).visible ? Tile(i).data : null));
        Assert.Equal("ui://MainScene/gxqdzzV", Tile(0).GetChild("n42").asLoader.url);
        Assert.Equal("ui://MainScene/gxqdzz#CN", Tile(0).GetChild("n53").asLoader.url);
        Assert.Equal(2, Tile(0).GetController("Hot").selectedIndex);
        Assert.Equal(3, Tile(1).GetController("NameIndex").selectedIndex);
        Assert.Null(Tile(4).GetChild("n53").asLoader.url);
        Assert.True(Hub.Find("n21").visible);
        Assert.Equal("http://icons.example/1.png", Hub.Find("n44/1").asLoader.url);
        Assert.False(Hub.Find("n44/2").visible);
        Assert.Equal(560, Hub.Find("list").height);
        Assert.StartsWith("资源", UIPackage.strings["MainUI-n47"]);
        Hub.Click("n44/1");
        // The stub records a Java call as its name with the arguments joined by ", ", so clicking
        // icon 1 is expected to log OnIconClicked(1).
        Assert.Contains("OnIconClicked(1)", AndroidJavaObject.Calls);
    }

    [Fact]
    public void BuyButtonAndListHeightFollowThePlatform()
    {
        Boot("1,4,5,9", ("getDefaultFeeInfo", "false"), ("GetIconCount", "0"));
        Hub.Wait(1.3);
        // Compared with the first test, the buy button is expected hidden and the list 603 high
        // instead of 560.
        Assert.False(Hub.Find("n21").visible);
        Assert.Equal(603, Hub.Find("list").height);
    }

    [Fact]
    public void TileClipsAlternateByPairs()
    {
        Boot("1,4,5,9");
        // The waits add up, so the checks fall 1.1, 1.9 and 2.5 seconds after boot.
        Hub.Wait(1.1);
        Assert.False(Clip(2).playing);
        Hub.Wait(0.8);
        Assert.True(Clip(2).playing && Clip(3).playing);
        Assert.Equal(0, Clip(0).frame);
        Hub.Wait(0.6);
        Assert.True(Clip(0).frame > 0);
    }

    [Fact]
    public void ServerConfigIsSavedAndLaidOutOnTheNextStart()
    {
        Boot("1,4,5,9", ("GetObjId", "10086"));
        Hub.Wait(1.3);
        Assert.Equal("4,9,5,1,8,7,3,2", PlayerPrefs.GetString("config", "none"));
        Boot("1,4,5,9", ("GetObjId", "10086"));
        Hub.Wait(1.3);
        // The second boot reuses the same directory, so the saved config, not SceneIndex 1,4,5,9,
        // decides the tile order.
        Assert.Equal(new object[] { 4, 9, 5, 1, 8, 7, 3, 2 }, Enumerable.Range(0, 8).Select(i => Tile(i).data));

        // A fresh directory leaves the third boot with no saved prefs, so the none default shows
        // that nothing was stored for the unknown id.
        persist = Directory.CreateTempSubdirectory("hub").FullName;
        Boot("1,4,5,9", ("GetObjId", "unknown"));
        Hub.Wait(1.3);
        Assert.Equal("none", PlayerPrefs.GetString("config", "none"));
    }

    [Fact]
    public void OneEntryConfigStartsThatGameAtOnce()
    {
        Boot("8");
        Hub.Wait(1.8);
        Assert.Equal("Game/HoleBall/Scenes/Start", Scene);
        Assert.Equal("level_fail", PayManager.PlaqueAd);
        Assert.Equal(1, PlayerPrefs.GetInt("SceneIndex", 0));
        Assert.Contains("finishName(yqrd)", AndroidJavaObject.Calls);
    }

    [Fact]
    public void LocalTileLaunchesItsSceneAndTheHubUnloadsTheBundle()
    {
        Boot("4,9,5,1");
        Hub.Wait(1.3);
        Hub.Click("n40/3");
        // The click is expected to flip the root controller c1 at once, before any frame runs; the
        // scene itself changes only during the Wait.
        Assert.Equal(1, Hub.Find("").asCom.GetController("c1").selectedIndex);
        Hub.Wait(0.6);
        Assert.Equal("StartScene", Scene);
        Assert.EndsWith("saveball.unity3d", PayManager.ab.name);
        Assert.Contains("openAd(game_in)", AndroidJavaObject.Calls);
        Assert.Contains("finishName(shqq)", AndroidJavaObject.Calls);
        Assert.Equal("shqq", TimeManager.Instance.GameName);
        Assert.Equal(0, GRoot.inst.numChildren);

        Hub.Home();
        Hub.Wait(1.3);
        Assert.Null(PayManager.ab);
        Hub.Click("n40/3");
        Hub.Wait(0.6);
        // This second load works only because Unload removed the path from AssetBundle.open; a
        // path that is still open makes the stub log an error and return null.
        Assert.True(PayManager.ab);
    }

    [Fact]
    public void PackDownloadsShowsItsStateAndLaunchesWhenDone()
    {
        Boot("1,4,5,9,2");
        Hub.Wait(1.2);
        Assert.Same(GameObject.Find("Main").GetComponent<CopyFile>(), CopyFile.Ins);
        PlayerPrefs.SetString("config", "2,1,4,5"); // the server's config, come after the tiles were laid out
        Hub.Click("n40/4");
        Assert.True(Hub.Find("n47").visible);
        Assert.Equal(1, Tile(4).GetController("Down").selectedIndex);
        Assert.Equal("Main", Scene);
        Hub.Wait(0.9);
        // The stub keeps downloadProgress at or below 0.99 until the whole body is written, so a
        // fill in this range means the download is part way through.
        Assert.InRange(Tile(4).GetChild("jidu").asImage.fillAmount, 0.01f, 0.99f);
        // Polls in 0.1-second steps for up to 30 rounds, three more seconds, rather than fixing a
        // time for the download to end.
        for (int i = 0; i < 30 && Tile(4).GetController("Down").selectedIndex != 0; i++) Hub.Wait(0.1);
        Assert.Equal(0, Tile(4).GetController("Down").selectedIndex);
        Assert.False(Hub.Find("n47").visible);
        Hub.Click("n40/4");
        Hub.Wait(0.6);
        Assert.Equal("Menu", Scene);
        // The stub writes to a .part file and moves it to this name only on success, so the file's
        // presence means a whole download.
        Assert.True(File.Exists(Path.Combine(persist, "fallball.unity3d")));
        Assert.True(PayManager.ab);
    }

    [Fact]
    public void DownloadsOfGamesNotInTheConfigAreSkipped()
    {
        Boot("1,4,5,9");
        Hub.Wait(1.3);
        // Clearing keeps only the next second of frames. The stub's Guard logs each exception a
        // script throws under its type name, such as NullReferenceException, so the word would
        // show here.
        Log.GetStringBuilder().Clear();
        Hub.Wait(1.0);
        Assert.DoesNotContain("Exception", Log.ToString());
    }

    [Fact]
    public void PurchaseDialogOrdersAndStaysUnpaidUntilBillingSaysSo()
    {
        Boot("1,4,5,9");
        Hub.Wait(1.3);
        Hub.Click("n21");
        Assert.True(Hub.Find("n22").visible && Hub.Find("n34").visible);
        Hub.Click("n30");
        Assert.Contains("orderPay(1)", AndroidJavaObject.Calls);
        // The stub's Java side records orderPay but never reports a payment, so IsPay stays 0
        // until the success event is dispatched by hand below.
        Assert.Equal(0, PlayerPrefs.GetInt("IsPay", 0));
        Hub.Click("n33");
        Assert.False(Hub.Find("n22").visible);
        Assert.True(Hub.Find("n21").visible);
        EventManager.GetInstance.DispatchEvent("1Pay_success", null);
        Assert.False(Hub.Find("n21").visible);
    }

    [Fact]
    public void OpenAdSkipsListedAdsForAPaidPlayerAndMutesOnlyForUnlistedOnes()
    {
        Boot("1,4,5,9");
        ADManager.Instance.OpenAd("game_win");
        Assert.Contains("openAd(game_win)", AndroidJavaObject.Calls);
        Assert.False(Music.mute);
        ADManager.Instance.OpenAd("reward");
        Assert.True(Music.mute);

        // SetInt updates the stub's values at once, so the next OpenAd sees the paid flag without
        // a new boot.
        PlayerPrefs.SetInt("IsPay", 1);
        AndroidJavaObject.Calls.Clear();
        ADManager.Instance.OpenAd("game_win");
        ADManager.Instance.OpenAd("reward");
        Assert.Equal(new[] { "openAd(reward)" }, AndroidJavaObject.Calls);
    }

    [Fact]
    public void AdResultFromThePhoneReachesListenersAndSetsTheSound()
    {
        Boot("1,4,5,9");
        var heard = new List<string>();
        ADManager.Instance.AddEventListener(EventArg.EventType.Video, "game_win", d => heard.Add("success"), d => heard.Add("fail"));
        var phone = GameObject.Find("ADManager");
        // SendMessage calls VideoCallBack on whichever component has it. With no such method, the
        // stub only logs an error, so the asserts below are what catch it.
        phone.SendMessage("VideoCallBack", "game_win_video_success");
        Assert.True(Music.mute);
        phone.SendMessage("VideoCallBack", "game_win_video_fail");
        Assert.False(Music.mute);
        Assert.Equal(new[] { "success", "fail" }, heard);
    }

    [Fact]
    public void PlatformCallsReachTheActivityAndAnswersComeBack()
    {
        Boot("1,4,5,9", ("isSupportExit", "true"), ("getGiftCtrlFlagUse", "3"));
        Assert.True(AndroidManager.IsSupportExit());
        // The answer "3" is turned into an int by Convert.ChangeType, and 7 is recorded as the
        // argument; isMoreGameBtn has no answer, so it gets default, false.
        Assert.Equal(3, AndroidManager.GetGiftCtrlFlagUse(7));
        Assert.False(AndroidManager.IsMoreGameBtn());
        ADManager.Instance.ShockPhone();
        ADManager.Instance.TJCustomEvent("level", "5");
        AndroidManager.FinishLevel("5", "120");
        // Skip drops the calls made during Boot and keeps, in order, everything from the first
        // isSupportExit() on.
        Assert.Equal(new[] { "isSupportExit()", "getGiftCtrlFlagUse(7)", "isMoreGameBtn()", "ShockPhone()", "TJCustomEvent(level, 5)", "finishLevel(5, 120)" },
            AndroidJavaObject.Calls.Skip(AndroidJavaObject.Calls.IndexOf("isSupportExit()")));
    }

    [Fact]
    public void NativeAdPlacementIsScaledToTheScreenWithTheTallScreenRule()
    {
        Boot("1,4,5,9");
        // Screen's size is a plain static field in the stub, 720 by 1280 by default, then 768 by
        // 1024. The first and third expected numbers are the inputs scaled by width over 640 and
        // cut to whole numbers: 100 × 720 / 640 = 112.5 gives 112, and 100 × 1.2 gives 120.
        ADManager.Instance.NativeADAdapter1("native", 100, 100, 10, 20, 640, 1136);
        Screen.width = 768;
        Screen.height = 1024;
        ADManager.Instance.NativeADAdapter1("native", 100, 100, 10, 20, 640, 1136);
        Assert.Equal(new[] { "openAdYuanSheng(native, 112, 97, 11, 19)", "openAdYuanSheng(native, 120, 90, 12, 18)" },
            AndroidJavaObject.Calls.Where(c => c.StartsWith("openAdYuanSheng")));
    }

    [Fact]
    public void GameAdResultsReachRewardAndRevive()
    {
        Boot("1,4,5,9,3");
        Hub.Wait(1.3);
        Hub.Click("n40/4");
        Hub.Wait(0.6);
        Assert.Equal("Game/JumpBall/Scenes/MainScene", Scene);
        // Built after the scene has loaded, so no activation destroys them. AddComponent on an
        // active object runs Awake and OnEnable at once, so they are ready for the callbacks
        // without a frame.
        var result = new GameObject("ResultUI").AddComponent<ResultUI>();
        result.gold = 10;
        var title = new GameObject("TitleUI").AddComponent<TitleUI>();
        ADManager.Instance.VideoCallBack("game_win_video_success");
        Assert.Equal(20, PlayerPrefs.GetInt("Gold", 0));
        ADManager.Instance.VideoCallBack("game_win_video_fail");
        Assert.Equal(30, PlayerPrefs.GetInt("Gold", 0));
        ADManager.Instance.VideoCallBack("game_fail_video_success");
        Assert.False(title.gameObject.activeSelf);
    }

    [Fact]
    public void LanguageFlagUsesEnglishArtAndBlocksGameNine()
    {
        Boot("9,1,4,5", ("language", "true"));
        Hub.Wait(1.3);
        Assert.Equal(200, Hub.Find("n40").y);
        Assert.Equal(3, Tile(0).GetController("Hot").selectedIndex);
        Assert.Equal("ui://MainScene/qqcmg", Tile(0).GetChild("n53").asLoader.url);
        Assert.StartsWith("Downloading", UIPackage.strings["MainUI-n47"]);
        Hub.Click("n40/0");
        Assert.Equal(0, Hub.Find("").asCom.GetController("c1").selectedIndex);
        Assert.DoesNotContain("openAd(game_in)", AndroidJavaObject.Calls);
    }

    [Fact]
    public void SaveDownloadNamesItsFileAndGameAndCountsAFileThereAsDone()
    {
        // An empty file with the expected name is enough for a size of 1. No Boot is needed, since
        // SaveDownload is handed the directory directly.
        File.WriteAllText(Path.Combine(persist, "qqcmg.unity3d"), "");
        var download = new SaveDownload(CopyFile.UrlPath[8], persist);
        Assert.Equal("qqcmg.unity3d", download.GetFileSuffixes());
        Assert.Equal("9", download.GetGameIndex);
        Assert.Equal(1, download.GetDownSize());
    }

    [Fact]
    public void ListenerMayRemoveItselfWhileAnEventIsDispatched()
    {
        var heard = new List<string>();
        // once starts as null so the lambda can name itself; the variable is read when the lambda
        // runs, after the assignment.
        Event_CallBack once = null;
        once = d => { heard.Add("once"); EventManager.GetInstance.RemoveEventListener("e", once); };
        EventManager.GetInstance.AddEventListener("e", once);
        EventManager.GetInstance.AddEventListener("e", d => heard.Add("always " + d));
        EventManager.GetInstance.DispatchEvent("e", 1);
        EventManager.GetInstance.DispatchEvent("e", 2);
        // once hears only the first dispatch, while the listener added after it hears both, so
        // removing itself mid-dispatch skips no other listener.
        Assert.Equal(new[] { "once", "always 1", "always 2" }, heard);
        EventManager.GetInstance.RemoveAllEvent();
        EventManager.GetInstance.DispatchEvent("e", 3);
        Assert.Equal(3, heard.Count);
    }

    [Fact]
    public void ShadersAreRestoredAndTheLoaderLoadsItsScene()
    {
        Boot("1,4,5,9");
        var root = new GameObject("Model");
        // Each new Shader is a separate object, so it differs from the one Shader.Find keeps until
        // the loader swaps it.
        root.AddComponent<MeshRenderer>().materials = new[] { new Material(new Shader("Standard")) };
        var child = new GameObject("Sparks");
        child.transform.SetParent(root.transform);
        child.AddComponent<ParticleSystem>();
        child.AddComponent<ParticleSystemRenderer>().materials = new[] { new Material(new Shader("Particles/Additive")) };
        var trail = new GameObject("Trail");
        trail.transform.SetParent(child.transform);
        trail.AddComponent<TrailRenderer>().materials = new[] { new Material(new Shader("Trail")) };

        var loader = new TestLoadScene(root);
        // Assert.Same checks identity: every renderer, down to the grandchild trail, must now hold
        // the engine's shared shader of that name.
        foreach (var renderer in root.GetComponentsInChildren<Renderer>())
            Assert.Same(Shader.Find(renderer.materials[0].shader.name), renderer.materials[0].shader);

        var runner = new GameObject("Runner");
        // Scene activation destroys every root object that is not kept, and RunFrame drops a
        // coroutine whose owner is destroyed, so the runner is kept to let the load finish.
        UnityEngine.Object.DontDestroyOnLoad(runner);
        runner.AddComponent<MonoBehaviour>().StartCoroutine(loader.LoadReallyScene(Path.Combine(Root, "src/StreamingAssets/Android/PianoGameBundle/pianogame.unity3d%ScenesManager")));
        Hub.Wait(0.5);
        Assert.Equal("ScenesManager", Scene);
        Assert.Contains("大于22222222222222222100.8", Log.ToString());
    }
}
