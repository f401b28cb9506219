// Stands in for the network service's matchmaking and relay (Photon's rooms): players meet in a
// room by match type and pass their events to each other through here. In memory only.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class Server
{
    /// <summary>
    /// A player who has not polled for this long counts as gone.
    /// </summary>
    private static readonly TimeSpan RoomPlayerTimeout = TimeSpan.FromSeconds(5);

    private readonly List<GameRoom> _rooms = new List<GameRoom>();

    private class RoomPlayer
    {
        public string Id;
        public DateTime LastSeen = DateTime.UtcNow;
        public JArray Events = new JArray();
    }

    /// <summary>
    /// Open until it first fills; the first player in the list is the master.
    /// </summary>
    private class GameRoom
    {
        public string Type;
        public int MaxPlayers;
        public bool Open = true;
        public readonly List<RoomPlayer> Players = new List<RoomPlayer>();
    }

    /// <summary>
    /// Each request names its player; join and poll answer {players, master, events}.
    /// </summary>
    partial void RegisterRoomRoutes()
    {
        Route("rooms/join", request => InRooms(request, (room, player) =>
        {
            string type = (string)request["type"];
            room = _rooms.FirstOrDefault(candidate => candidate.Open && candidate.Type == type);
            if (room == null)
            {
                room = new GameRoom { Type = type, MaxPlayers = (int)request["maxPlayers"] };
                _rooms.Add(room);
            }
            player = new RoomPlayer { Id = (string)request["player"] };
            room.Players.Add(player);
            room.Open = room.Players.Count < room.MaxPlayers;
            return RoomState(room, player);
        }));
        Route("rooms/leave", request => InRooms(request, (room, player) =>
        {
            room?.Players.Remove(player);
            return new JObject();
        }));
        Route("rooms/send", request => InRooms(request, (room, player) =>
        {
            var raised = new JObject { ["code"] = request["code"], ["content"] = request["content"] };
            foreach (RoomPlayer other in room?.Players.Where(other => other != player) ?? Enumerable.Empty<RoomPlayer>())
            {
                other.Events.Add(raised);
            }
            return new JObject();
        }));
        Route("rooms/poll", request => InRooms(request, (room, player) =>
        {
            if (player != null)
            {
                player.LastSeen = DateTime.UtcNow;
            }
            return RoomState(room, player);
        }));
    }

    /// <summary>
    /// Drops the players gone silent and the empty rooms, then runs the action with the room and
    /// player the request names (both null when it names no player in a room).
    /// </summary>
    private object InRooms(JObject request, Func<GameRoom, RoomPlayer, object> action)
    {
        lock (_rooms)
        {
            DateTime now = DateTime.UtcNow;
            foreach (GameRoom room in _rooms)
            {
                room.Players.RemoveAll(player => now - player.LastSeen > RoomPlayerTimeout);
            }
            _rooms.RemoveAll(room => room.Players.Count == 0);

            string playerId = (string)request["player"];
            GameRoom playerRoom = _rooms.FirstOrDefault(room => room.Players.Any(player => player.Id == playerId));
            return action(playerRoom, playerRoom?.Players.First(player => player.Id == playerId));
        }
    }

    /// <summary>
    /// The player's room as it stands, and the events sent to the player since its last call.
    /// </summary>
    private static JObject RoomState(GameRoom room, RoomPlayer player)
    {
        JArray events = player?.Events ?? new JArray();
        if (player != null)
        {
            player.Events = new JArray();
        }
        return new JObject
        {
            ["players"] = room?.Players.Count ?? 0,
            ["master"] = room != null && room.Players[0] == player,
            ["events"] = events
        };
    }
}
