// Stand-in for the game's server: player ids, countries, team and player ratings, match history,
// seasons and their finalists, build versions. JSON POST routes over HttpListener on 127.0.0.1;
// everything is kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// The game server stand-in. It seeds itself from the game's data file (teams, countries, one
/// running season, made-up rival players) and serves the client's routes; Rooms.cs adds the
/// network stand-in's room routes.
/// </summary>
public partial class Server
{
    private const int RivalsPerCountry = 3;
    private const int FinalistsCount = 10;
    private const int RatingTableSize = 100;
    private const string SeasonDateFormat = "yyyy-MM-dd HH:mm:ss.fffffff";

    private class Player
    {
        public int Id;
        public int CountryId;
        public int Ranking;
        public bool SeasonSeen;
        public readonly List<JObject> Matches = new List<JObject>();

        public string Name => "player" + Id;
    }

    private readonly HttpListener _listener = new HttpListener();
    private readonly Dictionary<string, Func<JObject, object>> _routes = new Dictionary<string, Func<JObject, object>>();
    private readonly object _gate = new object();

    private readonly Dictionary<int, Player> _players = new Dictionary<int, Player>();
    private readonly bool _seasonEnded;
    private JObject _versions;
    private JObject _languages;
    private JArray _countries;
    private List<JObject> _teams;
    private int _defaultCountryId;
    private readonly JArray _seasons = new JArray();
    private DateTime _seasonEnd;
    private readonly JObject _teamFinalists = new JObject();
    private readonly JObject _playerFinalists = new JObject();
    private int _lastPlayerId;
    private int _lastMatchId;

    public int Port { get; }

    public Server(int port, string seedFile, bool seasonEnded)
    {
        Port = port;
        _seasonEnded = seasonEnded;
        Seed(JObject.Parse(File.ReadAllText(seedFile)));
        RegisterGameRoutes();
        RegisterRoomRoutes();
        _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
    }

    partial void RegisterRoomRoutes();

    /// <summary>
    /// Serves POST /path: the handler gets the JSON body ({} when empty) and its result is sent
    /// back as JSON. Handlers may run at the same time, one per request.
    /// </summary>
    public void Route(string path, Func<JObject, object> handler)
    {
        _routes[path.Trim('/')] = handler;
    }

    public void Start()
    {
        _listener.Start();
        Task.Run(Listen);
    }

    public void Stop()
    {
        _listener.Close();
    }

