/*
 * Shows the player's rating, an energy bar and a countdown to the next energy point, reading
 * values from ApplicationController's energy controller and database holder. Show and Hide only
 * toggle the GameObject. Activate subscribes to the timer tick and EventsHolder's energy event,
 * fills the panel and starts the timer, while Deactivate stops the timer and unsubscribes. The
 * _isActive flag stops repeated Activate or Deactivate calls from subscribing twice or
 * unsubscribing twice. Each tick is formatted as minutes and seconds and passed on through
 * OnTimerUpdated.
 */
using System;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.Utils.UniversalTimer;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.PlayerInfo
{
    public class PlayerInfoPanel : MonoBehaviour
    {
        /// <summary>
        /// Thresholds are matched index by index with _energyBarInstanceColors, so that array needs
        /// at least three entries.
        /// </summary>
        private static readonly float[] EnergyBarInstanceEdges = new[] {1f, 0.5f, 0.2f};

        [SerializeField] private Text _ratingValueHolder;
        [SerializeField] private Image _energybar;
        [SerializeField] private Text _currentEnergyAmountHolder;
        [SerializeField] private Text _maximumEnergyAmountHolder;
        [SerializeField] private Text _timerValueHolder;
        [SerializeField] private UniversalTimer _timer;
        [SerializeField] private Color[] _energyBarInstanceColors;

        private bool _isActive;

        public event Action<string> OnTimerUpdated;

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Activate()
        {
            if (_isActive)
            {
                return;
            }

            SignEvents();

            UpdateBar(ApplicationController.Instance.EnergyController.EnergyAmountDec);
            _timer.StartTimer((int) ApplicationController.Instance.EnergyController.RestoringTime);
            UpdateTimerValue();

            _ratingValueHolder.text = ApplicationController.Instance.DataBaseHolder.PlayerInformation.Ranking.ToString();

            _isActive = true;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Deactivate()
        {
            if (!_isActive)
            {
                return;
            }

            _timer.StopTimer();

            UnsignEvents();

            _isActive = false;
        }

        /// <summary>
        /// Refreshes the panel from current energy values without touching subscriptions; UpdateBar
        /// also restarts the timer, so the timer is set twice here.
        /// </summary>
        public void ResetPanel()
        {
            _timer.UpdateTimerValue((int) ApplicationController.Instance.EnergyController.RestoringTime);
            UpdateBar(ApplicationController.Instance.EnergyController.EnergyAmountDec);
            UpdateTimerValue();
        }

        private void SignEvents()
        {
            _timer.OnTimerUpdated += UpdateTimerValue;

            EventsHolder.Instance.OnEnergyBarUpdated += UpdateBar;
        }

        private void UnsignEvents()
        {
            _timer.OnTimerUpdated -= UpdateTimerValue;
            
            EventsHolder.Instance.OnEnergyBarUpdated -= UpdateBar;
        }

        private void UpdateBar(float value)
        {
            // Unity's bool check on an object is false once the component is destroyed, so an
            // energy event that arrives after destruction returns early instead of writing to
            // destroyed UI.
            if (!this)
            {
                return;
            }

            _energybar.fillAmount = value;
            _currentEnergyAmountHolder.text = ApplicationController.Instance.EnergyController.EnergyAmount.ToString();
            _maximumEnergyAmountHolder.text = ApplicationController.Instance.EnergyController.MaxEnergyAmount.ToString();
            // Each change (a point restored, a match paid) counts down to the next point again.
            _timer.StartTimer((int) ApplicationController.Instance.EnergyController.RestoringTime);

            UpdateBarInstance(value);
        }

        private void UpdateBarInstance(float value)
        {
            // Every edge the value is at or below overwrites the color, so the smallest matching
            // edge wins: 0.15 gets color 2, 0.4 gets color 1 and 0.8 gets color 0. A value above 1
            // matches no edge and keeps the previous color.
            for (var i = 0; i < EnergyBarInstanceEdges.Length; i++)
            {
                if (value <= EnergyBarInstanceEdges[i])
                {
                    _energybar.color = _energyBarInstanceColors[i];
                }
            }
        }

        private void UpdateTimerValue()
        {
            // A zero countdown clears the text and raises no event.
            if (_timer.Hours < 1 && _timer.Minutes < 1 && _timer.Seconds < 1)
            {
                _timerValueHolder.text = string.Empty;

                return;
            }

            // Seconds are padded to two digits, so 3 minutes 7 seconds shows "3:07"; minutes are
            // not padded and hours are not shown.
            var zero = string.Empty;
            if (_timer.Seconds < 10)
            {
                zero = "0";
            }

            var timeText = $"{_timer.Minutes}:{zero}{_timer.Seconds}";

            _timerValueHolder.text = timeText;

            OnTimerUpdated?.Invoke(timeText);
        }
    }
}
