// Stands in for the game's server and level server; it is not the real server.
// Serves POST /zhaocha/{action}.do (see ServerState.cs) and the level data under /data/, all from
// the files of a data folder, read once at start and kept in memory (never written back).
using System.Text.Json.Nodes;

public static class GameServer
{
    /// <summary>Address of the server started last, e.g. "http://127.0.0.1:5123".</summary>
    public static string BaseUrl { get; private set; } = "";

    /// <summary>
    /// Usage: GameServer PORT [DATAFOLDER]; port 0 takes a free port. DATAFOLDER defaults to the data
    /// folder beside the program; a relative one is taken from the working directory (dotnet run
    /// runs in the project folder).
    /// </summary>
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 0;
        string data = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
        var app = Start(data, port);
        Console.WriteLine("GameServer listening on " + BaseUrl);
        app.WaitForShutdown();
    }

    /// <summary>
    /// Starts a server on 127.0.0.1:port (0 = a free port) with fresh state read from dataFolder
    /// and returns it running; its address is in BaseUrl (and app.Urls). Stop it with StopAsync.
    /// </summary>
    public static WebApplication Start(string dataFolder, int port)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
        var app = builder.Build();
        var state = new ServerState(dataFolder);

        app.MapPost("/zhaocha/{action}.do", state.Handle);
        app.MapGet("/data/total.json", () => ServerState.Json(new JsonObject { ["levels"] = state.Levels.Count }));
        app.MapGet("/data/{n:int}.json", (int n, HttpRequest req) =>
        {
            if (!state.Levels.TryGetValue(n, out var points)) return Results.NotFound();
            string img = ServerState.Host(req) + "/data/img/" + n;
            return ServerState.Json(new JsonObject
            {
                ["level"] = n,
                ["data"] = new JsonObject
                {
                    ["image_1"] = img + "_1.png",
                    ["image_2"] = img + "_2.png",
                    ["points"] = points?.DeepClone(),
                },
            });
        });
        app.MapGet("/data/img/{name}", (string name) =>
        {
            string path = Path.GetFullPath(Path.Combine(dataFolder, "img", Path.GetFileName(name)));
            return File.Exists(path) ? Results.File(path, "image/png") : Results.NotFound();
        });

        app.Start();
        BaseUrl = app.Urls.First();
        return app;
    }
}
