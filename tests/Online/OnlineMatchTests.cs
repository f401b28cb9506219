using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using Assets.Content.Scripts.Core.Match.Ball;
using Assets.Content.Scripts.Core.Match.MatchLogic;
using Assets.Content.Scripts.Core.Match.StrikeLogic;
using Assets.Content.Scripts.Core.Match.WallCore;
using Assets.Content.Scripts.Core.PvP.Common;
using Assets.Content.Scripts.System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Code = Assets.Content.Scripts.Core.PvP.Common.PvPNetworkEventCode;

/// <summary>
/// An online match of the player against a rival that the test plays through the server's room
/// routes with the network stand-in's own encoding: what the rival sends must move the player's
/// match, and what the player's match sends must reach the rival as the match played it.
/// </summary>
public class OnlineMatchTests
{
    private static readonly Vector2 Spot = new Vector2(-6f, -22f);

    [Fact]
    public void WhatEachSideSendsIsWhatTheOtherSidesMatchActsOnToTheSuddenDeathEnd()
    {
        var (session, rival) = StartOnlineMatch();

        // The rival, the master, kicks first: its turn, wall and ball reach the keeper's match.
        rival.Send(Code.Event_TurnPrepared, null);
        rival.Send(Code.Event_WallStateSet, new Dictionary<byte, object> { { 0, true } });
        rival.Send(Code.Event_BallPositionSet, new Dictionary<byte, object> { { 0, Spot } });
        rival.Until(() => session.Screen().Contains("GoalkeeperTutorialOkButton"), "no keeper turn");
        session.Execute("click GoalkeeperTutorialOkButton");
        var ball = Shoot.share._ball;
        Assert.Equal((Spot.x, Spot.y, true), (ball.position.x, ball.position.z, Wall.Share.IsWall));

        session.Execute("click DiveLeftButton");
        Assert.Equal(-1, rival.Await(Code.Event_GoalkeeperMoveStarted)[0]);
        Assert.Equal(GoalKeeper.Share.transform.position, rival.Await(Code.Event_GoalkeeperPlaced)[0]);
        Assert.True(GoalKeeper.Share.transform.position.x < 0f);

        // The impulse each kick puts on the ball (the engine applies it at the next physics step).
        Vector3 kicked = Vector3.zero;
        StrikeController.Instance.OnStrikeStarted += () => kicked = Field<Vector3>(ball, "_impulse") * ball.mass;
        var impulse = new Vector3(1.5f, 2f, 9f);
        var spin = Quaternion.Euler(0f, 90f, 0f);
        rival.Send(Code.Event_ShotStarted, new Dictionary<byte, object> { { 0, ball.position }, { 1, impulse }, { 2, 0.7f }, { 3, spin } });
        rival.Until(() => kicked != Vector3.zero, "the rival's shot does not fly");
        Assert.True((kicked - impulse).magnitude < 1e-4f);
        var theBall = ball.GetComponent<Ball>();
        Assert.Equal((0.7f, spin), (Field<float>(theBall, "_spinForce"), Field<Quaternion>(theBall, "_spinForceAngle")));

        rival.Send(Code.Event_ShotFinished, new Dictionary<byte, object> { { 0, 0 }, { 1, true } });
        rival.Send(Code.Event_TurnCompleted, new Dictionary<byte, object> { { 0, true } });

        // The player kicks: the same ball and wall go back, the rival's dive comes in, the shot
        // and its result (decided here) go out.
        Assert.Equal(Spot, rival.Await(Code.Event_BallPositionSet)[0]);
        Assert.Equal(true, rival.Await(Code.Event_WallStateSet)[0]);
        rival.Await(Code.Event_TurnPrepared);
        rival.Send(Code.Event_GoalkeeperMoveStarted, new Dictionary<byte, object> { { 0, (int)GoalkeeperMoveDirection.Right } });
        rival.Send(Code.Event_GoalkeeperPlaced, new Dictionary<byte, object> { { 0, new Vector3(2.2f, 0f, 0f) } });
        rival.Until(() => GoalKeeper.Share.transform.position.x == 2.2f && StrikeController.Instance.StrikeIsAllowed, "the rival's dive");
        Assert.Contains("AiShots: O - - - -", session.Screen());
        Assert.True(GoalKeeperHorizontalFly.share.Covers(2.2f) && !GoalKeeperHorizontalFly.share.Covers(-2.2f));
        var from = ball.position;
        session.Execute("swipe 540 300 540 1200");
        var shot = rival.Await(Code.Event_ShotStarted);
        Assert.Equal(from, shot[0]);
        Assert.True(((Vector3)shot[1] - kicked).magnitude < 1e-4f && (float)shot[2] == 0f);
        var result = rival.Await(Code.Event_ShotFinished);
        Assert.Equal(0, result[0]);
        Assert.Contains("UserShots: " + ((bool)result[1] ? "O" : "X") + " - - - -", session.Screen());
        Assert.Equal(true, rival.Await(Code.Event_TurnCompleted)[0]);

        // Level after five kicks each; in sudden death the rival scores first and the player still
        // kicks: its miss ends the match, and the rival counts that miss before the end.
        GoalDetermine.share.enabled = false;
        for (int turn = 1; turn <= 5; turn++)
        {
            rival.Send(Code.Event_TurnPrepared, null);
            if (turn == 1)
            {
                // The keeper dives again, after the rival's dive in the player's own kick.
                rival.Until(() => session.Screen().Contains("DiveRightButton"), "no keeper turn");
                session.Execute("click DiveRightButton");
                Assert.True(((Vector3)rival.Await(Code.Event_GoalkeeperPlaced)[0]).x > 0f);
            }
            rival.Send(Code.Event_ShotFinished, new Dictionary<byte, object> { { 0, turn }, { 1, turn == 5 } });
            rival.Send(Code.Event_TurnCompleted, new Dictionary<byte, object> { { 0, true } });
            rival.Until(() => StrikeController.Instance.StrikeIsAllowed || session.Screen().Contains("InMatchResultView"), "no kick in turn " + turn);
            Assert.DoesNotContain("InMatchResultView", session.Screen());
            GoalDetermine.EventFinishShoot(turn == 1 && !(bool)result[1], Area.None);
            Assert.Equal(turn, rival.Await(Code.Event_ShotFinished)[0]);
        }
        rival.Await(Code.Event_MatchEnded);
        var screen = session.Execute("wait 1");
        Assert.Contains("Result: YOU LOSE", screen);
        Assert.Matches(@"Score: .+ 1 : 2 ", screen);

        // The connection dropping after the end changes nothing: no disconnection window, the
        // result stays and the match is not sent again.
        PhotonNetwork.Disconnect();
        screen = session.Execute("wait 1");
        Assert.DoesNotContain("left the match", screen);
        Assert.Matches(@"Score: .+ 1 : 2 ", screen);
        Assert.Single(ApplicationController.Instance.DataBaseHolder.PlayerStatistic);
    }

