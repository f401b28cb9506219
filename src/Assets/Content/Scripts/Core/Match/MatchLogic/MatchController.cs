using Assets.Content.Scripts.Core.Match.WallCore;
using Assets.Content.Scripts.Core.PvP;
using Assets.Content.Scripts.Core.PvP.Common;
using Assets.Content.Scripts.Core.PvP.Core;
using Assets.Content.Scripts.Core.PvP.Player;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.System.ServerProvider;
using Assets.Content.Scripts.System.ServerProvider.ServerRequest;
using Assets.Content.Scripts.Core.Match.Banners;
using Assets.Content.Scripts.Core.Match.Audience;
using Assets.Content.Scripts.Core.Match.StrikeLogic;
using Assets.Content.Scripts.Core.Tutorial.TutorialLogic;
using Assets.Content.Scripts.Core.Pawn;
using Assets.Content.Scripts.Core.Reward;
using Assets.Content.Scripts.System.ServerProvider.SQLite;
using Assets.Content.Scripts.UI;
using Assets.Content.Scripts.UI.NextTurnAnnouncer;
using Assets.Content.Scripts.UI.Screens;
using Assets.Content.Scripts.UI.Screens.Pause;
using Assets.Content.Scripts.UI.Screens.Quit;
using Assets.Content.Scripts.UI.Screens.RestartMatch;
using Assets.Content.Scripts.UI.Screens._InMatchScreen;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Assets.Content.Scripts.Core.Match.StrikeLogic.StrikeLearningSystem;

namespace Assets.Content.Scripts.Core.Match.MatchLogic
{
    public class MatchController : MonoBehaviour
    {
        #region Fields

        #region Public Fields

        /// <summary>
        /// Set by Awake to the first live controller; other code reaches the running match through
        /// it. Unity's == treats a destroyed object as null, so a controller in a reloaded scene
        /// replaces a stale one.
        /// </summary>
        public static MatchController Instance;

        /// <summary>
        /// Raised at the end of FinilizeData with the user's and the opponent's score.
        /// </summary>
        public static event Action<int, int> OnMatchFinalized;

        /// <summary>
        /// Supplies the opening fly-over: its camera's OnMoveEnded brings up the match UI, and the
        /// kicker turn waits while it is paused and fades its background while it is active.
        /// </summary>
        [SerializeField]
        private PreMatchBehavior _preMatchBehavior;
        /// <summary>
        /// Picks how the bot shoots in ProceedStrikeType: a scripted asset strike, a learned
        /// strike, or the learned one once CurrentStrikesCount exceeds 10.
        /// </summary>
        [SerializeField]
        private StrikeType _strikeType;
        [Header("PvP Options")]
        [SerializeField]
        private float _afterShotDelay = 2f;
        [SerializeField]
        private int _defaultUserGoalKeeperLevel = 11;
        /// <summary>
        /// Restarted for (int)_timePerTurn seconds at the end of each NextTurnCoroutine; stopped
        /// when a match ends early or a side disconnects.
        /// </summary>
        [SerializeField]
        private TurnTimerHandler _turnTimer;
        /// <summary>
        /// Multiplier used by IncreaseAfterMatchPoints: with 3, a 10-point result shows 30 on
        /// screen and 20 more are reported.
        /// </summary>
        [SerializeField]
        private int _watchingAdFactor = 3;
        /// <summary>
        /// Exclusive upper bound of the roll in SetRandomWallActiveState: with 11 the roll is 0 to
        /// 10, and the six even values bring up the wall, a 6 in 11 chance.
        /// </summary>
        [SerializeField]
        private int _wallAppearanceIndex = 11;

        [Header("Result Options")]
        [SerializeField]
        private MatchResult _defaultMatchResult = MatchResult.None;
        [SerializeField]
        private int _defaultGuestScore = 3;

        [Header("Shoot Position Options")]
        [SerializeField]
        private float _minShootDistanceX = -25f;
        [SerializeField]
        private float _maxShootDistanceX = 25f;
        [SerializeField]
        private float _minShootDistanceZ = 16.5f;
        [SerializeField]
        private float _maxShootDistanceZ = 35f;
        /// <summary>
        /// Seconds ShowNextTurnAnnounceCoroutine waits after setting up the announcer.
        /// </summary>
        [SerializeField]
        private float _announceDelay = 2f;

        [Header("MatchDelays")]
        [SerializeField]
        private float _timePerTurn = 10f;
        /// <summary>
        /// Lower bound of that delay: with 2 and 10 the bot shoots between 2 and 10 seconds after
        /// its turn is set up.
        /// </summary>
        [SerializeField]
        private float _preAIShotMinimumDelay = 2f;
        /// <summary>
        /// How much earlier the bot kicker's run-up animation starts than its simple strike: a 6
        /// second delay starts the animation at 4.75 seconds.
        /// </summary>
        [SerializeField]
        private float _shotAndAnimationDelayDelta = 1.25f;

        [Header("View Options")]
        [SerializeField]
        private InMatchView _inMatchView;
        [SerializeField]
        private InMatchResultView _inMatchResultView;
        [SerializeField]
        private TutorialView _tutorialView;
        [SerializeField]
        private RestartMatchScreen _restartMatchScreen;
        [SerializeField]
        private QuitScreen _quitScreen;

        /// <summary>
        /// The front camera comes on when the fly-over ends; both are switched off when the
        /// after-match scene takes over.
        /// </summary>
        [Header("In Match Cameras")]
        [SerializeField]
        private Camera _inMatchFrontCamera;
        [SerializeField]
        private Camera _inMatchBackCamera;

        [Header("AfterMatch")]
        [SerializeField]
        private Camera _afterMatchCamera;
        /// <summary>
        /// Posed on the after-match screen in the user's team textures, happy after a win and sad
        /// otherwise.
        /// </summary>
        [SerializeField]
        private PawnController _afterMatchPlayer;
        [SerializeField]
        private PawnAnimatorControllerManager _afterMatchPlayerAnimatorControllerManager;

        /// <summary>
        /// Every entry is initialized at setup, but only active ones take wall state changes.
        /// </summary>
        [Header("Wall Options")]
        [SerializeField]
        private PawnAnimatorControllerManager[] _wallPawns;

        [SerializeField]
        private int _defaultHomeScore;

        [Header("UI Messages")]
        [SerializeField]
        private NextTurnAnnouncer _nextTurnAnnouncer;

        [Header("Stadium")]
        [SerializeField]
        private StadiumBanners _stadiumBanners;
        [SerializeField]
        private Audience.Audience _audience;

        [Space]
        [SerializeField]
        private PauseScreen _pauseScreen;

        /// <summary>
        /// Rebuilt by each RestartMatch from the two team models; gets the default result at setup
        /// and the real score in HandleMatchResult, and feeds the cup and result views.
        /// </summary>
        private global::Match<Team> _currentMatch;
        private MatchStatistics _matchStatistics = new MatchStatistics();

        /// <summary>
        /// Static, unlike the opponent's model, so every instance shares it; SetTeamModels
        /// overwrites both at each setup.
        /// </summary>
        private static Team _userTeamModel;
        private Team _aiTeamModel;

        /// <summary>
        /// Written only in HandleMatchResult when the scores differ; ActivateAfterMatchPlayer reads
        /// it to choose the pose.
        /// </summary>
        private MatchResult _matchResult;
        /// <summary>
        /// The kick spot as (x, z) on the ground plane; ResetWallState places the wall from it, so
        /// it has to be set before the wall is.
        /// </summary>
        private Vector2 _cachedShootPosition = Vector2.zero;

        /// <summary>
        /// Starts at -1, so the first counted turn is 0, which is also its slot in the shot arrays.
        /// Online every NextTurnCoroutine raises it; with a bot only the user's turns do.
        /// </summary>
        private int _turnsCount;

