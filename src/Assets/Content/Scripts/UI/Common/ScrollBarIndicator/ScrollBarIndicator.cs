using System;
using UnityEngine;

namespace Assets.Content.Scripts.UI.Common.ScrollBarIndicator
{
    /// <summary>
    /// Marks which page of a paged scroll is shown, one marker per page, and reports page changes.
    /// </summary>
    public class ScrollBarIndicator : MonoBehaviour
    {
        [SerializeField] private GameObject[] _stepMarkers;

        private int _step;

        public event Action<int> OnStepChanged;

        /// <summary>
        /// Called by the page buttons or the scroll when another page comes into view.
        /// </summary>
        public void SetStep(int step)
        {
            if (step == _step)
            {
                return;
            }

            _step = step;
            for (int i = 0; i < _stepMarkers.Length; i++)
            {
                _stepMarkers[i].SetActive(i == step);
            }
            OnStepChanged?.Invoke(step);
        }
    }
}
