// Stands in for the REST hosts the game calls: records.example (scene-loading and download records),
// baasbox.example (BaasBox documents), assets.example (episode asset bundles), s3.amazonaws.com (offer pictures),
// graph.facebook.com (profile pictures) and freegeoip.net (IP look-up). One HttpListener on 127.0.0.1 serves
// them all, each under /<host>/; WWW.HostMap sends each host there. Documents and records are kept in memory;
// files come from the Server/files folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;

public static class RestServer
{
    static readonly string[] hosts = { "records.example", "baasbox.example", "assets.example", "s3.amazonaws.com", "graph.facebook.com", "freegeoip.net" };
    static readonly object gate = new object();
    static HttpListener listener;
    static string baseUrl;
    // host -> collection -> documents in creation order
    static Dictionary<string, Dictionary<string, List<JsonObject>>> stores;

    static string FilesFolder => Path.Combine(AppContext.BaseDirectory, "Server", "files");

    // Starts the server (once) and maps the hosts to it; returns its base URL.
    public static string Start()
    {
        lock (gate)
        {
            if (listener == null)
            {
                int port = FreePort();
                listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                baseUrl = "http://127.0.0.1:" + port;
                stores = new Dictionary<string, Dictionary<string, List<JsonObject>>>();
                var running = listener;
                Task.Run(() => Listen(running));
            }
            foreach (var host in hosts)
            {
                WWW.HostMap[host] = baseUrl + "/" + host;
            }
            return baseUrl;
        }
    }

    public static void Stop()
    {
        lock (gate)
        {
            if (listener == null)
            {
                return;
            }
            listener.Close();
            listener = null;
            foreach (var host in hosts)
            {
                WWW.HostMap.Remove(host);
            }
        }
    }

    // The BaasBox documents of a collection (baasbox.example/document/<collection>).
    public static List<JsonObject> Documents(string collection) => Read("baasbox.example", collection);

    // The records posted to records.example/api/document/<name> or /api/plugin/<name> (e.g. "app.sceneloading").
    public static List<JsonObject> Records(string name) => Read("records.example", name);

    static List<JsonObject> Read(string host, string collection)
    {
        lock (gate)
        {
            return stores == null ? new List<JsonObject>() : Collection(host, collection).Select(d => (JsonObject)d.DeepClone()).ToList();
        }
    }

