/*
 * Drives the hub scene and the loading of each game scene. Awake sets up AndroidManager, and Start
 * registers the LoadScene listener and builds MainSceneSp, whose go* methods send "bundle
 * path%scene name". OnLoadScene resolves the bundle file and starts LoadBundleScene, which loads
 * the bundle, then the scene, and shows progress on the hub's bar.
 */
using FairyGUI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class MainSceneUI : MonoBehaviour
{
    private MainSceneSp ui;
    private AsyncOperation async;
    string sceneName;
    float progressValue;
    bool IsBundle;
    int PathIndex;
    private List<string> FilePath;
    private void Awake()
    {
        // Runs in Awake so that AndroidManager is ready before Start constructs MainSceneSp, which
        // queries it.
        gameObject.AddComponent(typeof(AndroidManager));
        AndroidManager.Init();
    }
    private void Start()
    {

        Input.multiTouchEnabled = false;
        GRoot.inst.SetContentScaleFactor(MainSpriteController.design_width, MainSpriteController.design_height, UIContentScaler.ScreenMatchMode.MatchWidth);
        EventManager.GetInstance.AddEventListener("LoadScene", OnLoadScene);
        ui = new MainSceneSp();
        // A bundle kept from the last game load is unloaded, along with its assets, when the hub
        // starts again.
        if (PayManager.ab)
        {
            PayManager.ab.Unload(true);
            PayManager.ab = null;
        }

    }
    private void OnLoadScene(object _data)
    {
        sceneName = _data.ToString();
        Debug.Log("fffffffffffffffffffffffffffffffffffffff"+sceneName);
        string path = Application.streamingAssetsPath + sceneName;
        string[] parts = sceneName.Split(new char[] { '%' });
        GetPath(parts[0]);
        StartCoroutine(LoadBundleScene(path));
    }
    private void GetPath(string sceneName)
    {
        FilePath = new List<string> { };
        Debug.Log("文件内容:+" + sceneName);
        // The bundle path must appear in CopyFile.PathF; PathF1 at the same index is the
        // downloaded copy under persistentDataPath.
        PathIndex = System.Array.IndexOf(CopyFile.PathF, sceneName);  
        Debug.Log("当前文件下标++：" + PathIndex);
        FilePath.Add(Application.streamingAssetsPath + CopyFile.PathF[PathIndex]);
        FilePath.Add(Application.persistentDataPath + CopyFile.PathF1[PathIndex]);
    }
    IEnumerator LoadBundleScene(string path)
    {
        AssetBundle ab = null;
        string[] GamePath = path.Split('%');
        Debug.Log(GamePath[0]);
        Debug.Log(GamePath[1]);
        if (FilePath[0] != Application.streamingAssetsPath)
        {

              // The streaming assets copy is tried first, then the downloaded copy.
              ab = AssetBundle.LoadFromFile(FilePath[0]);
            if(!ab)
                ab = AssetBundle.LoadFromFile(FilePath[1]);

        }
        PayManager.ab = ab;
        yield return ab;
        async = SceneManager.LoadSceneAsync(GamePath[1]);
        // With activation held back, progress stops near 0.9; times 1.12 gives about 1.008, which
        // enters the branch below, fills the bar and allows activation.
        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            progressValue = async.progress * 1.12f;
            if (progressValue >= 1)
            {
                Debug.Log("大于");
                if (!ui.hasDispose)
                {
                    Debug.Log("大于22222222222222222" + progressValue * 100);
                    ui.mainView.GetChild("bar").asProgress.value = progressValue * 100;
                    Invoke("SetSceneIndex", 1);
                }
                async.allowSceneActivation = true;
                ui.hide();
                ADInstance.Instance.IsScene = false;
            }
            else
            {
                ui.mainView.GetChild("bar").asProgress.value = progressValue * 100;
            }
            yield return null;
        }
    }
    private void SetSceneIndex()
    {
     
    }

}
