// Stands in for the game's server and level server; it is not the real server.
// The state (settings, users keyed by login code, level points, texts) is read from the data
// folder at start and kept in memory. In users.json an invitee with a "hongbao" has claimed it;
// one without is still waiting. A user is found by its login code or by its numeric id (the id
// is what a phone login hands the game as its code).
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public sealed class ServerState
{
    static readonly JsonSerializerOptions Out = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly string[] CodeActions =
        { "info", "setitem", "getallitem", "inviteelist", "hbcash", "hbcashstatus", "cashcoin", "loadcashrecord", "loadcoincashinfo" };

    readonly JsonObject settings, users;
    readonly string agreement, privacy;
    public readonly Dictionary<int, JsonNode?> Levels;

    public ServerState(string dir)
    {
        string Read(string name) => File.ReadAllText(Path.Combine(dir, name));
        settings = JsonNode.Parse(Read("settings.json"))!.AsObject();
        users = JsonNode.Parse(Read("users.json"))!.AsObject();
        agreement = Read("useragreement.txt").TrimEnd();
        privacy = Read("privacypolicy.txt").TrimEnd();
        Levels = Directory.GetFiles(Path.Combine(dir, "levels"), "*.json")
            .ToDictionary(p => int.Parse(Path.GetFileNameWithoutExtension(p)), p => JsonNode.Parse(File.ReadAllText(p)));
    }

    public static string Host(HttpRequest req) => $"{req.Scheme}://{req.Host}";
    public static IResult Json(JsonNode node) => Results.Text(node.ToJsonString(Out), "application/json; charset=utf-8");
    static IResult Text(string s) => Results.Text(s, "text/plain; charset=utf-8");
    static IResult Err(string e) => Json(new JsonObject { ["error"] = e });
    static string S(JsonNode? n, string key) => n?[key]?.ToString() ?? "";
    static decimal Dec(string s) => decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out var d) ? d : 0;
    static string Now(string format) => DateTime.Now.ToString(format, CultureInfo.InvariantCulture);
    static JsonObject Obj(JsonObject u, string key) => u[key] as JsonObject ?? (JsonObject)(u[key] = new JsonObject())!;
    static JsonArray Arr(JsonObject u, string key) => u[key] as JsonArray ?? (JsonArray)(u[key] = new JsonArray())!;

    public async Task<IResult> Handle(string action, HttpRequest req)
    {
        var form = req.HasFormContentType ? await req.ReadFormAsync() : FormCollection.Empty;
        lock (users) return Act(action, key => form[key].ToString().Trim(), Host(req));
    }

    JsonObject? Find(string code) => code == "" ? null
        : users[code] as JsonObject ?? users.Select(kv => kv.Value as JsonObject).FirstOrDefault(u => S(u, "id") == code);

    IResult Act(string action, Func<string, string> f, string host)
    {
        var u = Find(f("code"));
        if (u == null && CodeActions.Contains(action)) return Err("illegal");
        string Avatar(JsonNode? n) => host + "/data/img/" + S(n, "avatar");
        switch (action)
        {
            case "status":
                return Json(new JsonObject { ["status"] = S(settings, "status"), ["ghbs"] = S(settings, "ghbs"), ["ihbs"] = S(settings, "ihbs") });
            case "wechatlogin":
                if (f("code") == "") return Text("illegal");
                if (u == null)
                {
                    string id = (users.Select(kv => (long)Dec(S(kv.Value, "id"))).DefaultIfEmpty(10000).Max() + 1).ToString();
                    users[f("code")] = u = new JsonObject
                    {
                        ["id"] = id, ["nickname"] = "玩家" + id, ["avatar"] = "avatar1.png", ["hongbao"] = "10",
                        ["coins"] = "0", ["daycoins"] = "0", ["refreshday"] = Now("yyyy-MM-dd"), ["invitees"] = new JsonArray(),
                    };
                }
                return Text(S(u, "id"));
            case "info":
                return Json(new JsonObject
                {
                    ["nickname"] = S(u, "nickname"), ["avatarurl"] = Avatar(u), ["hongbao"] = S(u, "hongbao"), ["coins"] = S(u, "coins"),
                    ["daycoins"] = S(u, "daycoins"), ["refreshday"] = S(u, "refreshday"), ["coincashratio"] = S(settings, "coincashratio"),
                });
            case "setitem":
                JsonObject? data;
                try { data = JsonNode.Parse(f("data")) as JsonObject; } catch (JsonException) { data = null; }
                if (data == null) return Err("dataerror");
                var items = Obj(u!, "items");
                foreach (var (k, v) in data) items[k] = new JsonObject { ["val"] = v?.ToString() ?? "", ["time"] = Now("yyyy-MM-dd HH:mm:ss") };
                return Text("ok");
            case "getallitem":
                return Json(Obj(u!, "items"));
            case "inviteelist":
                var got = new JsonArray();
                var wait = new JsonArray();
                foreach (var i in Arr(u!, "invitees"))
                    if (i?["hongbao"] != null) got.Add(new JsonObject { ["nickname"] = S(i, "nickname"), ["avatarurl"] = Avatar(i), ["hongbao"] = S(i, "hongbao") });
                    else wait.Add(new JsonObject { ["nickname"] = S(i, "nickname"), ["avatarurl"] = Avatar(i) });
                return Json(new JsonObject { ["gotlist"] = got, ["waitlist"] = wait });
            case "hbcash":
                if (f("zfb") == "" || f("name") == "" || f("phone") == "") return Err("dataerror");
                if (Arr(u!, "invitees").Sum(i => Dec(S(i, "hongbao"))) < Dec(S(u, "hongbao"))) return Err("lack");
                u!["hbstatus"] = "1";
                return Record(u, "1", Dec(S(u, "hongbao")), f);
            case "hbcashstatus":
                return Text(u!["hbstatus"] == null ? "no" : S(u, "hbstatus"));
            case "cashcoin":
                decimal rmb = Dec(f("rmb"));
                if (rmb <= 0 || f("zfb") == "" || f("name") == "" || f("phone") == "") return Err("dataerror");
                return Record(u!, "2", rmb, f);
            case "loadcashrecord":
                return Json(new JsonObject { ["list"] = Arr(u!, "cash").DeepClone() });
            case "loadcoincashinfo":
                return Json(new JsonObject { ["coincashratio"] = S(settings, "coincashratio"), ["list"] = settings["list"]?.DeepClone() });
            case "getuseragreement":
                return Text(agreement);
            case "getprivacypolicy":
                return Text(privacy);
            default:
                return Results.NotFound();
        }
    }

    /// <summary>Records a pending withdrawal: way "1" red packet, "2" coins; rmb in whole
    /// yuan. The account fields are kept in it too (loadcashrecord shows them after the five fields).</summary>
    static IResult Record(JsonObject u, string way, decimal rmb, Func<string, string> f)
    {
        Arr(u, "cash").Add(new JsonObject
        {
            ["way"] = way, ["rmb"] = ((long)rmb).ToString(), ["time"] = Now("yyyy-MM-dd HH:mm"), ["status"] = "0", ["log"] = "",
            ["zfb"] = f("zfb"), ["name"] = f("name"), ["phone"] = f("phone"),
        });
        return Text("ok");
    }
}