    static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static async Task Listen(HttpListener running)
    {
        while (running.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await running.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Answer(context));
        }
    }

    static void Answer(HttpListenerContext context)
    {
        var request = context.Request;
        int status;
        byte[] body;
        string type = "application/json";
        try
        {
            // No session or app-code header is read, so every request is served. BaasBox itself
            // refuses requests that lack them.
            string method = request.Headers["X-HTTP-Method-Override"] ?? request.HttpMethod;
            string content;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                content = reader.ReadToEnd();
            }
            var segments = request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            string host = segments.Length > 0 ? segments[0] : string.Empty;
            var path = segments.Skip(1).ToArray();
            switch (host)
            {
                case "baasbox.example" when path.Length >= 2 && path[0] == "document":
                case "records.example" when path.Length >= 3 && path[0] == "api" && (path[1] == "document" || path[1] == "plugin"):
                    var rest = host == "records.example" ? path.Skip(2).ToArray() : path.Skip(1).ToArray();
                    (status, body) = DocumentAnswer(host, method, rest, request.QueryString["where"], content);
                    break;
                case "assets.example":
                    (status, body) = FileAnswer(Path.Combine(path));
                    type = "application/octet-stream";
                    break;
                // Every offer picture and profile picture is the same blank.png from the files
                // folder, whatever name or user the path gives.
                case "s3.amazonaws.com" when path.Length == 2 && path[0] == "offers" && path[1].EndsWith(".png"):
                case "graph.facebook.com" when path.Length == 2 && path[1] == "picture":
                    (status, body) = FileAnswer("blank.png");
                    type = "image/png";
                    break;
                case "freegeoip.net" when path.Length == 1 && path[0] == "json":
                    // Only the caller's address is filled in. The location fields stay empty and
                    // the numbers zero, where the real look-up service fills them from the
                    // address.
                    var geo = new JsonObject
                    {
                        ["ip"] = request.RemoteEndPoint.Address.ToString(),
                        ["country_code"] = "", ["country_name"] = "", ["region_code"] = "", ["region_name"] = "",
                        ["city"] = "", ["zip_code"] = "", ["time_zone"] = "", ["latitude"] = 0, ["longitude"] = 0, ["metro_code"] = 0
                    };
                    (status, body) = (200, Encoding.UTF8.GetBytes(geo.ToJsonString()));
                    break;
                default:
                    (status, body) = Error(404, "no such resource: " + request.Url.AbsolutePath);
                    break;
            }
        }
        catch (Exception e)
        {
            (status, body) = Error(400, e.Message);
        }
        var response = context.Response;
        response.StatusCode = status;
        response.ContentType = status == 200 ? type : "application/json";
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }

    // BaasBox documents: GET [?where=...], POST (create; a body whose id is stored already updates it),
    // and GET/PUT/DELETE of <collection>/<id>. Updates merge the fields given.
    static (int, byte[]) DocumentAnswer(string host, string method, string[] path, string where, string content)
    {
        lock (gate)
        {
            var documents = Collection(host, path[0]);
            if (path.Length == 1 && method == "GET")
            {
                var conditions = ParseWhere(where ?? string.Empty);
                var found = documents.Where(d => conditions.All(c => d[c.Key] != null && ValueText(d[c.Key]) == c.Value));
                return Ok(new JsonArray(found.Select(d => d.DeepClone()).ToArray()));
            }
            if (path.Length == 1 && method == "POST")
            {
                var fields = JsonNode.Parse(content).AsObject();
                string id = fields["id"] != null ? ValueText(fields["id"]) : Guid.NewGuid().ToString();
                var document = documents.FirstOrDefault(d => ValueText(d["id"]) == id);
                if (document == null)
                {
                    document = new JsonObject { ["id"] = id, ["_creation_date"] = DateTime.UtcNow.ToString("o") };
                    documents.Add(document);
                }
                Merge(document, fields);
                return Ok(document.DeepClone());
            }
            var match = path.Length == 2 ? documents.FirstOrDefault(d => ValueText(d["id"]) == path[1]) : null;
            if (match == null)
            {
                return Error(404, "no document " + string.Join("/", path));
            }
            switch (method)
            {
                case "GET":
                    return Ok(match.DeepClone());
                case "PUT":
                    Merge(match, JsonNode.Parse(content).AsObject());
                    return Ok(match.DeepClone());
                case "DELETE":
                    documents.Remove(match);
                    return Ok(null);
                default:
                    return Error(405, method + " is not allowed here");
            }
        }
    }

    static void Merge(JsonObject document, JsonObject fields)
    {
        foreach (var field in fields.ToList())
        {
            if (field.Key != "id")
            {
                document[field.Key] = field.Value?.DeepClone();
            }
        }
    }

    // field='value' conditions joined by "and"; a backslash takes the next character as it is.
    static List<KeyValuePair<string, string>> ParseWhere(string where)
    {
        // BaasBox accepts far richer where conditions. This parser knows only equality tests
        // joined by and, and throws FormatException for anything else, which Answer turns into a
        // 400 reply.
        var conditions = new List<KeyValuePair<string, string>>();
        int i = 0;
        while (true)
        {
            while (i < where.Length && where[i] == ' ')
            {
                i++;
            }
            if (i == where.Length)
            {
                return conditions;
            }
            if (conditions.Count > 0)
            {
                if (string.Compare(where, i, "and ", 0, 4, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    throw new FormatException("expected 'and' at " + i + " in: " + where);
                }
                i += 4;
            }
            int equals = where.IndexOf('=', i);
            if (equals < 0)
            {
                throw new FormatException("expected field='value' in: " + where);
            }
            string field = where.Substring(i, equals - i).Trim();
            i = equals + 1;
            while (i < where.Length && where[i] == ' ')
            {
                i++;
            }
            if (i == where.Length || where[i] != '\'')
            {
                throw new FormatException("expected a quoted value in: " + where);
            }
            var value = new StringBuilder();
            for (i++; i < where.Length && where[i] != '\''; i++)
            {
                if (where[i] == '\\' && i + 1 < where.Length)
                {
                    i++;
                }
                value.Append(where[i]);
            }
            if (i == where.Length)
            {
                throw new FormatException("unclosed value in: " + where);
            }
            i++;
            conditions.Add(new KeyValuePair<string, string>(field, value.ToString()));
        }
    }

    static string ValueText(JsonNode node) => node is JsonValue value && value.TryGetValue(out string text) ? text : node?.ToJsonString();

    static List<JsonObject> Collection(string host, string name)
    {
        if (!stores.TryGetValue(host, out var collections))
        {
            stores[host] = collections = new Dictionary<string, List<JsonObject>>();
        }
        if (!collections.TryGetValue(name, out var documents))
        {
            collections[name] = documents = new List<JsonObject>();
        }
        return documents;
    }

    static (int, byte[]) FileAnswer(string relativePath)
    {
        string root = Path.GetFullPath(FilesFolder) + Path.DirectorySeparatorChar;
        string file = Path.GetFullPath(Path.Combine(root, relativePath));
        if (!file.StartsWith(root) || !File.Exists(file))
        {
            return Error(404, "no file " + relativePath);
        }
        return (200, File.ReadAllBytes(file));
    }

    static (int, byte[]) Ok(JsonNode data)
    {
        var answer = new JsonObject { ["result"] = "ok", ["data"] = data ?? "", ["http_code"] = 200 };
        return (200, Encoding.UTF8.GetBytes(answer.ToJsonString()));
    }

    static (int, byte[]) Error(int status, string message)
    {
        var answer = new JsonObject { ["result"] = "error", ["message"] = message, ["http_code"] = status };
        return (status, Encoding.UTF8.GetBytes(answer.ToJsonString()));
    }
}
