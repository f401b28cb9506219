/*
 * Subscribes to the server provider's download-status and completion events when the screen
 * initializes, and shows each status as "current/total" text. On completion it unsubscribes and
 * asks the UI controller to close the current screen.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.System.ServerProvider;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.Loading
{
    /// <summary>
    /// Shows "current/total" progress while the server provider loads, and closes itself when
    /// loading completes.
    /// </summary>
    public class LoadingScreen : MonoBehaviour, IScreen
    {
        [SerializeField]
        private UIController _uiController;

        [Space]
        [SerializeField]
        private Text _progressLineHolder;

        /// <summary>
        /// Reused for every update to build the progress text.
        /// </summary>
        private readonly StringBuilder progressLineContent = new StringBuilder();
        /// <summary>
        /// Totals indexed by the integer value of downloadStatus.Indicator. An indicator value at
        /// or past the array length throws IndexOutOfRangeException.
        /// </summary>
        private readonly int[] _downloadStatusArgumentMaxValues = new[]
        {
            2,
            1,
            2,
            2,
            2
        };

        public void Initialize()
        {
            SignEvents();
        }

        public void Close()
        {
            // Unsubscribing comes first, so later status or completion events no longer reach this
            // screen's handlers.
            UnSignEvents();
            _uiController.CloseScreen();
        }

        private void SignEvents()
        {
            EventsHolder.Instance.ServerProviderInitializeCompliteEvent += Close;
            EventsHolder.Instance.ServerDownloadStatusEvent += UpdateStatus;
        }

        private void UnSignEvents()
        {
            EventsHolder.Instance.ServerDownloadStatusEvent -= UpdateStatus;
            EventsHolder.Instance.ServerProviderInitializeCompliteEvent -= Close;
        }

        private void UpdateStatus(DownloadStatus downloadStatus)
        {
            // For example, Index 1 with an indicator whose table entry is 2 shows "1/2".
            UpdateProgressLine(downloadStatus.Index,
                _downloadStatusArgumentMaxValues[(int)downloadStatus.Indicator]);
        }

        private void UpdateProgressLine(int currentValue, int totalValue)
        {
            // Emptying the builder first keeps text from earlier updates from piling up.
            progressLineContent.Remove(0, progressLineContent.Length);
            progressLineContent.Append(currentValue.ToString());
            progressLineContent.Append("/");
            progressLineContent.Append(totalValue.ToString());
            _progressLineHolder.text = progressLineContent.ToString();
        }
    }
}
