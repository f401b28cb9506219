/*
 * Groups the tutorial's scene references so that a containing component can assign them in the
 * inspector and drive them. Initialize forwards to the tutorial screen, and each Show method only
 * activates its object; nothing here deactivates them again.
 */
using Assets.Content.Scripts.UI.Screens.Tutorial;
using System;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Tutorial.TutorialLogic
{
    [Serializable]
    public class TutorialView
    {
        [SerializeField] private GameObject _shotExample;
        [SerializeField] private GameObject _goalkeeperControls;
        [SerializeField] private TutorialScreen _tutorialScreen;
        
        public void Initialize()
        {
            _tutorialScreen.Initialize();
        }

        public void ShowShotWindow()
        {
            _shotExample.SetActive(true);
        }

        public void ShowGoalkeeperControlsExample()
        {
            _goalkeeperControls.SetActive(true);
        }
    }
}
