using System;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Match.StrikeLogic
{
    /// <summary>
    /// Reads the kicker's swipe from the pointer (mouse button 0 or the first touch). A drag
    /// begins once the pointer has moved _dragThreshold pixels while pressed; every drag that began
    /// reports its ends on release, so a started swipe always becomes a strike.
    /// </summary>
    public class SwipeVisualizer : MonoBehaviour
    {
        [SerializeField]
        private float _dragThreshold = 20f;

        private Vector2 _startPosition;
        private bool _isPressed;
        private bool _isDragging;

        public event Action OnSwipeStarted;
        public event Action<Vector2, Vector2> OnSwipeEnded;

        /// <summary>
        /// Off: the pointer is ignored and a swipe in progress is dropped.
        /// </summary>
        public bool IsActive { get; set; }

        private void Update()
        {
            if (!IsActive)
            {
                _isPressed = _isDragging = false;
                return;
            }

            Vector2 position = Input.mousePosition;

            if (Input.GetMouseButtonDown(0))
            {
                _startPosition = position;
                _isPressed = true;
                _isDragging = false;
            }

            if (_isPressed && !_isDragging && (position - _startPosition).magnitude >= _dragThreshold)
            {
                _isDragging = true;
                OnSwipeStarted?.Invoke();
            }

            if (_isPressed && Input.GetMouseButtonUp(0))
            {
                _isPressed = false;
                if (_isDragging)
                {
                    _isDragging = false;
                    OnSwipeEnded?.Invoke(_startPosition, position);
                }
            }
        }
    }
}
