/*
 * Starts the game's services from one persistent controller, in two stages. Awake picks the UI
 * language and creates the system objects: the file manager, database holder, level loader, UI
 * controller, server provider and PvP network client. Some are cloned from prefabs and the rest
 * are built as new GameObjects. Awake then checks them, initializes them and waits on EventsHolder
 * for the server provider to finish. The completion handler creates, checks and initializes the
 * game logic objects and shows the login screen. It also shows the season results screen when a
 * finished season has finalists.
 */
using Assets.Content.Scripts.AdsAndPurchasing;
using Assets.Content.Scripts.Core.Energy;
using Assets.Content.Scripts.Core.PvP;
using Assets.Content.Scripts.Core.PvP.Core;
using Assets.Content.Scripts.Core.PvP.OnlineCup;
using Assets.Content.Scripts.Core.PvP.Teams;
using Assets.Content.Scripts.System.ServerProvider;
using Assets.Content.Scripts.System.ServerProvider.FileManager;
using Assets.Content.Scripts.UI;
using Assets.Content.Scripts.UI.Screens;
using UnityEngine;

namespace Assets.Content.Scripts.System
{
    /// <summary>
    /// Every service reference sits in a private field and is exposed through a getter-only
    /// property, so code outside this class cannot replace a service once it is created.
    /// </summary>
    public class ApplicationController : Singleton<ApplicationController>
    {
        #region SERIALIZE VALUES

        [SerializeField] private bool _testGameScene;

        [SerializeField] private bool _dev;

        [SerializeField] private bool _isSocketUsed;

        /// <summary>
        /// When true, InitializeSystemObjects ignores the device language and uses _languages
        /// instead, with Default mapped to English.
        /// </summary>
        [SerializeField] private bool _debugLocalization;
        [SerializeField] private LanguagesEnum _languages = LanguagesEnum.Default;

        [SerializeField] private GameObject _uiControllerPrefab;
        [SerializeField] private AdMob _adMobPrefab;
        [SerializeField] private GoogleAnalyticsV4 _googleAnalyticsPrefab;
        [SerializeField] private UnityIAP _unityIAPPrefab;
        [SerializeField] private LevelLoader _levelLoaderPrefab;
        [SerializeField] private PvPMatchLobby _pvPMatchLobbyPrefab;
        [SerializeField] private PvPNetworkClient _pvPNetworkClientPrefab;
        [SerializeField] private EnergyController _energyControllerPrefab;

        /// <summary>
        /// Set in the Inspector and exposed unchanged through BuildVersion.
        /// </summary>
        [SerializeField] private int _buildVersion;

        #endregion

        #region INITIALIZE VALUES

        public bool TestGameScene => _testGameScene;

        public bool Dev => _dev;

        public bool BackAfterTutorial { get; set; }

        /// <summary>
        /// Depends only on whether FirstLaunchSaveKey exists in PlayerPrefs, not on its stored
        /// value, so it stays true until some code stores that key.
        /// </summary>
        public bool FirstLaunch => PlayerPrefs.HasKey(FirstLaunchSaveKey) == false;

        #endregion

        #region Content.Scripts

        private UIController _uiController;
        private AdMob _adMob;
        private GoogleAnalyticsV4 _googleAnalyticsV4;
        private UnityIAP _unityIap;
        private UnityAds _unityAds;
        private LevelLoader _levelLoader;
        private PlayGamesConnector _playGamesConnector;
        private GameManager _gameManager;

        private ServerProviderMainController _serverProvider;
        private DataBaseHolder _dataBaseHolder;
        private ContentProvider _contentProvider;
        private FileManager _fileManager;
        private SeasonTimer _seasonTimer;
        private PvPNetworkClient _pvPNetworkClient;
        private PvPMatchLobby _pvPMatchLobby;
        private PvPTeamsManager _pvPTeamsManager;
        private PvPCup _pvPCup;
        private EnergyController _energyController;

