/*
 * Sets up a soccer pawn and plays its kick. Initialize checks the Animator, caches the transform,
 * can randomize the look, and initializes the spline walker for the Forward role. For a user kick,
 * UpdateShootPositionAndRotation places and turns the pawn relative to the ball. DoShoot then
 * hands PlayShootAnimation to RunAfter with a fixed delay; the AI overload passes a delay chosen
 * by the caller. Appearance calls go to PawnAppearance, and the custom look reads saved choices
 * from PlayerPawnAppearanceConfig.
 */
using Assets.Content.Scripts.Core.Match.StrikeLogic;
using Assets.Content.Scripts.Core.Pawn.Appearance;

using UnityEngine;

namespace Assets.Content.Scripts.Core.Pawn {
    public class PawnController : MonoBehaviour {
        private const string KickStateTrigger = "KickStateMachine";

        [SerializeField]
        private SplineWalker _splineWalker;

        [SerializeField]
        private PawnRole _soccerPlayerType;

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private PawnAppearance _pawnAppearance;

        [Header("Delays")]
        [SerializeField]
        private float _aiKickAnimationDelay = 1.75f;

        [SerializeField]
        private float _userKickAnimationDelay = 1f;

        [Header("Shoot Position Options")]
        [SerializeField]
        private float _xShootPositionDelta = -1.1f;
        [SerializeField]
        private float _zShootPositionDelta = -4.432f;

        [Header("Shoot Rotation Options")]
        [SerializeField]
        private float _shootRotationFactor = 3f;

        [SerializeField]
        private float _defaultShootRotationEndDelta = 0.04f;
        [SerializeField]
        private float _defaultShootRotationStartDelta = 10f;

        [Space]
        [SerializeField]
        private bool _useRandomSkins;

        [SerializeField]
        private int _textureMaxIndex = 6;

        private Transform _transform;

        /// <summary>
        /// Run this before any shoot method, since they use the _transform cached here.
        /// </summary>
        public void Initialize() {
            InitializeComponents();

            if (_useRandomSkins) {
                SetRandomAppearance();
            }

            InitializePawn();
        }

        public void UpdateShootPositionAndRotation() {
            ApplyUserShootState();
        }

        public void DoShoot() {
            // Hands PlayShootAnimation to RunAfter with the user delay, 1 second by default,
            // instead of calling it directly.
            RunAfter.runAfter(gameObject,
                PlayShootAnimation,
                  _userKickAnimationDelay);
        }

        public void DoShoot(float preShotDelay) {
            ApplyAIShootState(preShotDelay);
        }

        public void SetTextures(int teamId) {
            _pawnAppearance.SetUniform(teamId);
        }

        public void SetAppearanceTextures(int skinIndex, int hairIndex, int beardIndex, int bootsIndex) {
            // The order changes here: skinIndex goes to GenerateAppearance's third parameter,
            // faceIndex, and hair and beard move ahead of it.
            _pawnAppearance.GenerateAppearance(hairIndex, beardIndex, skinIndex, bootsIndex);
        }

        public void SetCustomAppearance() {
            SetAppearanceTextures(PlayerPawnAppearanceConfig.SkinIndex, PlayerPawnAppearanceConfig.HairCutIndex,
                PlayerPawnAppearanceConfig.BeardIndex, PlayerPawnAppearanceConfig.BootsIndex);
        }

        public void SetRandomAppearance() {
            _pawnAppearance.GenerateAppearance();
        }

        private void SetForwardPawn() {
            _splineWalker.Initialize();
        }

        private void SetWallDefenderPawn() {

        }

        private void SetGoalkeeperPawn() {

        }

        private void SetPosingPawn() {

        }

        private void InitializeComponents() {
            InitializeAnimator();
            InitializeTransform();
        }

        private void InitializeAnimator() {
            // The Animator is never fetched from the object, so the inspector field has to be set;
            // a missing one only logs a warning.
            if (_animator) {
                return;
            }

            Debug.LogWarning("Animator is not set!");
        }

        private void InitializeTransform() {
            _transform = transform;
        }

        private void InitializePawn() {
            switch (_soccerPlayerType) {
                case PawnRole.Forward:
                    SetForwardPawn();
                    break;
                case PawnRole.WallDefender:
                    SetWallDefenderPawn();
                    break;
                case PawnRole.Goalkeeper:
                    SetGoalkeeperPawn();
                    break;
                default:
                    break;
            }
        }

        private void ApplyAIShootState(float preShotDelay) {
            DoAIShoot(preShotDelay);
        }

        private void ApplyUserShootState() {
            // The pawn is first placed and aimed at the ball, and only then orbited by
            // SetShootRotation, so the orbit starts from a known pose.
            ResetShootTransform();
            SetShootRotation();
        }

        private void SetKickerActiveState(bool activeState) {
            gameObject.SetActive(activeState);
        }

        private void DoAIShoot(float preShotDelay) {
            RunAfter.runAfter(gameObject,
                PlayShootAnimation,
                  preShotDelay);
        }

        private void SetShootPosition() {
            // The spline's parent and the pawn are both moved to a fixed offset from the ball,
            // keeping the pawn's height. With the defaults, a ball at x 0, z 10 puts the pawn at x
            // -1.1, z 5.568.
            Vector3 targetPosition = Shoot.share._ball.position;

            _splineWalker.SetSplineParentsPosition(new Vector3(targetPosition.x + _xShootPositionDelta,
                 _transform.position.y,
                  targetPosition.z + _zShootPositionDelta));

            transform.position = new Vector3(targetPosition.x + _xShootPositionDelta,
                _transform.position.y,
                 targetPosition.z + _zShootPositionDelta);
        }

        private void SetShootRotation() {
            // Orbits the pawn around the ball's vertical axis by -factor * x + start delta
            // degrees. With the defaults, a pawn at x -1.1 turns 3.3 + 10 = 13.3 degrees.
            _transform.RotateAround(StrikeController.Instance.Ball.ThisTransform.position,
                Vector3.up,
                 (-_shootRotationFactor * _transform.position.x) + _defaultShootRotationStartDelta);

            // The spline copies the pawn's new pose so the walk starts from where the pawn now
            // stands.
            _splineWalker.Spline.transform.rotation = _transform.rotation;
            _splineWalker.Spline.transform.position = _transform.position;

            // After the orbit, the pawn is turned back to face the ball, so the orbit ends up
            // changing only where it stands.
            ResetShootRotation();
        }

        private void ResetShootTransform() {
            SetShootPosition();
            ResetShootRotation();
        }

        private void ResetShootRotation() {
            _transform.LookAt(StrikeController.Instance.Ball.ThisTransform);
            _splineWalker.Spline.transform.LookAt(StrikeController.Instance.Ball.ThisTransform);

            // Takes the end delta, 0.04 by default, straight off the quaternion's y component
            // instead of rotating by an angle; the spline then copies this rotation.
            _transform.rotation = new Quaternion(_transform.rotation.x, _transform.rotation.y - _defaultShootRotationEndDelta,
                 _transform.rotation.z, _transform.rotation.w);
            _splineWalker.Spline.transform.rotation = _transform.rotation;
        }

        private void PlayShootAnimation() {
            // Fires the kick trigger and starts the spline walk in the same call, so animation and
            // movement begin together.
            _animator.SetTrigger(KickStateTrigger);
            _splineWalker.StartWalking();
        }

        private void ResetPawnTransform() {
            _transform.position = new Vector3(_transform.position.x,
                0f,
                _transform.position.z);
        }
    }
}
