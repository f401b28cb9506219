using System;
using System.Collections.Generic;
using Assets.Content.Scripts.Core.Pawn;
using Assets.Content.Scripts.Core.PvP;
using Assets.Content.Scripts.Core.PvP.Common;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Match.StrikeLogic
{
    /// <summary>
    /// Turns the player's swipe, or the bot's choice, into a strike of the ball. The goal is centred
    /// at the origin; the ball lies at negative z and is kicked toward +z.
    /// </summary>
    public class StrikeController : MonoBehaviour
    {
        public static StrikeController Instance;

        [SerializeField]
        private Assets.Content.Scripts.Core.Match.Ball.Ball _ball;
        [SerializeField]
        private PawnController _pawnController;
        [SerializeField]
        private SwipeVisualizer _swipeVisualizer;

        [Header("Player Strike")]
        [SerializeField]
        private float _minSpeed = 12f;
        [SerializeField]
        private float _maxSpeed = 30f;
        /// <summary>
        /// Swipe length, as a share of the screen height, that gives the full speed.
        /// </summary>
        [SerializeField]
        private float _fullSwipeLength = 0.45f;
        /// <summary>
        /// The ball's turn from the goal's direction is the swipe's angle from vertical times this.
        /// </summary>
        [SerializeField]
        private float _aimFactor = 0.5f;
        [SerializeField]
        private float _lift = 0.18f;

        [Header("Bot Strike")]
        [SerializeField]
        private float _botMinSpeed = 20f;
        [SerializeField]
        private float _botMaxSpeed = 28f;
        [SerializeField]
        private Vector2 _botTargetX = new Vector2(1.3f, 3.2f);
        [SerializeField]
        private Vector2 _botTargetY = new Vector2(0.3f, 1.9f);
        /// <summary>
        /// Largest aim error in metres, at difficulty 0; difficulty 1 aims exactly.
        /// </summary>
        [SerializeField]
        private float _botMaxAimError = 2.5f;
        /// <summary>
        /// Sideways acceleration in m/s² of a fully curved strike.
        /// </summary>
        [SerializeField]
        private float _botMaxCurve = 6f;

        public event Action OnStrikeStarted;

        public bool StrikeIsAllowed
        {
            get { return _swipeVisualizer.IsActive; }
            set { _swipeVisualizer.IsActive = value; }
        }

        public SwipeVisualizer SwipeVisualizer => _swipeVisualizer;
        public PawnController PawnController => _pawnController;
        public Assets.Content.Scripts.Core.Match.Ball.Ball Ball => _ball;

        private float BallMass => _ball.ThisRigidbody.mass;

        private void Awake()
        {
            Instance = this;
            _swipeVisualizer.OnSwipeEnded += StrikeBySwipe;
        }

        /// <summary>
        /// The kicker is set up here, after every Awake, and before anything places it at the ball.
        /// </summary>
        private void Start()
        {
            _pawnController.Initialize();
        }

        /// <summary>
        /// Bot strike at a spot inside the goal frame, away from the keeper's standing reach. A
        /// curved strike is aimed off by its expected drift, so the curve brings it back.
        /// </summary>
        public void RunAssetStrike(float curveLevel, float difficultyShootLevel)
        {
            Vector3 ballPosition = _ball.ThisTransform.position;
            float side = UnityEngine.Random.value < 0.5f ? -1f : 1f;
            float aimError = (1f - difficultyShootLevel) * _botMaxAimError;
            var target = new Vector3(
                side * UnityEngine.Random.Range(_botTargetX.x, _botTargetX.y) + UnityEngine.Random.Range(-aimError, aimError),
                UnityEngine.Random.Range(_botTargetY.x, _botTargetY.y) + UnityEngine.Random.Range(-aimError, aimError),
                0f);

            var toTarget = new Vector3(target.x - ballPosition.x, 0f, target.z - ballPosition.z);
            float speed = Mathf.Lerp(_botMinSpeed, _botMaxSpeed, difficultyShootLevel);
            float flightTime = toTarget.magnitude / speed;
            float upSpeed = (target.y - ballPosition.y + 0.5f * -Physics.gravity.y * flightTime * flightTime) / flightTime;

            float curveSign = UnityEngine.Random.value < 0.5f ? -1f : 1f;
            float curve = curveLevel * _botMaxCurve;
            Vector3 right = new Vector3(toTarget.z, 0f, -toTarget.x).normalized;
            Vector3 aim = toTarget - right * (curveSign * 0.5f * curve * flightTime * flightTime);

            Strike(new StrikeData(aim, new Vector2(BallMass * speed, BallMass * upSpeed),
                BallMass * curve, Quaternion.Euler(0f, 90f * curveSign, 0f)));
        }

        /// <summary>
        /// Replays a recorded player strike from the current ball position; with none recorded yet,
        /// a middling asset strike is made instead.
        /// </summary>
        public void RunLearnedStrike()
        {
            StrikeData learnedStrike = StrikeLearningSystem.GetRandomStrike();
            if (learnedStrike == null)
            {
                RunAssetStrike(0.5f, 0.5f);
                return;
            }

            Strike(ToWorld(learnedStrike));
        }

        public void Finilize()
        {
            StrikeIsAllowed = false;
        }

        /// <summary>
        /// The swipe's vertical extent kicks toward the goal (and up, by _lift); its sideways
        /// extent turns the strike. One strike per permission.
        /// </summary>
        private void StrikeBySwipe(Vector2 start, Vector2 end)
        {
            if (!StrikeIsAllowed)
            {
                return;
            }

            StrikeIsAllowed = false;

            Vector2 swipe = end - start;
            float power = Mathf.Clamp01(swipe.magnitude / (Screen.height * _fullSwipeLength));
            float speed = Mathf.Lerp(_minSpeed, _maxSpeed, power);
            float angle = Mathf.Atan2(swipe.x, swipe.y) * _aimFactor;

            var localStrike = new StrikeData(new Vector3(Mathf.Sin(angle), 0f, Mathf.Cos(angle)),
                new Vector2(BallMass * speed, BallMass * speed * _lift), 0f, Quaternion.identity);

            StrikeLearningSystem.RecordStrike(localStrike);
            Strike(ToWorld(localStrike));
        }

        /// <summary>
        /// Goal-relative frame to world: z points from the ball to the goal's centre.
        /// </summary>
        private StrikeData ToWorld(StrikeData localStrike)
        {
            Vector3 ballPosition = _ball.ThisTransform.position;
            Vector3 forward = new Vector3(-ballPosition.x, 0f, -ballPosition.z).normalized;
            var right = new Vector3(forward.z, 0f, -forward.x);
            Vector3 direction = localStrike.StrikeDirection;

            return new StrikeData(right * direction.x + Vector3.up * direction.y + forward * direction.z,
                localStrike.Force, localStrike.SpinForce, localStrike.SpinAngle);
        }

        /// <summary>
        /// The opponent's strike as its side sent it (Event_ShotStarted): the same impulse from the
        /// same spot.
        /// </summary>
        public void RunOpponentStrike(Vector3 position, Vector3 impulse, float spinForce, Quaternion spinAngle)
        {
            _ball.ThisTransform.position = position;
            Kick(new StrikeData(impulse, new Vector2(impulse.magnitude, 0f), spinForce, spinAngle));
        }

        /// <summary>
        /// In an online match the opponent's side gets the strike too (nothing is sent outside a
        /// room): the ball's spot, the whole impulse, the spin force and its angle.
        /// </summary>
        private void Strike(StrikeData strikeData)
        {
            PvPNetworkClient.SendEvent(PvPNetworkEventCode.Event_ShotStarted, new Dictionary<byte, object>
            {
                { 0, _ball.ThisTransform.position },
                { 1, strikeData.StrikeDirection.normalized * strikeData.Force.x + Vector3.up * strikeData.Force.y },
                { 2, strikeData.SpinForce },
                { 3, strikeData.SpinAngle }
            });
            Kick(strikeData);
        }

        private void Kick(StrikeData strikeData)
        {
            _ball.ThisRigidbody.isKinematic = false;
            _ball.Strike(strikeData);
            OnStrikeStarted?.Invoke();
        }
    }
}