        /// <summary>
        /// Regular kicks per side, the length of the shot history arrays and the starting count of
        /// shots left.
        /// </summary>
        public static readonly int TurnsPerMatch = 5;
        /// <summary>
        /// Last _turnsCount of regulation. ResetData sets it to 4, so turns 0..4 are regular, and
        /// each tied extra round raises it by one.
        /// </summary>
        private static int _maxTurnsCount = 4;

        /// <summary>
        /// Eleven steps from 0 to 1; OnChange_ShootAILevel indexes 0..3 and SetBotShotDifficulty
        /// indexes 0..9.
        /// </summary>
        private readonly float[] _curveLevels = { 0f, .1f, .2f, .3f, .4f, .5f, .6f, .7f, .8f, .9f, 1f };
        private readonly float[] _difficultyShootLevels = { 0f, .1f, .2f, .3f, .4f, .5f, .6f, .7f, .8f, .9f, 1f };
        private float _curveLevel;
        private float _difficultyShootLevel;
        private float _preAIShotDelay;

        private int _userScore;
        /// <summary>
        /// Setting the property also rewrites the HUD label; SetScore writes the backing field and
        /// leaves the label as it was.
        /// </summary>
        public int UserScore
        {
            get { return _userScore; }
            set
            {
                _userScore = value;
                _inMatchView.UserGoalsCount.text = $"{_userScore}";
            }
        }

        private int _opponentScore;
        public int OpponentScore
        {
            get { return _opponentScore; }
            set
            {
                _opponentScore = value;
                _inMatchView.AIGoalsCount.text = $"{_opponentScore}";
            }
        }

        /// <summary>
        /// One flag per kick slot, true for a goal. SetTeamShot wraps turns past the fifth into
        /// these five slots, and CheckForCrucialShots replaces the arrays when a tied extra round
        /// starts.
        /// </summary>
        private bool[] _userTeamShots = new bool[TurnsPerMatch];
        private bool[] _aiTeamShots = new bool[TurnsPerMatch];

        /// <summary>
        /// Rating points for this match from CountAfterMatchRatingPoints; after
        /// IncreaseAfterMatchPoints it holds the extra amount that was reported.
        /// </summary>
        private int _afterMatchPoints;

        /// <summary>
        /// Absent until OnGoalkeeperTutorialFinished writes it; until then FirstLaunch is true and
        /// both tutorials can appear.
        /// </summary>
        private const string TutorialKey = "TUTORIAL_KEY";

        public bool FirstLaunch { get { return !PlayerPrefs.HasKey(TutorialKey); } }
        private bool _playingWithBot;
        private bool _isMyTurn;
        public bool IsActive { get { return _isActive; } }
        public bool RestartIsAllowed { get { return _restartIsAllowed; } set { _restartIsAllowed = value; } }
        private bool _restartIsAllowed = true;
        public bool IsMyTurn { get => _isMyTurn; }
        /// <summary>
        /// Set when a kicker turn opens and cleared by a swipe start; the kicker turn's 10 second
        /// check reads it.
        /// </summary>
        private bool _kickerTimerIsOn;
        /// <summary>
        /// Whether the wall stands for the current kick; rolled in PrepareKickerTurnCoroutine on
        /// the master or with a bot, and overwritten by ResetWallState(bool).
        /// </summary>
        private bool _useWall;
        /// <summary>
        /// Static match-running flag: strikes and turn hand-offs wait on it, and the tutorials and
        /// disconnections clear it.
        /// </summary>
        private static bool _isActive;
        /// <summary>
        /// The last valid index of the table, 10 for its eleven entries.
        /// </summary>
        public int MaxAICurveLevel
        {
            get { return _curveLevels.Length - 1; }
        }
        public int MaxAIShotLevel
        {
            get { return _difficultyShootLevels.Length - 1; }
        }
        private int _homeTeamGKRandomTextureId;
        private int _guestTeamGKRandomTextureId;

        /// <summary>
        /// Kicks each side still has. The user's count drops as a kicker turn is prepared and the
        /// opponent's as the user's goalkeeper turn is prepared, so the kick about to be taken is
        /// already excluded; each tied extra round sets both to 1.
        /// </summary>
        private int _userShotsLeftCount = TurnsPerMatch;
        private int _opponentShotsLeftCount = TurnsPerMatch;
        /// <summary>
        /// Goalkeeper texture ids are rolled from 0 to 9; DoSimpleOrLearnedShoot also uses this
        /// value as its strike-count threshold.
        /// </summary>
        private const int GkTexturesCount = 10;

        private bool _notSaved;
        public ICompetition CurrentCompetition { get { return GameManager.Instance.CurrentCompetition; } }
        public GameMode CurrentGameMode { get { return GameManager.Instance.CurrentGameMode; } }
        public int WatchingAdFactor { get { return _watchingAdFactor; } }

        #endregion
        #endregion

        #region Methods

        #region Public Methods
        /// <summary>
        /// Static, so it flips the shared flag: PrepareKickerTurnCoroutine waits on it, and
        /// SetNextTurn does nothing while it is false.
        /// </summary>
        public static void ActivateMatch()
        {
            _isActive = true;
        }

        public static void DeactivateMatch()
        {
            _isActive = false;
        }

        /// <summary>
        /// Reactivates the match, which releases the PrepareKickerTurnCoroutine waiting on
        /// _isActive, and lets the kick through at once.
        /// </summary>
        public void OnShotTutorialFinished()
        {
            _isActive = true;
            AllowStrike();
        }

        /// <summary>
        /// The key is written first so the PrepareGoalkeeperTurn call below passes its FirstLaunch
        /// check and prepares the turn. No other method writes the key, so the shot tutorial comes
        /// back on each kicker turn until this runs.
        /// </summary>
        public void OnGoalkeeperTutorialFinished()
        {
            PlayerPrefs.SetInt(TutorialKey, 1);
            _isActive = true;
            PrepareGoalkeeperTurn();
        }

        /// <summary>
        /// Mathf.Lerp clamps val to 0..1 and the cast truncates: val 0.5 gives 1.5, so level 1
        /// (0.1), and only val 1 reaches level 3 (0.3).
        /// </summary>
        public void OnChange_ShootAILevel(float val)
        {
            int level = (int)Mathf.Lerp(0, 3, val);

            _curveLevel = _curveLevels[level];
            _difficultyShootLevel = _difficultyShootLevels[level];
        }
        #endregion

        #region Private Methods

