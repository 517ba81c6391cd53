// Stand-in for the Unity engine: asset bundles, scene loading and web requests (real HTTP; the
// environment variable WEB_HOST, e.g. http://127.0.0.1:8700, replaces every request's scheme and host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public abstract class CustomYieldInstruction { public abstract bool keepWaiting { get; } }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;

        internal void Finish()
        {
            progress = 1;
            isDone = true;
            completed?.Invoke(this);
        }
    }

    public class AssetBundle : Object
    {
        internal static readonly HashSet<string> open = new HashSet<string>();
        string key;

        /// <summary>Null, with an error, when the file is missing or that file is loaded and not unloaded.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (File.Exists(path)) return Open(Path.GetFullPath(path));
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }

        internal static AssetBundle Open(string key)
        {
            if (open.Add(key)) return new AssetBundle { key = key, name = Path.GetFileName(key) };
            Debug.LogError("The AssetBundle '" + key + "' can't be loaded because another AssetBundle with the same files is already loaded.");
            return null;
        }

        /// <summary>
        /// The argument is ignored in this stub: the bundle is only marked destroyed and its path
        /// is freed. In Unity, true also destroys every object loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            open.Remove(key);
            destroyed = true;
        }
    }

    /// <summary>Reads a file path, or a URL through UnityWebRequest.</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly string url, fault;
        readonly UnityWebRequest request;
        AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url;
            if (url.Contains("://") && !url.StartsWith("file://")) (request = UnityWebRequest.Get(url)).SendWebRequest();
            else if (!File.Exists(url.Replace("file://", ""))) fault = "Couldn't open file " + url;
        }

        public override bool keepWaiting => request != null && !request.isDone;
        public string error => request != null ? request.error : fault;
        public AssetBundle assetBundle => error == null ? bundle ??= AssetBundle.Open(url) : null;
    }

    namespace SceneManagement
    {
        public struct Scene { public string name { get; internal set; } }

        public static class SceneManager
        {
            static string active = "";
            internal static readonly List<(AsyncOperation op, string name)> loading = new List<(AsyncOperation, string)>();

            public static Scene GetActiveScene() => new Scene { name = active };

            public static AsyncOperation LoadSceneAsync(string sceneName)
            {
                var op = new AsyncOperation();
                loading.Add((op, sceneName));
                return op;
            }

            /// <summary>
            /// Progress climbs over frames and holds at 0.9 while activation is not allowed; on activation
            /// every root object not kept by DontDestroyOnLoad is destroyed.
            /// </summary>
            internal static void Tick()
            {
                foreach (var load in loading.ToArray())
                {
                    if (load.op.progress < 0.9f) load.op.progress = Math.Min(0.9f, load.op.progress + 0.3f);
                    else if (load.op.allowSceneActivation)
                    {
                        loading.Remove(load);
                        foreach (var g in GameObject.all.Where(g => !g.keep && g.transform.parent == null).ToArray()) Object.DestroyNow(g);
                        active = load.name;
                        Debug.Log("Scene loaded: " + active);
                        load.op.Finish();
                    }
                }
            }
        }
    }

    namespace Networking
    {
        public class DownloadHandler
        {
            internal readonly MemoryStream data = new MemoryStream();
            public string text => Encoding.UTF8.GetString(data.ToArray());
            internal virtual Stream Open() => data;
            internal virtual void Close(bool ok) { }
        }

        /// <summary>Writes beside the path and moves the file there once the download is whole.</summary>
        public class DownloadHandlerFile : DownloadHandler
        {
            readonly string path;
            public DownloadHandlerFile(string path) { this.path = path; }
            internal override Stream Open() => File.Create(path + ".part");

            internal override void Close(bool ok)
            {
                if (ok) File.Move(path + ".part", path, true);
                else File.Delete(path + ".part");
            }
        }

        public class UnityWebRequestAsyncOperation : AsyncOperation { }

        public class UnityWebRequest
        {
            static readonly HttpClient client = new HttpClient();
            public string url;
            public DownloadHandler downloadHandler = new DownloadHandler();
            public float downloadProgress { get; private set; }
            public bool isDone { get; private set; }
            public string error { get; private set; }

            public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

            internal static string Redirect(string url)
            {
                string host = Environment.GetEnvironmentVariable("WEB_HOST");
                return string.IsNullOrEmpty(host) ? url : host.TrimEnd('/') + new Uri(url).PathAndQuery;
            }

            /// <summary>Downloads on another thread; the result and completed come on the main thread.</summary>
            public UnityWebRequestAsyncOperation SendWebRequest()
            {
                var op = new UnityWebRequestAsyncOperation();
                Task.Run(async () =>
                {
                    string fault = null;
                    try
                    {
                        using var response = await client.GetAsync(Redirect(url), HttpCompletionOption.ResponseHeadersRead);
                        if (!response.IsSuccessStatusCode) throw new HttpRequestException("HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase);
                        long total = response.Content.Headers.ContentLength ?? -1, got = 0;
                        using var body = await response.Content.ReadAsStreamAsync();
                        using (var sink = downloadHandler.Open())
                        {
                            var buffer = new byte[8192];
                            int n;
                            while ((n = await body.ReadAsync(buffer)) > 0)
                            {
                                sink.Write(buffer, 0, n);
                                got += n;
                                if (total > 0) downloadProgress = Math.Min((float)got / total, 0.99f);
                            }
                        }
                        downloadHandler.Close(true);
                    }
                    catch (Exception e)
                    {
                        fault = e.Message;
                        try { downloadHandler.Close(false); } catch (IOException) { }
                    }
                    Engine.Post(() =>
                    {
                        error = fault;
                        if (fault == null) downloadProgress = 1;
                        isDone = true;
                        op.Finish();
                    });
                });
                return op;
            }
        }
    }
}
