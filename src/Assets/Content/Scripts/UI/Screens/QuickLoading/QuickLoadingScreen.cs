/*
 * Shows a loading overlay while server data is updated. It spins a circle every frame, loops a
 * radial fill bar in a coroutine, and writes each update status into a text field. When the End
 * status arrives, it closes itself. _isOpened keeps a repeated Initialize from subscribing twice
 * or starting a second coroutine, and Close undoes each step before handing control back to the UI
 * controller.
 */
using System.Collections;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.System.ServerProvider;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.QuickLoading
{
    public class QuickLoadingScreen : MonoBehaviour, IScreen
    {
        #region Serialize fields

        [SerializeField] private UIController _uiController;

        [Header("BallBar Options")]
        [SerializeField] private Image _circleBarIcon;
        [SerializeField] private float _fillingStep = 0.2f;
        [SerializeField] private float _fillingDelay = 0.1f;

        [Space]
        [SerializeField] private Text _downloadStatus;
        [SerializeField] private GameObject[] _hiddenWhenLoadingGameObjects;
        [SerializeField] private GameObject _loadingCircle;

        #endregion Serialize fields

        /// <summary>
        /// True from a completed Initialize until Close; only Initialize reads it.
        /// </summary>
        private bool _isOpened;

        private Coroutine _fillingCoroutine;

        private void Update()
        {
            // Scaled by deltaTime, so the circle turns 180 degrees per second whatever the frame
            // rate.
            _loadingCircle.transform.Rotate(new Vector3(0f, 0f, -180f * Time.deltaTime));
        }

        #region Service methods

        public void Initialize()
        {
            if (_isOpened)
                return;

            SignEvents();

            // Objects are hidden only while the start loading is active, but Close re-enables all
            // of them either way.
            if (_uiController.StartLoadingIsActive)
                HideGameObjects();

            StartFillingCircleBar();

            _isOpened = true;
        }

        public void Close()
        {
            StopFillingCircleBar();
            ShowGameObjects();
            UnSignEvents();

            _uiController.CloseScreen();

            _isOpened = false;
        }

        private void OnUpdateServerData(ServerDataUpdateStatus updateStatus)
        {
            if (updateStatus != ServerDataUpdateStatus.End)
            {
                // Every status other than End is shown as its enum name in lower case, and the
                // screen stays open.
                _downloadStatus.text = updateStatus.ToString().ToLower();

                return;
            }

            Close();
        }

        private void HideGameObjects()
        {
            for (int i = 0; i < _hiddenWhenLoadingGameObjects.Length; i++)
                _hiddenWhenLoadingGameObjects[i].SetActive(false);
        }

        private void ShowGameObjects()
        {
            for (int i = 0; i < _hiddenWhenLoadingGameObjects.Length; i++)
                _hiddenWhenLoadingGameObjects[i].SetActive(true);
        }

        #endregion Service methods

        #region Events

        private void SignEvents()
        {
            Singleton<EventsHolder>.Instance.UpdateServerDataEvent += OnUpdateServerData;
        }

        private void UnSignEvents()
        {
            Singleton<EventsHolder>.Instance.UpdateServerDataEvent -= OnUpdateServerData;
        }

        private void StartFillingCircleBar()
        {
            _fillingCoroutine = StartCoroutine(FillBarBallCoroutine());
        }

        private void StopFillingCircleBar()
        {
            // The null check lets Close run when no fill coroutine has been started.
            if (_fillingCoroutine != null)
            {
                StopCoroutine(_fillingCoroutine);
                _fillingCoroutine = null;
            }
        }

        private IEnumerator FillBarBallCoroutine()
        {
            // Starting value before the loop; the existing comment below covers how it then
            // advances and wraps.
            _circleBarIcon.fillAmount = 0.1f;

            while (true)
            {
                // Each tick adds the step: at 0.2 every 0.1 s the bar fills in about half a second.
                // Once the fill reaches 1 it snaps back to 0.
                _circleBarIcon.fillAmount = _circleBarIcon.fillAmount < 1f ? _circleBarIcon.fillAmount + _fillingStep : 0f;

                yield return new WaitForSeconds(_fillingDelay);
            }
        }

        #endregion Events
    }
}