        #region Behaviour Messages
        /// <summary>
        /// A second controller destroys its whole GameObject, so a single controller handles the
        /// match events.
        /// </summary>
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                DestroyObject(gameObject);
            }
        }

        /// <summary>
        /// Match events are signed before the first turn can raise them. StartMatch only starts a
        /// coroutine, so the pre-match behavior begins in this frame and the first turn follows
        /// after a short realtime wait.
        /// </summary>
        private void Start()
        {
            SignForMatchEvents();
            SignRequestResponseEvents();
            // Read before the PvP events are signed (and once, for StartMatch too), so a bot match
            // neither signs nor keeps OnMatchEnded.
            _playingWithBot = ApplicationController.Instance.PvPMatchLobby.PlayingWithFakeOpponent;
            SignPvPMatchEvents();
            ActivateStadiumBanners();
            ActivateAudience();
            StartMatch();
            _preMatchBehavior.StartBehavior();
        }


        /// <summary>
        /// Undoes Start: shows the UI controller that StartMatchCoroutine hid and removes the
        /// handlers added by the Sign methods, so the singleton and static event sources keep no
        /// reference to this destroyed controller.
        /// </summary>
        private void OnDestroy()
        {
            UIController uiController = ApplicationController.Instance.UiController;
            if (uiController)
            {
                uiController.gameObject.SetActive(true);   
            }

            UnSignForMatchEvents();
            UnSignRequestResponseEvents();
            UnsignPvPMatchEvents();
            DeactivateStadiumBanners();
        }

        #endregion

        #region Initialization

        private void StartMatch()
        {
            StartCoroutine(StartMatchCoroutine());
        }

        private IEnumerator StartMatchCoroutine()
        {
            // Hidden for the whole match; OnDestroy shows it again.
            ApplicationController.Instance.UiController.gameObject.SetActive(false);
            InitializePvPState();

            // WaitForSecondsRealtime elapses even while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(0.07f);

            // InitializePvPState has to run before this, because RestartMatch starts the first
            // turn only on the side that kicks first.
            RestartMatch();
            PvPEventsHolder.Instance.InvokeOnMatchStarted();
        }

        private void ActivateMatchUI()
        {
            ActivateInMatchFrontCamera();
            ActivateHud();
        }

        /// <summary>
        /// Against a bot the user always kicks first; online the Photon master client does, so one
        /// side starts the first turn.
        /// </summary>
        private void InitializePvPState()
        {
            if (_playingWithBot)
            {
                _isMyTurn = true;
                return;
            }

            _isMyTurn = PhotonNetwork.isMasterClient;
        }

        /// <summary>
        /// Resets the counters and clears RunAfter tasks keyed to this GameObject, the key the
        /// bot's delayed shots are scheduled under. It then rebuilds the match and starts turn 0 on
        /// the side that kicks first; the other side waits for the network.
        /// </summary>
        public void RestartMatch()
        {
            ResetData();
            RunAfter.removeTasks(gameObject);
            SetUpMatch();

            if (_isMyTurn)
            {
                StartNextTurn(_isMyTurn);
            }
        }

        /// <summary>
        /// Team models come first because the match, its default result, the team names and the
        /// icons are all built from them; ActivateMatch comes last, once everything is in place.
        /// </summary>
        private void SetUpMatch()
        {
            InitializeWallPawns();
            SetTeamModels();
            SetGKRandomTextureIds();
            InitializeCurrentMatch();
            ResetInMatchViewStatistics();
            ResetInMatchResultView();
            ResetInMatchTeamsShots();
            SetMatchDifficulty();
            SetDefaultResult();
            SetInMatchVisuals();
            ActivateMatch();
        }

        /// <summary>
        /// Random.Range with ints excludes the maximum, so each id is 0..9; the home id dresses the
        /// user's keeper and the guest id the opponent's.
        /// </summary>
        private void SetGKRandomTextureIds()
        {
            _homeTeamGKRandomTextureId = UnityEngine.Random.Range(0, GkTexturesCount);
            _guestTeamGKRandomTextureId = UnityEngine.Random.Range(0, GkTexturesCount);
        }
        #endregion

        #region Event Managing

        /// <summary>
        /// Handlers for the opponent's network events: ball spot, wall state, turn prepared and
        /// completed, shot start and result, keeper moves and disconnects. For the overloaded
        /// ResetShootState and ResetWallState, the event's delegate type picks the overload.
        /// </summary>
        private void SignPvPMatchEvents()
        {
            PvPEventsHolder.Instance.OnBallPositionSet += ResetShootState;
            PvPEventsHolder.Instance.OnTurnPrepared += PrepareGoalkeeperTurn;
            PvPEventsHolder.Instance.OnTurnCompleted += StartNextTurn;
            PvPEventsHolder.Instance.OnWallStateSet += ResetWallState;
            PvPEventsHolder.Instance.OnShotFinished += ConcludeShotResult;
            PvPEventsHolder.Instance.OnPlayerDisconnected += OnPlayerDisconnected;
            PvPEventsHolder.Instance.OnConnectionLost += OnConnectionLost;
            PvPEventsHolder.Instance.OnShotStarted += StrikeController.Instance.RunOpponentStrike;
            PvPEventsHolder.Instance.OnGoalkeeperMoveStarted += MoveGoalkeeper;
            PvPEventsHolder.Instance.OnGoalkeeperPlaced += PlaceGoalkeeper;

            if (_playingWithBot)
            {
                return;
            }

            PvPEventsHolder.Instance.OnMatchEnded += FinilizeData;
        }

        private void UnsignPvPMatchEvents()
        {
            PvPEventsHolder.Instance.OnBallPositionSet -= ResetShootState;
            PvPEventsHolder.Instance.OnTurnPrepared -= PrepareGoalkeeperTurn;
            PvPEventsHolder.Instance.OnTurnCompleted -= StartNextTurn;
            PvPEventsHolder.Instance.OnWallStateSet -= ResetWallState;
            PvPEventsHolder.Instance.OnShotFinished -= ConcludeShotResult;
            PvPEventsHolder.Instance.OnPlayerDisconnected -= OnPlayerDisconnected;
            PvPEventsHolder.Instance.OnConnectionLost -= OnConnectionLost;
            PvPEventsHolder.Instance.OnShotStarted -= StrikeController.Instance.RunOpponentStrike;
            PvPEventsHolder.Instance.OnGoalkeeperMoveStarted -= MoveGoalkeeper;
            PvPEventsHolder.Instance.OnGoalkeeperPlaced -= PlaceGoalkeeper;

            if (_playingWithBot) 
            {
                return;
            }

            PvPEventsHolder.Instance.OnMatchEnded -= FinilizeData;
        }

        /// <summary>
        /// The fly-over's end shows the front camera and HUD, any shot start makes the wall react
        /// to the ball, and a swipe start stops the kicker's time-out and readies the wall.
        /// StrikeController.Instance has to exist when Start runs.
        /// </summary>
        private void SignForMatchEvents()
        {
            _preMatchBehavior.CinemaCameraController.OnMoveEnded += ActivateMatchUI;
            GoalDetermine.EventFinishShoot += EventShootFinish;
            Shoot.EventShoot += SetBallReactionWallState;
            StrikeController.Instance.OnStrikeStarted += SetBallReactionWallState;
            StrikeController.Instance.SwipeVisualizer.OnSwipeStarted += DeactivateKickerTurnTimer;
            StrikeController.Instance.SwipeVisualizer.OnSwipeStarted += SetReadyWallState;
        }

        private void UnSignForMatchEvents()
        {
            _preMatchBehavior.CinemaCameraController.OnMoveEnded -= ActivateMatchUI;
            GoalDetermine.EventFinishShoot -= EventShootFinish;
            Shoot.EventShoot -= SetBallReactionWallState;
            StrikeController.Instance.OnStrikeStarted -= SetBallReactionWallState;
            StrikeController.Instance.SwipeVisualizer.OnSwipeStarted -= DeactivateKickerTurnTimer;
            StrikeController.Instance.SwipeVisualizer.OnSwipeStarted -= SetReadyWallState;
        }

        /// <summary>
        /// Server replies to the reports from SendData, and the points-doubled signal that triggers
        /// IncreaseAfterMatchPoints.
        /// </summary>
        private void SignRequestResponseEvents()
        {
            EventsHolder.Instance.SetRankingsResponseEvent += HandleRankingRequestResponse;
            EventsHolder.Instance.SetPlayerStatisticResponseEvent += HandleMatchStatisticsRequestResponse;
            EventsHolder.Instance.OnPointsDoubled += IncreaseAfterMatchPoints;
        }

        private void UnSignRequestResponseEvents()
        {
            EventsHolder.Instance.SetRankingsResponseEvent -= HandleRankingRequestResponse;
            EventsHolder.Instance.SetPlayerStatisticResponseEvent -= HandleMatchStatisticsRequestResponse;
            EventsHolder.Instance.OnPointsDoubled -= IncreaseAfterMatchPoints;
        }
        #endregion

        #region Tutorial

        private void ProceedShotTutorial()
        {
            if (!FirstLaunch)
            {
                return;
            }

            StartShotTutorial();
        }

        private void ProceedGoalkeeperTutorial()
        {
            if (!FirstLaunch)
            {
                return;
            }

            StartGoalkeeperTutorial();
        }

        /// <summary>
        /// Deactivates the match and blocks strikes; PrepareKickerTurnCoroutine waits on _isActive
        /// until OnShotTutorialFinished runs.
        /// </summary>
        private void StartShotTutorial()
        {
            _tutorialView.ShowShotWindow();

            _isActive = false;
            RejectStrike();
        }

        /// <summary>
        /// Returns without preparing the goalkeeper turn; OnGoalkeeperTutorialFinished prepares it.
        /// </summary>
        private void StartGoalkeeperTutorial()
        {
            _tutorialView.ShowGoalkeeperControlsExample();

            _isActive = false;
        }
        #endregion

        #region Match and Visual Setup
        /// <summary>
        /// Needs SetTeamModels to have run, since both teams are passed in.
        /// </summary>
        private void InitializeCurrentMatch()
        {
            _currentMatch = new global::Match<Team>(_userTeamModel, _aiTeamModel);
        }
        private void ActivateStadiumBanners()
        {
            _stadiumBanners.Activate();
        }

        private void ActivateAudience()
        {
            _audience.Run();
        }

        private void AllowStrike()
        {
            StrikeController.Instance.StrikeIsAllowed = true;
        }

        private void RejectStrike()
        {
            StrikeController.Instance.StrikeIsAllowed = false;
        }

        /// <summary>
        /// The keeper level applies to every match; the random bot shot difficulty is rolled only
        /// against a bot.
        /// </summary>
        private void SetMatchDifficulty()
        {
            SetGoalKeeperDifficulty();

            if (!_playingWithBot)
            {
                return;
            }

            SetBotShotDifficulty();
        }

        private void SetGoalKeeperDifficulty()
        {
            GoalKeeperLevel.share.setLevel(_defaultUserGoalKeeperLevel);
        }

        /// <summary>
        /// Random.Range(0, 10) excludes 10, so the curve and shot levels are each drawn on their
        /// own from 0 to 0.9.
        /// </summary>
        private void SetBotShotDifficulty()
        {
            _curveLevel = _curveLevels[UnityEngine.Random.Range(0, MaxAICurveLevel)];
            _difficultyShootLevel = _difficultyShootLevels[UnityEngine.Random.Range(0, MaxAIShotLevel)];
        }

        /// <summary>
        /// A cup match in progress takes its teams from the competition, the opponent being
        /// whichever side is not the user's team. Otherwise the PvP lobby match decides: the user
        /// gets the home side when it equals MyTeam, and the guest side when it does not.
        /// </summary>
        private void SetTeamModels()
        {
            var competition = CurrentCompetition;
            if (CurrentGameMode == GameMode.Cup && competition != null && competition.UserMatchInProgress)
            {
                var cupMatch = competition.CurrentUserMatch;
                _userTeamModel = competition.UserTeam;
                _aiTeamModel = cupMatch.HomeTeam == _userTeamModel ? cupMatch.GuestTeam : cupMatch.HomeTeam;
                return;
            }

            var pvpMatch = ApplicationController.Instance.PvPMatchLobby.Match;

            var myTeam = ApplicationController.Instance.PvPMatchLobby.MyTeam;

            if (pvpMatch.HomeTeam == myTeam)
            {
                _userTeamModel = myTeam;
                _aiTeamModel = pvpMatch.GuestTeam;
                return;
            }

            _userTeamModel = pvpMatch.GuestTeam;
            _aiTeamModel = pvpMatch.HomeTeam;
        }

        private void SetTeamNames()
        {
            _inMatchView.UserTeamName.text = _userTeamModel.Name;
            _inMatchView.AITeamName.text = _aiTeamModel.Name;
        }

        private void SetDefaultResult()
        {
            SetMatchResult(_defaultMatchResult, _defaultHomeScore, _defaultGuestScore);
        }

        private void SetMatchResult(MatchResult matchResult, int homeScore, int guestScore)
        {
            _currentMatch.SimulateMatch(matchResult, homeScore, guestScore);
        }

        private void SetInMatchVisuals()
        {
            SetTeamNames();
            SetTeamsIcons();
        }

        private void SetTribunesFlags()
        {
        }

        /// <summary>
        /// Dresses the wall in the user team's uniform for the user's goalkeeper turn;
        /// SetAIWallTexture does the same with the opponent's team for the user's kicks.
        /// </summary>
        private void SetUserWallTextures(int teamId)
        {
            WallCore.Wall.Share.SetWallUniform(_userTeamModel.TeamId);
            WallCore.Wall.Share.SetWallAppearance();
        }

        private void SetAIWallTexture(int teamId)
        {
            WallCore.Wall.Share.SetWallUniform(_aiTeamModel.TeamId);
            WallCore.Wall.Share.SetWallAppearance();
        }

        /// <summary>
        /// Gives the kicker the textures of the given team and a random look.
        /// </summary>
        private void SetKickerTexture(int teamId) {
            StrikeController.Instance.PawnController.SetTextures(teamId);
            StrikeController.Instance.PawnController.SetRandomAppearance();
        }

        /// <summary>
        /// Uses the home id rolled at setup; the opponent's keeper uses the guest id.
        /// </summary>
        private void SetUserGoalkeeperTexture(int teamId)
        {
            GoalKeeper.Share.SetUniform(_homeTeamGKRandomTextureId);
        }

        private void SetAIGoalkeeperTexture(int teamId)
        {
            GoalKeeper.Share.SetUniform(_guestTeamGKRandomTextureId);
        }

        private void SetTeamsIcons()
        {
            _inMatchView.UserTeamIcon.sprite = GetTeamIcon(_userTeamModel.TeamId);
            _inMatchView.AITeamIcon.sprite = GetTeamIcon(_aiTeamModel.TeamId);
        }

        #endregion

        #region In-Match Management

        private void UpdateUserMatchStatistics(int turnsCount)
        {
            _inMatchView.SetUserStatistics(_userTeamShots, turnsCount);
        }

        private void UpdateAIMatchStatistics(int turnsCount)
        {
            _inMatchView.SetAIStatistics(_aiTeamShots, turnsCount);
        }

        private void ResetInMatchViewStatistics()
        {
            _inMatchView.ResetMatchStatistics();
        }

        /// <summary>
        /// Replaces both arrays with fresh all-false ones of TurnsPerMatch slots.
        /// </summary>
        private void ResetInMatchTeamsShots()
        {
            _userTeamShots = new bool[TurnsPerMatch];
            _aiTeamShots = new bool[TurnsPerMatch];
        }

        private void ResetInMatchResultView()
        {
            _inMatchResultView.Deactivate();
        }
        #endregion

        #region AfterMatch/Result Handling

        private void SetResultState()
        {
            SetInMatchResultView();
        }

        /// <summary>
        /// When the opponent drops during the match, the result is fixed as 3:0 for the user. Once
        /// the result is shown, nothing changes.
        /// </summary>
        public void OnPlayerDisconnected()
        {
            if (_inMatchResultView.gameObject.activeSelf)
            {
                return;
            }

            // Stops play before the score is written, so no further turn or strike starts;
            // SetScore skips the label setters. Closing the window runs EndMatch, where
            // HandleMatchResult recomputes the result from these scores.
            DeactivateMatch();
            RejectStrike();
            _turnTimer.Stop();
            SetScore(3, 0);
            SetMatchResult(MatchResult.Won, 3, 0);
            _inMatchView.ShowDisconnectionWindow(ApplicationController.Instance.PvPMatchLobby.OpponentPlayerInfo.Name, _aiTeamModel.TeamId,
                () => EndMatch()
            );
        }

        /// <summary>
        /// When the local connection drops during the match, the result is 3:0 for the opponent. The
        /// view names the user as the one who left.
        /// </summary>
        private void OnConnectionLost()
        {
            if (_inMatchResultView.gameObject.activeSelf)
            {
                return;
            }

            // Same sequence as OnPlayerDisconnected with the score reversed; HandleMatchResult
            // later turns 0:3 into a loss.
            DeactivateMatch();
            RejectStrike();
            _turnTimer.Stop();
            SetScore(0, 3);
            SetMatchResult(MatchResult.Won, 0, 3);
            _inMatchView.ShowDisconnectionWindow("YOU", _userTeamModel.TeamId,
                () => EndMatch()
            );
        }

        /// <summary>
        /// Switches from play to the after-match scene: controls, HUD and match cameras off, the
        /// after-match camera and posed player on.
        /// </summary>
        private void DeactivateMatchBehavior()
        {
            DeactivateControls();
            DeactivateHud();
            DeactivateInMatchCameras();
            ActivateAfterMatchCamera();
            ActivateAfterMatchPlayer();
        }

        /// <summary>
        /// Shows _afterMatchPoints, so FinilizeData computes them before ConcludeMatch calls this.
        /// </summary>
        private void SetInMatchResultView()
        {
            _inMatchResultView.Initialize(_currentMatch, _afterMatchPoints, ApplicationController.Instance.DataBaseHolder.PlayerInformation.Ranking);
        }

        private void SetInMatchResultRatingBarView()
        {
            var currentRanking = ApplicationController.Instance.DataBaseHolder.PlayerInformation.Ranking;
            _inMatchResultView.RatingBarView.SetRatingValue(currentRanking, " > ");
            _inMatchResultView.TopPannelRatingBarView.SetRatingValue(currentRanking, string.Empty);
        }
        #endregion

        #region Visual Elements Management
        private void DeactivateHud()
        {
            _inMatchView.MenuCanvas.SetActive(false);
        }

        private void DeactivateControls()
        {
            _inMatchView.ControlCanvas.SetActive(false);
        }
        private void ActivateHud()
        {
            _inMatchView.MenuCanvas.SetActive(true);
        }

        private void ActivateControls()
        {
            _inMatchView.ControlCanvas.SetActive(true);
        }

        private void ActivateAfterMatchCamera()
        {
            _afterMatchCamera.gameObject.SetActive(true);
        }

        private void DeactivateAfterMatchCamera()
        {
            _afterMatchCamera.gameObject.SetActive(false);
        }

        private void DeactivateInMatchCameras()
        {
            _inMatchFrontCamera.gameObject.SetActive(false);
            _inMatchBackCamera.gameObject.SetActive(false);
        }

        private void ActivateInMatchFrontCamera()
        {
            _inMatchFrontCamera.gameObject.SetActive(true);
        }

        /// <summary>
        /// The pose reads _matchResult, so HandleMatchResult has to run first, as it does in
        /// FinilizeData.
        /// </summary>
        private void ActivateAfterMatchPlayer()
        {
            _afterMatchPlayer.Initialize();
            _afterMatchPlayer.SetTextures(_userTeamModel.TeamId);
            _afterMatchPlayer.gameObject.SetActive(true);
            _afterMatchPlayer.SetRandomAppearance();

            _afterMatchPlayerAnimatorControllerManager.Initialize();
            _afterMatchPlayerAnimatorControllerManager.SetPosingAction(_matchResult == MatchResult.Won ? PawnPosingType.Happy : PawnPosingType.Sad);
        }

        private void DeactivateAfterMatchPlayer()
        {
            _afterMatchPlayer.gameObject.SetActive(false);
        }
        private void DeactivateStadiumBanners()
        {
            _stadiumBanners.Deactivate();
        }

        /// <summary>
        /// Runs at every setup, before any wall state change is sent to the pawns.
        /// </summary>
        private void InitializeWallPawns()
        {
            for (int i = 0; i < _wallPawns.Length; i++)
            {
                _wallPawns[i].Initialize();
            }
        }

        private void SetIdleWallState()
        {
            StartCoroutine(SetWallStateCoroutine(PawnStatus.Idle));
        }

        private void SetReadyWallState()
        {
            StartCoroutine(SetWallStateCoroutine(PawnStatus.Ready));
        }

        private void SetBallReactionWallState()
        {
            StartCoroutine(SetWallStateCoroutine(PawnStatus.BallReaction));
        }

        private void SetFinalWallState()
        {
            StartCoroutine(SetWallStateCoroutine(PawnStatus.FinalReaction));
        }

        /// <summary>
        /// StartCoroutine runs up to the first yield at once, so every active wall pawn takes the
        /// new state in the calling frame; inactive pawns are skipped.
        /// </summary>
        private IEnumerator SetWallStateCoroutine(PawnStatus stateStatus)
        {
            for (int i = 0; i < _wallPawns.Length; i++)
            {
                if (!_wallPawns[i].gameObject.activeSelf)
                {
                    continue;
                }

                _wallPawns[i].SetAction(stateStatus, PawnFinalStatus.Default);
            }
            yield return null;
        }


        /// <summary>
        /// Never goes below 0: a count of 0 is raised to 1 and then decremented, so 0 stays 0 and 3
        /// becomes 2.
        /// </summary>
        private void DecrementUserShotsLeftCount()
        {
            if (_userShotsLeftCount <= 0)
            {
                _userShotsLeftCount = 1;
            }
            _userShotsLeftCount--;
        }

        private void DecrementOpponentShotsLeftCount()
        {
            if (_opponentShotsLeftCount <= 0)
            {
                _opponentShotsLeftCount = 1;
            }
            _opponentShotsLeftCount--;
        }
        #endregion

        #region Match Turns Proceed
        /// <summary>
        /// Called from RestartMatch, from SetNextTurnCoroutine in a bot match and by the opponent's
        /// turn-completed event.
        /// </summary>
        private void StartNextTurn(bool isMyTurn)
        {
            StartCoroutine(NextTurnCoroutine(isMyTurn));
        }

        private IEnumerator NextTurnCoroutine(bool isMyTurn)
        {
            yield return null;
            _isMyTurn = isMyTurn;

            // Against a bot only the user's turns advance the count, so one round counts once;
            // online each call counts.
            if (!_playingWithBot || _playingWithBot && _isMyTurn)
            {
                _turnsCount++;
            }

            SetIdleWallState();

            // Past the regular turns with a winner, only the side whose turn it is ends the match.
            // This way the match ends once, not once per client. Online only the master, which kicks
            // first in a round: the other side's turn comes when its round is still open.
            if (_turnsCount > _maxTurnsCount && _userScore != _opponentScore && PhotonNetwork.isMasterClient)
            {
                if (_isMyTurn)
                {
                    EndMatch();
                }
            }
            else if (_turnsCount > _maxTurnsCount && _userScore == _opponentScore)
            {
                // A tie after the last regular turn opens an extra round: the limit rises by one
                // and each side gets one kick, so StillCanWin can end it after a single miss. Tied
                // at turn 5 with limit 4, the limit becomes 5.
                CheckForCrucialShots();
                _maxTurnsCount++;
                _opponentShotsLeftCount = 1;
                _userShotsLeftCount = 1;
                ProceedTurnOwner();
            }
            else
            {
                // Covers the regular turns, and on a client other than the master turns past the
                // limit with a winner, since the master decides the end.
                ProceedTurnOwner();
            }

            // Runs whichever branch was taken.
            ResetObjectStates();
            _turnTimer.StartTurn((int)_timePerTurn);
        }

        /// <summary>
        /// Online, a turn that is not ours prepares nothing here; the opponent's Event_TurnPrepared
        /// calls PrepareGoalkeeperTurn on this side.
        /// </summary>
        private void ProceedTurnOwner()
        {
            if (_playingWithBot && !_isMyTurn)
            {
                PrepareGoalkeeperTurn();
            }
            else if (_isMyTurn)
            {
                PrepareKickerTurn();
            }
        }

        /// <summary>
        /// Clears the shot history on the user's turn at each fifth counted turn of a tie, e.g.
        /// turns 5, 10 and 15, so the view starts a fresh row of five.
        /// </summary>
        private void CheckForCrucialShots()
        {
            if (_isMyTurn && _userScore == _opponentScore && _turnsCount % TurnsPerMatch == 0)
            {
                ResetInMatchTeamsShots();
                ResetInMatchViewStatistics();
            }
        }

        /// <summary>
        /// Puts the keeper's dive, goal detection, camera and slow motion back to their starting
        /// state for the new turn.
        /// </summary>
        private void ResetObjectStates()
        {
            GoalKeeperHorizontalFly.share.reset();
            GoalDetermine.share.reset();
            ResetCameraState();
            SlowMotion.share.reset();
        }



        private void PrepareKickerTurn()
        {
            StartCoroutine(PrepareKickerTurnCoroutine());
        }

        /// <summary>
        /// The user's shots left drop before the kick; the opponent's keeper and wall and the
        /// user's kicker are dressed, and the keeper leaves AI control until SetOpponent decides.
        /// </summary>
        private IEnumerator PrepareKickerTurnCoroutine()
        {
            GameLogger.WriteLog("Preparing Kicker turn");

            DecrementUserShotsLeftCount();
            SetAIGoalkeeperTexture(0);
            SetAIWallTexture(0);
            SetKickerTexture(_userTeamModel.TeamId);
            DeactivateControls();
            GoalKeeperHorizontalFly.share.IsAIControl = false;

            // Online only the master rolls the spot and wall; ResetShootState below then sends the
            // cached spot and wall state to the opponent.
            if (PhotonNetwork.isMasterClient || _playingWithBot)
            {
                SetRandomShootPosition();
                SetRandomWallActiveState();
            }

            // Applies the spot to ball, wall, kicker and camera, and online sends it to the
            // opponent.
            ResetShootState();
            GoalKeeper.Share.Reset();
            // With a bot this hands the keeper to the AI; online it tells the opponent to prepare
            // its goalkeeper turn.
            SetOpponent();

            // Holds the turn while the pre-match behavior is paused.
            while (_preMatchBehavior.IsPaused)
            {
                yield return null;
            }

            // On a first match the shot tutorial holds the turn until its window is closed.
            ProceedShotTutorial();
            while (!_isActive)
            {
                yield return null;
            }

            // Allowed only now: a swipe during the fly-over would kick before the turn's timer starts.
            AllowStrike();

            if (_preMatchBehavior.IsActive)
            {
                _preMatchBehavior.FadingBackgroundScreen.RunFadingBackground(FadingType.FadingBeforeKick);
                _preMatchBehavior.IsActive = false;
            }

            SwitchCamera.share.IsFront = true;
            ShowNextTurnAnnounce();
            // Starting a swipe clears this flag (DeactivateKickerTurnTimer). If it is still set
            // after 10 seconds of this same turn, the shot counts as a miss.
            _kickerTimerIsOn = true;
            int kickerTurn = _turnsCount;

            // A fixed 10 seconds, whatever _timePerTurn is set to.
            yield return new WaitForSeconds(10);

            if (_kickerTimerIsOn && kickerTurn == _turnsCount)
            {
                GameLogger.WriteLog("The time has run out! You missed this shot!");
                RejectStrike();
                // Treated as a missed shot through the same path as a real shot ending, so the
                // score, history and turn hand-off go on as usual.
                EventShootFinish(false, Area.None);
            }
        }

        /// <summary>
        /// x rolled in -25..25 and negated stays in -25..25; z rolled in 16.5..35 and negated gives
        /// -35..-16.5, so a roll of 20 puts the ball at z = -20.
        /// </summary>
        private void SetRandomShootPosition()
        {
            _cachedShootPosition = new Vector2(
               -UnityEngine.Random.Range(_minShootDistanceX, _maxShootDistanceX),
               -UnityEngine.Random.Range(_minShootDistanceZ, _maxShootDistanceZ)
            );
        }

        /// <summary>
        /// Even rolls bring up the wall; see _wallAppearanceIndex for the odds.
        /// </summary>
        private void SetRandomWallActiveState()
        {
            _useWall = UnityEngine.Random.Range(0, _wallAppearanceIndex) % 2 == 0;
        }

        /// <summary>
        /// Re-applies the cached spot; online it also sends it so both clients place the ball and
        /// wall alike.
        /// </summary>
        private void ResetShootState()
        {
            ResetShootState(_cachedShootPosition); 

            if (_playingWithBot)
            {
                return;
            }

            SendCurrentShootStateToOpponent(_cachedShootPosition);
        }

        /// <summary>
        /// The spot is cached before ResetWallState, which places the wall from
        /// _cachedShootPosition; Shoot gets x and z from the vector's x and y.
        /// </summary>
        private void ResetShootState(Vector2 position)
        {
            _cachedShootPosition = position;

            Shoot.share.reset(position.x, position.y);
            ResetWallState();
            ResetKickerPosition();
            ResetCameraState();
        }

        /// <summary>
        /// The Vector2 travels under key 0 via DEBUG_PackObjectToDictionary.
        /// </summary>
        private void SendCurrentShootStateToOpponent(Vector2 ballPosition)
        {
            PvPNetworkClient.SendEvent(PvPNetworkEventCode.Event_BallPositionSet,
                DEBUG_PackObjectToDictionary(ballPosition)
            );
        }


        /// <summary>
        /// Applies the current wall flag; online it also sends the flag to the opponent.
        /// </summary>
        private void ResetWallState()
        {
            ResetWallState(_useWall);

            if (_playingWithBot)
            {
                return;
            }

            SendCurrentWallStateToOpponent(_useWall);
        }

        /// <summary>
        /// Writes the flag to the wall and to _useWall in one step, then sets the wall at (x, 0, z)
        /// from the cached spot.
        /// </summary>
        private void ResetWallState(bool isActive)
        {
            WallCore.Wall.Share.IsWall = _useWall = isActive;
            WallCore.Wall.Share.SetWall(new Vector3(_cachedShootPosition.x, 0, _cachedShootPosition.y));
        }

        private void SendCurrentWallStateToOpponent(bool isWallActive)
        {
            PvPNetworkClient.SendEvent(PvPNetworkEventCode.Event_WallStateSet,
                DEBUG_PackObjectToDictionary(isWallActive)
            );
        }

        private void ResetKickerPosition()
        {
            StrikeController.Instance.PawnController.UpdateShootPositionAndRotation();
        }

        private void ResetCameraState()
        {
            CameraManager.share.Reset();
        }

        private void SetOpponent()
        {
            if (_playingWithBot)
            {
                SetBotPlayer();
                return;
            }

            SendKickerTurnIsReadyToOpponent();
        }

        private void SetBotPlayer()
        {
            GoalKeeperHorizontalFly.share.IsAIControl = true;
        }

        private void SendKickerTurnIsReadyToOpponent()
        {
            PvPNetworkClient.SendEvent(PvPNetworkEventCode.Event_TurnPrepared, null);
        }

        private void DeactivateKickerTurnTimer()
        {
            _kickerTimerIsOn = false;
        }

        /// <summary>
        /// The opponent keeping goal dived (Event_GoalkeeperMoveStarted): the keeper here dives the
        /// same way, so this side decides the shot with it.
        /// </summary>
        private void MoveGoalkeeper(GoalkeeperMoveDirection direction)
        {
            // The cast goes by underlying value, so both enums have to list the directions in the
            // same numeric order.
            EventsHolder.Instance.InvokeGoalkeeperInput((PawnMoveDirection)direction);
        }

        /// <summary>
        /// Moves the local keeper to the position carried by the opponent's OnGoalkeeperPlaced
        /// event.
        /// </summary>
        private void PlaceGoalkeeper(Vector3 position)
        {
            GoalKeeper.Share.transform.position = position;
        }

        private void PrepareGoalkeeperTurn()
        {
            // On a first match the goalkeeper tutorial comes first; closing it prepares the turn.
            if (FirstLaunch)
            {
                ProceedGoalkeeperTutorial();
                return;
            }

            // With a bot, the bot's kick is scheduled before the turn is dressed; online the
            // opponent kicks.
            if (_playingWithBot)
            {
                SetBotTurn();
            }

            StartCoroutine(PrepareGoalkeeperTurnCoroutine());
        }

        /// <summary>
        /// Mirrors the kicker turn: the opponent's shots left drop, the camera turns to the back
        /// view, the user's keeper and wall are dressed, the kicker takes the opponent's textures
        /// and the keeper controls come on.
        /// </summary>
        private IEnumerator PrepareGoalkeeperTurnCoroutine()
        {
            GameLogger.WriteLog("Preparing Goalkeeper turn");

            DecrementOpponentShotsLeftCount();
            ShowNextTurnAnnounce();
            GoalKeeperHorizontalFly.share.IsAIControl = false;
            SwitchCamera.share.IsFront = false;
            SetUserGoalkeeperTexture(0);
            SetUserWallTextures(0);
            SetKickerTexture(_aiTeamModel.TeamId);
            ActivateControls();
            SetReadyWallState();
            GoalKeeper.Share.Reset();
            // Online, no NextTurnCoroutine runs for this turn to reset the last turn's dive.
            GoalKeeperHorizontalFly.share.reset();

            yield return null;
        }

        /// <summary>
        /// Re-applies the cached spot, then draws the delay; Random.Range with floats includes both
        /// bounds, so with 2 and 10 any delay from 2 to 10 seconds.
        /// </summary>
        private void SetBotTurn()
        {
            ResetShootState();
            _preAIShotDelay = UnityEngine.Random.Range(_preAIShotMinimumDelay, _timePerTurn);

            ProceedStrikeType();
        }

        private void ProceedStrikeType()
        {
            switch (_strikeType)
            {
                case StrikeType.Simple:
                    UseSimpleStrike();
                    break;
                case StrikeType.Learned:
                    UseLearnedStrike();
                    break;
                case StrikeType.Both:
                    DoSimpleOrLearnedShoot();
                    break;
            }
        }

        /// <summary>
        /// The run-up starts _shotAndAnimationDelayDelta before the strike; with a 2 second delay
        /// it starts at 0.75 seconds.
        /// </summary>
        private void UseSimpleStrike()
        {
            RunAfter.runAfter(gameObject, DoSimpleAIShoot, _preAIShotDelay);
            StrikeController.Instance.PawnController.DoShoot(_preAIShotDelay - _shotAndAnimationDelayDelta);
        }

        private void UseLearnedStrike()
        {
            RunAfter.runAfter(gameObject, DoLearnedAIShoot, _preAIShotDelay);
        }

        private void DoSimpleAIShoot()
        {
            StrikeController.Instance.RunAssetStrike(_curveLevel, _difficultyShootLevel);
        }

        private void DoLearnedAIShoot()
        {
            StrikeController.Instance.RunLearnedStrike();
        }

        /// <summary>
        /// Learned strikes begin once CurrentStrikesCount exceeds 10, the value of GkTexturesCount;
        /// until then the scripted strike is used.
        /// </summary>
        private void DoSimpleOrLearnedShoot()
        {
            if (CurrentStrikesCount > GkTexturesCount)
            {
                UseLearnedStrike();
                return;
            }

            UseSimpleStrike();
        }

        /// <summary>
        /// Online, the keeping side ignores its own local shot end; the kicker's result reaches it
        /// as Event_ShotFinished.
        /// </summary>
        private void EventShootFinish(bool isGoal, Area area)
        {
            if (!_isMyTurn && !_playingWithBot)
            {
                return;
            }

            ConcludeShotResult(_turnsCount, isGoal);

            // SetNextTurnCoroutine waits before it reads _isMyTurn, so the flip below is already
            // done when it sends the turn on.
            SetNextTurn(isGoal);

            if (_playingWithBot)
            {
                return;
            }

            // Online the kicker gives up the turn here: true becomes false, and the later send
            // carries !false = true for the opponent. With a bot, SetNextTurnCoroutine passes
            // !_isMyTurn instead.
            _isMyTurn = !_isMyTurn;
        }

        /// <summary>
        /// Skipped while the match is inactive, for instance once a disconnection window is up, so
        /// no next turn follows.
        /// </summary>
        private void SetNextTurn(bool isGoal)
        {
            if (!_isActive)
            {
                return;
            }

            StartCoroutine(SetNextTurnCoroutine(isGoal));
        }

        private IEnumerator SetNextTurnCoroutine(bool isGoal)
        {
            yield return new WaitForSeconds(_afterShotDelay);

            // Sent before an early end too, so the opponent counts the deciding shot (nothing is
            // sent to a bot).
            SendShotResultToOpponent(isGoal);

            // Ends early once a side cannot catch up even by scoring every kick it has left.
            if (!StillCanWin())
            {
                DeactivateMatch();
                RejectStrike();
                _turnTimer.Stop();
                EndMatch();
                yield break;
            }

            if (_playingWithBot)
            {
                StartNextTurn(!_isMyTurn);
                yield break;
            }

            SendNextTurnToOpponent();
        }

        /// <summary>
        /// Credits the shot to whoever holds the turn here: on the kicker's side _isMyTurn is true,
        /// and when the same result arrives from the opponent this side is keeping. A miss leaves
        /// the slot false but still refreshes the statistics at that slot.
        /// </summary>
        private void ConcludeShotResult(int turnsCount, bool isGoal)
        {
            if (isGoal)
            {
                if (_isMyTurn)
                {
                    UserScore++;
                    SetTeamShot(ref _userTeamShots, turnsCount, true);
                    UpdateUserMatchStatistics(turnsCount);
                    PlayerStatisticsHandler.IncrementScoredGoals();
                }
                else
                {
                    OpponentScore++;
                    SetTeamShot(ref _aiTeamShots, turnsCount, true);
                    UpdateAIMatchStatistics(turnsCount);
                }

            }
            else
            {
                if (_isMyTurn)
                {
                    UpdateUserMatchStatistics(turnsCount);
                    PlayerStatisticsHandler.IncrementMisses();
                }
                else
                {
                    UpdateAIMatchStatistics(turnsCount);
                }
            }

            GameLogger.WriteLog($"IsMyTurn: {_isMyTurn}, TurnsCount: {turnsCount}, IsGoal: {isGoal}");
        }

        /// <summary>
        /// Key 0 carries the kicker's _turnsCount so the receiver writes the same history slot; key
        /// 1 carries the result.
        /// </summary>
        private void SendShotResultToOpponent(bool isScored)
        {
            var data = new Dictionary<byte, object>
            {
                { 0, _turnsCount },
                { 1, isScored }
            };

            PvPNetworkClient.SendEvent(PvPNetworkEventCode.Event_ShotFinished, data
            );
        }

        private void SendNextTurnToOpponent()
        {
            PvPNetworkClient.SendEvent(PvPNetworkEventCode.Event_TurnCompleted, 
                DEBUG_PackObjectToDictionary(!_isMyTurn));
        }

        /// <summary>
        /// Finalizes locally first; online it then tells the opponent, whose OnMatchEnded handler
        /// runs FinilizeData there.
        /// </summary>
        private void EndMatch()
        {
            FinilizeData();

            if (_playingWithBot)
            {
                return;
            }

            SendMatchEndedToOpponent();
        }

        private void SendMatchEndedToOpponent()
        {
            PvPNetworkClient.SendEvent(PvPNetworkEventCode.Event_MatchEnded, null);
        }

        /// <summary>
        /// The result is fixed before points are counted from it, the points before they are sent
        /// and shown, and the match is deactivated and the wall removed before the after-match
        /// scene. OnMatchFinalized fires last with the final scores.
        /// </summary>
        private void FinilizeData()
        {
            HandleMatchResult();

            if (ApplicationController.Instance.PvPMatchLobby.CurrentPvPMatchType == PvPMatchCode.CupMatch
                && !_notSaved)
            {
                ProceedPvPCupMatch();
            }

            CountAfterMatchRatingPoints();
            DeactivateMatch();
            RejectStrike();
            WallCore.Wall.Share.IsWall = false;
            SendData();
            DeactivateMatchBehavior();
            ConcludeMatch();
            StrikeController.Instance.Finilize();
            MatchesCounter.IncrementMatches();
            OnMatchFinalized?.Invoke(UserScore, OpponentScore);
        }

        private void ProceedPvPCupMatch()
        {
            ApplicationController.Instance.PvPCup.ProceedPvPMatch(_currentMatch);
        }

        /// <summary>
        /// Writes the backing fields, so the HUD goal labels are not rewritten.
        /// </summary>
        private void SetScore(int home, int guest)
        {
            _userScore = home;
            _opponentScore = guest;
        }

        /// <summary>
        /// A tie changes neither _matchResult nor the victory count, so the earlier result stays;
        /// only a win adds to the victories statistic.
        /// </summary>
        private void HandleMatchResult()
        { 
            if (_userScore > _opponentScore)
            {
                _matchResult = MatchResult.Won;
                PlayerStatisticsHandler.IncrementMatchVictories();
            }
            else if (_userScore != _opponentScore)
            {
                _matchResult = MatchResult.Lose;
            }

            SetMatchResult(_matchResult, _userScore, _opponentScore);
            _currentMatch.SimulateMatch(_matchResult, _userScore, _opponentScore);
        }

        private void ConcludeMatch()
        {
            SetResultState();
        }

        private void SendData()
        {
            SendPlayerStatistics();
            SendRatingPoints();
        }

        /// <summary>
        /// Sends one entry: the user's team, with _afterMatchPoints as its ranking value.
        /// </summary>
        private void SendRatingPoints()
        {
            List<TeamRanking> teamRankingPointsRequestJson = new List<TeamRanking>();

            TeamRanking teamRankingPointsJson = new TeamRanking()
            {
                ranking = _afterMatchPoints,
                teamId = _userTeamModel.TeamId
            };

            teamRankingPointsRequestJson.Add(teamRankingPointsJson);

            ApplicationController.Instance.ServerProvider.SetRankings(teamRankingPointsRequestJson);
        }

        /// <summary>
        /// Reports both team ids and the final score.
        /// </summary>
        private void SendPlayerStatistics()
        {
            PlayerStatistic playerStatisticRequestJson = new PlayerStatistic(
                -1,
                _userTeamModel.TeamId,
                _aiTeamModel.TeamId,
                UserScore,
                OpponentScore);

            ApplicationController.Instance.ServerProvider.SetPlayerStatistic(playerStatisticRequestJson);
        }

        /// <summary>
        /// Logs a failed rankings send; any other status goes on without action.
        /// </summary>
        private void HandleRankingRequestResponse(ServerProviderResponseStatus responseStatus)
        {
            if (responseStatus == ServerProviderResponseStatus.Error)
            {
                Debug.LogError(string.Format("[{0}][CheckErrors]ERROR: can't send SetRanking request", GetType().Name));
                return;
            }

            if (_currentMatch.Result == MatchResult.Won)
            {
            }
        }

        /// <summary>
        /// Logs only when the statistics send reports an error.
        /// </summary>
        private void HandleMatchStatisticsRequestResponse(ServerProviderResponseStatus responseStatus)
        {
            if (responseStatus != ServerProviderResponseStatus.Error)
            {
                return;
            }

            Debug.LogError(string.Format("[{0}][CheckErrors]ERROR: can't send SetPlayerStatistics request", GetType().Name));
        }

        /// <summary>
        /// Points = m × (goals + 2), where m is the match result's enum value and a goalless user
        /// counts as one goal: 0 goals give 3m, 3 goals give 5m.
        /// </summary>
        private void CountAfterMatchRatingPoints()
        {
            int userGoals = UserScore == 0 ? 1 : UserScore;
            int matchResultPointsMultiplier = (int)_currentMatch.Result;

            _afterMatchPoints = userGoals * matchResultPointsMultiplier + matchResultPointsMultiplier * 2;
        }

        /// <summary>
        /// Shows the multiplied total but reports only the extra: with 10 points and factor 3 the
        /// view shows 30, _afterMatchPoints becomes 20 and SendRatingPoints sends 20.
        /// </summary>
        private void IncreaseAfterMatchPoints()
        {
            int temporaryPoints = _afterMatchPoints;
            _afterMatchPoints *= _watchingAdFactor;
            _inMatchResultView.UpdateData(
                _currentMatch,
                _afterMatchPoints,
                ApplicationController.Instance.DataBaseHolder.PlayerInformation.Ranking);
            _afterMatchPoints = _afterMatchPoints - temporaryPoints;

            SendRatingPoints();
        }

        /// <summary>
        /// Compares the trailing side's kicks left with the gap. With the user at 1, the opponent
        /// at 3 and the user on 1 kick left, 1 &gt;= 2 fails and the match ends; a tie always goes
        /// on.
        /// </summary>
        private bool StillCanWin()
        {
            if (_userScore < _opponentScore)
            {
                return _userShotsLeftCount >= Math.Abs(_userScore - _opponentScore);
            }

            if (_userScore > _opponentScore)
            {
                return _opponentShotsLeftCount >= Math.Abs(_opponentScore - _userScore);
            }

            return true;
        }
        #endregion

        #region Parameters Return & Set
        /// <summary>
        /// Wraps turns past the fifth into slots 0..4: turn 7 gives 7 - 5 × 1 = 2. The array is
        /// written in place.
        /// </summary>
        private void SetTeamShot(ref bool[] shotsArray, int turn, bool value)
        {
            if (turn > TurnsPerMatch - 1)
            {
                shotsArray[turn - TurnsPerMatch * (turn / TurnsPerMatch)] = value;
            }
            else
            {
                shotsArray[turn] = value;
            }
        }

        /// <summary>
        /// The score properties are used so the HUD labels read 0 too; _maxTurnsCount is static and
        /// grows in extra rounds, so it goes back to 4 here for each match.
        /// </summary>
        private void ResetData()
        {
            _turnsCount = -1;
            _maxTurnsCount = TurnsPerMatch - 1;
            _userShotsLeftCount = TurnsPerMatch;
            _opponentShotsLeftCount = TurnsPerMatch;
            UserScore = 0;
            OpponentScore = 0;
            _useWall = false;
            _matchStatistics.Reset();
        }

        private static Sprite GetTeamIcon(int teamId)
        {
            return ApplicationController.Instance.ContentProvider.GetTeamIcon(teamId);
        }
        #endregion

        #region Animation
        private void ShowNextTurnAnnounce()
        {
            StartCoroutine(ShowNextTurnAnnounceCoroutine());
        }

        private IEnumerator ShowNextTurnAnnounceCoroutine()
        {
            InitializeNextTurnAnnounce();
            yield return new WaitForSeconds(_announceDelay);
        }

        /// <summary>
        /// Announces the side whose turn it is: the user's flag and prefixed name, or the
        /// opponent's flag and name from the lobby.
        /// </summary>
        private void InitializeNextTurnAnnounce()
        {
            var userInfo = ApplicationController.Instance.DataBaseHolder.PlayerInformation;
            var opponentInfo = ApplicationController.Instance.PvPMatchLobby.OpponentPlayerInfo;

            var flagSprite = _isMyTurn
                ? ApplicationController.Instance.ContentProvider.GetCountryFlag(userInfo.CountryId)
                : ApplicationController.Instance.ContentProvider.GetCountryFlag(opponentInfo.CountryId);

            var playerName = _isMyTurn
                ? $"player{userInfo.Name}"
                : ApplicationController.Instance.PvPMatchLobby.OpponentPlayerInfo.Name;

            _nextTurnAnnouncer.Initialize();
            _nextTurnAnnouncer.InitializeMessage(flagSprite, playerName, _isMyTurn);
        }
        #endregion

        #region DEBUG

        /// <summary>
        /// Also used for the live ball, wall and turn events; puts the single payload under key 0.
        /// </summary>
        public Dictionary<byte, object> DEBUG_PackObjectToDictionary(object data)
        {
            return new Dictionary<byte, object>
            {
                { 0, data }
            };
        }

        /// <summary>
        /// Hands the turn to the opponent with the same event SetNextTurnCoroutine sends.
        /// </summary>
        public void DEBUG_CompleteTurn()
        {
            SendNextTurnToOpponent();
        }

        /// <summary>
        /// Re-applies the cached kick spot and, online, sends it again.
        /// </summary>
        public void DEBUG_SetShootPosition()
        {
            ResetShootState();
        }

        #endregion

        #endregion

        #endregion
    }
}
