/*
 * Holds the quit screen's localisation components. Initialize has an empty body, and
 * SetLocalisationText initializes each assigned component in array order, returning at once when
 * the array is null.
 */
using UnityEngine;

namespace Assets.Content.Scripts.UI.Screens.Quit
{
    public class QuitScreen : MonoBehaviour
    {
        [SerializeField] private LocalisationController[] _localisationTexts;

        #region Service methods

        public void Initialize()
        {

        }

        private void SetLocalisationText()
        {
            if (_localisationTexts == null)
                return;

            for (int i = 0; i < _localisationTexts.Length; i++)
                _localisationTexts[i].Initialize();
        }

        #endregion Service methods
    }
}
