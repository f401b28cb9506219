/*
 * Holds the settings for one camera move: facing, optional spin, duration in seconds and spin
 * speed. It exposes the BezierSpline on the same object as its path.
 */
using UnityEngine;

namespace Assets.Content.Scripts.Core.Match.Cameras
{
    [RequireComponent(typeof(BezierSpline))]
    public class CinemaCameraRule : MonoBehaviour
    {
        [SerializeField]
        private bool _lookForward;
        [SerializeField]
        private bool _enableRotation;

        [SerializeField]
        private float _lifeTime = 5;
        [SerializeField]
        private float _rotationSpeed = 0.05f;

        private BezierSpline _path;

        public BezierSpline Path => _path;
        public float LifeTime => _lifeTime;

        public bool LookForward => _lookForward;
        public bool EnableRotation => _enableRotation;
        public float RotationSpeed => _rotationSpeed;

        public void Initialize()
        {
            // Path stays null until this runs. The controller calls it just before passing Path to
            // the SplineWalker.
            _path = GetComponent<BezierSpline>();
        }
    }
}
