/*
 * Runs the pre-match intro. StartBehavior marks the match paused and active, starts the fade from
 * the menu and starts the cinema camera move. The camera's move-end event then calls UnPause.
 * UnPause unsubscribes itself, so a later move end does not run it again, and then resets the fade
 * screen.
 */
using Assets.Content.Scripts.Core.Match.Cameras;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.UI.Screens._InMatchScreen;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Match.MatchLogic {
    public class PreMatchBehavior : Singleton<PreMatchBehavior> {

        [SerializeField]
        private FadingBackgroundScreen _backgroundScreen;

        [SerializeField]
        private CinemaCameraController _cinemaCameraController;

        public FadingBackgroundScreen FadingBackgroundScreen {
            get {
                return _backgroundScreen;
            }
        }

        public CinemaCameraController CinemaCameraController {
            get {
                return _cinemaCameraController;
            }
        }

        public bool IsPaused { get; private set; }
        public bool IsActive { get; set; }

        public void StartBehavior() {
            IsPaused = true;
            IsActive = true;
            // Subscribed before Initialize and Run, so the end event cannot be raised before
            // UnPause is listening.
            _cinemaCameraController.OnMoveEnded += UnPause;
            _backgroundScreen.RunFadingBackground(FadingType.FadingAfterMenu);
            _cinemaCameraController.Initialize();
            _cinemaCameraController.Run();
        }

        private void UnPause() {
            IsPaused = false;
            _cinemaCameraController.OnMoveEnded -= UnPause;
            _backgroundScreen.Reset();
        }
    }
}
