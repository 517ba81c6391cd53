//广告开关（即时通讯用）
using UnityEngine;

public class ADInstance
{

    /// <summary>
    /// Created lazily on the first read of Instance. It is a plain C# object, so its flags are not
    /// tied to any scene and last for the whole process.
    /// </summary>
    private static ADInstance _instance;
    public static ADInstance Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ADInstance();
            }
            return _instance;
        }
    }
    /// <summary>
    /// 签到
    /// </summary>
    public bool IsPass_mfzs;
    //复活
    public bool IsSkin;
    //失败翻倍
    public bool IsDouble_fail;
    //胜利翻倍
    public bool IsWin;
    //退出弹窗
    public bool IsExit;
    //原生banner
    public bool IsServ;
    //关卡完成
    public bool Isaccomplish;
    //是否多放一次关卡完成，第一关和玩法一关卡无
    public int Level;
    //公共弹星
    public string Customs;
    //音游游戏 是否是第一关 
    public bool Piano;
    /// <summary>
    /// HoleTime and TimeNum start as empty strings rather than null, so they can be concatenated or
    /// compared before anything assigns them.
    /// </summary>
    public string HoleTime = "";
    public string TimeNum = "";
    //控制场景拉的弹窗
    public bool IsScene;
}
