// Stands in for the Photon network service's transport: HTTP to the game server stand-in's rooms
// routes (the address from the server address setting), answers handed to the main thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Assets.Content.Scripts.System.ServerProvider.ServerRequest;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Sends go out one after another in call order; a room session polls a few times a second; every
/// answer is handled on the main thread by a hidden pump object's Update.
/// </summary>
internal static class PhotonRelay
{
    private const int PollIntervalMilliseconds = 200;

    private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
    private static readonly ConcurrentQueue<Action> MainThreadActions = new ConcurrentQueue<Action>();
    private static Task _sendQueue = Task.CompletedTask;
    private static Pump _pump;
    private static string _serverUrl;

    /// <summary>
    /// Blocks until the server answers or fails. The address is read here, on the main thread, as
    /// the game's server client reads it.
    /// </summary>
    internal static bool Ping()
    {
        _serverUrl = ServerConnection.ReadBaseUrl();

        if (_pump == null)
        {
            var holder = new GameObject(nameof(PhotonRelay)) { hideFlags = HideFlags.HideAndDontSave };
            Object.DontDestroyOnLoad(holder);
            _pump = holder.AddComponent<Pump>();
        }
        return PostAsync("rooms/poll", new JObject { ["player"] = string.Empty }).GetAwaiter().GetResult() != null;
    }

    /// <summary>
    /// Queued behind the earlier sends; onReply gets the answer (null on failure) on the main thread.
    /// </summary>
    internal static void Send(string route, JObject request, Action<JObject> onReply)
    {
        _sendQueue = _sendQueue.ContinueWith(async _ =>
        {
            JObject reply = await PostAsync(route, request).ConfigureAwait(false);
            if (onReply != null)
            {
                MainThreadActions.Enqueue(() => onReply(reply));
            }
        }, TaskScheduler.Default).Unwrap();
    }

    /// <summary>
    /// Polls until the server fails or no longer has the actor in a room (it left or was dropped).
    /// </summary>
    internal static void StartPolling(string actorId)
    {
        Task.Run(async () =>
        {
            JObject reply;
            do
            {
                await Task.Delay(PollIntervalMilliseconds).ConfigureAwait(false);
                reply = await PostAsync("rooms/poll", new JObject { ["player"] = actorId }).ConfigureAwait(false);
                JObject answer = reply;
                MainThreadActions.Enqueue(() => PhotonNetwork.OnPolled(actorId, answer));
            }
            while (reply != null && (int)reply["players"] > 0);
        });
    }

    private static async Task<JObject> PostAsync(string route, JObject request)
    {
        try
        {
            var body = new StringContent(request.ToString(), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await Http.PostAsync(_serverUrl + route, body).ConfigureAwait(false);
            return response.IsSuccessStatusCode ? JObject.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false)) : null;
        }
        catch (Exception exception) when (exception is HttpRequestException || exception is TaskCanceledException)
        {
            return null;
        }
    }

    /// <summary>
    /// Tags each value with its type, so Decode gives back the same boxed types.
    /// </summary>
    internal static JToken Encode(object value)
    {
        switch (value)
        {
            case null:
                return JValue.CreateNull();
            case Dictionary<byte, object> map:
                return Tagged("dict", new JObject(map.Select(pair => new JProperty(pair.Key.ToString(), Encode(pair.Value)))));
            case int number:
                return Tagged("int", number);
            case bool flag:
                return Tagged("bool", flag);
            case string text:
                return Tagged("string", text);
            case float number:
                return Tagged("float", number);
            case Vector2 vector:
                return Tagged("Vector2", new JArray(vector.x, vector.y));
            case Vector3 vector:
                return Tagged("Vector3", new JArray(vector.x, vector.y, vector.z));
            case Quaternion rotation:
                return Tagged("Quaternion", new JArray(rotation.x, rotation.y, rotation.z, rotation.w));
            default:
                throw new NotSupportedException($"Event content of type {value.GetType()} is not sent.");
        }
    }

    internal static object Decode(JToken token)
    {
        if (token.Type == JTokenType.Null)
        {
            return null;
        }
        JToken value = token["v"];
        switch ((string)token["t"])
        {
            case "dict":
                return ((JObject)value).Properties().ToDictionary(property => byte.Parse(property.Name), property => Decode(property.Value));
            case "int":
                return (int)value;
            case "bool":
                return (bool)value;
            case "string":
                return (string)value;
            case "float":
                return (float)value;
            case "Vector2":
                return new Vector2((float)value[0], (float)value[1]);
            case "Vector3":
                return new Vector3((float)value[0], (float)value[1], (float)value[2]);
            case "Quaternion":
                return new Quaternion((float)value[0], (float)value[1], (float)value[2], (float)value[3]);
            default:
                throw new NotSupportedException($"Event content tagged {token["t"]} is not read.");
        }
    }

    private static JObject Tagged(string type, JToken value)
    {
        return new JObject { ["t"] = type, ["v"] = value };
    }

    /// <summary>
    /// Kept across scene loads; runs the queued answers each frame.
    /// </summary>
    private class Pump : MonoBehaviour
    {
        private void Update()
        {
            while (MainThreadActions.TryDequeue(out Action action))
            {
                action();
            }
        }
    }
}
