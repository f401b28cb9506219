/*
 * Connects the tutorial's buttons to the TutorialController singleton and shows the conclusion
 * panel when the tutorial reports completion. Initialize and Deactivate must be called in pairs,
 * since each Initialize adds one more subscription.
 */
using Assets.Content.Scripts.Core.Match.Tutorial;
using UnityEngine;

namespace Assets.Content.Scripts.UI.Screens.Tutorial
{
    public class TutorialScreen : MonoBehaviour
    {
        [SerializeField] private GameObject _conclusionPanel;
        
        public void Initialize()
        {
            // Each call adds another handler; Deactivate removes one.
            TutorialController.Instance.OnTutorialCompleted += ShowConclusionPanel;
        }
        
        public void Deactivate()
        {
            TutorialController.Instance.OnTutorialCompleted -= ShowConclusionPanel;
        }

        public void OnSkipTask()
        {
            TutorialController.Instance.SkipTask();
        }

        public void OnCompletedTutorial()
        {
            // Unpausing the controller lets play go on after the tutorial is done.
            TutorialController.Instance.SetPauseState(false);
        }

        public void OnBackToMenu()
        {
            UIInputHandler.Instance.OnBackToMenuButtonClicked();
        }
        
        private void ShowConclusionPanel()
        {
            _conclusionPanel.SetActive(true);
        }
    }
}
