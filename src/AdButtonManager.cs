/*
 * Forwards button and ad-result actions to the ResultUI and TitleUI singletons and has no logic of
 * its own. Each method is a single call, so the real behaviour lives in those UI classes.
 */
using UnityEngine;
using HyperCasual;

public class AdButtonManager : MonoBehaviour
{

    private static AdButtonManager _instance;
    public static AdButtonManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdButtonManager();
            }
            return _instance;
        }
    }

    public bool level_fail;
    public void level_failOw()
    {

    }

    public void Doublegoldcoins()
    {
        SingletonMonoBehaviour<ResultUI>.Instance.Doublegoldcoins();
    }
    public void Fivegoldcoins()
    {
        SingletonMonoBehaviour<ResultUI>.Instance.Fivegoldcoins();
    }

    //领取奖励关闭
    public void IsDoublegoldcoins()
    {
        SingletonMonoBehaviour<ResultUI>.Instance.SetGold();
    }

    //复活
    public void IsFuHuo()
    {
        // Revival is split into two steps: this asks TitleUI whether an ad is ready, and
        // FuHuoChenggong is the path taken after the video succeeds.
        SingletonMonoBehaviour<TitleUI>.Instance.isAdReady();
    }

    //广告播放成功复活
    public void FuHuoChenggong()
    {
        SingletonMonoBehaviour<TitleUI>.Instance.OpenVideo();
    }

    //设置下载按钮显示隐藏
    public void setGiftButton(bool value)
    {
        SingletonMonoBehaviour<ResultUI>.Instance.SetGiftButton(value);
    }

}
