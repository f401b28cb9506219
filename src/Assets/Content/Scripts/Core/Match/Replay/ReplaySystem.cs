/*
 * Replays the last shot. Replay restores the ball, the wall and the game-state singletons to the
 * recorded shot position, then plays the kicker's shot animation. After a fixed wait it cuts
 * through the replay cameras while the shot and goalkeeper recorders play back. BoneData and
 * PositionRotationData hold local transform snapshots, and WallRecorder keeps the wall setup so it
 * can be rebuilt. The ball is taken from StrikeController in Initialize, which Start calls; until
 * then Replay only logs an error.
 */
using Assets.Content.Scripts.Core.Match.Ball;
using Assets.Content.Scripts.Core.Match.StrikeLogic;
using Assets.Content.Scripts.Core.Pawn;
using Assets.Scripts.Attack.Scripts;
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Match.Replay {

    [Serializable]
    public class BoneData {
        /// <summary>
        /// Captures the local position and rotation of three transforms at construction; later
        /// changes to those transforms are not reflected.
        /// </summary>
        public PositionRotationData bone1, bone2, bone3;

        public BoneData(Transform boneTr1, Transform boneTr2, Transform boneTr3) {
            bone1 = new PositionRotationData(boneTr1.localPosition, boneTr1.localRotation);
            bone2 = new PositionRotationData(boneTr2.localPosition, boneTr2.localRotation);
            bone3 = new PositionRotationData(boneTr3.localPosition, boneTr3.localRotation);
        }
    }

    [Serializable]
    public class PositionRotationData {

        public Vector3 pos;
        public Quaternion rot;

        public PositionRotationData(Vector3 pos, Quaternion rot) {
            this.pos = pos;
            this.rot = rot;
        } 
    }

    public class ReplaySystem : MonoBehaviour {
        /// <summary>
        /// Assigned in Awake, so the last instance to wake is the one held here.
        /// </summary>
        public static ReplaySystem Instance;

        [SerializeField]
        private ShootRecorder _shootRecorder;

        [SerializeField]
        private GoalkeeperRecorder _goalkeeperRecorder;

        [SerializeField]
        private PawnController _kicker;

        [SerializeField]
        private float _cameraChangeDelay = 0.7f;

        [SerializeField]
        private Camera[] _replayCameras;

        private WallRecorder _wallRecorder = new WallRecorder();
        private bool _isWallEnabled;


        public WallRecorder WallRecorder {
            get {
                return _wallRecorder;
            }
        }

        [SerializeField]
        private Camera _mainCamera;

        private bool _isInitialized;

        private Coroutine _replayCoroutine;

        private Assets.Content.Scripts.Core.Match.Ball.Ball _ball;


        private void Awake() {
            Instance = this;
        }

        void Start() {
            Initialize();
        }

        /// <summary>
        /// StrikeController.Instance and its ball must already exist, since the ball reference is
        /// read only here.
        /// </summary>
        public void Initialize() {
            _ball = StrikeController.Instance.Ball;
            _shootRecorder.Initialize();
            _goalkeeperRecorder.Initialize();
            _isInitialized = true;
        }

        public void Replay() {
            if (!_isInitialized) {
                Debug.LogError("Recorders are not initialized!");
                return;
            }
            ResetState();
            _replayCoroutine = StartCoroutine(ReplayCoroutine());
        }

        /// <summary>
        /// The reset runs first, so the recorded X and Z then override it. Y keeps the ball's
        /// current height.
        /// </summary>
        private void ResetShootPosition() {
            Shoot.share.reset();
            Shoot.share.BallPositionX = _shootRecorder.PosBallReplay.x;
            Shoot.share.BallPositionZ = _shootRecorder.PosBallReplay.z;
            _ball.ThisTransform.position = new Vector3(_shootRecorder.PosBallReplay.x, _ball.ThisTransform.position.y, _shootRecorder.PosBallReplay.z);
        }

        /// <summary>
        /// The camera sequence runs in its own coroutine, and stopping here does not touch it.
        /// </summary>
        public void StopReplay() {
            if (_replayCoroutine != null) {
                StopCoroutine(_replayCoroutine);
            }
            _shootRecorder.ShouldReplay = false;
            _goalkeeperRecorder.StopReplay();
        }

        private IEnumerator ReplayCoroutine() {
            _kicker.DoShoot();
            // Camera cuts and recorder playback start a fixed 1.83 seconds after the kick
            // animation begins.
            yield return new WaitForSeconds(1.83f);
            RunCameraSequence();
            _shootRecorder.ShouldReplay = true;
            _goalkeeperRecorder.Replay();
        }

        /// <summary>
        /// The shoot position is restored first, so the wall is rebuilt at Shoot.share._ball's
        /// position as it stands after ResetShootPosition. The pawn is placed last.
        /// </summary>
        private void ResetState() {
            ResetShootPosition();
            SlowMotion.share.reset();
            GoalKeeperHorizontalFly.share.reset();
            GoalKeeper.Share.Reset();
            GoalDetermine.share.reset();
            _wallRecorder.ReplayWall(Shoot.share._ball.position);
            StrikeController.Instance.PawnController.UpdateShootPositionAndRotation();
        }

        private void RunCameraSequence() {
            _mainCamera.gameObject.SetActive(false);
            StartCoroutine(RunCameraSequenceCoroutine());
        }

        /// <summary>
        /// Each camera is shown for _cameraChangeDelay in real time, one after another, and then
        /// the main camera returns. With 3 cameras and 0.7 s the sequence lasts 2.1 s.
        /// </summary>
        private IEnumerator RunCameraSequenceCoroutine() {
            for(int i = 0; i < _replayCameras.Length; i ++) {
                SetCameraActiveState(i, true);
                yield return new WaitForSecondsRealtime(_cameraChangeDelay);
                SetCameraActiveState(i, false);
            }
            _mainCamera.gameObject.SetActive(true);
        }

        private void SetCameraActiveState(int index, bool state) {
            _replayCameras[index].gameObject.SetActive(state);
        }
    }

    [Serializable]
    public class WallRecorder {

        public Assets.Content.Scripts.Core.Match.WallCore.WallConfig WallConfig {
            get;
            private set;
        }

        /// <summary>
        /// Depends on RecordWallData having run; before that, WallConfig is null and is passed on
        /// as it is.
        /// </summary>
        public void ReplayWall(Vector3 ballPosition) {
            Core.Match.WallCore.Wall.Share.SetWall(ballPosition, WallConfig);
        }

        public void RecordWallData(Assets.Content.Scripts.Core.Match.WallCore.WallConfig wallConfig) {
            // Overwrites the previous recording, so only the latest wall setup is replayed.
            WallConfig = new Assets.Content.Scripts.Core.Match.WallCore.WallConfig(wallConfig);
        }
    }
}
