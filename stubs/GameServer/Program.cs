// Stand-in for the game's server: starts Server and runs until killed.
// dotnet run --project stubs/GameServer -- [--port <n>] [--season-ended]
using System;
using System.IO;
using System.Threading;

var url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
if (string.IsNullOrEmpty(url))
{
    url = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ServerSettings.txt")).Trim();
}
var port = new Uri(url).Port;
var dataFile = Path.Combine(AppContext.BaseDirectory, "GameData", "GameData.json");
var seasonEnded = false;
for (var i = 0; i < args.Length; i++)
{
    switch (args[i])
    {
        case "--port": port = int.Parse(args[++i]); break;
        case "--season-ended": seasonEnded = true; break;
    }
}

var server = new Server(port, dataFile, seasonEnded);
server.Start();
Console.WriteLine($"Game server listening on http://127.0.0.1:{server.Port}/");
Thread.Sleep(Timeout.Infinite);
