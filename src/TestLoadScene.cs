/*
 * Downloads an asset bundle from a URL, then loads a scene by name while driving a progress bar on
 * a MainSceneSp view until the scene activates. LoadReallyScene expects one string of the form
 * '<bundle url>%<scene name>'. It must be started as a coroutine by a MonoBehaviour, because this
 * class is not one. The constructor separately reassigns shaders across the given object's
 * hierarchy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
public class TestLoadScene
{

    public TestLoadScene(GameObject obj)
    {
        SetAllMaterialShader(obj);


    }

    MainSceneSp ui;
    void Start()
    {


    }

    string sceneName;
    void OnLoadScene(object _data)
    {
        // Creates a fresh MainSceneSp for each load; the loop below updates its bar and hides it.
        ui = new MainSceneSp();
        Debug.Log("fffffffffffffffffffffffffffffffffffffff" + sceneName);
        sceneName = _data.ToString();
        string path = Application.streamingAssetsPath + sceneName;

    }
    AsyncOperation async;
    float progressValue = 0;
    public IEnumerator LoadReallyScene(string path)
    {
        OnLoadScene(path);
        Debug.Log(path);
        // Splits on '%': index 0 is the bundle URL and index 1 is the scene name. A string without
        // '%' throws IndexOutOfRangeException at GamePath[1].
        string[] GamePath = path.Split('%');
        Debug.Log(GamePath[0]);
        Debug.Log(GamePath[1]);
        WWW bundle = new WWW(GamePath[0]);
        yield return bundle;
        if (bundle.error == null)
        {
            // The bundle has to stay loaded while the scene loads, because LoadSceneAsync finds a
            // bundled scene by name only among loaded bundles.
            AssetBundle ab = bundle.assetBundle;
            async = SceneManager.LoadSceneAsync(GamePath[1]);

            // With activation off, Unity holds progress at 0.9 and keeps isDone false. Multiplying
            // by 1.12 lifts 0.9 to 1.008, which is how the loop detects that loading has finished.
            async.allowSceneActivation = false;
            while (!async.isDone)
            {
                progressValue = async.progress * 1.12f;
                Debug.Log(progressValue);
                if (progressValue >= 1)
                {
                    //加载完毕，手动激活
                    Debug.Log("大于");
                    if (!ui.hasDispose)
                    {
                        Debug.Log("大于22222222222222222" + progressValue * 100);
                        ui.mainView.GetChild("bar").asProgress.value = progressValue * 100;
                    }
                    // Allowing activation lets isDone turn true on a later frame; until then this
                    // branch repeats once per frame.
                    async.allowSceneActivation = true;

                    ui.hide();
                }
                else
                    ui.mainView.GetChild("bar").asProgress.value = progressValue * 100;
                yield return null;
            }
            yield return ab;

        }
        else
        {
            Debug.LogError(bundle.error);
        }
    }
    /// <summary>
    /// Walks the child transforms three times, once each for MeshRenderer, ParticleSystem and
    /// TrailRenderer, and reassigns every material's shader by looking up its own name with
    /// Shader.Find. This rebinds bundle-loaded materials to shaders known to the running player. A
    /// null or destroyed object returns at once. Reading .materials creates per-renderer material
    /// instances.
    /// </summary>
    public static void SetAllMaterialShader(Object obj)
    {
        if (!obj)
            return;
        var ins = obj as GameObject;
        var entities = ins.GetComponentsInChildren<Transform>();
        foreach (var entity in entities)
        {
            var mr = entity.gameObject.GetComponent<MeshRenderer>();
            if (mr != null)
            {
                var mats = mr.materials;
                foreach (var mat in mats)
                {
                    if (mat != null)
                    {
                        mat.shader = Shader.Find(mat.shader.name);
                    }
                }
            }
        }
        var pss = ins.GetComponentsInChildren<Transform>();
        foreach (var ps in pss)
        {
            if (ps.gameObject.GetComponent<ParticleSystem>() != null)
            {
                var mats = ps.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().materials;
                foreach (var mat in mats)
                {
                    if (mat != null)
                    {
                        mat.shader = Shader.Find(mat.shader.name);
                    }
                }
            }
        }
        var pssst = ins.GetComponentsInChildren<Transform>();
        foreach (var ps in pssst)
        {
            if (ps.gameObject.GetComponent<TrailRenderer>() != null)
            {
                Debug.Log("bbbbbbbbbbbbbbbbbbb");
                var mats = ps.gameObject.GetComponent<TrailRenderer>().materials;
                foreach (var mat in mats)
                {
                    if (mat != null)
                    {
                        mat.shader = Shader.Find(mat.shader.name);
                    }
                }
            }
        }
    }


    void Update()
    {

    }
}
