// Stand-in for the game's web servers: the robot stats service, the soul's cloud copy, the diagnostics service, the
// promo-code service and the content host (trick prices, trick bundles). One HttpListener on 127.0.0.1; the game
// reaches it when the engine stand-in's WWW is pointed here (UNITY_WWW_HOST=http://127.0.0.1:<port>).
// Each answer is the plainest reply the game's parser accepts, built from the request and from what was posted:
//   GET  /api/v1/robots/<address>            stats: born_at = when this server first heard of the robot; each count
//                                            from the content folder's stats.csv (name,count lines), else "0"
//   POST /api/v1/robots/<id>/soul            the soul last written for the robot (Base64), or 404 if none was
//   POST /api/v1/spheros/<id>/update_soul    keeps the form field "soul" for the robot and answers it back
//   POST /api/v1/stats/diag/<id>             keeps the diagnostics report (Base64 body, decoded)
//   POST /api/v1/codes/redeem                form field "code": a code the content folder holds as codes/<code>
//                                            answers {"reward": <that file's text, a trick id>}; any other code, or
//                                            one naming a path, is refused (404)
//   GET  anything else                       the file at that path in the content folder, or 404
// Usage: server <port> [<content folder>]
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace StandIn
{
    public sealed class StandInServer : IDisposable
    {
        readonly HttpListener m_listener = new HttpListener();
        readonly string m_content;

        // Robot id -> soul (Base64), and -> the last diagnostics report; robot address -> first heard of.
        public ConcurrentDictionary<string, string> Souls { get; } = new ConcurrentDictionary<string, string>();
        public ConcurrentDictionary<string, string> Diagnostics { get; } = new ConcurrentDictionary<string, string>();
        readonly ConcurrentDictionary<string, DateTime> m_firstHeard = new ConcurrentDictionary<string, DateTime>();

        public StandInServer(int port, string contentFolder)
        {
            m_content = contentFolder;
            m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            m_listener.Start();
            Task.Run(Serve);
        }

        public static void Main(string[] args)
        {
            int port = 0;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: server <port> [<content folder>]");
                Environment.Exit(2);
            }
            using (new StandInServer(port, args.Length > 1 ? args[1] : null))
            {
                Console.WriteLine("server: listening on http://127.0.0.1:" + port + "/" + (args.Length > 1 ? ", content " + args[1] : ""));
                Thread.Sleep(Timeout.Infinite);
            }
        }

        async Task Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await m_listener.GetContextAsync(); }
                catch (Exception) { return; }   // stopped
                try { Answer(context); }
                catch (Exception e)
                {
                    // The reply can fail too (the listener has already answered a POST without a length with 411).
                    try { Reply(context, 500, e.Message); } catch (Exception) { }
                }
            }
        }

        void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            var path = request.Url.AbsolutePath.Trim('/').Split('/');
            Console.WriteLine("server: " + request.HttpMethod + " " + request.Url.PathAndQuery);

            if (Is(path, "api", "v1", "robots") && path.Length == 4 && request.HttpMethod == "GET")
            {
                var born = m_firstHeard.GetOrAdd(path[3], _ => DateTime.UtcNow);
                var stats = new Dictionary<string, string> { ["colorChanges"] = "0", ["macrosUsed"] = "0", ["totalDriveTime"] = "0", ["totalDistance"] = "0" };
                var file = m_content == null ? null : Path.Combine(m_content, "stats.csv");
                if (file != null && File.Exists(file))
                    foreach (var f in File.ReadAllLines(file).Select(line => line.Split(',')))
                        if (f.Length == 2 && stats.ContainsKey(f[0])) stats[f[0]] = f[1].Trim();
                Reply(context, 200, JsonSerializer.Serialize(new { born_at = born.ToString("yyyy-MM-ddTHH:mm:ssZ"), stats }));
            }
            else if (Is(path, "api", "v1", "robots") && path.Length == 5 && path[4] == "soul")
            {
                if (Souls.TryGetValue(path[3], out var soul)) Reply(context, 200, soul);
                else Reply(context, 404, "no soul for " + path[3]);
            }
            else if (Is(path, "api", "v1", "spheros") && path.Length == 5 && path[4] == "update_soul")
            {
                var soul = Form(body, "soul");
                if (soul == null) { Reply(context, 400, "no soul"); return; }
                Souls[path[3]] = soul;
                Reply(context, 200, soul);
            }
            else if (Is(path, "api", "v1", "stats", "diag") && path.Length == 5)
            {
                Diagnostics[path[4]] = Encoding.UTF8.GetString(Convert.FromBase64String(body));
                Console.WriteLine("server: diagnostics of " + path[4] + ": " + Diagnostics[path[4]].Trim().Replace("\n", "; "));
                Reply(context, 200, "");
            }
            else if (Is(path, "api", "v1", "codes", "redeem"))
            {
                var code = Form(body, "code");
                var file = m_content == null || string.IsNullOrEmpty(code) || Path.GetFileName(code) != code ? null : Path.Combine(m_content, "codes", code);
                if (file != null && File.Exists(file)) Reply(context, 200, JsonSerializer.Serialize(new { reward = File.ReadAllText(file).Trim() }));
                else Reply(context, 404, "unknown code");
            }
            else
            {
                var file = m_content == null ? null : Path.Combine(m_content, request.Url.AbsolutePath.TrimStart('/'));
                if (file != null && File.Exists(file)) Reply(context, 200, File.ReadAllBytes(file));
                else Reply(context, 404, "not found");
            }
        }

        static bool Is(string[] path, params string[] start)
        {
            if (path.Length < start.Length) return false;
            for (int i = 0; i < start.Length; i++) if (path[i] != start[i]) return false;
            return true;
        }

        // A field of a form-encoded body, decoded; null if absent.
        static string Form(string body, string name)
        {
            foreach (var pair in body.Split('&'))
                if (pair.StartsWith(name + "=")) return WebUtility.UrlDecode(pair.Substring(name.Length + 1));
            return null;
        }

        static void Reply(HttpListenerContext context, int status, string text) => Reply(context, status, Encoding.UTF8.GetBytes(text));

        static void Reply(HttpListenerContext context, int status, byte[] bytes)
        {
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose() => m_listener.Close();
    }
}
