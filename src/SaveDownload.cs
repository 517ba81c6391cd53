/*
 * Downloads one game pack to folder/file name, or counts it as done at once if that file already
 * exists; GetDownSize reports progress, and GetGameIndex gives its place in CopyFile.UrlPath.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 下载一个游戏资源包到 folder/文件名；文件已存在则直接算完成。
/// </summary>
public class SaveDownload
{
    private UnityWebRequest request;
    private string fileName;
    private bool complete;

    //游戏编号（与配置一致）：在 CopyFile.UrlPath 中的位置加一
    public string GetGameIndex { get; private set; }

    public SaveDownload(string url, string folder)
    {
        fileName = Path.GetFileName(url);
        // A url not in UrlPath gives 0; the third entry gives 3.
        GetGameIndex = (System.Array.IndexOf(CopyFile.UrlPath, url) + 1).ToString();
        string path = folder + "/" + fileName;
        if (File.Exists(path))
        {
            complete = true;
            return;
        }
        request = UnityWebRequest.Get(url);
        request.downloadHandler = new DownloadHandlerFile(path);
        // A failed request is only logged, and complete does not change.
        request.SendWebRequest().completed += op =>
        {
            if (request.error != null)
            {
                Debug.LogError("下载失败：" + url + " " + request.error);
            }
        };
    }

    //下载进度 0~1，1 为完成
    public float GetDownSize()
    {
        return complete ? 1 : request.downloadProgress;
    }

    public string GetFileSuffixes()
    {
        return fileName;
    }
}