        public UIController UiController => _uiController;
        public DataBaseHolder DataBaseHolder => _dataBaseHolder;
        /// <summary>
        /// Both properties return the same ServerProviderMainController instance, seen through two
        /// different interfaces.
        /// </summary>
        public IServerProviderGameLogick ServerProvider => _serverProvider;
        public IServerProviderSystemLogick ServerProviderSystemLogick => _serverProvider;
        public ContentProvider ContentProvider => _contentProvider;
        public FileManager FileManager => _fileManager;
        public SeasonTimer SeasonTimer => _seasonTimer;
        public GameManager GameManager => _gameManager;
        public UnityAds UnityAds => _unityAds;
        public PvPNetworkClient PvPNetworkClient => _pvPNetworkClient;
        public PvPMatchLobby PvPMatchLobby => _pvPMatchLobby;
        public PvPTeamsManager PvPTeamsManager => _pvPTeamsManager;
        public PvPCup PvPCup => _pvPCup;
        public EnergyController EnergyController => _energyController;

        #endregion

        #region UI values

        private bool _error;
        #endregion

        #region SAVE VALUE KEYS

        private const string FirstLaunchSaveKey = "FIRST_LAUNCH";

        #endregion

        #region PUBLIC VALUES

        /// <summary>
        /// Static, so the flag is shared by all callers and works even before the singleton
        /// instance exists; the accessors add no logic.
        /// </summary>
        public static bool IsGame
        {
            get { return _isGame; }

            set { _isGame = value; }
        }

        /// <summary>
        /// Empty until Awake runs InitializeSystemObjects; after that it holds an enum name such as
        /// "English".
        /// </summary>
        public string Language => _language;
        public int BuildVersion => _buildVersion;

        #endregion

        #region PRIVATE VALUES

        private static bool _isGame = false;
        private string _language = string.Empty;

        #endregion

        #region MONO BEHAVIOUR METHODS

        private void Awake()
        {
            // Persists only this controller's GameObject; the services created below are separate
            // root GameObjects and are not covered by this call.
            DontDestroyOnLoad(gameObject);
            InitializeSystemObjects();
            // Logs written inside InitializeSystemObjects, such as the chosen language, still go
            // out if logging was on; WriteLog calls after this line are dropped until EnableLogs
            // is set true again.
            GameLogger.EnableLogs = false;
            // True when any system object is missing. Awake then stops, and no service is
            // initialized or subscribed.
            if (SystemObjectsInitializationFailed())
            {
                return;
            }
            _dataBaseHolder.Initialize();
            _levelLoader.Initialize();
            _uiController.Initialize();
            // The handler is attached before the server provider starts, so it is in place even if
            // completion is raised while Initialize is still running.
            EventsHolder.Instance.ServerProviderInitializeCompliteEvent += OnServerProviderInitializationCompleted;
            _serverProvider.Initialize();
            // The PvP client starts without waiting for the server provider; only its random
            // disconnector is deferred to the completion handler.
            _pvPNetworkClient.Initialize();
        }

