/*
 * Builds the hub screen that lists mini-games and starts them. The constructor records device and
 * pay state and requests the UI. uiComplete wires the pay panel, starts the remote config request
 * and schedules SetEvent one second later. SetEvent reads the saved config, a comma-separated list
 * of game numbers: one number launches that game at once, and several numbers fill one tile each.
 * A tile click goes through goGame, which either launches a go* method or marks the tile as
 * downloading; UpdateSchedule events then refresh those tiles' progress bars.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using PF;
public class MainSceneSp :BaseSprite{  

    private string Id;
    private int IsPay;
    private string Platform;
    public int gameIndex;
    public string config;
    /// <summary>
    /// Indexed by game number (1 to 9); entry 0 is the empty string. The full name feeds each
    /// tile's n42 loader, and the name with any "V" removed feeds the n53 loader.
    /// </summary>
    private string[] SaveName =new string[] { "", "shqqV", "QqdlItem", "GttqItem", "gxqdzzV", "ppdfkV", "shqqV", "GqfkItem", "YqrdItem", "qqcmgV" };
    /// <summary>
    /// Per game number, the "Hot" controller page for the first four tiles; 100 means leave it
    /// unchanged. SetEvent sets entry 9 to 3 when the English language flag is on.
    /// </summary>
    private int[] DongHua = new int[] { 100, 1, 100, 100, 2, 1, 100, 100, 100, 2 };
    /// <summary>
    /// Per game number, the "NameIndex" controller page; 100 means leave the controller unchanged.
    /// Only the first four tiles use it.
    /// </summary>
    private int[] NameIndex = new int[] { 100, 4, 100, 100, 1, 2, 100, 100, 100, 3 };
    /// <summary>
    /// Download hint that goGame shows when a tile's game is still being fetched; HideHint hides it
    /// again when transition t1 ends.
    /// </summary>
    private GObject Hint;
    /// <summary>
    /// Static list of visible tiles in the order they were laid out. Each tile's data is its game
    /// number, so GetHomeItem and goGame find a game's tile here even after the saved config changes.
    /// </summary>
    private static System.Collections.Generic.List<GObject> gobj;
    /// <summary>
    /// Counts animation ends on tiles 0 and 2; its parity decides which pair of tiles onPlayEnd
    /// restarts.
    /// </summary>
    private int PlayEnd;
    /// <summary>
    /// Latest download list from CopyFile, refreshed on each UpdateSchedule event and read by
    /// UpdateDown by position.
    /// </summary>
    private System.Collections.Generic.List<SaveDownload> Download;
    public MainSceneSp()
    {
        // This scale setting replaces the one MainSceneUI.Start sets just before it constructs
        // this object.
        GRoot.inst.SetContentScaleFactor(640, 1134, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        Application.targetFrameRate = 60;
        // AndroidManager must already be initialized, which MainSceneUI.Awake does before Start
        // builds this sprite.
        Id = AndroidManager.GetObjId();
        Debug.Log("当前id为" + Id);
        Debug.Log(AndroidManager.GetSceneIndex()+"当前初始场景id");
        // The scene index is only a fallback config: SetEvent uses it when PlayerPrefs holds no
        // saved "config".
        config = AndroidManager.GetSceneIndex();
        IsPay = PlayerPrefs.GetInt("IsPay", 0);
        createUIAsync("MainScene", "MainUI", uiComplete, false, "Sprite", true);
        PayManager.heng = MainSpriteController.design_width;
        PayManager.shu = MainSpriteController.design_height;
        PayManager.isQQCMGScene = false;
        // Platform becomes a folder name in bundle paths such as /Android/SaveBallBundle/...;
        // every platform other than iOS, the editor included, uses Android.
        if (Application.platform == RuntimePlatform.Android)
        {
            Platform = "Android";
            Debug.Log("当前Android平台");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.Log("当前IOS平台");
            Platform = "IOS";
        }
        else
        {
            Platform = "Android";
        }

    }
    private void uiComplete(object _data)
    {
        // Hides all eight tiles of list n40; SetEvent later shows only the ones named in the
        // config.
        for(int i=0;i<8;i++)
        {
            mainView.GetChild("n40").asCom.GetChildAt(i).asCom.visible = false;
        }
       

        SetLanguages("Saveball");

        config.Split(new char[] { ',' });
        this.doOnce(1f, resetList);

        Debug.Log(PayManager.getDefaultFeeInfo() + "支付 准备成功");

        // The pay button stays hidden once a purchase is recorded (IsPay 1) or when no default fee
        // info is available.
        if (IsPay == 1 || !PayManager.getDefaultFeeInfo())
        {
            mainView.GetChild("n21").visible = false;
        }
        mainView.GetChild("n21").onClick.Add(OpenPayUi);
        mainView.GetChild("n34").visible = false;

        Hint = mainView.GetChild("n47").asCom;
        Hint.visible = false;
        
        // If the remote config response arrives within this second, resetConfig has already saved
        // it to the PlayerPrefs key SetEvent reads, so it is used on this run; a later response
        // only takes effect on a later SetEvent.
        this.doOnce(1f, SetEvent);

        Object.Destroy(GameObject.Find("ADManager"));
        IconPushManager.getInst().BindUI(mainView.GetChild("n44").asCom);


        
        if (Application.platform == RuntimePlatform.Android)
        {
            // The config request is made only on Android and only when Id differs from this fixed
            // text.
            if ("获取为空项目id" != Id)
            {
                    Debug.Log("获取后台id");
                    DW.WebManager.getInst().httpGet("https://api.gamehub.example/wxIconPush?appid=" + Id, resetConfig);
            }
        }

         // SetButton removes both of these listeners together once the pay success event fires.
         EventManager.GetInstance.AddEventListener("1Pay_success", SetButton);
         EventManager.GetInstance.AddEventListener("UpdateSchedule", UpdateSchedule);                    //分片更新数据
 
    }
    //开启充值界面
    private void OpenPayUi()
    {
        // Opens the pay panel; n30 buys through AndroidManager.OrderPay(1) and n33 closes the
        // panel through CloseUi.
        mainView.GetChild("n34").visible = true;
        mainView.GetChild("n22").visible = true;
        mainView.GetChild("n30").onClick.Add(Purchase);
        mainView.GetChild("n33").onClick.Add(CloseUi);
    }
    private void Purchase()
    {
        AndroidManager.OrderPay(1);
        Debug.Log("点击购买按钮");

    }
    private void CloseUi()
    {
        mainView.GetChild("n34").visible = false;
        mainView.GetChild("n22").visible = false;
    }
    //移除按钮
    private void SetButton(object obj)
    {
        // After a successful payment the pay button and panel are hidden for this screen.
        mainView.GetChild("n21").visible = false;
        mainView.GetChild("n34").visible = false;
        mainView.GetChild("n22").visible = false;
        EventManager.GetInstance.RemoveEventListener("1Pay_success", SetButton);                         //移除按钮监听事件
        EventManager.GetInstance.RemoveEventListener("UpdateSchedule", UpdateSchedule);                  //分片更新数据
    }
    /// <summary>
    /// Builds the tile list from the config. Example: config "1,4,9" shows tiles 0 to 2 holding
    /// data 1, 4 and 9; config "2" shows no tiles and launches game 2 straight away through
    /// SetSceneIndex.
    /// </summary>
    private void SetEvent(object param)
    {
        
        // Rebuilt on every call, so it only holds tiles from the latest layout.
        gobj = new System.Collections.Generic.List<GObject>();
        if (SetLanguage.Instance.Language)
        {
            mainView.GetChild("n40").asCom.y = 200;
            DongHua[9] = 3;
        }


        // A config saved by resetConfig takes precedence over the scene index passed in by the
        // platform.
        config = PlayerPrefs.GetString("config", config);
        Debug.Log(config);
        string[] arr = config.Split(new char[] { ',' });
        Debug.Log(arr.Length+"vvvvvvvvvvvvvvvvvvvvvvvvvvvvv"+ arr[0]);
        // Single-game mode stores SceneIndex 1 and the level_fail ad key, then opens the lone
        // game; mainView is not made visible on this path.
        if(arr.Length==1)
        {
            Debug.Log("储存当前几个场景");

            PlayerPrefs.SetInt("SceneIndex", 1);
            SetSceneIndex(arr);
            PayManager.PlaqueAd = "level_fail";
            Debug.Log("单模式" + PayManager.PlaqueAd);
            return;
        }
        // Multi-game mode uses the game_fail ad key and stores SceneIndex 0.
        PayManager.PlaqueAd = "game_fail";
        Debug.Log("多模式" + PayManager.PlaqueAd);
        PlayerPrefs.SetInt("SceneIndex", 0);
        for (int i = 0; i < arr.Length; i++)
        {
            // Entry i fills child i of n40, so the tile order follows the config order; int.Parse
            // throws on an entry that is not a number.
            mainView.GetChild("n40").asCom.GetChildAt(i).asCom.visible = true;
            int index = int.Parse(arr[i]);
            // The game number stored as tile data is what goGame, GetHomeItem and the download
            // lookup match on.
            mainView.GetChild("n40").asCom.GetChildAt(i).data = index;
            mainView.GetChild("n40").asList.onClickItem.Add(goGame);
            gobj.Add(mainView.GetChild("n40").asCom.GetChildAt(i).asCom);
            // Only the first four tiles get the Hot and NameIndex controllers and the n53 title
            // image.
            if (i < 4)
            {
                if (DongHua[index] != 100)
                {
                    mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetController("Hot").selectedIndex = DongHua[index];
                }
                if (NameIndex[index] != 100)
                {
                    mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetController("NameIndex").selectedIndex = NameIndex[index];
                }
                // In English, only names containing "V" get an n53 image, with the "V" removed; in
                // Chinese, every tile gets the V-free name plus "#CN".
                if (SetLanguage.Instance.Language)
                {
                    if (SaveName[index].Contains("V"))
                    {
                        mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetChild("n53").asLoader.url = UIPackage.GetItemURL("MainScene", SaveName[index].Replace("V", ""));
                    }
                }
                else
                {
                    mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetChild("n53").asLoader.url = UIPackage.GetItemURL("MainScene", SaveName[index].Replace("V", "") + "#CN");
                }
            }
            
            mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetChild("n42").asLoader.url = UIPackage.GetItemURL("MainScene", SaveName[index]);
            // Tiles 2 and 3 start paused and the others play frames 0 to 12 once; the ends of
            // tiles 0 and 2 feed onPlayEnd, which alternates the two pairs.
            if (i == 2 || i == 3)
            {
                mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetChild("n42").asLoader.movieClip.playing = false;
            }
            else
            {
                mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetChild("n42").asLoader.movieClip.SetPlaySettings(0, 12, 1, 0);
            }
            if (i == 0 || i == 2)
            {
                mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetChild("n42").asLoader.movieClip.onPlayEnd.Add(onPlayEnd);
            }
        }
        // Hidden tiles take no space in the list layout, so the shown tiles close up.
        mainView.GetChild("n40").asList.foldInvisibleItems = true;
        mainView.visible = true;
        AndroidManager.FinishName("HJ");
    }
    private void onPlayEnd()
    {
        // Trace: tile 0 ends, PlayEnd becomes 1 (odd) and tiles 2 and 3 play once; tile 2 ends,
        // PlayEnd becomes 2 (even) and tiles 0 and 1 play again, so the pairs take turns.
        PlayEnd++;
        if (PlayEnd % 2 != 0)
        {
            mainView.GetChild("n40").asCom.GetChildAt(2).asCom.GetChild("n42").asLoader.movieClip.SetPlaySettings(0, 12, 1, 0);
            mainView.GetChild("n40").asCom.GetChildAt(3).asCom.GetChild("n42").asLoader.movieClip.SetPlaySettings(0, 12, 1, 0);
            mainView.GetChild("n40").asCom.GetChildAt(2).asCom.GetChild("n42").asLoader.movieClip.playing = true;
            mainView.GetChild("n40").asCom.GetChildAt(3).asCom.GetChild("n42").asLoader.movieClip.playing = true;

        }
        else 
        {
            mainView.GetChild("n40").asCom.GetChildAt(0).asCom.GetChild("n42").asLoader.movieClip.SetPlaySettings(0, 12, 1, 0);
            mainView.GetChild("n40").asCom.GetChildAt(1).asCom.GetChild("n42").asLoader.movieClip.SetPlaySettings(0, 12, 1, 0);
            mainView.GetChild("n40").asCom.GetChildAt(0).asCom.GetChild("n42").asLoader.movieClip.playing = true;
            mainView.GetChild("n40").asCom.GetChildAt(1).asCom.GetChild("n42").asLoader.movieClip.playing = true;
        }
        
    }
    private void resetList(object param)
    {
        Debug.Log("互推数量为"+AndroidManager.GetIconCount());
        // With no pushed icons, the "list" child grows by 43.
        if (AndroidManager.GetIconCount() == 0)
        {
            mainView.GetChild("list").height = mainView.GetChild("list").height + 43;
        }
    }
    private void resetConfig(LitJson.JsonData data)
    {


        // Only a response that holds gameConfig.config replaces the config; any other response
        // leaves it as it is. The value is turned into a string by concatenation and saved for
        // SetEvent.
        if (((System.Collections.IDictionary)data).Contains("gameConfig") && ((System.Collections.IDictionary)data["gameConfig"]).Contains("config"))
        {
            config = data["gameConfig"]["config"] + "";
            Debug.Log(config);
            PlayerPrefs.SetString("config", config);
        } 
    }
    private void SetSceneIndex(string[] arr)
    {
        // Launches by the first config entry in single-game mode. Numbers without a branch here,
        // such as 6, start nothing.
        if (int.Parse(arr[0])==1)
        {
            Debug.Log("守护球球");
    
            goSaveBall();
            MoveScript.diamondUi = null;
        }
        else if (int.Parse(arr[0]) == 2)
        {
            Debug.Log("球球掉落");
            
            goFallBall();
        }
        else if (int.Parse(arr[0]) == 3)
        {
            Debug.Log("高台跳球");
            
            goJumpBall();
        }
        else if (int.Parse(arr[0]) == 4)
        {
            Debug.Log("滚雪球大作战");
            
            goRollBall();
        }
        else if (int.Parse(arr[0]) == 5)
        {
            Debug.Log("砰砰打方块");
            
            goHitBall();
        }
        else if (int.Parse(arr[0]) == 7)
        {
            Debug.Log("钢琴方块");
            GoPiano();
        }
        else if (int.Parse(arr[0]) == 8)
        {
            Debug.Log("一球入洞");
            GoHoleBall();
        }
        else if (int.Parse(arr[0]) == 9)
        {
            Debug.Log("球球穿迷宫");
            goQQCMG();
        }

    }
    private void HideHint()
    {
        Debug.Log("设置当前飘字完成");
        Hint.visible = false;
    }
    //当前界面点击按钮
    private void goGame(EventContext context)
    {
        // The tile's data is a game number, and i is that number minus one: the index into
        // CopyFile.Inspect, CopyFile.PathF1 and the switch below. Example: tile data 9 gives i = 8
        // and goQQCMG.
        float value = 0;
        GComponent item = (GComponent)context.data;
        Debug.Log(item.data.ToString());
        int i = int.Parse(item.data.ToString()) - 1;
        Debug.Log("当前点击下标：" + i);
        // With the English flag on, game 9 ignores clicks.
        if (SetLanguage.Instance.Language)
        {
            if (int.Parse(item.data.ToString()) == 9)
            {
                Debug.Log("当前海外版本");
                return;
            }
        }
        // Inspect 0 means the game's files are local, so value becomes 1 and the game launches
        // below.
        if (CopyFile.Inspect[i] == 0)
        {
            Debug.Log("有本地资源" + i);
            value = 1;
        }
        else
        {
            System.Collections.Generic.List<SaveDownload> down = CopyFile.Ins.GetDownPath();
            Debug.Log(down.Count + "下载资源长度");
            // Otherwise the download whose "/" plus file suffix equals PathF1[i] supplies value;
            // an empty PathF1 entry leaves value at 0, so nothing opens.
            string fileName = CopyFile.PathF1[i];
            if (fileName != "")
            {
                for (int j = 0; j < down.Count; j++)
                {
                    if ("/" + down[j].GetFileSuffixes() == fileName)
                    {
                        value = down[j].GetDownSize();
                        // Below 1 means the game is still downloading: the hint plays once and the
                        // tile's Down controller goes to page 1, which lets UpdateDown start
                        // filling its jidu bar.
                        if (value < 1)
                        {
                            Debug.Log("打开下载提示" + down[j].GetGameIndex);
                            Hint.visible = true;
                            Hint.asCom.GetTransition("t1").Play(HideHint);
                            config = PlayerPrefs.GetString("config", config);
                            Debug.Log(config + "界面总长度：" + gobj.Count);
                            // Assumes the game has a tile. If it has none, index is -1 and the list
                            // lookup throws.
                            int index = gobj.FindIndex(g => g.data + "" == down[j].GetGameIndex);
                            Debug.Log("<<<<<<<<<<<" + index);
                            gobj[index].asCom.GetController("Down").selectedIndex = 1;

                        }
                    }
                }
            }
        }
        // Only a value of exactly 1 launches a game.
        if (value == 1)
        {
            ADInstance.Instance.IsScene = true;

            TimeManager.Instance.PlayTime();
            switch (i)
            {
                case 0:
                    goSaveBall();
                    ADManager.Instance.OpenAd("game_in");
                    MoveScript.diamondUi = null;
                    break;
                case 1:
                    goFallBall();
                    ADManager.Instance.OpenAd("game_in");
                    break;
                case 2:
                    goJumpBall();
                    ADManager.Instance.OpenAd("game_in");
                    break;
                case 3:
                    goRollBall();
                    ADManager.Instance.OpenAd("game_in");
                    break;
                case 4:
                    goHitBall();
                    ADManager.Instance.OpenAd("game_in");
                    break;
                case 5:
                    ADManager.Instance.OpenAd("game_in");
                    break;
                case 6:
                    GoPiano();
                    ADManager.Instance.OpenAd("game_in");
                    break;
                case 7:
                    GoHoleBall();
                    ADManager.Instance.OpenAd("game_in");
                    break;
                case 8:
                    goQQCMG();
                    ADManager.Instance.OpenAd("game_in");
                    // Marks the QQCMG scene for PayManager; the constructor resets this flag to
                    // false whenever the hub is built.
                    PayManager.isQQCMGScene = true;
                    break;
            }
        }

      
    }
    /// <summary>
    /// Finds the tile whose data, as a string, equals the given game number; for example "4"
    /// matches a tile holding 4.
    /// </summary>
    private GObject GetHomeItem(string str)
    {
        int index = gobj.FindIndex(g => g.data + "" == str);
        // Returns null for games that have no tile, and callers skip those.
        if (index != -1)
        {
            return gobj[index];
        }
        return null;
    }
    private void UpdateSchedule(object obj)
    {
        // Refreshes at most the first seven downloads per event, however long the list is.
        Download = CopyFile.Ins.GetDownPath();
        if (Download.Count > 0)
            UpdateDown(0);
        if (Download.Count > 1)
            UpdateDown(1);
        if (Download.Count > 2)
            UpdateDown(2);
        if (Download.Count > 3)
            UpdateDown(3);
        if (Download.Count > 4)
            UpdateDown(4);
        if (Download.Count > 5)
            UpdateDown(5);
        if (Download.Count > 6)
            UpdateDown(6);
    }
    private void UpdateDown(int index)
    {
        GObject gObject = GetHomeItem(Download[index].GetGameIndex);                        //gobj 查找游戏对应的下标
        if (gObject == null)
            return;
        // Below 1, the jidu image fills to 1 minus the size, but only on tiles whose Down page is
        // not 0; for example, size 0.25 gives fillAmount 0.75. At 1 or above, the tile returns to
        // Down page 0.
        if (Download[index].GetDownSize() < 1)
        {
            if (gObject.asCom.GetController("Down").selectedIndex!= 0)
            {
                gObject.asCom.GetChild("jidu").asImage.fillAmount = 1 - Download[index].GetDownSize();
                Debug.Log((1 - Download[index].GetDownSize()) + "刷新" + Download[index].GetFileSuffixes());
            }
        }
        else
        {
            gObject.asCom.GetController("Down").selectedIndex = 0;
        }
    }
    /// <summary>
    /// The go* methods share one sequence: show loading page c1 = 1 with the bar at 0, dispatch
    /// LoadScene with "bundle path%scene name", clear all events, then pass the game's short code
    /// to AndroidManager and TimeManager.
    /// </summary>
    private void GoHoleBall()
    {
        Debug.Log("点击到了一球入洞");
      
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/HoleBallBundle/holeball.unity3d%Game/HoleBall/Scenes/Start");
        // LoadScene is dispatched before RemoveAllEvent, which would otherwise drop the listener
        // MainSceneUI.Start registered.
        EventManager.GetInstance.RemoveAllEvent();
        AndroidManager.FinishName("yqrd");
        TimeManager.Instance.SetName("yqrd");
        TimeManager.Instance.GetSameDay("yqrd");
    }
    private void GoPiano()
    {
        Debug.Log("点击到了钢琴方块");
        ADManager.Instance.CloseAd("banner"); 
        
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/PianoGameBundle/pianogame.unity3d%ScenesManager");
        EventManager.GetInstance.RemoveAllEvent();
        AndroidManager.FinishName("gqfk");
        TimeManager.Instance.SetName("gqfk");
        TimeManager.Instance.GetSameDay("gqfk");
    }
    private void goRollBall()
    {
        
        // gameIndex is public and is set per game before the load.
        gameIndex = 1;

        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/RollBallBundle/rollball.unity3d%Main");
        EventManager.GetInstance.RemoveAllEvent();
        AdEvent_RollBall.initEvent();
        AndroidManager.FinishName("gxqdzz");
        TimeManager.Instance.SetName("gxqdzz");
        TimeManager.Instance.GetSameDay("gxqdzz");
 
    }
    private void goJumpBall()
    {
        gameIndex = 3;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        
        // Nothing comes before the %, so MainSceneUI looks up an empty string in CopyFile.PathF;
        // if that entry is empty, no bundle is loaded and the scene must be in the build.
        EventManager.GetInstance.DispatchEvent("LoadScene", "%Game/JumpBall/Scenes/MainScene");
        EventManager.GetInstance.RemoveAllEvent();

        AdEvent_JumpBall.initEvent();

        AndroidManager.FinishName("gttq");
        TimeManager.Instance.SetName("gttq");
        TimeManager.Instance.GetSameDay("gttq");

    }
    private void goFallBall()
    {

        // Gravity is global in Unity and persists across scene changes, so it is set before this
        // scene loads.
        Physics.gravity = new Vector3(0, -9.8f, 0);
        gameIndex = 2;

        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/FallBallBundle/fallball.unity3d%Menu");
        EventManager.GetInstance.RemoveAllEvent();
        Game.FallBall.Game.Scripts.AdEvent_FallBall.initEvent();
        AndroidManager.FinishName("qqdl");
        TimeManager.Instance.SetName("qqdl");
        TimeManager.Instance.GetSameDay("qqdl");
    }
    private void goSaveBall()
    {
        // Time scale also persists across scenes, so it is reset to normal speed before the load.
        Time.timeScale = 1f;

        gameIndex = 0;

        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/SaveBallBundle/saveball.unity3d%StartScene");
        EventManager.GetInstance.RemoveAllEvent();
        AndroidManager.FinishName("shqq");
        // Reapplies the Chinese or English string table, chosen by the language flag, before the
        // game scene loads.
        SetLanguages("Saveball");
        TimeManager.Instance.SetName("shqq");
        TimeManager.Instance.GetSameDay("shqq");

    }
    private void goHitBall()
    {
        gameIndex = 4;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/HitBallBundle/hitball.unity3d%MainScene");
        EventManager.GetInstance.RemoveAllEvent();
        Game.HitBall.Scripts.AdEvent_HitBall.initEvent();
        AndroidManager.FinishName("ppdfk");
        TimeManager.Instance.SetName("ppdfk");
        TimeManager.Instance.GetSameDay("ppdfk");

    }
    private void goQQCMG()
    {
        gameIndex = 3;

        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/QQCMGBundle/qqcmg.unity3d%Menu");
        EventManager.GetInstance.RemoveAllEvent();
        Game.HitBall.Scripts.AdEvent_HitBall.initEvent();
        AndroidManager.FinishName("qqcmg");
        TimeManager.Instance.SetName("qqcmg");
        TimeManager.Instance.GetSameDay("qqcmg");
    }
    private void SetLanguages(string path)
    {
        string LanguagePath = null;
        if (!SetLanguage.Instance.Language)
        {
            LanguagePath = Resources.Load("Language/CN/SaveBallCN").ToString();
        }
        else
        {
            LanguagePath = Resources.Load("Language/EN/SaveBallEN").ToString();
        }
        UIPackage.SetStringsSource(new XML(LanguagePath));
    }
    public void hide()
    {
        
        // Dispose is delayed by 0.25 s rather than run at once.
        this.doOnce(0.25f, onHide);
    }
    private void onHide(object param)
    {
        dispose();
    }
}
