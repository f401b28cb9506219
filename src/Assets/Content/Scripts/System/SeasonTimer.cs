using System;
using Assets.Content.Scripts.System.ServerProvider;
using UnityEngine;

namespace Assets.Content.Scripts.System
{
    /// <summary>
    /// Counts DataBaseHolder.SeasonEndTime down in unscaled time. Once the season has ended,
    /// FinilizeTimer downloads the next season's data and starts counting again.
    /// </summary>
    public class SeasonTimer : MonoBehaviour
    {
        private float _endTime;
        private bool _isRunning;

        public bool SeasonEnded { get; private set; }

        private static DataBaseHolder Data => ApplicationController.Instance.DataBaseHolder;

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void Initialize()
        {
            _endTime = Time.realtimeSinceStartup + (float)Data.SeasonEndTime.TotalSeconds;
            SeasonEnded = false;
            _isRunning = true;
        }

        /// <summary>
        /// The server provider reloads its data under the quick-loading overlay; its End restarts
        /// the count from the new season's end time.
        /// </summary>
        public void FinilizeTimer()
        {
            EventsHolder.Instance.UpdateServerDataEvent -= OnServerDataUpdated;
            EventsHolder.Instance.UpdateServerDataEvent += OnServerDataUpdated;
            ApplicationController.Instance.ServerProviderSystemLogick.Initialize();
        }

        private void OnServerDataUpdated(ServerDataUpdateStatus status)
        {
            if (status != ServerDataUpdateStatus.End)
            {
                return;
            }

            EventsHolder.Instance.UpdateServerDataEvent -= OnServerDataUpdated;
            Initialize();
        }

        /// <summary>
        /// Keeps the time left in DataBaseHolder current for the screens that show it.
        /// </summary>
        private void Update()
        {
            if (!_isRunning)
            {
                return;
            }

            var secondsLeft = Mathf.Max(0f, _endTime - Time.realtimeSinceStartup);
            Data.SeasonEndTime = TimeSpan.FromSeconds(secondsLeft);
            SeasonEnded = secondsLeft <= 0f;
            _isRunning = !SeasonEnded;
        }
    }
}
