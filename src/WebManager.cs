/*
 * A shared helper sends a GET to a url and hands the body, parsed as JSON, to a callback when the
 * request completes.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

namespace DW
{
    public class WebManager
    {
        private static WebManager _inst;
        public static WebManager getInst()
        {
            if (_inst == null)
            {
                _inst = new WebManager();
            }
            return _inst;
        }

        //GET 请求，返回内容解析为 JSON 后在主线程回调
        public void httpGet(string url, System.Action<JsonData> callBack)
        {
            UnityWebRequest request = UnityWebRequest.Get(url);
            request.SendWebRequest().completed += op =>
            {
                // On a network or HTTP error the callback is never called.
                if (request.error != null)
                {
                    Debug.LogError("请求失败：" + url + " " + request.error);
                    return;
                }
                // Malformed JSON makes ToObject throw here, which also skips the callback.
                callBack(JsonMapper.ToObject(request.downloadHandler.text));
            };
        }
    }
}
