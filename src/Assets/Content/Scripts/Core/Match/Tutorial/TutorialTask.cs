/*
 * Serializable tutorial step whose view root, ball transform, wall flag and goalkeeper level are
 * set in the inspector. Other code assigns the StartTaskAction and CheckingTaskAction callbacks,
 * and StartTask and CheckTask forward to them, logging an error instead of throwing when a
 * callback is unassigned.
 */
using System;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Match.Tutorial
{
    [Serializable]
    public class TutorialTask
    {
        [SerializeField]
        private GameObject _taskViewRootGameObject;

        [SerializeField]
        private Transform _taskBallTransform;

        [SerializeField]
        private bool _useWall;

        /// <summary>
        /// Defaults to 5 unless overridden in the inspector.
        /// </summary>
        [SerializeField]
        private int _goalkeeperLevel = 5;

        public global::System.Action StartTaskAction { get; set; }

        public global::System.Action<bool, Area> CheckingTaskAction { get; set; }

        public GameObject TaskViewRootGameObject
        {
            get { return _taskViewRootGameObject; }
        }

        public Vector3 TaskBallPosition
        {
            // Reads the transform's current world position on every call, so moving the transform
            // changes the result.
            get { return _taskBallTransform.position; }
        }

        public bool UseWall
        {
            get { return _useWall; }
        }

        public int GoalkeeperLevel
        {
            get { return _goalkeeperLevel; }
        }

        public void StartTask()
        {
            // An unassigned callback is logged and skipped rather than raising a
            // NullReferenceException.
            if (StartTaskAction == null)
            {
                GameLogger.WriteError("Empty start task action!");
                return;
            }

            StartTaskAction();
        }

        public void CheckTask(bool isGoal, Area area)
        {
            if (CheckingTaskAction == null)
            {
                GameLogger.WriteError("Empty checking task action!");
                return;
            }

            // Passes the goal flag and the hit Area unchanged to the assigned callback.
            CheckingTaskAction(isGoal, area);
        }

        public void EndTask()
        {

        }

        public void ShowTaskView()
        {
            // Activating the root also shows its child hierarchy, unless children are individually
            // inactive.
            _taskViewRootGameObject.SetActive(true);
        }

        public void HideTaskView()
        {
            _taskViewRootGameObject.SetActive(false);
        }
    }
}
