// Stand-in for the game's servers (/users/update_user, /user2s/update_user) and for the licence server (/games/auth), which cannot be reached here; loopback only, port from GAME_SERVER_PORT.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Servers
{
    public static class GameServers
    {
        public static void Start(int port)
        {
            var stores = new Dictionary<string, Dictionary<string, Dictionary<string, object>>>
            {
                ["/users/update_user"] = new Dictionary<string, Dictionary<string, object>>(),
                ["/user2s/update_user"] = new Dictionary<string, Dictionary<string, object>>(),
            };
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    try { Handle(ctx, stores); } catch { }
                    ctx.Response.Close();
                }
            });
        }

        static void Handle(HttpListenerContext ctx, Dictionary<string, Dictionary<string, Dictionary<string, object>>> stores)
        {
            string path = ctx.Request.Url.AbsolutePath;
            bool post = ctx.Request.HttpMethod == "POST";
            if (post && path == "/games/auth")
            {
                Reply(ctx, 200, new Dictionary<string, object> { ["code"] = -1 });
            }
            else if (post && stores.TryGetValue(path, out var store))
            {
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                var form = HttpUtility.ParseQueryString(body);
                string name = form["user_name"];
                if (string.IsNullOrEmpty(name))
                {
                    Reply(ctx, 400, new Dictionary<string, object> { ["error"] = "user_name is required" });
                    return;
                }
                int.TryParse(form["top_score"], out int score);
                string id = form["device_id"] ?? "";
                var row = new Dictionary<string, object> { ["device_id"] = id, ["user_name"] = name, ["top_score"] = score };
                lock (store) store[id] = row;
                Reply(ctx, 200, row);
            }
            else
            {
                ctx.Response.StatusCode = 404;
            }
        }

        static void Reply(HttpListenerContext ctx, int status, object value)
        {
            byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(value);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }

    public static class Program
    {
        public static void Main()
        {
            string env = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            int port = int.TryParse(env, out int p) ? p : 5080;
            GameServers.Start(port);
            Console.WriteLine("servers listening on http://127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
