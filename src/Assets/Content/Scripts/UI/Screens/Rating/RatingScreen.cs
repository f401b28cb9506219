/*
 * Builds and fills the rating screen from the data held by the UI controller. Initialize sorts the
 * team list by descending Ranking and reads the country and world player lists. It creates row
 * views from prefabs once per table and fills them, coloring the top rows and marking the user's
 * own row. It also sets the season panels, personal statistics, country flag and rating bar. The
 * row arrays and their "initialized" flags persist between calls, so later refreshes reuse the
 * rows. Close must undo the OnStepChanged subscription that Initialize adds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Content.Scripts.UI.Common;
using Assets.Content.Scripts.UI.Common.Toggles;
using Assets.Content.Scripts.UI.Common.ScrollBarIndicator;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.System.ServerProvider;
using Assets.Content.Scripts.System.ServerProvider.SQLite;
using Assets.Content.Scripts.UI.Screens.HallOfFame;

namespace Assets.Content.Scripts.UI.Screens.Rating
{
    public class RatingScreen : MonoBehaviour, IScreen {

        /// <summary>
        /// Supplies all data here (GetData, GetCup, GetContentProvider, GetPlayerStatistics) and
        /// handles every screen switch and the close.
        /// </summary>
        [SerializeField] private UIController _uiController;

        [Space]
        [SerializeField] private Image _countryFlagHolder;

        [Space]
        [SerializeField] private RatingBarView _ratingBarView;

        /// <summary>
        /// Every entry receives the same current-season text, so the list may hold any number of
        /// panels, including none.
        /// </summary>
        [SerializeField]
        private List<SeasonInfoView> _SeasonInfosList;

        /// <summary>
        /// Its TotalElementsNumber sets how many country and world rows are created, and caps how
        /// many of them are filled.
        /// </summary>
        [SerializeField] [Header("Players Rating View Rule")] 
        private PlayersRatingViewRule _playersRatingViewRule;

        [SerializeField] [Header("Scroll Content Holders")] 
        private ScrollRect _mainScrollRect;

        [SerializeField] private ScrollRect _playersRatingScrollRect;
        [SerializeField] private RectTransform _teamRatingContentHolder;
        [SerializeField] private RectTransform _playerCountryRatingContentHolder;
        [SerializeField] private RectTransform _playerWorldRatingContentHolder;
        [SerializeField] private RectTransform _lastMatchesContentHolder;
        [SerializeField] private GameObject _worldRaitingScrol;

        [SerializeField]
        private ScrollSnapRect _scrollSnapRect;

        [SerializeField] [Header("Scroll Element Prefabs")]
        private ElementInRatingView _teamInRatingPrefab;
        [SerializeField] private ElementInRatingView _playerInRatingPrefab;
        [SerializeField] private MatchView _matchViewPrefab;

        [SerializeField] [Space] [Header("Personal Statistics")]
        private PersonalStatisticsView _personalStatisticsView;

        [SerializeField] [Header("Toggles")]
        private TabTogglesGroup _tabTogglesGroup;

        [SerializeField] private Text _ratingTabLabelHolder;
        [SerializeField] private Image _ratingTabIconHolder;
        /// <summary>
        /// Indexed by the scroll indicator's step: ChangeTabTitle shows only the label at that
        /// index, so every step must have a label.
        /// </summary>
        [SerializeField] private Text[] _ratingTabLabelValues;
        /// <summary>
        /// Used by ChangeTabTitle for steps above 0; step 0 takes the player's country flag
        /// instead, so slot 0 is never read.
        /// </summary>
        [SerializeField] private Sprite[] _ratingTabIconValues;

        [SerializeField] [Header("Visible Or Hidden Objects")]
        private GameObject _scrollBarGameObject;

        /// <summary>
        /// Color i goes to row i's text and position frame, so three colors mark rows one to three;
        /// a table with fewer rows than colors gets no colors.
        /// </summary>
        [SerializeField] [Header("Highlight Colors")]
        private Color[] _ratingHighlightColors;

        [Space]
        [SerializeField]
        private ScrollBarIndicator _scrollBarIndicator;

        [Space]
        [SerializeField]
        private int _lastMatchesCount = 10;

        /// <summary>
        /// Rows are created once and then reused; they are never destroyed here, only hidden or
        /// shown.
        /// </summary>
        private ElementInRatingView[] _teamInRatingViews;
        private ElementInRatingView[] _playerInCountryRatingViews;
        private ElementInRatingView[] _playerInWorldRatingViews;
        private MatchView[] _matchViews;

        private List<CountryRankings> _playersInCountryInfo;
        private List<WorldRankings> _playersInWorldInfo;
        private List<TeamsRankings> _teamsInfo;
        private PlayerStatistic[] _matchesInfo;

        /// <summary>
        /// Set once a table's rows exist, and never cleared in this class, so later updates skip
        /// instantiation.
        /// </summary>
        private bool _teamRatingViewsAreInitialized;
        private bool _playerRatingViewsAreInitialized;
        private bool _matchesViewsAreInitialized;

        private Action[] _tabTogglesActions;

        /// <summary>
        /// PlayerPrefs.GetInt returns 0 when this key is missing, so then only a team whose TeamId
        /// is 0 is highlighted.
        /// </summary>
        private const string CurrentTeamNumberSaveKey = "CURRENT_TEAM";

        #region Screen Behaviour

        /// <summary>
        /// Calling this again without Close in between adds a second ChangeTabTitle handler,
        /// because C# events keep every subscription.
        /// </summary>
        public void Initialize() {
          

            // Both data steps log and return early on null lists, so the rest of Initialize still
            // runs with those tables left empty.
            InitializeTeamsRatingData();
            InitializePlayersRatingData();
            InitializeTabTogglesGroup();
            InitializeSeasonInfoPannels();
            _uiController.PlayerInfoPanel.Hide();
            _scrollBarIndicator.OnStepChanged += ChangeTabTitle;

            UpdatePersonalStatistics(_uiController.GetPlayerStatistics);
            UpdateCountryFlag();
            UpdateRatingBarView();
        }

        /// <summary>
        /// Runs on every activation, so the page index stored on the controller is applied again
        /// each time the screen appears.
        /// </summary>
        private void OnEnable()
        {
            _scrollSnapRect.SetRatingPage(_uiController.CurrentRatingScreenPageIndex);
        }

        public void Close() {
            // Unsubscribing first stops indicator steps from changing the title while this screen
            // is closed.
            _scrollBarIndicator.OnStepChanged -= ChangeTabTitle;
            _tabTogglesGroup.Deactivate();
            _uiController.CloseScreen();
        }

        public void OnOptionsButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.Options);
        }

        public void OnBackToStartScreenButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.Start);

        }

        public void OnHallOfFlameButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.HallOfFameScreen);

        }

        #endregion


        private void UpdateRatingBarView()
        {
            // Reads Ranking from the controller data on each call.
            _ratingBarView.SetRatingValue(_uiController.GetData.PlayerInformation.Ranking, string.Empty);
        }


        #region Tab Toggles Group

        private void InitializeTabTogglesGroup() {
            // The array is passed to the toggles group in this order; the group decides which
            // toggle triggers which action.
            _tabTogglesActions = new Action[] { ShowTeamRating, ShowPlayerRating, ShowPersonalStatistics, ShowWorldRating };
            _tabTogglesGroup.Initialize(_tabTogglesActions);
        }

        /// <summary>
        /// Turns on the same objects as the other tab actions; only this one also points the main
        /// scroll rect at the team holder, so dragging scrolls the team list.
        /// </summary>
        public void ShowTeamRating() {
            _teamRatingContentHolder.gameObject.SetActive(true);
            _playersRatingScrollRect.gameObject.SetActive(true);
            _personalStatisticsView.gameObject.SetActive(true);
            _playerWorldRatingContentHolder.gameObject.SetActive(true);

            _worldRaitingScrol.SetActive(true);

            _mainScrollRect.content = _teamRatingContentHolder;

            SetRatingContentActiveState(true);
        }

        /// <summary>
        /// Does not change _mainScrollRect.content, so the main scroll keeps whatever content was
        /// set last.
        /// </summary>
        public void ShowPlayerRating() {
            _teamRatingContentHolder.gameObject.SetActive(true);
            _playersRatingScrollRect.gameObject.SetActive(true);
            _personalStatisticsView.gameObject.SetActive(true);
            _playerWorldRatingContentHolder.gameObject.SetActive(true);
            _worldRaitingScrol.SetActive(true);

            SetRatingContentActiveState(true);
        }

        /// <summary>
        /// Only this action shows the scroll indicator, and none of the others hide it again.
        /// </summary>
        public void ShowPersonalStatistics() {
            _teamRatingContentHolder.gameObject.SetActive(true);
            _playersRatingScrollRect.gameObject.SetActive(true);
            _personalStatisticsView.gameObject.SetActive(true);
            _playerWorldRatingContentHolder.gameObject.SetActive(true);
            _worldRaitingScrol.SetActive(true);
            SetRatingContentActiveState(true);
            SetScrollIndicatorActiveState(true);
        }


        public void ShowWorldRating()
        {

            _teamRatingContentHolder.gameObject.SetActive(true);
            _playersRatingScrollRect.gameObject.SetActive(true);
            _personalStatisticsView.gameObject.SetActive(true);
            _playerWorldRatingContentHolder.gameObject.SetActive(true);
            _worldRaitingScrol.SetActive(true);
            SetRatingContentActiveState(true);

            SetRatingContentActiveState(true);
        }

        /// <summary>
        /// Hides every label and then shows the one at index; an index outside the label array
        /// throws IndexOutOfRangeException. For example, step 2 shows label 2 and icon 2.
        /// </summary>
        private void ChangeTabTitle(int index) {
            for (int i = 0; i < _ratingTabLabelValues.Length; i++) {
                _ratingTabLabelValues[i].gameObject.SetActive(false);
            }
            _ratingTabLabelValues[index].gameObject.SetActive(true);

            if (index == 0)//Если вкладка с рейтингом стран
                _ratingTabIconHolder.sprite = _uiController.GetContentProvider.GetCountryFlag(_uiController.GetData.PlayerInformation.CountryId);
            else
                _ratingTabIconHolder.sprite = _ratingTabIconValues[index];

        }
        #endregion

        /// <summary>
        /// Takes the last AllSeasonsInfo entry as the current season; if the collection is empty,
        /// Length - 1 is -1 and the access throws.
        /// </summary>
        private void InitializeSeasonInfoPannels()
        {

            AllSeasonsInfo[] AllSeasonsinfo = Singleton<ApplicationController>.Instance.DataBaseHolder.AllSeasonsInfo.ToArray();
            AllSeasonsInfo currentSeason = AllSeasonsinfo[AllSeasonsinfo.Length - 1];

            for (int i = 0; i < _SeasonInfosList.Count; i++)
            {
                _SeasonInfosList[i].NameHolder.text = currentSeason.Name.ToUpper();
                _SeasonInfosList[i].StartDateHolder.text = ConvertDate(currentSeason.Start);
                _SeasonInfosList[i].EndDateHolder.text = ConvertDate(currentSeason.End);
                // Prints the Days value of SeasonEndTime as it is, with no rounding here.
                _SeasonInfosList[i].DaysLeftHolder.text = Singleton<ApplicationController>.Instance.DataBaseHolder.SeasonEndTime.Days.ToString();
            }
            
           
        }
         /// <summary>
         /// Drops the first five characters: a string of exactly five characters gives an empty
         /// string, a shorter one throws ArgumentOutOfRangeException, and null throws
         /// NullReferenceException.
         /// </summary>
         string ConvertDate(string date)
        {
            return date.Substring(5);
        }



        #region Rating Logic

        private void InitializePlayersRatingData() {
            _playersInCountryInfo = _uiController.GetData.CountrysRankings;
            _playersInWorldInfo = _uiController.GetData.WorldRankings;
            // If either list is null, neither player table is built and both row arrays stay null.
            if (_playersInCountryInfo == null || _playersInWorldInfo == null)
            {
                Debug.LogError(string.Format("[{0}][CheckErrors]ERROR: CountryRankigs or WorldRankings is null", GetType().Name));
                return;
            }

            UpdatePlayerRatingTable(_playersInCountryInfo, _playersInWorldInfo);
        }

        private void InitializeTeamsRatingData() {
            _teamsInfo = _uiController.GetData.TeamsList;
            if (_teamsInfo == null) {
                Debug.LogError(string.Format("[{0}][CheckErrors]ERROR: TeamsRankings is null", GetType().Name));
                return;
            }
            // Sorts the list from GetData in place in descending Ranking order, so rankings 50 and
            // 80 end up 80 first for every reader of that list.
            _teamsInfo.Sort((TeamsRankings c1, TeamsRankings c2) => c2.Ranking - c1.Ranking);

            // The highlight row is chosen from the saved team number, not from this team object.
            UpdateTeamRatingTable(_teamsInfo, _uiController.GetCup.UserTeam);
        }

        /// <summary>
        /// On the first call it builds TotalElementsNumber rows per table. Each call then hides
        /// every row and shows only as many as the data has, so rows left from a longer earlier
        /// list stay hidden.
        /// </summary>
        private void UpdatePlayerRatingTable(IList<CountryRankings> playersCountryInfo, IList<WorldRankings> playersWorldInfo) {
            if (!_playerRatingViewsAreInitialized) {
                InitializePlayerCountryRatingTable(_playersRatingViewRule.TotalElementsNumber);
                InitializePlayerWorldRatingTable(_playersRatingViewRule.TotalElementsNumber);
                _playerRatingViewsAreInitialized = true;
            }

            DeactivatePlayerInCountryRatingViews();
            DeactivatePlayerInWorldRatingViews();


            InitializePlayerInCountryRatingViews(playersCountryInfo);
            InitializePlayerInWorldRatingViews(playersWorldInfo);

        }

        /// <summary>
        /// Reads PlayerInformation.Name: a name that parses as an int, such as "123", becomes
        /// "player123", while "Ace" is returned unchanged.
        /// </summary>
        private string GetProcessedPlayerName(string playerName)
        {
            int number = 0;
            bool canConvertToInt = Int32.TryParse(_uiController.GetData.PlayerInformation.Name, out number);

            if (!canConvertToInt)
                return _uiController.GetData.PlayerInformation.Name;

            return string.Format("player{0}", _uiController.GetData.PlayerInformation.Name);
        }

        private void InitializePlayerCountryRatingTable(int numberOfPlayers) {
             InitializePlayerInCountryRatingViewsArray(numberOfPlayers);
            InstantiatePlayerInCountryRatingViews(numberOfPlayers);
        }
        private void InitializePlayerWorldRatingTable(int numberOfPlayers)
        {
            InitializePlayerInWorldRatingViewsArray(numberOfPlayers);
            InstantiatePlayerInWorldRatingViews(numberOfPlayers);
        }

        /// <summary>
        /// Fills min(TotalElementsNumber, Count) rows: with a limit of 20 and 7 entries, 7 rows are
        /// filled and 13 stay hidden.
        /// </summary>
        private void InitializePlayerInCountryRatingViews(IList<CountryRankings> playersInfo) {
            int maxBoard = _playersRatingViewRule.TotalElementsNumber;


            // Same rule as GetProcessedPlayerName: a numeric name gets the "player" prefix before
            // it is compared with row names.
            var playerName = string.Format("player{0}", _uiController.GetData.PlayerInformation.Name);

            int number = 0;
            bool canConvertToInt = Int32.TryParse(_uiController.GetData.PlayerInformation.Name, out number);

            if (!canConvertToInt)
                playerName = _uiController.GetData.PlayerInformation.Name;

            if (playersInfo.Count < _playersRatingViewRule.TotalElementsNumber)
                maxBoard = playersInfo.Count;

            // Runs before the rows are filled and only sets colors, so colors from earlier calls
            // stay on the top rows.
            HighlightRatingElements(_playerInCountryRatingViews);

            for (int i = 0; i < maxBoard; i++) {
                // Position comes from the data rather than from the loop index, unlike the team
                // table, which numbers i + 1.
                _playerInCountryRatingViews[i].PositionHolder.text = playersInfo[i].Position.ToString();
                _playerInCountryRatingViews[i].NameHolder.text = playersInfo[i].Name;
                _playerInCountryRatingViews[i].PointsHolder.text = playersInfo[i].Ranking.ToString();

                // Set on every filled row, so a highlight left from an earlier fill is cleared
                // when the name no longer matches.
                _playerInCountryRatingViews[i].SetHighlightedBackgroundState(playersInfo[i].Name == playerName);
                _playerInCountryRatingViews[i].SetActiveState(true);
            }
        }
        /// <summary>
        /// Works like the country version, but also sets each row's icon to the flag for that
        /// entry's CountryId.
        /// </summary>
        private void InitializePlayerInWorldRatingViews(IList<WorldRankings> playersInfo)
        {
            int maxBoard = _playersRatingViewRule.TotalElementsNumber;
          

            var playerName = string.Format("player{0}", _uiController.GetData.PlayerInformation.Name);

            int number = 0;
            bool canConvertToInt = Int32.TryParse(_uiController.GetData.PlayerInformation.Name, out number);

            if (!canConvertToInt)
                playerName = _uiController.GetData.PlayerInformation.Name;

            if (playersInfo.Count < _playersRatingViewRule.TotalElementsNumber)
                maxBoard = playersInfo.Count;

            HighlightRatingElements(_playerInWorldRatingViews);

            for (int i = 0; i < maxBoard; i++)
            {
                _playerInWorldRatingViews[i].PositionHolder.text = playersInfo[i].Position.ToString();
                _playerInWorldRatingViews[i].IconHolder.sprite = _uiController.GetContentProvider.GetCountryFlag(playersInfo[i].CountryId);
                _playerInWorldRatingViews[i].NameHolder.text = playersInfo[i].Name;
                _playerInWorldRatingViews[i].PointsHolder.text = playersInfo[i].Ranking.ToString();
                

                _playerInWorldRatingViews[i].SetHighlightedBackgroundState(playersInfo[i].Name == playerName);
                _playerInWorldRatingViews[i].SetActiveState(true);
            }
        }

        /// <summary>
        /// Hides every created row, so only rows refilled afterwards become visible.
        /// </summary>
        private void DeactivatePlayerInCountryRatingViews() {
            for (int i = 0; i < _playerInCountryRatingViews.Length; i++) {
                _playerInCountryRatingViews[i].SetActiveState(false);
            }
        }

        private void DeactivatePlayerInWorldRatingViews()
        {
            for (int i = 0; i < _playerInCountryRatingViews.Length; i++)
            {
                _playerInWorldRatingViews[i].SetActiveState(false);
            }
        }

        /// <summary>
        /// Rows are added to the holder in order, and (i + 1) % 2 == 0 is true for i = 1, 3, 5, so
        /// every second row gets the other background.
        /// </summary>
        private void InstantiatePlayerInCountryRatingViews(int numberOfViews) {
            for (int i = 0; i < numberOfViews; i++) {
                _playerInCountryRatingViews[i] = ObjectCreator<ElementInRatingView>.CreateObjectWithComponent(_playerInRatingPrefab, _playerCountryRatingContentHolder);
                _playerInCountryRatingViews[i].SetBackGraund((i + 1) % 2 == 0);
               
            }
        }

        private void InstantiatePlayerInWorldRatingViews(int numberOfViews)
        {
            for (int i = 0; i < numberOfViews; i++)
            {
                _playerInWorldRatingViews[i] = ObjectCreator<ElementInRatingView>.CreateObjectWithComponent(_playerInRatingPrefab, _playerWorldRatingContentHolder);
                _playerInWorldRatingViews[i].SetBackGraund((i + 1) % 2 == 0);


            }
        }

        private void InitializePlayerInCountryRatingViewsArray(int numberOfPlayers) {
            _playerInCountryRatingViews = new ElementInRatingView[numberOfPlayers];
        }

        private void InitializePlayerInWorldRatingViewsArray(int numberOfPlayers)
        {
            _playerInWorldRatingViews = new ElementInRatingView[numberOfPlayers];
        }


        /// <summary>
        /// The row count is fixed by teamModels.Count on the first call, and later calls reuse
        /// those rows.
        /// </summary>
        private void UpdateTeamRatingTable(IList<TeamsRankings> teamModels, Team userTeamModel) {
            if (!_teamRatingViewsAreInitialized) {
                InitializeTeamRatingTable(teamModels.Count);
            }

            InitializeTeamInRatingViews(teamModels, userTeamModel);
        }

        private void InitializeTeamRatingTable(int numberOfTeams) {
            InitializeTeamInRatingViewsArray(numberOfTeams);
            InstantiateTeamInRatingViews(numberOfTeams);

            _teamRatingViewsAreInitialized = true;
        }

        /// <summary>
        /// Reads teamModels[i] for every created row, so the list needs at least as many entries as
        /// there are rows. Positions are i + 1 in the sorted order.
        /// </summary>
        private void InitializeTeamInRatingViews(IList<TeamsRankings> teamModels, Team userTeamModel) {
            HighlightRatingElements(_teamInRatingViews);

            for (int i = 0; i < _teamInRatingViews.Length; i++) {
                _teamInRatingViews[i].PositionHolder.text = (i + 1).ToString();
                _teamInRatingViews[i].NameHolder.text = teamModels[i].Name;
                _teamInRatingViews[i].PointsHolder.text = teamModels[i].Ranking.ToString();
                _teamInRatingViews[i].IconHolder.sprite = _uiController.GetContentProvider.GetTeamIcon(teamModels[i].TeamId);
                // The saved team number is read from PlayerPrefs again for each row and compared
                // with that row's TeamId.
                _teamInRatingViews[i].SetHighlightedBackgroundState(LoadCurrentTeamNumberInfo() == teamModels[i].TeamId);
            }
        }

        private int LoadCurrentTeamNumberInfo() {
            return PlayerPrefs.GetInt(CurrentTeamNumberSaveKey);
        }

        private void InstantiateTeamInRatingViews(int numberOfViews) {
            for (int i = 0; i < numberOfViews; i++) {
                _teamInRatingViews[i] = ObjectCreator<ElementInRatingView>.CreateObjectWithComponent(_teamInRatingPrefab, _teamRatingContentHolder);
                _teamInRatingViews[i].SetBackGraund((i + 1) % 2 == 0);
            }
        }

        private void InitializeTeamInRatingViewsArray(int numberOfTeams) {
            _teamInRatingViews = new ElementInRatingView[numberOfTeams];
        }

        /// <summary>
        /// Applies nothing unless there are at least as many rows as colors: two rows with three
        /// colors get no colors at all.
        /// </summary>
        private void HighlightRatingElements(IList<ElementInRatingView> ratingElements) {
            if (ratingElements.Count < _ratingHighlightColors.Length) return;

            for (int i = 0; i < _ratingHighlightColors.Length; i++) {
                ratingElements[i].SetTextColor(_ratingHighlightColors[i]);
                ratingElements[i].SetPositionFrame(_ratingHighlightColors[i]);
            }
        }

        /// <summary>
        /// Toggles the scroll bar object; every tab action passes true.
        /// </summary>
        private void SetRatingContentActiveState(bool state) {
            _scrollBarGameObject.SetActive(state);
        }

        private void SetScrollIndicatorActiveState(bool state) {
            _scrollBarIndicator.gameObject.SetActive(state);
        }
        

        #endregion


        #region Personal Statistics

          /// <summary>
          /// Appends "%" to Accuracy. Points come from PlayerInformation.Ranking, while every other
          /// value comes from playerStatistics.
          /// </summary>
          private void UpdatePersonalStatistics(PlayerStatistics playerStatistics) {
            _personalStatisticsView.AccuracyView.Initialize(playerStatistics.Accuracy + "%");
            _personalStatisticsView.TournamentParticipationsView.Initialize(playerStatistics.Participations.ToString());
            _personalStatisticsView.TournamentVictoriesView.Initialize(playerStatistics.TournamentVictories.ToString());
            _personalStatisticsView.MatchVictoriesView.Initialize(playerStatistics.MatchVictories.ToString());
            _personalStatisticsView.PointsView.Initialize(_uiController.GetData.PlayerInformation.Ranking.ToString());
            _personalStatisticsView.MissesView.Initialize(playerStatistics.Misses.ToString());
            _personalStatisticsView.ShotsView.Initialize(playerStatistics.Shots.ToString());
            _personalStatisticsView.SecondPlaceTournamentView.Initialize(playerStatistics.SecondPlaces.ToString());
            _personalStatisticsView.GoalsView.Initialize(playerStatistics.ScoredGoals.ToString());
        }

        #endregion

        /// <summary>
        /// A first entry whose Id is -1 stops the update, and an empty list throws at
        /// matchModels[0]. The rows are created on the first update that gets past this check.
        /// </summary>
        private void UpdateMatchesTable(IList<PlayerStatistic> matchModels) {
            if (matchModels[0].Id == -1) {
                return;
            }

            if (!_matchesViewsAreInitialized) {
                InitializeMatchesTable(_lastMatchesCount);

            }

            InitializeMatchViews(matchModels);
        }

        private void InitializeMatchesTable(int numberOfMatches) {
            InitializeMatchViewsArray(numberOfMatches);
            InstantiateMatchViews(numberOfMatches);

            _matchesViewsAreInitialized = true;
        }

        /// <summary>
        /// Fills min(Count, _lastMatchesCount) rows, and rows past that keep their earlier state.
        /// The result is Won when SelfGoals is greater, Lose when it is smaller and Draw otherwise,
        /// so a 2:2 score gives Draw.
        /// </summary>
        private void InitializeMatchViews(IList<PlayerStatistic> matchModels) {

            int maxBoard = matchModels.Count;
            if (maxBoard > _lastMatchesCount) maxBoard = _lastMatchesCount;

            for (int i = 0; i < maxBoard; i++) {
                _matchViews[i].SetHomeTeamIcon(_uiController.GetContentProvider.GetTeamIcon(matchModels[i].SelfTeamId));
                _matchViews[i].SetGuestTeamIcon(_uiController.GetContentProvider.GetTeamIcon(matchModels[i].EnemyTeamId));
                _matchViews[i].SetHomeScore(matchModels[i].SelfGoals);
                _matchViews[i].SetGuestScore(matchModels[i].EnemyGoals);
                _matchViews[i].SetMatchViewDependingOnResult(matchModels[i].SelfGoals > matchModels[i].EnemyGoals ? MatchResult.Won
                    : matchModels[i].SelfGoals < matchModels[i].EnemyGoals ? MatchResult.Lose : MatchResult.Draw);
                _matchViews[i].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Rows start inactive and become visible only when InitializeMatchViews fills them.
        /// </summary>
        private void InstantiateMatchViews(int numberOfViews) {
            for (int i = 0; i < numberOfViews; i++) {
                _matchViews[i] = ObjectCreator<MatchView>.CreateObjectWithComponent(_matchViewPrefab, _lastMatchesContentHolder);
                _matchViews[i].gameObject.SetActive(false);
            }
        }

        private void InitializeMatchViewsArray(int length) {
            _matchViews = new MatchView[length];
        }

        private void UpdateCountryFlag() {
            // Uses the same CountryId lookup as the step-0 tab icon in ChangeTabTitle.
            _countryFlagHolder.sprite = _uiController.GetContentProvider.GetCountryFlag(_uiController.GetData.PlayerInformation.CountryId);
        }
    }
}