        /// <summary>
        /// Runs when EventsHolder raises ServerProviderInitializeCompliteEvent. This is the second
        /// start-up stage, and it relies on the database holder having been filled by the server
        /// provider.
        /// </summary>
        private void OnServerProviderInitializationCompleted()
        {
            GameLogger.WriteLog(
                $"[{GetType().Name}][ServerProviderInitializeComplite]CountrysRankings.Count = {_dataBaseHolder.CountrysRankings.Count}; TeamsList.Count = {_dataBaseHolder.TeamsList.Count}; PlayerStatistic.Count = {_dataBaseHolder.PlayerStatistic.Count}");

            GameLogger.WriteLog(
                $"[{GetType().Name}][ServerProviderInitializeComplite]PlayerStatistic.Count = {_dataBaseHolder.PlayerStatistic.Count}");

            // Each object is created only when its field is null, so a repeated completion event
            // reuses the existing instances but runs their Initialize calls again.
            InitializeGameLogicObjects();
            // If any game logic object is missing, none of them is initialized and the login
            // screen stays hidden; the check has already logged each missing one.
            if (!GameLogicObjectsInitializationFailed())
            {
                _playGamesConnector.Initialize();
                _unityAds.Initialize();
                _seasonTimer.Initialize();
                _gameManager.Initialize();
                _pvPTeamsManager.Initialize();
                _pvPMatchLobby.Initialize();
                _pvPCup.Initialize();
                _energyController.Initialize();

                _pvPNetworkClient.InitializeRandomDisconnector();
                // Shown only after every game logic service has been initialized.
                _uiController.ShowScreen(ScreenType.LoginScreen);
            }

            // This check runs whether or not the game logic objects passed validation. With
            // SeasonEnd true and 3 finalists, the season screen is shown after the login screen.
            // With SeasonEnd true and 0 finalists, the method returns and the flag stays true.
            if (!DataBaseHolder.SeasonEnd || DataBaseHolder.SeasonPlayersFinalists.Count == 0) return;
            
            GameLogger.WriteLog(
                $"[{GetType().Name}][ServerProviderInitializeComplite]DataBaseHolder.SeasonEnd");
            _uiController.ShowScreen(ScreenType.SeasonCompletedScreen);
            // The flag is cleared once the screen is shown, so a later run of this handler does
            // not show the season results a second time.
            DataBaseHolder.SeasonEnd = false;
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Fixes the language string first, then creates any system object whose field is still
        /// null; nothing is initialized here.
        /// </summary>
        private void InitializeSystemObjects()
        {
            if (!_debugLocalization)
            {
                // Uses the enum name of the device language, for example SystemLanguage.German
                // gives "German".
                _language = Application.systemLanguage.ToString();
            }
            else
            {
                if (_languages != LanguagesEnum.Default)
                {
                    _language = _languages.ToString();
                }
                else
                {
                    _language = LanguagesEnum.English.ToString();
                }
            }
            GameLogger.WriteLog($"[{GetType().Name}][Initialize]_language: {_language}");

            // The null guards make this method safe to repeat: an object that already exists is
            // kept rather than replaced.
            if (_fileManager == null)
            {
                // Creates a new GameObject with the component already attached, then takes the
                // reference to that component.
                _fileManager = new GameObject(nameof(FileManager), typeof(FileManager))
                    .GetComponent<FileManager>();
            }
            if (_dataBaseHolder == null)
            {
                _dataBaseHolder = new GameObject(nameof(DataBaseHolder), typeof(DataBaseHolder))
                    .GetComponent<DataBaseHolder>();
            }
            if (_levelLoader == null)
            {
                _levelLoader = Instantiate(_levelLoaderPrefab).GetComponent<LevelLoader>();
            }
            // Unlike the other prefab-based objects, this one is skipped when its prefab is
            // unassigned. The field then stays null and SystemObjectsInitializationFailed reports
            // the missing UI controller.
            if (_uiController == null && _uiControllerPrefab != null)
            {
                // GetComponent returns null if the prefab has no UIController, which the later
                // check also reports.
                _uiController = Instantiate(_uiControllerPrefab).GetComponent<UIController>();
            }
            if (_serverProvider == null)
            {
                _serverProvider =
                    new GameObject(nameof(ServerProviderMainController), typeof(ServerProviderMainController))
                        .GetComponent<ServerProviderMainController>();
            }
            if (_pvPNetworkClient == null)
            {
                _pvPNetworkClient = Instantiate(_pvPNetworkClientPrefab).GetComponent<PvPNetworkClient>();
            }
        }

        /// <summary>
        /// Builds the game logic objects with the same null-guarded pattern; it is called from the
        /// completion handler, after the server provider is ready.
        /// </summary>
        private void InitializeGameLogicObjects()
        {
            if (_contentProvider == null)
            {
                _contentProvider = new GameObject(nameof(ContentProvider), typeof(ContentProvider))
                    .GetComponent<ContentProvider>();
            }
            if (_adMob == null)
            {
                _adMob = Instantiate(_adMobPrefab).GetComponent<AdMob>();
            }
            if (_googleAnalyticsV4 == null)
            {
                _googleAnalyticsV4 = Instantiate(_googleAnalyticsPrefab).GetComponent<GoogleAnalyticsV4>();
            }
            if (_unityIap == null)
            {
                _unityIap = Instantiate(_unityIAPPrefab).GetComponent<UnityIAP>();
            }
            if (_unityAds == null)
            {
                _unityAds = new GameObject(nameof(UnityAds), typeof(UnityAds)).GetComponent<UnityAds>();
            }
            if (_playGamesConnector == null)
            {
                _playGamesConnector = new GameObject(nameof(PlayGamesConnector), typeof(PlayGamesConnector))
                    .GetComponent<PlayGamesConnector>();
            }
            if (_seasonTimer == null)
            {
                _seasonTimer = new GameObject(nameof(SeasonTimer), typeof(SeasonTimer))
                    .GetComponent<SeasonTimer>();
            }
            if (_gameManager == null)
            {
                _gameManager = new GameObject(nameof(GameManager), typeof(GameManager))
                    .GetComponent<GameManager>();
            }
            if (_pvPTeamsManager == null)
            {
                _pvPTeamsManager = new GameObject(nameof(PvPTeamsManager), typeof(PvPTeamsManager))
                    .GetComponent<PvPTeamsManager>();
            }
            if (_pvPMatchLobby == null)
            {
                _pvPMatchLobby = Instantiate(_pvPMatchLobbyPrefab).GetComponent<PvPMatchLobby>();
            }
            if (_pvPCup == null)
            {
                _pvPCup = new GameObject(nameof(PvPCup), typeof(PvPCup)).GetComponent<PvPCup>();
            }
            if (_energyController == null)
            {
                _energyController = Instantiate(_energyControllerPrefab).GetComponent<EnergyController>();
            }
        }

        /// <summary>
        /// Checks all six system objects without stopping at the first failure, so a single run
        /// logs every missing one; returns true if at least one is null.
        /// </summary>
        private bool SystemObjectsInitializationFailed()
        {
            bool wrong = false;
            if (_fileManager == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _fileManager is empty!");
                wrong = true;
            }
            if (_dataBaseHolder == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _dataBaseHolder is empty!");
                wrong = true;
            }

            if (_levelLoader == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _levelLoader is empty!");
                wrong = true;
            }
            if (_uiController == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _uiController is empty!");
                wrong = true;
            }
            if (_serverProvider == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _serverProvider is empty!");
                wrong = true;
            }

            if (_pvPNetworkClient == null)
            {
                 Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _pvPNetworkClient is empty!");
                 wrong = true;
            }
            
            return wrong;
        }

        /// <summary>
        /// Checks all twelve game logic objects the same way, logging each null field and returning
        /// true if any is missing.
        /// </summary>
        private bool GameLogicObjectsInitializationFailed()
        {
            bool wrong = false;
            if (_contentProvider == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _contentProvider is empty!");
                wrong = true;
            }
            if (_adMob == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _adMob is empty!");
                wrong = true;
            }
            if (_googleAnalyticsV4 == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _googleAnalyticsV4 is empty!");
                wrong = true;
            }
            if (_unityIap == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _unityIap is empty!");
                wrong = true;
            }
            if (_unityAds == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _unityAds is empty!");
                wrong = true;
            }
            if (_playGamesConnector == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _playGamesConnector is empty!");
                wrong = true;
            }
            if (_seasonTimer == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _seasonTimer is empty!");
                wrong = true;
            }
            if (_gameManager == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _gameManager is empty!");
                wrong = true;
            }
            if (_pvPTeamsManager == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _pvpTeamsManager is empty!");
                wrong = true;
            }
            if (_pvPMatchLobby == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _matchLobby is empty!");
                wrong = true;
            }
            if (_pvPCup == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _pvPCup is empty!");
                wrong = true;
            }
            
            if (_energyController == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: _energyController is empty!");
                wrong = true;
            }
            return wrong;
        }

        #endregion
    }
}
