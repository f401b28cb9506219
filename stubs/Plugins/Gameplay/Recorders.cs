// Stand-ins for the outside replay recorders: while a shot flies they keep the ball's or the
// keeper's position at every physics step, and play the positions back in the same steps.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Attack.Scripts
{
    public abstract class PositionRecorder : MonoBehaviour
    {
        private readonly List<Vector3> _positions = new List<Vector3>();
        private int _replayIndex = -1;
        private bool _wasInFlight;

        protected abstract Transform Target { get; }

        protected bool IsReplaying => _replayIndex >= 0;

        public void Initialize()
        {
            _positions.Clear();
            StopReplay();
        }

        public void StopReplay()
        {
            _replayIndex = -1;
        }

        protected void StartReplay()
        {
            _replayIndex = 0;
        }

        /// <summary>
        /// A new flight (the ball leaves rest) starts a new recording.
        /// </summary>
        protected virtual void OnFlightStarted()
        {
        }

        private void FixedUpdate()
        {
            if (IsReplaying)
            {
                if (_replayIndex < _positions.Count)
                {
                    Target.position = _positions[_replayIndex++];
                }
                else
                {
                    StopReplay();
                }

                return;
            }

            bool inFlight = !Shoot.share._ball.isKinematic;
            if (inFlight && !_wasInFlight)
            {
                _positions.Clear();
                OnFlightStarted();
            }

            _wasInFlight = inFlight;
            if (inFlight)
            {
                _positions.Add(Target.position);
            }
        }
    }

    public class ShootRecorder : PositionRecorder
    {
        /// <summary>
        /// Where the ball lay when the recorded shot was kicked.
        /// </summary>
        public Vector3 PosBallReplay { get; private set; }

        /// <summary>
        /// The ball is held still by the replay, not moved by physics.
        /// </summary>
        public bool ShouldReplay
        {
            get { return IsReplaying; }
            set
            {
                if (!value)
                {
                    StopReplay();
                    return;
                }

                Shoot.share._ball.isKinematic = true;
                StartReplay();
            }
        }

        protected override Transform Target => Shoot.share._ball.transform;

        protected override void OnFlightStarted()
        {
            PosBallReplay = new Vector3(Shoot.share.BallPositionX, 0f, Shoot.share.BallPositionZ);
        }
    }

    public class GoalkeeperRecorder : PositionRecorder
    {
        protected override Transform Target => GoalKeeper.Share.transform;

        public void Replay()
        {
            StartReplay();
        }
    }
}
