/*
 * Static wrapper around the current Android activity that calls Java methods on it by name for
 * ads, payments, analytics, ranking, more-games listings and exit handling. Init must run first to
 * fetch the activity from the Unity player class. Until then, each call that checks m_curActivity
 * does nothing, and value-returning calls fall back to defaults such as 0, false or a fixed
 * string. A few methods branch on Application.platform and route to IOSManager on iPhone instead.
 * The method names passed to Call must match the Java side exactly, including case.
 */
using System.Collections.Generic;
using UnityEngine;

public class AndroidManager : MonoBehaviour
{
    /// <summary>
    /// Both are filled only by Init. m_curActivity is the object that every Call in this class
    /// targets.
    /// </summary>
    private static AndroidJavaClass m_unityPlayer;
    private static AndroidJavaObject m_curActivity;

    /// <summary>
    /// 初始化
    /// </summary>
    public static void Init()
    {
        // Reads the static 'currentActivity' field of the Unity player Java class. Calling Init
        // again replaces the cached reference.
        m_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        m_curActivity = m_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    //插屏广告是否准备好
    public static void IsAdReady(string nameAd)
    {
        //获取JAVA类的函数
        if (m_curActivity != null)
        {
            m_curActivity.Call("isAdReady", nameAd);
        }
    }

    //开启广告
    public static void OpenAd(string nameAd)
    {
        //获取JAVA类的函数
        if (m_curActivity != null)
        {
            m_curActivity.Call("openAd", nameAd);
        }
    }

    //关闭广告
    public static void CloseAd(string nameAd)
    {
        //获取JAVA类的函数
        if (m_curActivity != null)
        {
            m_curActivity.Call("closeAd", nameAd);
        }
    }

    //通过兑换码领取礼包
    public static void UseCDKey(string dhm)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("useCDKey", dhm);
        }
    }

    //获取礼包的广告观看状态
    public static int GetGiftCtrlFlagUse(int giftId)
    {
        // Stays 0 when Init has not run, which callers cannot tell apart from a real 0 returned by
        // Java.
        int retVal = 0;

        if (m_curActivity != null)
        {
            retVal = m_curActivity.Call<int>("getGiftCtrlFlagUse", giftId);
        }
        return retVal;
    }

    //打开退出游戏界面
    public static void OpenExitGame()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openExitGame");
        }
    }

    public static string GetObjId()
    {
        // Returns the Java value on Android. On iPhone it only triggers IOSManager.getProjectid
        // and then, like the missing-activity case, returns the fixed fallback string below.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity != null)
            {
                return m_curActivity.Call<string>("GetObjId");
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)

        {
            Debug.Log("获取ios项目id");
            IOSManager.getProjectid();
        }

        return "获取为空项目id";
    }
    public static string GetSceneIndex()
    {
        // Returns the Java string on Android, the literal "8" on iPhone, and "1" on other
        // platforms or when the activity is missing.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity != null)
            {
                return m_curActivity.Call<string>("SceneIndex");
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)

        {
            return "8";
        }
        return "1";

    }

    public static bool IsSupportExit()
    {
        // Returns false when Init has not run, so this is always false outside Android.
        if (m_curActivity != null)
        {
            return m_curActivity.Call<bool>("isSupportExit");
        }
        else
        {
            return false;
        }
    }

    //打开推荐活动的界面
    public static void OpenActivityPage()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openActivity");
        }
    }

    public static void OpenActivityNotice()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openActivityNotice");
        }
    }

    //打开排行榜
    public static void OpenRank()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openRank");
        }
    }

    //打开用户的使用协议
    public static void OpenUserAgreement()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openUserAgreement");
        }
    }

    //支付
    public static void OrderPay(int payId)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("orderPay", payId);
        }
    }
    /// <summary>
    /// The three overloads call the same Java method, 'orderPay', with one, two or three arguments.
    /// The Java side is chosen by argument count and types, so the int and string order has to
    /// match its signature.
    /// </summary>
    public static void OrderPay(int payId, string userData)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("orderPay", payId, userData);
        }
    }
    public static void OrderPay(int payId, int price, string userData)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("orderPay", payId, price, userData);
        }
    }

    /// <summary>
    /// 更多好游戏
    /// </summary>
    public static bool IsMoreGameBtn()
    {
        if (m_curActivity != null)
        {
            return m_curActivity.Call<bool>("isMoreGameBtn");
        }
        else
        {
            return false;
        }
    }
    //打开更多的游戏界面
    public static void OpenMoreGame()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openMoreGame");
        }
    }

    //自定义事件统计

    public static void TJCustomEvent(string eventId)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("TJCustomEvent", eventId);
        }
    }

    public static void TJCustomEvent(string eventId, string label)
    {
        if (m_curActivity != null)
        {

            m_curActivity.Call("TJCustomEvent", eventId, label);
        }
    }
    /// <summary>
    /// The TJCustomEvent overloads likewise share one Java name and differ only in argument count
    /// and types.
    /// </summary>
    public static void TJCustomEvent(string eventId, string mode, string eventid1, int num)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("TJCustomEvent", eventId, mode, eventid1, num);
        }
    }


    //数据统计：设置第一次启动时的额外统计
    public static void setFirstLaunchEvent(List<string> firstLaunchList)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("setFirstLaunchEvent", firstLaunchList);
        }
    }

    //手机震动
    public static void ShockPhone()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("ShockPhone");
        }
    }

    //更多游戏按钮被点击 
    public static void OnIconClicked(int id)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("OnIconClicked", id);
        }
    }

    //获得更多游戏中游戏图标-URL
    public static string GetIconURL(int id)
    {
        // Returns a fixed message string rather than null when the activity is missing, so a
        // non-null result is not necessarily a URL.
        string result = "the iconURL is null...";
        if (m_curActivity != null)
        {
            result = m_curActivity.Call<string>("GetIconURL", id);
        }
        return result;
    }

    //获得更多游戏总数
    public static int GetIconCount()
    {
        // Returns 0 when Init has not run, so a loop over the icons runs zero times.
        int cnt = 0;
        if (m_curActivity != null)
        {
            cnt = m_curActivity.Call<int>("GetIconCount");
        }
        return cnt;
    }

    //退出应用
    public static void ApplicationExit()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("ApplicationExit");
        }
    }

    /// <summary>
    /// 游戏数据统计
    /// </summary>
    /// <param name="level"></param>
    public static void StartLevel(string level)
    {
        Debug.Log("开始游戏:" + level);
        // Unlike most wrappers here, this checks the platform itself and sends the call to
        // IOSManager.TJStartLevel on iPhone.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity != null)
            {
                m_curActivity.Call("startLevel", level);
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.TJStartLevel(level);
        }



    }

    public static void FinishLevel(string level, string score)
    {
        Debug.Log("胜利:" + level);
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity != null)
            {
                m_curActivity.Call("finishLevel", level, score);
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

            // On iPhone only the level is reported and the score is dropped.
            IOSManager.TJFinishLevel(level);
        }
    }
    public static void FailLevel(string level, string score)
    {
        Debug.Log("失败:" + level);
        // Has no iPhone branch, so failures are reported on Android only.
        if (m_curActivity != null)
        {
            m_curActivity.Call("failLevel", level, score);
        }
    }

    public static void FinishName(string name)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity != null)
            {
                m_curActivity.Call("finishName", name);
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

            IOSManager.SetGameName(name);
        }

    }

    /// <summary>
    /// This is an instance method, unlike the static wrappers, so it needs an AndroidManager
    /// reference; it reports on Android only.
    /// </summary>
    public void TJCustomEvent3(string eventId, Dictionary<string, string> attributes)
    {
        Debug.Log("自定义统计时间");
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity != null)
            {
                m_curActivity.Call("TJCustomEvent", eventId, attributes);
            }
        }
    }


    /// <summary>
    /// Tj 通用计数
    /// </summary>
    /// <param name="eventId"></param>
    /// <param name="label"></param>
    public void TJCustomEvent2(string eventId, string label)
    {
        // iPhone only: on Android this just logs, so Android reporting has to go through the
        // static TJCustomEvent(eventId, label).
        Debug.Log("自定义统计时间");
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.TJCustomEvent2(eventId, label);

        }
        Debug.Log("TJManager:" + eventId + "<-TJCustomEvent2->" + label);
    }



    public static void OpenFeedback()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("OpenFeedback");
        }
    }

    public static void OpenAdYuanSheng(string nameAd, int width, int height, int x, int y)
    {
        //获取JAVA类的函数
        if (m_curActivity != null)
        {

            m_curActivity.Call("openAdYuanSheng", nameAd, width, height, x, y);
        }
    }

    /// <summary>
    /// Asks Java whether the named ad may show at the given level, and returns false when Init has
    /// not run.
    /// </summary>
    public static bool isAdBeOpenInLevel(string nameAd, int level)
    {
        bool retVal = false;
        if (m_curActivity != null)
        {
            retVal = m_curActivity.Call<bool>("isAdBeOpenInLevel", nameAd, level);
        }
        return retVal;
    }

}
