// Stand-in for the maker's content server: on 127.0.0.1 it answers the seven POST endpoints of 007 WebUtils from
// catalogue.json (parameters in `content=`, DES-encoded as WebUtils sends them), and serves the media files the
// catalogue lists and Important_Files/EntranceFile.json. A file with a packageSource is packed from that package source
// folder (HRPlayer pack) when the server starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using HRKit.Tools.Build;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ContentServer
{
    public class Server : IDisposable
    {
        const string Front = "/ar_holographic/front/";
        static readonly string Key = (string)typeof(WebUtils).GetField("secretCode", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();

        readonly HttpListener listener = new HttpListener();
        readonly JObject catalogue;
        readonly Dictionary<string, string> files = new Dictionary<string, string>();

        public string Url { get; }

        // port 0: any free port.
        public Server(int port, string folder)
        {
            catalogue = JObject.Parse(File.ReadAllText(Path.Combine(folder, "catalogue.json")));
            files["/Important_Files/EntranceFile.json"] = Path.Combine(folder, "Important_Files", "EntranceFile.json");
            var packed = Path.Combine(Path.GetTempPath(), "hrplayer-content-" + Guid.NewGuid().ToString("N"));
            foreach (var file in catalogue["files"].Where(f => !((string)f["ossUrl"] ?? "://").Contains("://")))
            {
                var name = (string)file["ossUrl"];
                files["/files/" + name] = Path.Combine(folder, name);
                if (file["coverUrl"] != null)
                    files["/files/" + (string)file["coverUrl"]] = Path.Combine(folder, (string)file["coverUrl"]);
                if (file["packageSource"] != null)
                {
                    try
                    {
                        HRPlayer.Start.Program.Pack(Path.Combine(folder, (string)file["packageSource"]), files["/files/" + name] = Path.Combine(packed, name));
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("cannot pack " + name + ": " + e.Message);
                    }
                }
            }
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        void Answer(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            var response = context.Response;
            byte[] body = null;
            string file;
            if (context.Request.HttpMethod == "POST" && path.StartsWith(Front))
            {
                var reply = Reply(path.Substring(Front.Length), Parameters(context.Request));
                body = reply == null ? null : Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
            }
            else if (files.TryGetValue(Uri.UnescapeDataString(path), out file) && File.Exists(file))
            {
                body = File.ReadAllBytes(file);
            }
            Console.WriteLine("{0} {1} {2}", context.Request.HttpMethod, path, body == null ? 404 : 200);
            response.StatusCode = body == null ? 404 : 200;
            body = body ?? new byte[0];
            response.ContentLength64 = body.Length;
            try
            {
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }
            catch (HttpListenerException)
            {
                response.Abort(); // the client went away: only its answer ends
            }
        }

        // The form field content=<hex>: WebUtils.Encode's DES with WebUtils' key as key and IV; empty when the call has no parameters.
        static JObject Parameters(HttpListenerRequest request)
        {
            var form = new StreamReader(request.InputStream).ReadToEnd();
            var code = form.StartsWith("content=") ? form.Substring(8) : "";
            return code.Length == 0 ? new JObject() : JObject.Parse(HRAssetbundleUtils.Decode(code, Key, Key));
        }

        // The endpoints under WebUtils' mainURL + "front/", answered as WebArrayJson<T> or WebDataJson<T>.
        JObject Reply(string endpoint, JObject p)
        {
            switch (endpoint)
            {
                case "tag/Mtag/getTaglist":
                    return Page(catalogue["columns"], p);
                case "banner/Mbanner/getBannerlist":
                    return Page(catalogue["banners"], p);
                case "arfile/Mfile/getFileListWithTag":
                    return Page(Files().Where(f => (int)f["tags"] == (int)p["tags"]), p);
                case "arfile/Mfile/getRecommendedFiles":
                    return Page(Files().Where(f => (int?)f["recommended"] == 1), p);
                case "arfile/Mfile/getFavouriteFiles":
                    return Page(ByUser("favourites", (string)p["sysuserId"]), p);
                case "arfile/Mfile/getPrecordList":
                    return Page(ByUser("history", (string)p["creatorId"]), p);
                case "arfile/Mfile/getFileDetail":
                    return new JObject { ["verification"] = true, ["state"] = 1, ["msg"] = "", ["data"] = Files().FirstOrDefault(f => (int)f["fileId"] == (int)p["fileId"]) };
                default:
                    return null;
            }
        }

        // rows items from offset (all when the call gives none).
        static JObject Page(IEnumerable<JToken> items, JObject p)
        {
            var list = items.ToList();
            var page = list.Skip((int?)p["offset"] ?? 0).Take((int?)p["rows"] ?? list.Count);
            return new JObject { ["verification"] = true, ["state"] = 1, ["msg"] = "", ["totalRecord"] = list.Count, ["array"] = new JArray(page) };
        }

        IEnumerable<JToken> ByUser(string list, string user)
        {
            var ids = catalogue[list]?[user ?? ""]?.Select(id => (int)id).ToList() ?? new List<int>();
            return ids.Select(id => Files().FirstOrDefault(f => (int)f["fileId"] == id)).Where(f => f != null);
        }

        // The catalogue's files, their file names turned into this server's addresses.
        IEnumerable<JToken> Files()
        {
            foreach (JObject file in catalogue["files"])
            {
                var copy = (JObject)file.DeepClone();
                copy.Remove("packageSource");
                var name = (string)copy["ossUrl"];
                if (!string.IsNullOrEmpty(name) && !name.Contains("://"))
                    copy["ossUrl"] = Url + "/files/" + Uri.EscapeDataString(name);
                if (copy["coverUrl"] != null)
                    copy["coverUrl"] = Url + "/files/" + Uri.EscapeDataString((string)copy["coverUrl"]);
                yield return copy;
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        // The catalogue folder beside this program's source: stubs/ContentServer/catalogue above the given folder.
        public static string Catalogue(string folder)
        {
            var catalogue = Path.Combine(folder, "stubs", "ContentServer", "catalogue");
            return Directory.Exists(catalogue) ? catalogue : Catalogue(Path.GetDirectoryName(folder));
        }

        public static void Main(string[] args)
        {
            var folder = args.Length > 1 ? args[1] : Catalogue(AppContext.BaseDirectory);
            var server = new Server(args.Length > 0 ? int.Parse(args[0]) : 8080, folder);
            Console.WriteLine("Content server on " + server.Url + "; point the player at it: HRPLAYER_SERVER=" + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
