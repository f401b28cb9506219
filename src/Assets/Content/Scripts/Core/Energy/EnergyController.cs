using System;
using Assets.Content.Scripts.Core.PvP;
using Assets.Content.Scripts.System;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Energy
{
    /// <summary>
    /// The player's energy: each online match costs some, one point comes back per restoring
    /// interval by the wall clock (also while the game is closed), and endless energy (bought in
    /// the store) means nothing is spent. Everything is kept in PlayerPrefs.
    /// </summary>
    public class EnergyController : MonoBehaviour
    {
        [SerializeField] private int _maxEnergyAmount = 10;
        [SerializeField] private int _energyAmountWastedPerMatch = 2;
        [SerializeField] private int _energyForWatchingAd = 2;
        [SerializeField] private float _restoringInterval = 300f;

        private const string EnergyAmountSaveKey = "ENERGY_AMOUNT";
        private const string RestoreStartSaveKey = "ENERGY_RESTORE_START";
        private const string EndlessEnergySaveKey = "ENDLESS_ENERGY";

        private int _energyAmount;
        private bool _endlessEnergyIsActive;
        /// <summary>
        /// When the point being restored started counting; only meaningful below the maximum.
        /// </summary>
        private DateTime _restoreStart;
        private PvPEventsHolder _pvPEventsHolder;
        private bool _initialized;

        public int MaxEnergyAmount => _maxEnergyAmount;
        public int EnergyAmount => _energyAmount;
        public float EnergyAmountDec => (float) _energyAmount / _maxEnergyAmount;
        public int EnergyAmountWastedPerMatch => _energyAmountWastedPerMatch;
        public bool EndlessEnergyIsActive => _endlessEnergyIsActive;

        /// <summary>
        /// Seconds until the next point comes back; 0 when the energy is full.
        /// </summary>
        public float RestoringTime => _energyAmount >= _maxEnergyAmount
            ? 0f
            : Mathf.Max(0f, _restoringInterval - (float) (DateTime.UtcNow - _restoreStart).TotalSeconds);

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Loads the saved state (a first run starts full), restores what the closed time earned
        /// and starts spending on match start.
        /// </summary>
        public void Initialize()
        {
            _energyAmount = PlayerPrefs.GetInt(EnergyAmountSaveKey, _maxEnergyAmount);
            _endlessEnergyIsActive = PlayerPrefs.GetInt(EndlessEnergySaveKey, 0) == 1;
            long ticks;
            _restoreStart = long.TryParse(PlayerPrefs.GetString(RestoreStartSaveKey, string.Empty), out ticks)
                ? new DateTime(ticks, DateTimeKind.Utc)
                : DateTime.UtcNow;

            _pvPEventsHolder = PvPEventsHolder.Instance;
            _pvPEventsHolder.OnMatchStarted -= SpendEnergyForMatch;
            _pvPEventsHolder.OnMatchStarted += SpendEnergyForMatch;
            _initialized = true;

            RestoreEnergy();
            SaveAndNotify();
        }

        private void Update()
        {
            if (_initialized)
            {
                RestoreEnergy();
            }
        }

        private void OnDestroy()
        {
            if (_pvPEventsHolder)
            {
                _pvPEventsHolder.OnMatchStarted -= SpendEnergyForMatch;
            }
        }

        public bool EnoughEnergyToPlay()
        {
            return _endlessEnergyIsActive || _energyAmount >= _energyAmountWastedPerMatch;
        }

        public void AddEnergy(int amount)
        {
            var wasFull = _energyAmount >= _maxEnergyAmount;
            _energyAmount = Mathf.Min(_maxEnergyAmount, _energyAmount + amount);
            if (!wasFull && _energyAmount == _maxEnergyAmount)
            {
                EventsHolder.Instance.InvokeOnEnergyBarIsFull();
            }
            SaveAndNotify();
        }

        public void AddEnergyForWatchingAd()
        {
            AddEnergy(_energyForWatchingAd);
        }

        public void SetEndlessEnergyActivityState(bool isActive)
        {
            _endlessEnergyIsActive = isActive;
            SaveAndNotify();
        }

        private void SpendEnergyForMatch()
        {
            if (_endlessEnergyIsActive)
            {
                return;
            }
            // Leaving the maximum starts the countdown of the first point to come back.
            if (_energyAmount >= _maxEnergyAmount)
            {
                _restoreStart = DateTime.UtcNow;
            }
            _energyAmount = Mathf.Max(0, _energyAmount - _energyAmountWastedPerMatch);
            if (_energyAmount == 0)
            {
                EventsHolder.Instance.InvokeOnEnergyBarIsEmpty();
            }
            SaveAndNotify();
        }

        /// <summary>
        /// Adds one point per whole interval passed since the countdown started; the leftover
        /// time carries over to the next point.
        /// </summary>
        private void RestoreEnergy()
        {
            if (_energyAmount >= _maxEnergyAmount)
            {
                return;
            }
            var points = (int) ((DateTime.UtcNow - _restoreStart).TotalSeconds / _restoringInterval);
            if (points <= 0)
            {
                return;
            }
            _restoreStart = _restoreStart.AddSeconds(points * (double) _restoringInterval);
            AddEnergy(points);
        }

        private void SaveAndNotify()
        {
            PlayerPrefs.SetInt(EnergyAmountSaveKey, _energyAmount);
            PlayerPrefs.SetInt(EndlessEnergySaveKey, _endlessEnergyIsActive ? 1 : 0);
            PlayerPrefs.SetString(RestoreStartSaveKey, _restoreStart.Ticks.ToString());
            EventsHolder.Instance.InvokeOnEnergyBarUpdated(EnergyAmountDec);
        }
    }
}