    private async Task Listen()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Answer(context));
        }
    }

    /// <summary>
    /// An unknown route answers 404, a handler that throws 500, both with {"error": ...}.
    /// </summary>
    private void Answer(HttpListenerContext context)
    {
        var status = 200;
        object answer;
        try
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            if (_routes.TryGetValue(context.Request.Url.AbsolutePath.Trim('/'), out var handler))
            {
                answer = handler(string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body)) ?? new JObject();
            }
            else
            {
                status = 404;
                answer = new { error = "no route " + context.Request.Url.AbsolutePath };
            }
        }
        catch (Exception e)
        {
            status = 500;
            answer = new { error = e.Message };
        }

        var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
        try
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
        catch (Exception)
        {
            // The client went away or the server stopped; nothing is left to answer.
        }
    }

    /// <summary>
    /// The running season starts startDaysAgo days before today; with seasonEnded the previous
    /// season of the same length ends where it starts, with finalists taken from the seed.
    /// </summary>
    private void Seed(JObject data)
    {
        _versions = (JObject)data["versions"];
        _languages = (JObject)data["languages"];
        _countries = (JArray)data["countries"];
        _teams = data["teams"].Cast<JObject>().ToList();
        _defaultCountryId = (int)data["defaultCountryId"];

        foreach (var country in _countries)
        {
            for (var i = 0; i < RivalsPerCountry; i++)
            {
                var id = ++_lastPlayerId;
                _players[id] = new Player
                {
                    Id = id, CountryId = (int)country["countryId"], Ranking = id * 137 % 900 + 50, SeasonSeen = true
                };
            }
        }

        var season = data["season"];
        var start = DateTime.Today.AddDays(-(int)season["startDaysAgo"]);
        var length = TimeSpan.FromDays((int)season["lengthDays"]);
        _seasonEnd = start + length;
        if (_seasonEnded)
        {
            var previous = data["previousSeason"];
            _seasons.Add(SeasonRow(previous, start - length, start));
            var seasonId = ((int)previous["id"]).ToString();
            _teamFinalists[seasonId] = new JArray(_teams.OrderByDescending(t => (int)t["ranking"]).Take(FinalistsCount)
                .Select((t, i) => new JObject { ["teamId"] = t["teamId"], ["position"] = i + 1, ["ranking"] = t["ranking"] }));
            _playerFinalists[seasonId] = new JArray(Ordered(_players.Values).Take(FinalistsCount)
                .Select((p, i) => new JObject { ["countryId"] = p.CountryId, ["playerName"] = p.Name, ["position"] = i + 1, ["ranking"] = p.Ranking }));
        }
        _seasons.Add(SeasonRow(season, start, _seasonEnd));
    }

    private static JObject SeasonRow(JToken season, DateTime start, DateTime end)
    {
        return new JObject
        {
            ["seasonId"] = season["id"], ["name"] = season["name"],
            ["start"] = start.ToString(SeasonDateFormat), ["end"] = end.ToString(SeasonDateFormat)
        };
    }

    /// <summary>
    /// Answers: "player" {playerId} gives {id, player}; "rankings", "setCountry" and
    /// "addRankings" give {player, country, world} (addRankings also "teams" with the new totals);
    /// "statistics" and "addStatistic" give the match history, newest first.
    /// </summary>
    private void RegisterGameRoutes()
    {
        GameRoute("version", body => _versions);
        GameRoute("player", body =>
        {
            var player = FindPlayer(body, true);
            return new { id = player.Id, player = PlayerRow(player) };
        });
        GameRoute("teams", body => _teams);
        GameRoute("countries", body => _countries);
        GameRoute("languages", body => _languages[(string)body["language"] ?? string.Empty] ?? _languages["English"]);
        GameRoute("rankings", body => Rankings(FindPlayer(body)));
        GameRoute("statistics", body => History(FindPlayer(body)));
        GameRoute("seasons", body =>
        {
            var player = FindPlayer(body);
            var seasonEnded = _seasonEnded && !player.SeasonSeen;
            player.SeasonSeen = true;
            return new
            {
                seasons = _seasons,
                secondsLeft = Math.Max(0, (_seasonEnd - DateTime.Now).TotalSeconds),
                seasonEnded
            };
        });
        GameRoute("finalists", body => new { teams = _teamFinalists, players = _playerFinalists });
        GameRoute("setCountry", body =>
        {
            var player = FindPlayer(body);
            player.CountryId = (int)body["countryId"];
            return Rankings(player);
        });
        GameRoute("addRankings", body =>
        {
            var player = FindPlayer(body);
            var teams = new JArray();
            foreach (var entry in body["rankings"])
            {
                var team = _teams.First(t => (int)t["teamId"] == (int)entry["teamId"]);
                team["ranking"] = (int)team["ranking"] + (int)entry["ranking"];
                player.Ranking += (int)entry["ranking"];
                teams.Add(new JObject { ["teamId"] = team["teamId"], ["ranking"] = team["ranking"] });
            }
            var answer = Rankings(player);
            answer["teams"] = teams;
            return answer;
        });
        GameRoute("addStatistic", body =>
        {
            var player = FindPlayer(body);
            var match = (JObject)body["statistic"];
            match["id"] = ++_lastMatchId;
            player.Matches.Add(match);
            return History(player);
        });
    }

    /// <summary>
    /// The game's routes share one lock, and their answers are made JSON inside it: the handlers
    /// are quick and touch the same data.
    /// </summary>
    private void GameRoute(string path, Func<JObject, object> handler)
    {
        Route(path, body =>
        {
            lock (_gate)
            {
                return JToken.FromObject(handler(body));
            }
        });
    }

    /// <summary>
    /// With register, an id of 0 gets a new player, and an id this run has not seen (e.g. after a
    /// restart) is taken over as it is; both start in the default country.
    /// </summary>
    private Player FindPlayer(JObject body, bool register = false)
    {
        var id = (int?)body["playerId"] ?? 0;
        if (_players.TryGetValue(id, out var player))
        {
            return player;
        }
        if (!register)
        {
            throw new ArgumentException("unknown player " + id);
        }

        id = id == 0 ? _lastPlayerId + 1 : id;
        _lastPlayerId = Math.Max(_lastPlayerId, id);
        return _players[id] = new Player { Id = id, CountryId = _defaultCountryId };
    }

    private static object PlayerRow(Player player)
    {
        return new { name = player.Id.ToString(), countryId = player.CountryId, ranking = player.Ranking };
    }

    private static IEnumerable<Player> Ordered(IEnumerable<Player> players)
    {
        return players.OrderByDescending(p => p.Ranking).ThenBy(p => p.Id);
    }

    private JObject Rankings(Player player)
    {
        var ordered = Ordered(_players.Values).ToList();
        return JObject.FromObject(new
        {
            player = PlayerRow(player),
            country = ordered.Where(p => p.CountryId == player.CountryId).Take(RatingTableSize)
                .Select((p, i) => new { position = i + 1, name = p.Name, ranking = p.Ranking }),
            world = ordered.Take(RatingTableSize)
                .Select((p, i) => new { position = i + 1, name = p.Name, ranking = p.Ranking, countryId = p.CountryId })
        });
    }

    private static IEnumerable<JObject> History(Player player)
    {
        return Enumerable.Reverse(player.Matches);
    }
}
