/*
 * Colours a row of tab toggles and runs one callback for whichever toggle is on. Initialize stores
 * one action per toggle, attaches a value-changed listener to every toggle and then runs the
 * handler once, so the starting state is shown without a click. Each handler call finds the first
 * toggle that is on, recolours every label (and its icon, when icons are set) with a highlight or
 * idle colour, and invokes the action at that index. Deactivate detaches the toggles'
 * value-changed listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Common.Toggles
{
    [Serializable]
    public class TabTogglesGroup
    {
        [SerializeField]
        private Color _toggleHighlightColor;
        [SerializeField]
        private Color _toggleIdleColor;

        [SerializeField]
        private Color _toggleHighlightColor2;
        [SerializeField]
        private Color _toggleIdleColor2;

        [SerializeField]
        private Color _toggleHighlightColor3;
        [SerializeField]
        private Color _toggleIdleColor3;


        [SerializeField]
        private Toggle[] _contentToggles;
        [SerializeField]
        private Text[] _toggleLabels;

        [SerializeField]
        private Image[] _toggleIcon;
        /// <summary>
        /// Index of the toggle that uses the second colour pair; -1 matches no index, so by default
        /// no toggle uses it.
        /// </summary>
        [SerializeField]
        private int _color2 = -1;
        [SerializeField]
        private int _color3 = -1;

        /// <summary>
        /// Indexed like _contentToggles; it keeps its previous value (null on first use) when
        /// Initialize is given an array of a different length.
        /// </summary>
        private Action[] _toggleActions;


        public void Initialize(Action[] toggleActions)
        {
            InitializeToggleActions(toggleActions);

            SignToggleEvents();

            OnToggleClicked();
        }
         
        public void Deactivate()
        {
            UnSignToggleEvents();
        }


        private void SignToggleEvents()
        {
            for (int i = 0; i < _contentToggles.Length; i++)
            {
                // Every toggle calls the same handler, which reads all toggles itself, so the
                // listener's bool argument is not needed.
                _contentToggles[i].onValueChanged.AddListener(delegate { OnToggleClicked();});
            }
        }

        private void UnSignToggleEvents()
        {
            for (int i = 0; i < _contentToggles.Length; i++)
            {
                _contentToggles[i].onValueChanged.RemoveAllListeners();
            }
        }


        private void InitializeToggleActions(Action[] toggleActions)
        {
            // On a length mismatch the error is logged and the new actions are not stored.
            if (toggleActions.Length != _contentToggles.Length)
            {
                Debug.LogError(string.Format("[{0}][CheckErrors]ERROR: Different lengths!", GetType().Name));
                return;
            }

            _toggleActions = toggleActions;
        }


        private void OnToggleClicked()
        {
            // If no toggle is on this is -1: every label goes idle and no action runs.
            int activeToggleIndex = GetActiveToggle();

            HighlightToggleLabel(activeToggleIndex);

            //Invoke all other actions depending on active toggle
            if (activeToggleIndex >= 0)
                _toggleActions[activeToggleIndex].Invoke();
        }

        /// <summary>
        /// Scans from index 0 and returns the first toggle that is on, so if two are on the lower
        /// index wins.
        /// </summary>
        private int GetActiveToggle()
        {
            for (int i = 0; i < _contentToggles.Length; i++)
            {
                if (_contentToggles[i].isOn)
                {
                    return i;
                }
            }

            return -1;
        }

        private  void HighlightToggleLabel(int toggleIndex)
        {
            // Loops over labels rather than toggles, so the label array decides how many tabs are
            // recoloured.
            for (int i = 0; i < _toggleLabels.Length; i++)
            {
                if (i == toggleIndex)
                {
                    // _color2 is checked before _color3, so if both hold the same index the second
                    // pair wins; for instance with _color2 = 1, toggle 1 gets
                    // _toggleHighlightColor2 and every index other than _color2 and _color3 gets
                    // the default pair.
                    var color = toggleIndex == _color2 ? _toggleHighlightColor2 : (toggleIndex == _color3 ? _toggleHighlightColor3 : _toggleHighlightColor);
                    _toggleLabels[toggleIndex].color = color;
                    // Icons are optional: an empty icon array skips them all and a null entry
                    // skips that one, while a non-empty array is read at the same index as the
                    // labels.
                    if (_toggleIcon.Length > 0 && _toggleIcon[toggleIndex] != null)
                        _toggleIcon[toggleIndex].color = color;
                }
                else
                {
                    var color = i == _color2 ? _toggleIdleColor2 : (i == _color3 ? _toggleIdleColor3 : _toggleIdleColor);
                    _toggleLabels[i].color = color;
                    if (_toggleIcon.Length > 0 && _toggleIcon[i] != null)
                        _toggleIcon[i].color = color;
                }
            }
        }
    }
}
