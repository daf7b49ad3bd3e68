// Stand-in for the time-clock server's REST API, serving its data file on 127.0.0.1:
//   GET api/{apiKey}/TimeClock/Users                 every worker with every entry
//   GET api/{apiKey}/TimeClock/ByStatus?status=N     the entries with that status
//   GET api/{apiKey}/TimeClock/CrewList?date=Y-M-D   the entries clocked in that day
//   GET api/{apiKey}/TimeClock/UpdateCheck?version=V whether V is older than the data file's ApkVersion
// Any other key gets 401. Usage: TimeClockApi <port> <apiKey> <data file>
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{args[0]}/");
listener.Start();
while (true)
{
    var context = listener.GetContext();
    var query = context.Request.QueryString;
    string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
    string body = null;
    if (path.Length == 4 && path[0] == "api" && path[1] == args[1] && path[2] == "TimeClock")
    {
        var data = JsonNode.Parse(File.ReadAllText(args[2]));
        var users = data["Users"].AsArray();
        string version = data["ApkVersion"].GetValue<string>();
        body = path[3] switch
        {
            "Users" => users.ToJsonString(),
            "ByStatus" => Entries(users, e => (int)e["Status"] == int.Parse(query["status"])),
            "CrewList" => Entries(users, e => DateTime.Parse((string)e["TimestampInn"]).Date == DateTime.Parse(query["date"])),
            "UpdateCheck" => new JsonObject
            {
                ["UpdateNow"] = new Version(query["version"]) < new Version(version),
                ["Force"] = false,
                ["ApkUrl"] = $"http://{context.Request.Url.Authority}/apk/{version}/app.apk",
            }.ToJsonString(),
            _ => null,
        };
        context.Response.StatusCode = body == null ? 404 : 200;
    }
    else
    {
        context.Response.StatusCode = 401;
    }
    byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
    context.Response.ContentType = "application/json";
    context.Response.OutputStream.Write(bytes);
    context.Response.Close();
}

// Each worker with only the entries that keep() takes.
static string Entries(JsonArray users, Func<JsonNode, bool> keep)
{
    return new JsonArray(users.Select(u =>
    {
        var user = u.DeepClone();
        user["TimeClockLog"] = new JsonArray(u["TimeClockLog"].AsArray().Where(keep).Select(e => e.DeepClone()).ToArray());
        return user;
    }).ToArray()).ToJsonString();
}
