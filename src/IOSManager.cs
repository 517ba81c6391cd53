/*
 * Declares native iOS functions for ads, analytics events, vibration, feedback and the project id,
 * all bound to __Internal; in the hub player, Program maps that name to libios.so when the
 * platform is iPhone.
 */
using System.Runtime.InteropServices;

//iOS 原生接口（广告、统计），由 iOS 工程链接
public class IOSManager
{
    [DllImport("__Internal")]
    public static extern void OpenAd(string adName);

    [DllImport("__Internal")]
    public static extern void CloseAd(string adName);

    [DllImport("__Internal")]
    public static extern void IsAdReady(string adName);

    [DllImport("__Internal")]
    public static extern void ShockPhone();

    [DllImport("__Internal")]
    public static extern void TJCustomEvent(string eventId);

    [DllImport("__Internal")]
    public static extern void TJCustomEvent2(string eventId, string label);

    [DllImport("__Internal")]
    public static extern void OpenFeedback();

    [DllImport("__Internal")]
    public static extern string getProjectid();

    [DllImport("__Internal")]
    public static extern void TJStartLevel(string level);

    [DllImport("__Internal")]
    public static extern void TJFinishLevel(string level);

    [DllImport("__Internal")]
    public static extern void SetGameName(string name);
}
