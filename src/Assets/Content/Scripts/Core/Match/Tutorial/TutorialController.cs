using System;
using System.Collections;
using Assets.Content.Scripts.Core.Match.StrikeLogic;
using Assets.Content.Scripts.Core.Tutorial.TutorialLogic;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.UI;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Match.Tutorial
{
    /// <summary>
    /// Runs the tutorial scene's tasks in order: each places the ball, the wall and the keeper and
    /// lets the player shoot until a shot scores. A goal pauses the tutorial for _taskCompletedDelay
    /// seconds, or until it is unpaused, then the next task starts; a miss restarts the task.
    /// </summary>
    public class TutorialController : MonoBehaviour
    {
        public static TutorialController Instance;

        [SerializeField]
        private TutorialTask[] _tasks;
        [SerializeField]
        private TutorialView _tutorialView;
        [SerializeField]
        private float _taskCompletedDelay = 3f;
        [SerializeField]
        private float _retryDelay = 2f;

        private int _currentTaskIndex = -1;
        private bool _isPaused;
        private UIController _uiController;

        public event Action OnTutorialCompleted;

        private TutorialTask CurrentTask => _tasks[_currentTaskIndex];

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The global UI is hidden for the tutorial, as for a match, and leaving the tutorial skips
        /// the interstitial ad. The first task waits a frame, so the kicker is set up before it is
        /// placed.
        /// </summary>
        private IEnumerator Start()
        {
            _uiController = ApplicationController.Instance.UiController;
            _uiController.gameObject.SetActive(false);
            ApplicationController.Instance.BackAfterTutorial = true;
            foreach (var task in _tasks)
            {
                task.StartTaskAction = StartCurrentTask;
                task.CheckingTaskAction = CheckCurrentTask;
            }

            GoalDetermine.EventFinishShoot += OnShotFinished;
            _tutorialView.Initialize();

            yield return null;
            StartNextTask();
        }

        private void OnDestroy()
        {
            if (_uiController)
            {
                _uiController.gameObject.SetActive(true);
            }

            GoalDetermine.EventFinishShoot -= OnShotFinished;
        }

        public void SkipTask()
        {
            StopAllCoroutines();
            StartNextTask();
        }

        /// <summary>
        /// Pausing also stops the player's strike; the next task allows it again.
        /// </summary>
        public void SetPauseState(bool isPaused)
        {
            _isPaused = isPaused;
            if (isPaused)
            {
                StrikeController.Instance.StrikeIsAllowed = false;
            }
        }

        private void StartNextTask()
        {
            _isPaused = false;
            if (_currentTaskIndex >= _tasks.Length)
            {
                return;
            }

            if (_currentTaskIndex >= 0)
            {
                CurrentTask.EndTask();
                CurrentTask.HideTaskView();
            }

            if (++_currentTaskIndex == _tasks.Length)
            {
                StrikeController.Instance.StrikeIsAllowed = false;
                OnTutorialCompleted?.Invoke();
                return;
            }

            CurrentTask.StartTask();
        }

        private void StartCurrentTask()
        {
            TutorialTask task = CurrentTask;
            Vector3 ballPosition = task.TaskBallPosition;

            GoalDetermine.share.reset();
            GoalKeeperHorizontalFly.share.reset();
            GoalKeeper.Share.Reset();
            GoalKeeperLevel.share.setLevel(task.GoalkeeperLevel);
            Shoot.share.reset(ballPosition.x, ballPosition.z);
            WallCore.Wall.Share.IsWall = task.UseWall;
            WallCore.Wall.Share.SetWall(new Vector3(ballPosition.x, 0f, ballPosition.z));
            StrikeController.Instance.PawnController.UpdateShootPositionAndRotation();

            task.ShowTaskView();
            StrikeController.Instance.StrikeIsAllowed = true;
        }

        private void OnShotFinished(bool isGoal, Area area)
        {
            if (_currentTaskIndex >= 0 && _currentTaskIndex < _tasks.Length)
            {
                CurrentTask.CheckTask(isGoal, area);
            }
        }

        private void CheckCurrentTask(bool isGoal, Area area)
        {
            StartCoroutine(isGoal ? CompleteTaskCoroutine() : RetryTaskCoroutine());
        }

        private IEnumerator CompleteTaskCoroutine()
        {
            SetPauseState(true);
            float endTime = Time.time + _taskCompletedDelay;
            while (_isPaused && Time.time < endTime)
            {
                yield return null;
            }

            StartNextTask();
        }

        private IEnumerator RetryTaskCoroutine()
        {
            yield return new WaitForSeconds(_retryDelay);
            CurrentTask.StartTask();
        }
    }
}
