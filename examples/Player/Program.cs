using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays the game in a terminal: reads commands from standard input, one a line, until quit or the
/// end of input, and prints the screen at start and after each command.
/// Usage: dotnet run --project examples/Player -- [--data &lt;folder&gt;] [--realtime] [--seed &lt;n&gt;]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
                data = args[++i];
            else if (args[i] == "--realtime")
                EngineHost.RealTime = true;
            else if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[++i], out var seed))
                EngineHost.Seed = seed;
            else
            {
                Console.Error.WriteLine("usage: Player [--data <folder>] [--realtime] [--seed <n>]");
                return 2;
            }
        }
        data ??= Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
        Console.WriteLine("[player] data folder " + data);
        var session = new PlayerSession();
        session.Start(data);
        Console.Write(session.Screen());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length == 0)
                continue;
            Console.WriteLine("> " + line.Trim());
            Console.Write(session.Execute(line));
        }
        return 0;
    }
}
