/*
 * Drives a single cinematic camera move. Initialize activates the object, picks one rule from the
 * serialized set (a fixed index in debug mode, otherwise a random one) and hands that rule's
 * spline to the SplineWalker. Run then starts the walk, an optional spin around Y and a real-time
 * countdown, which calls Stop and then raises OnMoveEnded. Initialize must come before Run,
 * because Run reads the chosen rule.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Match.Cameras
{
    public class CinemaCameraController : MonoBehaviour
    {
        [SerializeField]
        private SplineWalker _splineWalker;
        [SerializeField]
        private CinemaCameraRule[] _cameraRules;

        [SerializeField]
        private bool _useDebugCinemaRule;
        [SerializeField]
        private int _debugCinemaRuleIndex;

        private CinemaCameraRule _currentCameraRule;
        private Coroutine _rotationCoroutine;

        public event Action OnMoveStarted;
        public event Action OnMoveEnded;

        /// <summary>
        /// The object is activated first because Unity can only start coroutines on an active
        /// object, and Run depends on that.
        /// </summary>
        public void Initialize()
        {
            SetActiveState(true);

            SetRandomCameraRule();

            _currentCameraRule.Initialize();
            _splineWalker.Initialize(_currentCameraRule.Path, _currentCameraRule.LookForward);
        }

        public void Run()
        {
            StartLifeTimeCoroutine();

            _splineWalker.StartWalking();

            // Run and Stop test the same rule flag, so StopRotation is only reached after
            // StartRotation has stored a coroutine.
            if (_currentCameraRule.EnableRotation)
            {
                StartRotation();
            }

            OnMoveStarted?.Invoke();
        }

        public void Stop()
        {
            _splineWalker.StopWalking();

            if (_currentCameraRule.EnableRotation)
            {
                StopRotation();
            }

            // Deactivating the object also halts any coroutine still running on this component,
            // including the lifetime countdown when Stop is called early.
            SetActiveState(false);
        }

        private void SetActiveState(bool state)
        {
            gameObject.SetActive(state);
        }

        private void SetRandomCameraRule()
        {
            if (_useDebugCinemaRule)
            {
                _currentCameraRule = _cameraRules[_debugCinemaRuleIndex];
                return;
            }

            if (_cameraRules.Length == 0)
            {
                GameLogger.WriteError($"Camera Rules list is empty!");
                return;
            }

            // The int overload of Random.Range excludes the maximum, so with 3 rules the index is
            // 0, 1 or 2.
            int randomRuleIndex = UnityEngine.Random.Range(0, _cameraRules.Length);
            _currentCameraRule = _cameraRules[randomRuleIndex];
        }

        private void StartRotation()
        {
            _rotationCoroutine = StartCoroutine(RotationCorotuine());
        }

        private void StopRotation()
        {
            StopCoroutine(_rotationCoroutine);
        }

        private IEnumerator RotationCorotuine()
        {
            while (true)
            {
                // The camera turns RotationSpeed degrees around Y on every physics step, so the
                // default 0.05 at a 0.02 s fixed step gives 2.5 degrees per second.
                transform.Rotate(0, _currentCameraRule.RotationSpeed, 0);

                yield return new WaitForFixedUpdate();
            }
        }

        private void StartLifeTimeCoroutine()
        {
            StartCoroutine(LifeTimeCoroutine());
        }

        private IEnumerator LifeTimeCoroutine()
        {
            int secondsValue = 0;
            // Because the test is <=, a LifeTime of 5 gives six one-second waits (secondsValue 0
            // through 5). Real-time waits ignore Time.timeScale.
            while (secondsValue <= _currentCameraRule.LifeTime)
            {
                yield return new WaitForSecondsRealtime(1.0f);
                secondsValue++;
            }

            // OnMoveEnded fires only when the countdown finishes, not when Stop is called
            // directly.
            Stop();
            OnMoveEnded?.Invoke();
        }

    }
}
