using System;
using UnityEngine;

namespace Assets.Content.Scripts.Utils.UniversalTimer
{
    /// <summary>
    /// Counts seconds down in unscaled time, reporting each second that passes. The end time is
    /// kept, so time spent while the object is inactive still counts.
    /// </summary>
    public class UniversalTimer : MonoBehaviour
    {
        private float _endTime;
        private int _secondsLeft;
        private bool _isRunning;

        public event Action OnTimerUpdated;

        public int Hours => _secondsLeft / 3600;
        public int Minutes => _secondsLeft / 60 % 60;
        public int Seconds => _secondsLeft % 60;

        public void StartTimer(int seconds)
        {
            UpdateTimerValue(seconds);
            _isRunning = true;
        }

        public void UpdateTimerValue(int seconds)
        {
            _secondsLeft = Mathf.Max(0, seconds);
            _endTime = Time.realtimeSinceStartup + _secondsLeft;
        }

        public void StopTimer()
        {
            _isRunning = false;
        }

        private void Update()
        {
            if (!_isRunning)
            {
                return;
            }

            var secondsLeft = Mathf.Max(0, Mathf.CeilToInt(_endTime - Time.realtimeSinceStartup));
            if (secondsLeft == _secondsLeft)
            {
                return;
            }

            _secondsLeft = secondsLeft;
            _isRunning = secondsLeft > 0;
            OnTimerUpdated?.Invoke();
        }
    }
}