    [Fact]
    public void AfterABotMatchTheNextOnlineMatchIsAgainstTheRivalAndEndsOnce()
    {
        var session = Game.Boot();
        session.Execute("press LoginScreen.Close");
        MatchTests.StartMatch(session);
        MatchTests.Play(session, "GMGMGMGM");
        session.Execute("click BackToMenuButton");

        // The rival, the master, kicks first: the player's match waits for it, as no bot does.
        var (_, rival) = StartOnlineMatch(session);
        rival.Until(() => session.Screen().Contains("UserGoalsCount"), "no match HUD");
        session.Execute("wait 2");
        Assert.False(MatchController.Instance.IsMyTurn);
        rival.Send(Code.Event_TurnPrepared, null);
        rival.Until(() => session.Screen().Contains("DiveLeftButton"), "no keeper turn");
        rival.Send(Code.Event_ShotFinished, new Dictionary<byte, object> { { 0, 0 }, { 1, true } });
        rival.Send(Code.Event_MatchEnded, null);
        rival.Until(() => session.Screen().Contains("InMatchResultView"), "the match does not end");
        Assert.Matches(@"Score: .+ 0 : 1 ", session.Execute("wait 1"));
        Assert.Equal(2, ApplicationController.Instance.DataBaseHolder.PlayerStatistic.Count);
        Assert.DoesNotContain("[error]", Game.Log);
    }

