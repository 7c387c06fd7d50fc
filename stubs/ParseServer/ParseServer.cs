// Stand-in for the game's REST server: POST /classes/{name} stores a record, GET /classes/{name}
// lists that class's records. Kept in memory; listens on the 127.0.0.1 address it is given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

/// <summary>
/// Keeps each class's records in a list in memory, answers requests on a background thread, and
/// stamps each POSTed record with an objectId and createdAt; unlike Parse Server, which refuses a
/// request without an application id header, it reads no headers at all.
/// </summary>
public sealed class ParseServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, List<JsonObject>> classes = new Dictionary<string, List<JsonObject>>();
    int nextId;

    /// <summary>Starts answering on a prefix such as http://127.0.0.1:1337/.</summary>
    public ParseServer(string prefix)
    {
        if (!new Uri(prefix).IsLoopback) throw new ArgumentException("the server stand-in listens on 127.0.0.1 only: " + prefix);
        listener.Prefixes.Add(prefix);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public IReadOnlyList<JsonObject> Records(string className)
    {
        lock (classes) return classes.TryGetValue(className, out var list) ? list.ToArray() : new JsonObject[0];
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            try { Answer(context); }
            catch (Exception e) { Reply(context, 400, new JsonObject { ["error"] = e.Message }); }
        }
    }

    void Answer(HttpListenerContext context)
    {
        string[] parts = context.Request.Url.AbsolutePath.Trim('/').Split('/');
        if (parts.Length != 2 || parts[0] != "classes") { Reply(context, 404, new JsonObject { ["error"] = "not found" }); return; }
        string name = parts[1];
        lock (classes)
        {
            if (!classes.TryGetValue(name, out var list)) classes[name] = list = new List<JsonObject>();
            if (context.Request.HttpMethod == "POST")
            {
                var record = JsonNode.Parse(new StreamReader(context.Request.InputStream).ReadToEnd()).AsObject();
                record["objectId"] = "obj" + (++nextId);
                record["createdAt"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
                list.Add(record);
                Reply(context, 201, new JsonObject { ["objectId"] = record["objectId"].GetValue<string>(), ["createdAt"] = record["createdAt"].GetValue<string>() });
            }
            else if (context.Request.HttpMethod == "GET")
            {
                // Query parameters such as where and limit are ignored here, unlike Parse Server,
                // so every stored record of the class comes back.
                var results = new JsonArray();
                foreach (var r in list) results.Add(r.DeepClone());
                Reply(context, 200, new JsonObject { ["results"] = results });
            }
            else Reply(context, 405, new JsonObject { ["error"] = "method not allowed" });
        }
    }

    static void Reply(HttpListenerContext context, int status, JsonObject body)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(body.ToJsonString());
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    public void Dispose() => listener.Close();

    public static void Main(string[] args)
    {
        string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:1337/";
        using var server = new ParseServer(prefix);
        Console.WriteLine("REST server stand-in listening on " + prefix);
        Thread.Sleep(Timeout.Infinite);
    }
}
