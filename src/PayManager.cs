/*
 * Keeps static state shared between the hub and its games, and asks the Android activity whether
 * price info is ready.
 */
using UnityEngine;

public class PayManager
{
    //上一个游戏的资源包，回到大厅时卸载
    public static AssetBundle ab;
    public static int heng;
    public static int shu;
    public static bool isQQCMGScene;
    //失败视频广告名：多游戏 game_fail，单游戏 level_fail
    public static string PlaqueAd;

    //价格信息是否准备好
    public static bool getDefaultFeeInfo()
    {
        // Off Android this returns false without touching Java.
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        return activity.Call<bool>("getDefaultFeeInfo");
    }
}