    [Fact]
    public void WhenTheRivalQuitsTheDisconnectionWindowShowsAndThePlayerWinsThreeNil()
    {
        var (session, rival) = StartOnlineMatch();
        rival.Send(Code.Event_TurnPrepared, null);
        rival.Until(() => session.Screen().Contains("GoalkeeperTutorialOkButton"), "no keeper turn");
        rival.Leave();
        rival.Until(() => session.Screen().Contains("Message: rival left the match"), "no disconnection window");
        var screen = session.Execute("click DisconnectionWindow");
        Assert.Contains("Result: YOU WIN", screen);
        Assert.Matches(@"Score: .+ 3 : 0 ", screen);
    }

    /// <summary>
    /// The rival opens the room (so it is the master); the player (a new one unless a session is
    /// given) presses Play Online; they swap their info, the player's screen shows the rival, and
    /// the rival's load brings both to the match (what the rival sends next must still reach the
    /// loaded match).
    /// </summary>
    private static (PlayerSession, Rival) StartOnlineMatch(PlayerSession session = null)
    {
        if (session == null)
        {
            session = Game.Boot();
            session.Execute("press LoginScreen.Close");
        }
        var rival = new Rival();
        session.Execute("press StartScreen.OnPlayOnlineButtonClicked");
        var me = ApplicationController.Instance.DataBaseHolder.PlayerInformation;
        var info = rival.Await(Code.Event_PlayerConnected);
        Assert.Equal(ApplicationController.Instance.PvPTeamsManager.MyTeamId, info[0]);
        Assert.Equal((me.Name, me.Ranking, me.CountryId), ((string)info[1], (int)info[2], (int)info[3]));

        rival.Send(Code.Event_PlayerConnected, new Dictionary<byte, object> { { 0, 7 }, { 1, "rival" }, { 2, 40 }, { 3, 2 } });
        rival.Until(() => session.Screen().Contains("guestPlayerName: rival"), "the rival is not shown");
        Assert.Contains("guestTeamNameHolder: " + ApplicationController.Instance.PvPTeamsManager.GetTeam(7).Name, session.Screen());
        rival.Send(255, "PhotonGameScene");
        return (session, rival);
    }

    private static T Field<T>(object target, string name)
        => (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    /// <summary>
    /// The other player: in the player's room through the server's room routes, sending and
    /// reading events in the network stand-in's encoding; the player's frames run while it waits.
    /// </summary>
    private sealed class Rival
    {
        private static readonly HttpClient Http = new HttpClient();
        private static readonly Type Relay = typeof(PhotonNetwork).Assembly.GetType("PhotonRelay");
        private readonly List<(byte Code, object Content)> _received = new List<(byte, object)>();
        private readonly Stopwatch _sincePoll = Stopwatch.StartNew();

        public Rival() => Post("rooms/join", new JObject { ["type"] = "1/" + PvPMatchCode.SimpleMatch, ["maxPlayers"] = 2 });

        public void Send(Code code, Dictionary<byte, object> content) => Send((byte)code, content);

        public void Send(byte code, object content)
            => Post("rooms/send", new JObject { ["code"] = code, ["content"] = (JToken)Call("Encode", content) });

        public void Leave() => Post("rooms/leave", new JObject());

        /// <summary>The payload of the next event of that code the player sent.</summary>
        public Dictionary<byte, object> Await(Code code)
        {
            Until(() => _received.Any(e => e.Code == (byte)code), "no " + code);
            var found = _received.First(e => e.Code == (byte)code);
            _received.Remove(found);
            return found.Content as Dictionary<byte, object>;
        }

        /// <summary>Runs the player's frames (about six times the wall clock) until done.</summary>
        public void Until(Func<bool> done, string failure)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.Elapsed.TotalSeconds < 30, failure);
                EngineHost.Frame();
                Thread.Sleep(5);
                if (_sincePoll.ElapsedMilliseconds > 100)
                {
                    foreach (JObject raised in Post("rooms/poll", new JObject())["events"])
                        _received.Add(((byte)raised["code"], Call("Decode", raised["content"])));
                    _sincePoll.Restart();
                }
            }
        }

        private static object Call(string method, object value)
            => Relay.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new[] { value });

        private static JObject Post(string route, JObject request)
        {
            request["player"] = "rival";
            var body = new StringContent(request.ToString(), Encoding.UTF8, "application/json");
            var url = Environment.GetEnvironmentVariable("GAME_SERVER_URL") + route;
            return JObject.Parse(Http.PostAsync(url, body).Result.Content.ReadAsStringAsync().Result);
        }
    }
}
