using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using Assets.Content.Scripts.System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What every test boots the game with: the server stand-in in this process on a free port
/// (GAME_SERVER_URL points at it), one data folder for the whole test process (the game keeps its
/// path in a static readonly field), wiped for a fresh player, and the game's static state put
/// back as it was before the first session. The console output of a session is kept in Log.
/// </summary>
public static class Game
{
    public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    private static readonly StringWriter Output = new StringWriter();
    private static Server _server;
    private static bool _serverChosen;

    /// <summary>What the game printed (logs and errors) since the last Boot.</summary>
    public static string Log => Output.ToString();

    /// <summary>
    /// Starts a server with fresh state (stopping the one running), or none when offline; the next
    /// Boot keeps it. The game data it seeds from may have its build versions set.
    /// </summary>
    public static void StartServer(bool seasonEnded = false, bool offline = false, (int Current, int Critical)? versions = null)
    {
        _server?.Stop();
        _server = null;
        _serverChosen = true;
        var port = FreePort();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", $"http://127.0.0.1:{port}/");
        if (offline)
            return;
        var seed = Path.Combine(AppContext.BaseDirectory, "GameData", "GameData.json");
        if (versions != null)
        {
            var data = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(seed));
            data["versions"] = new Newtonsoft.Json.Linq.JObject { ["current"] = versions.Value.Current, ["critical"] = versions.Value.Critical };
            File.WriteAllText(seed = DataFolder + "-seed.json", data.ToString());
        }
        _server = new Server(port, seed, seasonEnded);
        _server.Start();
    }

    /// <summary>
    /// A new run of the game: statics reset, the data folder wiped and a fresh server started unless
    /// kept (a restart keeps both; StartServer before Boot chooses the server), the Loading scene
    /// loaded and run for the given game time.
    /// </summary>
    public static PlayerSession Boot(bool keepData = false, float seconds = 2f)
    {
        Console.SetOut(Output);
        Output.GetStringBuilder().Clear();
        if (!keepData && !_serverChosen)
            StartServer();
        _serverChosen = false;
        if (!keepData && Directory.Exists(DataFolder))
            Directory.Delete(DataFolder, true);
        EngineHost.Reset(DataFolder);
        StaticState.Restore();
        var session = new PlayerSession();
        session.Start(DataFolder);
        EngineHost.Run(seconds);
        return session;
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}

/// <summary>
/// The static fields of the game's assembly and the start's (statics survive EngineHost.Reset):
/// taken once before the first session, then put back: values restored, collections refilled
/// in place (readonly ones are never reassigned), other objects made anew.
/// </summary>
internal static class StaticState
{
    private static List<(FieldInfo Field, object Value, object[] Items)> _snapshot;

    public static void Restore()
    {
        if (_snapshot == null)
        {
            _snapshot = new List<(FieldInfo, object, object[])>();
            var types = new[] { typeof(ApplicationController).Assembly, typeof(PlayerSession).Assembly }
                .SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters);
            foreach (var type in types)
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral))
                {
                    var value = field.GetValue(null);
                    _snapshot.Add((field, value, value is IEnumerable e && !(value is string) ? e.Cast<object>().ToArray() : null));
                }
            }
            return;
        }
        foreach (var (field, value, items) in _snapshot)
        {
            var restored = value;
            if (value is Array array)
                Array.Copy(items, array, items.Length);
            else if (value is IList list)
            {
                list.Clear();
                items.ToList().ForEach(i => list.Add(i));
            }
            else if (items != null)
                value.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(value, null);
            else if (!field.IsInitOnly && value != null && !(value is string) && !(value is UnityEngine.Object) && !(value is Delegate) && !value.GetType().IsValueType
                     && value.GetType().GetConstructor(Type.EmptyTypes) != null)
                restored = Activator.CreateInstance(value.GetType());
            if (!field.IsInitOnly)
                field.SetValue(null, restored);
        }
    }
}
