/*
 * Gathers an online match's events in one singleton, each with a public Invoke method that only
 * passes its arguments on to the subscribers and does nothing when there are none.
 * PvPNetworkClient raises OnConnectionLost when it sees the connection drop and OnPlayerNotFound
 * when no opponent arrives in time. The other events carry values already decoded from the
 * opponent's payloads.
 */
using System;
using Assets.Content.Scripts.Core.PvP.Player;
using Assets.Content.Scripts.System;
using UnityEngine;

namespace Assets.Content.Scripts.Core.PvP
{
    /// <summary>
    /// Typed events of an online match: the network client and its operations handler raise them,
    /// the lobby and the match controller listen.
    /// </summary>
    public class PvPEventsHolder : Singleton<PvPEventsHolder>
    {
        public event Action<PvPPlayerInfo> OnPlayerConnected;
        /// <summary>
        /// Raised when no opponent's info arrived within the wait time; the room has already been
        /// left by then.
        /// </summary>
        public event Action OnPlayerNotFound;
        public event Action OnPlayerDisconnected;
        /// <summary>
        /// Raised on the first frame the connection is seen down. The opponent is marked out of the
        /// room first, so no player-disconnected event follows for the same drop.
        /// </summary>
        public event Action OnConnectionLost;
        public event Action OnMatchStarted;
        public event Action<Vector2> OnBallPositionSet;
        public event Action<bool> OnWallStateSet;
        public event Action OnTurnPrepared;
        public event Action<bool> OnTurnCompleted;
        /// <summary>
        /// The arguments are, in order, the ball's spot, the whole impulse, the spin force and its
        /// angle. This is StrikeController.RunOpponentStrike's order and the key 0 to 3 order of
        /// what Strike sends.
        /// </summary>
        public event Action<Vector3, Vector3, float, Quaternion> OnShotStarted;
        public event Action<int, bool> OnShotFinished;
        public event Action OnMatchEnded;
        /// <summary>
        /// The direction's value can act as a sign, like PawnMoveDirection's.
        /// </summary>
        public event Action<GoalkeeperMoveDirection> OnGoalkeeperMoveStarted;
        public event Action OnGoalkeeperMoveEnded;
        public event Action<Vector3> OnGoalkeeperPlaced;

        public void InvokeOnPlayerConnected(PvPPlayerInfo playerInfo)
        {
            OnPlayerConnected?.Invoke(playerInfo);
        }

        public void InvokeOnPlayerNotFound()
        {
            OnPlayerNotFound?.Invoke();
        }

        public void InvokeOnPlayerDisconnected()
        {
            OnPlayerDisconnected?.Invoke();
        }

        public void InvokeOnConnectionLost()
        {
            OnConnectionLost?.Invoke();
        }

        public void InvokeOnMatchStarted()
        {
            OnMatchStarted?.Invoke();
        }

        public void InvokeOnBallPositionSet(Vector2 position)
        {
            OnBallPositionSet?.Invoke(position);
        }

        public void InvokeOnWallStateSet(bool isActive)
        {
            OnWallStateSet?.Invoke(isActive);
        }

        public void InvokeOnTurnPrepared()
        {
            OnTurnPrepared?.Invoke();
        }

        public void InvokeOnTurnCompleted(bool isMyTurn)
        {
            OnTurnCompleted?.Invoke(isMyTurn);
        }

        public void InvokeOnShotStarted(Vector3 position, Vector3 powerDirection, float strength, Quaternion rotation)
        {
            OnShotStarted?.Invoke(position, powerDirection, strength, rotation);
        }

        public void InvokeOnShotFinished(int turnsCount, bool isGoal)
        {
            OnShotFinished?.Invoke(turnsCount, isGoal);
        }

        public void InvokeOnMatchEnded()
        {
            OnMatchEnded?.Invoke();
        }

        public void InvokeOnGoalkeeperMoveStarted(GoalkeeperMoveDirection direction)
        {
            OnGoalkeeperMoveStarted?.Invoke(direction);
        }

        public void InvokeOnGoalkeeperMoveEnded()
        {
            OnGoalkeeperMoveEnded?.Invoke();
        }

        public void InvokeOnGoalkeeperPlaced(Vector3 position)
        {
            OnGoalkeeperPlaced?.Invoke(position);
        }
    }
}
