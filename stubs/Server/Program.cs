// Stand-in for the outside servers, on 127.0.0.1 at the port its command line gives:
//   GET /wxIconPush?appid=ID   the game-config API: {"gameConfig":{"config":"..."}} from configs.txt, {} for an unknown id
//   GET /Unity/hj/v1/FILE      the pack CDN: FILE from packs/, sent in small chunks at the rate (bytes a second) given second
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

public static class Server
{
    public static void Main(string[] args)
    {
        Start(int.Parse(args[0]), args.Length > 1 ? int.Parse(args[1]) : 100);
        Console.WriteLine("server on 127.0.0.1:" + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port, int bytesPerSecond)
    {
        string dir = AppContext.BaseDirectory;
        var configs = File.ReadAllLines(Path.Combine(dir, "configs.txt")).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0].Trim(), p => p[1].Trim());
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                _ = Answer(context, configs, Path.Combine(dir, "packs"), bytesPerSecond);
            }
        });
        return listener;
    }

    static async Task Answer(HttpListenerContext context, System.Collections.Generic.Dictionary<string, string> configs, string packs, int bytesPerSecond)
    {
        var response = context.Response;
        try
        {
            string path = context.Request.Url.AbsolutePath;
            string file = Path.Combine(packs, Path.GetFileName(path));
            byte[] body;
            if (path == "/wxIconPush")
            {
                string id = context.Request.QueryString["appid"] ?? "";
                body = System.Text.Encoding.UTF8.GetBytes(configs.TryGetValue(id, out var config) ? "{\"gameConfig\":{\"config\":\"" + config + "\"}}" : "{}");
            }
            else if (path.StartsWith("/Unity/hj/v1/") && File.Exists(file)) body = File.ReadAllBytes(file);
            else
            {
                response.StatusCode = 404;
                body = new byte[0];
            }
            response.ContentLength64 = body.Length;
            int chunk = Math.Max(1, bytesPerSecond / 10);
            for (int sent = 0; sent < body.Length; sent += chunk)
            {
                await response.OutputStream.WriteAsync(body, sent, Math.Min(chunk, body.Length - sent));
                if (path != "/wxIconPush") await Task.Delay(100);
            }
            response.Close();
        }
        catch (Exception e) when (e is HttpListenerException || e is IOException)
        {
            response.Abort();
        }
    }
}
