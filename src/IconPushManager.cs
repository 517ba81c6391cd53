/*
 * Fills a holder's slots with cross-promotion icons from AndroidManager: the first count slots
 * show an icon and report clicks, and the rest are hidden.
 */
using FairyGUI;

/// <summary>
/// 互推图标：按平台给的数量显示图标，多余的格子隐藏，点击通知平台。
/// </summary>
public class IconPushManager
{
    private static IconPushManager _inst;
    public static IconPushManager getInst()
    {
        if (_inst == null)
        {
            _inst = new IconPushManager();
        }
        return _inst;
    }

    public void BindUI(GComponent holder)
    {
        int count = AndroidManager.GetIconCount();
        for (int i = 0; i < holder.numChildren; i++)
        {
            GObject slot = holder.GetChildAt(i);
            slot.visible = i < count;
            if (i < count)
            {
                // The copy gives each click handler its own index; with 5 slots and a count of 3,
                // slots 0 to 2 load icons 0 to 2, and each shown slot must be a loader.
                int id = i;
                slot.asLoader.url = AndroidManager.GetIconURL(id);
                slot.onClick.Add(() => AndroidManager.OnIconClicked(id));
            }
        }
    }
}
