using System.Collections.Generic;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.System.ServerProvider;
using Assets.Content.Scripts.UI.PlayerInfo;
using Assets.Content.Scripts.UI.Screens;
using UnityEngine;

namespace Assets.Content.Scripts.UI
{
    /// <summary>
    /// Shows one screen at a time and keeps the way back to it (the pool). Notices are shown on top
    /// of the current screen without entering the pool; closing goes to the topmost one first.
    /// </summary>
    public class UIController : MonoBehaviour
    {
        [SerializeField] private List<ScreenIdentifier> _screens;
        [SerializeField] private PlayerInfoPanel _playerInfoPanel;
        [SerializeField] private bool _isAutoWork;

        private readonly List<ScreenType> _pool = new List<ScreenType>();
        private readonly List<ScreenType> _onTop = new List<ScreenType>();

        public bool IsAutoWork => _isAutoWork;
        public bool StartLoadingIsActive => IsShown(ScreenType.LoadingScreen);
        public PlayerInfoPanel PlayerInfoPanel => _playerInfoPanel;
        public int CurrentRatingScreenPageIndex { get; }

        public DataBaseHolder GetData => ApplicationController.Instance.DataBaseHolder;
        public ContentProvider GetContentProvider => ApplicationController.Instance.ContentProvider;
        public GameManager GetGameManager => ApplicationController.Instance.GameManager;
        public global::Cup GetCup => global::Cup.Instance;
        public PlayerStatistics GetPlayerStatistics => PlayerStatisticsHandler.GetPlayerStatistics();
        public IServerProviderSystemLogick GetServerProviderSystemLogick => ApplicationController.Instance.ServerProviderSystemLogick;

        private ScreenType Current => _pool[_pool.Count - 1];

        public void Initialize()
        {
            DontDestroyOnLoad(gameObject);
            _screens.ForEach(s => s.ScreenRootGameObject.SetActive(false));

            var events = EventsHolder.Instance;
            events.SetOfflineEvent += () => ShowScreenOnTopWithoutAddingToPool(ScreenType.NoInternetScreen);
            events.ShowCriticalPanelEvent += () => ShowScreenOnTopWithoutAddingToPool(ScreenType.CriticalUpdateScreen);
            events.ShowDownloadPanelEvent += () => ShowScreenOnTopWithoutAddingToPool(ScreenType.NeedUpdateScreen);
            events.UpdateServerDataEvent += OnUpdateServerData;
            events.LocalizationIsLoadEvent += Localize;
        }

        /// <summary>
        /// Runs after ApplicationController.Awake, so the loading screen's completion handler comes
        /// after ApplicationController's, which creates what the login screen reads.
        /// </summary>
        private void Start()
        {
            ShowScreenOnTopWithoutAddingToPool(ScreenType.LoadingScreen);
        }

        /// <summary>
        /// A screen already in the pool is returned to: the screens above it leave the pool.
        /// </summary>
        public void ShowScreen(ScreenType type)
        {
            MakeCurrent(type);
            _onTop.Remove(type);
            Open(type);
        }

        /// <summary>
        /// Hides the topmost notice if one is up. Otherwise hides the current screen and opens the
        /// previous one again, so it refreshes.
        /// </summary>
        public void CloseScreen()
        {
            _onTop.RemoveAll(type => !IsShown(type));
            if (_onTop.Count > 0)
            {
                Root(_onTop[_onTop.Count - 1]).SetActive(false);
                _onTop.RemoveAt(_onTop.Count - 1);
                return;
            }

            if (_pool.Count == 0)
            {
                return;
            }

            Root(Current).SetActive(false);
            _pool.RemoveAt(_pool.Count - 1);
            if (_pool.Count > 0)
            {
                Open(Current);
            }
        }

        /// <summary>
        /// A screen already shown is left as it is.
        /// </summary>
        public void ShowScreenOnTopWithoutAddingToPool(ScreenType type)
        {
            if (IsShown(type))
            {
                return;
            }

            _onTop.Remove(type);
            _onTop.Add(type);
            Open(type);
        }

        /// <summary>
        /// Makes the type the current pool entry and shows it as it was left, without opening it
        /// again, so that closing the next screen shown returns to it. If it is current already, it
        /// stays shown.
        /// </summary>
        public void SimulateShowScreen(ScreenType type)
        {
            if (_pool.Count == 0 || Current != type)
            {
                MakeCurrent(type);
                Root(type).SetActive(true);
            }
        }

        private void MakeCurrent(ScreenType type)
        {
            if (_pool.Count > 0)
            {
                Root(Current).SetActive(false);
            }

            var index = _pool.IndexOf(type);
            if (index >= 0)
            {
                _pool.RemoveRange(index, _pool.Count - index);
            }
            _pool.Add(type);
        }

        private void Open(ScreenType type)
        {
            var root = Root(type);
            root.SetActive(true);
            root.GetComponent<IScreen>().Initialize();
        }

        private bool IsShown(ScreenType type)
        {
            return Root(type).activeSelf;
        }

        private GameObject Root(ScreenType type)
        {
            return _screens.Find(s => s.ScreenType == type).ScreenRootGameObject;
        }

        /// <summary>
        /// The overlay opens once for a data round; it closes itself on End. Not while the UI is
        /// hidden (a match or the tutorial sending its results).
        /// </summary>
        private void OnUpdateServerData(ServerDataUpdateStatus status)
        {
            if (status != ServerDataUpdateStatus.End && gameObject.activeInHierarchy)
            {
                ShowScreenOnTopWithoutAddingToPool(ScreenType.QuickLoadingScreen);
            }
        }

        private void Localize()
        {
            foreach (var text in GetComponentsInChildren<LocalisationController>(true))
            {
                text.Initialize();
            }
        }
    }
}
