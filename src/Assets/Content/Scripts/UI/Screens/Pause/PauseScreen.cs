/*
 * Holds localisation controllers for the pause screen. Initialize does nothing, and
 * SetLocalisationText initializes each controller in turn, doing nothing when the array is null.
 */
using UnityEngine;

namespace Assets.Content.Scripts.UI.Screens.Pause
{
    public class PauseScreen : MonoBehaviour
    {
        [SerializeField]
        private LocalisationController[] _localisationTexts;

        public void Initialize()
        {
        }

        private void SetLocalisationText()
        {
            if (_localisationTexts == null)
                return;

            for (int i = 0; i < _localisationTexts.Length; i++)
            {
                _localisationTexts[i].Initialize();
            }
        }
    }
}
