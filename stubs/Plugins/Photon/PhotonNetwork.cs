// Stands in for the Photon network service (PUN classic's PhotonNetwork): instead of Photon's
// cloud, rooms and events go through the game server stand-in's rooms routes (PhotonRelay).
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine.SceneManagement;

/// <summary>
/// The room this client is in, as the server last reported it.
/// </summary>
public class Room
{
    public int PlayerCount { get; internal set; }
}

/// <summary>
/// Connection, one room at a time, events to the other players of the room and scene loading.
/// With no server it stays offline: no room, nothing sent, and this client is its own master.
/// </summary>
public static class PhotonNetwork
{
    /// <summary>
    /// The event the master client raises in LoadLevel so the others load the same scene.
    /// </summary>
    private const byte LoadLevelEventCode = 255;

    /// <summary>
    /// Received events not yet raised: as Photon pauses its message queue while a synced level
    /// loads, those after a LoadLevel wait for the next poll answer, when the new scene runs.
    /// </summary>
    private static readonly Queue<JObject> HeldEvents = new Queue<JObject>();

    private static string _gameVersion;
    private static string _actorId;
    private static bool _isMaster;

    /// <summary>
    /// Raised on the main thread for each event another client of the room raised.
    /// </summary>
    public static Action<byte, object> OnEventCall;

    public static bool automaticallySyncScene;

    public static bool connected { get; private set; }

    public static Room room { get; private set; }

    public static bool inRoom => room != null;

    /// <summary>
    /// The room's creator (or, once it left, the remaining player) is the master. Outside a room,
    /// offline or playing alone, this client is its own master.
    /// </summary>
    public static bool isMasterClient => room == null || _isMaster;

    /// <summary>
    /// Unlike Photon, answers at once: true when the game server stand-in answers. A failed
    /// attempt drops the room.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        _gameVersion = gameVersion;
        connected = PhotonRelay.Ping();
        if (!connected)
        {
            ConnectionLost();
        }
        return connected;
    }

    public static void Disconnect()
    {
        LeaveRoom();
        connected = false;
    }

    /// <summary>
    /// Joins an open room of this type and game version, or creates one (whose creator is the
    /// master). The room is set once the server answers.
    /// </summary>
    public static bool JoinRandomOrCreateRoom(string roomType, byte maxPlayers)
    {
        if (!connected)
        {
            return false;
        }
        LeaveRoom();
        string actorId = _actorId = Guid.NewGuid().ToString("N");
        var request = new JObject { ["player"] = actorId, ["type"] = _gameVersion + "/" + roomType, ["maxPlayers"] = maxPlayers };
        PhotonRelay.Send("rooms/join", request, reply =>
        {
            if (actorId != _actorId)
            {
                return;
            }
            if (reply == null)
            {
                ConnectionLost();
                return;
            }
            room = new Room();
            Apply(reply);
            PhotonRelay.StartPolling(actorId);
        });
        return true;
    }

    public static bool LeaveRoom()
    {
        if (_actorId == null)
        {
            return false;
        }
        PhotonRelay.Send("rooms/leave", new JObject { ["player"] = _actorId }, null);
        HeldEvents.Clear();
        _actorId = null;
        room = null;
        return true;
    }

    /// <summary>
    /// Sends the event to the other players of the room, in order. The content is null, a value or
    /// a Dictionary&lt;byte, object&gt; of the types PhotonRelay.Encode takes.
    /// </summary>
    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable)
    {
        if (room == null)
        {
            return false;
        }
        var request = new JObject { ["player"] = _actorId, ["code"] = eventCode, ["content"] = PhotonRelay.Encode(eventContent) };
        PhotonRelay.Send("rooms/send", request, null);
        return true;
    }

    /// <summary>
    /// Loads the scene here; with automaticallySyncScene the master client's call loads it on the
    /// other clients of the room too.
    /// </summary>
    public static void LoadLevel(string levelName)
    {
        if (automaticallySyncScene && isMasterClient)
        {
            RaiseEvent(LoadLevelEventCode, levelName, true);
        }
        SceneManager.LoadScene(levelName);
    }

    /// <summary>
    /// Main thread: one poll answer (null when the server did not answer) for the given actor.
    /// </summary>
    internal static void OnPolled(string actorId, JObject reply)
    {
        if (actorId != _actorId)
        {
            return;
        }
        if (reply == null)
        {
            ConnectionLost();
            return;
        }
        Apply(reply);
        foreach (JObject raised in reply["events"])
        {
            HeldEvents.Enqueue(raised);
        }
        while (HeldEvents.Count > 0)
        {
            // A handler may have left the room; the rest of its events are dropped.
            if (actorId != _actorId)
            {
                return;
            }
            JObject raised = HeldEvents.Dequeue();
            byte code = (byte)raised["code"];
            object content = PhotonRelay.Decode(raised["content"]);
            if (code != LoadLevelEventCode)
            {
                OnEventCall?.Invoke(code, content);
            }
            else if (automaticallySyncScene)
            {
                SceneManager.LoadScene((string)content);
                return;
            }
        }
    }

    private static void Apply(JObject reply)
    {
        room.PlayerCount = (int)reply["players"];
        _isMaster = (bool)reply["master"];
    }

    private static void ConnectionLost()
    {
        HeldEvents.Clear();
        _actorId = null;
        room = null;
        connected = false;
    }
}
