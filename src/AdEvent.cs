/// <summary>
/// 游戏的激励视频事件（大厅 RemoveAllEvent 之后重新注册）：失败视频成功复活，胜利视频成功双倍金币，失败则领普通奖励。
/// </summary>
public static class AdEvent
{
    /// <summary>
    /// Registers both listeners on ADManager's Video events, one under the fail ad name that
    /// PayManager.PlaqueAd holds when this runs and one under game_win; both pass IsDoublegoldcoins
    /// as their second callback.
    /// </summary>
    public static void initEvent()
    {
        ADManager.Instance.AddEventListener(EventArg.EventType.Video, PayManager.PlaqueAd, data => AdButtonManager.Instance.FuHuoChenggong(), data => AdButtonManager.Instance.IsDoublegoldcoins());
        ADManager.Instance.AddEventListener(EventArg.EventType.Video, "game_win", data => AdButtonManager.Instance.Doublegoldcoins(), data => AdButtonManager.Instance.IsDoublegoldcoins());
    }
}

public class AdEvent_RollBall
{
    /// <summary>
    /// Each game's class registers the same two shared listeners.
    /// </summary>
    public static void initEvent() { AdEvent.initEvent(); }
}

public class AdEvent_JumpBall
{
    public static void initEvent() { AdEvent.initEvent(); }
}

namespace Game.FallBall.Game.Scripts
{
    public class AdEvent_FallBall
    {
        public static void initEvent() { AdEvent.initEvent(); }
    }
}

namespace Game.HitBall.Scripts
{
    public class AdEvent_HitBall
    {
        public static void initEvent() { AdEvent.initEvent(); }
    }
}
