/// <summary>
/// Holds the UI's design resolution of 640 by 1136.
/// </summary>
public class MainSpriteController
{
    //设计分辨率
    public const int design_width = 640;
    public const int design_height = 1136;
}
