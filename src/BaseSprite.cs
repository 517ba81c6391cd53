/*
 * Gives UI screens a shared base: createUIAsync adds the package, builds one component, puts it on
 * GRoot and then calls back, and dispose removes that view at most once.
 */
using FairyGUI;

namespace PF
{
    /// <summary>
    /// 界面基类：异步创建包里的组件作为 mainView，放到 GRoot 上；延时调用；只销毁一次。
    /// </summary>
    public class BaseSprite
    {
        public GComponent mainView;
        public bool hasDispose;

        /// <param name="layer">层名；大厅只有一层，即 GRoot</param>
        public void createUIAsync(string packageName, string componentName, System.Action<object> callBack, bool visible, string layer, bool fullScreen)
        {
            UIPackage.AddPackage("UI/" + packageName);
            // mainView stays null until this callback runs, and the caller's callback always
            // receives null.
            UIPackage.CreateObjectAsync(packageName, componentName, obj =>
            {
                mainView = obj.asCom;
                mainView.visible = visible;
                if (fullScreen)
                {
                    mainView.MakeFullScreen();
                }
                GRoot.inst.AddChild(mainView);
                callBack(null);
            });
        }

        public void doOnce(float delay, TimerCallback callBack)
        {
            Timers.inst.Add(delay, 1, callBack);
        }

        /// <summary>
        /// Needs the view, so call it only after createUIAsync has called back.
        /// </summary>
        public void dispose()
        {
            if (hasDispose)
            {
                return;
            }
            hasDispose = true;
            mainView.Dispose();
        }
    }
}
