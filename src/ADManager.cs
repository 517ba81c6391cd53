/*
 * Bridges the game to platform advertising, analytics, vibration and feedback calls. It picks the
 * Android or iOS wrapper by Application.platform and makes no platform call anywhere else. The
 * native side reports back by calling AdCheckCallBack or VideoCallBack with a string, and both
 * forward that string unchanged as an event name through EventManager. AddEventListener and
 * RemoveEventListener build the matching names from a video name and an event type. VideoCallBack
 * also mutes or unmutes every AudioSource depending on the name it receives. Awake keeps the first
 * instance alive across scene loads and destroys later copies, and Dispose clears that record.
 */
using System.Collections.Generic;
using UnityEngine;

public class ADManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake so that later copies destroy themselves. Only Dispose resets it;
    /// OnDestroy does not.
    /// </summary>
    private static bool isExist;
    private static ADManager _instance;
    public static ADManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ADManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 是否使用语言包
    /// </summary>
    public bool Language = true;

    /// <summary>
    /// 是否支付：支付=1，不付=0
    /// </summary>
    int IsPay;


    bool IsTimeVideo;


    private void OnDestroy()
    {

        // Only the registered instance clears the static reference, so a duplicate destroyed in
        // Awake leaves the kept instance in place.
        if (_instance == this)
        {
            _instance = null;
        }
    }
    // Use this for initialization
    void Awake() {
	
		if (!ADManager.isExist)
		{
			DontDestroyOnLoad(this.gameObject);
			ADManager.isExist = true;
			ADManager._instance = this;
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Resets both statics so that the next ADManager to run Awake becomes the kept instance. It
	/// does not destroy the current object.
	/// </summary>
	public static void Dispose()
	{
		ADManager.isExist = false;
		ADManager._instance = null;
    }


    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // AndroidManager.Init has to run before any Android call has an effect, because every
            // AndroidManager call is skipped while its activity reference is null.
            AndroidManager.Init();
        }
    }

    //静音
    public void SoundMute()
    {
        // FindObjectsOfType returns only active sources in loaded scenes, so inactive sources and
        // sources created later are not muted.
        AudioSource[] soundList = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach (AudioSource sound in soundList)
        {
            sound.mute = true;
        }
        Debug.Log("ADManager:sound->mute" + soundList.Length);
    }

    //取消静音
    public void SoundOpen()
    {
        AudioSource[] soundList = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        // Unlike SoundMute, this logs nothing when no sources are found.
        if (soundList.Length > 0)
        {
            foreach (AudioSource sound in soundList)
            {
                sound.mute = false;
            }
            Debug.Log("ADManager:sound->open" + soundList.Length);
        }
    }

    public void AdCheckCallBack(string param)
    {
        // The string is used as-is as the event name, so it only reaches listeners whose names
        // were built the same way as in AddEventListener.
        EventManager.GetInstance.DispatchEvent(param, null);
        Debug.Log("ADManager:AdCheckCallBack->" + param);
    }

    public void VideoCallBack(string param)
    {
        // Listeners run before the mute decision below, so any audio change made by a handler can
        // be overridden by SoundMute or SoundOpen.
        EventManager.GetInstance.DispatchEvent(param, null);
        Debug.Log("ADManager:VideoCallBack->" + param);
        // Seven '<name>_video_success' names mute all audio, and any other string unmutes it,
        // including every '_video_fail' name. For example, 'game_win_video_success' mutes, while
        // 'game_win_video_fail' unmutes.
        if ("game_fail_video_success" == param)
        {
            SoundMute();
        }
        else if ("exit_game_video_success" == param)
        {
            SoundMute();

        }
        else if ("level_fail_video_success" == param)
        {
            SoundMute();
        }
        else if ("game_win_video_success" == param)
        {
            SoundMute();
        }
        else if ("level_win_video_success" == param)
        {
            SoundMute();
        }
        else if ("game_in_video_success" == param)
        {
            SoundMute();
        }
        else if ("game_out_video_success" == param)
        {
            SoundMute();
        }
        else
        {
            SoundOpen();
        }
    }

    private void SetTimeVideo()
    {
        IsTimeVideo = false;
    }

    //开启广告
    public void OpenAd(string adName)
    {
        Debug.Log("打开广告unity入口" + adName);
        // Names in this list are suppressed for paying players and never trigger the mute below.
        // Any name outside the list mutes audio after the ad is requested.
        List<string> names = new List<string>() { "banner", "game_fail", "exit_game", "level_fail", "game_win", "level_win", "game_in", "game_out" };
        // Reads the 'IsPay' preference on every call, defaulting to 0. A value of 1 returns before
        // any platform call, but only for the listed names.
        IsPay = PlayerPrefs.GetInt("IsPay", 0);
        if (IsPay == 1)
        {
            
            for (int k = 0; k < names.Count; k++)
            {
                if (names[k] == adName)
                {
                    Debug.Log("已付费，不谈广告");
                    return;
                }
            }
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenAd(adName);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.OpenAd(adName);
        }
        Debug.Log("ADManager:OpenAd->adName is " + adName);
        // Mutes only when the loop reaches the last index without a match. For 'banner' it breaks
        // at j=0, while an unlisted name runs until j=7 and then calls SoundMute.
        for (int j = 0; j < names.Count; j++)
        {
            if (names[j] == adName)
            {
                break;
            }
            if (j == (names.Count - 1))
            {
                SoundMute();
                Debug.Log("关闭声音" + adName);
            }
        }

    }

    //关闭广告
    public void CloseAd(string adName)
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.CloseAd(adName);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.CloseAd(adName);
        }
        Debug.Log("ADManager:CloseAd->adName is " + adName);
    }

    //获取广告的状态
    public void IsAdReady(string adName)
    {

        // Only forwards the query; this method returns no result to its caller.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.IsAdReady(adName);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.IsAdReady(adName);
        }
        Debug.Log("ADManager:IsAdReady->adName is " + adName);
    }

    //手机的震动处理
    public void ShockPhone()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.ShockPhone();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.ShockPhone();
        }
    }

    //数据统计
    public void TJCustomEvent(string eventId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.TJCustomEvent(eventId);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.TJCustomEvent(eventId);
        }
    }

    public void TJCustomEvent(string eventId, string label)
    {
        Debug.Log("统计自定义事件打点+eventId：" + eventId + "+label：" + label);
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.TJCustomEvent(eventId, label);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iOS this overload maps to IOSManager.TJCustomEvent2 rather than to a method of
            // the same name.
            IOSManager.TJCustomEvent2(eventId, label);
        }
    }

    public void TJCustomEvent(string eventId, string mode, string eventid1, int num)
    {
        Debug.Log("统计自定义事件打点+eventId：" + eventId + "+mode：" + mode + "+eventid1：" + eventid1 + "+num：" + num);
        // Android only; on iOS the event is only logged.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.TJCustomEvent(eventId, mode, eventid1, num);
        }
    }

    public void OpenFeedback()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenFeedback();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.OpenFeedback();
        }
    }



    /// <summary>
    /// 两个参数:广告是否播放成功 或 广告播放失败
    /// </summary>
    public void AddEventListener(EventArg.EventType eventType, string videoName, Event_CallBack successCallBack, Event_CallBack failCallBack)
    {
        // Builds '<videoName>_video_success/_fail' for Video and '<videoName>_ready_success/_fail'
        // for Ready. For example, 'game_fail' with Video gives 'game_fail_video_success'. Any
        // other type registers nothing.
        string _successEventName;
        string _failEventName;
        if (eventType == EventArg.EventType.Video)
        {
            _successEventName = string.Format("{0}_video_success", videoName);
            _failEventName = string.Format("{0}_video_fail", videoName);
        }
        else if (eventType == EventArg.EventType.Ready)
        {
            _successEventName = string.Format("{0}_ready_success", videoName);
            _failEventName = string.Format("{0}_ready_fail", videoName);
        }
        else
        {
            _successEventName = null;
            _failEventName = null;
            Debug.Log("ADManager:AddEventListener->eventName is null.");
        }

        if (_successEventName != null && _failEventName != null)
        {
            EventManager.GetInstance.AddEventListener(_failEventName, failCallBack);
            EventManager.GetInstance.AddEventListener(_successEventName, successCallBack);
        }
    }

    public void RemoveEventListener(EventArg.EventType eventType, string videoName, Event_CallBack successCallBack, Event_CallBack failCallBack)
    {
        // Rebuilds the names the same way as AddEventListener, so it must be given the same type,
        // video name and delegate instances to unregister them.
        string _successEventName;
        string _failEventName;
        if (eventType == EventArg.EventType.Video)
        {
            _successEventName = string.Format("{0}_video_success", videoName);
            _failEventName = string.Format("{0}_video_fail", videoName);
        }
        else if (eventType == EventArg.EventType.Ready)
        {
            _successEventName = string.Format("{0}_ready_success", videoName);
            _failEventName = string.Format("{0}_ready_fail", videoName);
        }
        else
        {
            _successEventName = null;
            _failEventName = null;
            Debug.Log("ADManager:RemoveEventListener->eventName is null.");
        }

        if (_successEventName != null && _failEventName != null)
        {
            EventManager.GetInstance.RemoveEventListener(_failEventName, failCallBack);
            EventManager.GetInstance.RemoveEventListener(_successEventName, successCallBack);
        }
    }
    //居中先别删这个，用就没了
    public void NativeADAdapter(string name, int width, int height, int x, int y, int WINSIZE_Width, int WINSIZE_Height)
    {
        // Scales a rectangle from the FairyGUI root size to screen pixels; WINSIZE_Width and
        // WINSIZE_Height are not used here. Example: width 360 with a root width of 720 on a
        // 1080-pixel-wide screen gives 540.
        Debug.Log("原生：" + width + "__" + height + "__" + x + "__" + y + "__" + FairyGUI.GRoot.inst.width + "__" + FairyGUI.GRoot.inst.height);
        int width_1 = (int)((width * Screen.width) / FairyGUI.GRoot.inst.width);
        int height_1 = (int)((height * Screen.height) / FairyGUI.GRoot.inst.height);
        int x_1 = (int)((x * Screen.width) / FairyGUI.GRoot.inst.width);
        int y_1 = (int)((y * Screen.height) / FairyGUI.GRoot.inst.height);
        Instance.OpenAdYuanSheng(name, width_1, height_1, x_1, y_1);
    }

    //适配
    public void NativeADAdapter1(string name, int width, int height, int x, int y, int WINSIZE_Width, int WINSIZE_Height)
    {
        Debug.Log("原生：" + width + "__" + height + "__" + x + "__" + y + "__" + WINSIZE_Width + "__" + WINSIZE_Height);
        // f is the screen's height-to-width ratio. Above about 16:9 (1.7777), the design height is
        // stretched by 15%, which shrinks vertical sizes and offsets. Example: on 1080x2340,
        // f≈2.17, a design height of 1280 becomes 1472, and y=200 maps to 468000/1472 ≈ 317
        // instead of 365.
        float f = (float)Screen.height / Screen.width;
        float winsizeH = WINSIZE_Height;
        if (f > 1.7777f)
        {
            winsizeH = WINSIZE_Height * 1.15f;
        }
        // Width and x divide by the int WINSIZE_Width using integer division, which truncates and
        // throws on zero. Height and y divide by a float and are truncated only at the cast.
        int width_1 = (int)((width * Screen.width) / WINSIZE_Width);
        int height_1 = (int)((height * Screen.height) / winsizeH);
        int x_1 = (int)((x * Screen.width) / WINSIZE_Width);
        int y_1 = (int)((y * Screen.height) / winsizeH);
        Debug.Log("宽：" + Screen.width + "/////高:" + Screen.height);
        Debug.Log("原生：" + width_1 + "__" + height_1 + "__" + x_1 + "__" + y_1);
        Instance.OpenAdYuanSheng(name, width_1, height_1, x_1, y_1);
    }
    public void OpenAdYuanSheng(string adName, int width, int height, int x, int y)
    {
        // Native ads are Android-only; on other platforms this only logs.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenAdYuanSheng(adName, width, height, x, y);
        }
        Debug.Log("ADManager:OpenAd->adName is " + adName);
    }
}
