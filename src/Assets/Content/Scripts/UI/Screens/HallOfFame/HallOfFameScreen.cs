/*
 * Fills the hall of fame with one season card per season, in two parallel sets: team finalists and
 * player finalists, each under its own parent and switched by a tab toggle group. On the first
 * Initialize it picks the seasons to show, creates the panels and then the cards inside them;
 * later calls reuse those objects and only refresh the text. A season counts as completed when the
 * data holder has player finalists for its id, and only completed cards get finalist rows. Team
 * and player cards sit in separate arrays with the same indices as _allSeasonsInfos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.System.ServerProvider.ServerRequest;
using Assets.Content.Scripts.System.ServerProvider.SQLite;
using Assets.Content.Scripts.UI.Common;
using Assets.Content.Scripts.UI.Common.ScrollBarIndicator;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.HallOfFame
{
    public class HallOfFameScreen : MonoBehaviour, IScreen
    {
        [SerializeField]
        private UIController _uiController;
        
        [Space]
        [SerializeField]
        private int _seasonInfoViewsInPanelCount;
        
        [Space]
        [SerializeField]
        private RatingBarView _ratingBarView;

        [Space]
        [SerializeField]
        private SeasonInfoPanel _seasonInfoPanelPrefab;
        [SerializeField]
        private SeasonInfoView _seasonInfoViewPrefab;
        
        [Space]
        [SerializeField]
        private Transform _teamPanelsParentTransform;
        [SerializeField]
        private Transform _playersPanelsParentTransform;

        [Space]
        [SerializeField]
        private ScrollBarIndicator _scrollBarIndicator;

        [Space]
        [SerializeField]
        private Common.Toggles.TabTogglesGroup _tabTogglesGroup;

        [Space]
        [Header("Highlight Colors")]
        [SerializeField]
        private Color[] _ratingHighlightColors;

        private SeasonInfoPanel[] _teamSeasonInfoPanels;
        private SeasonInfoView[] _teamSeasonInfoViews;
        
        private SeasonInfoPanel[] _playerSeasonInfoPanels;
        private SeasonInfoView[] _playerSeasonInfoViews;

        /// <summary>
        /// Set once the panels and cards exist, so later Initialize calls do not create them again.
        /// </summary>
        private bool _seasonInfoViewsAreInitialized;

        /// <summary>
        /// Number of season cards to show: the count of seasons with player finalists plus one.
        /// </summary>
        private int _activeSeasonsDelta;
        
        private Action[] _tabTogglesActions;
        /// <summary>
        /// The seasons shown, as the first _activeSeasonsDelta entries from the data holder in
        /// reversed order; card i shows entry i.
        /// </summary>
        private List<AllSeasonsInfo> _allSeasonsInfos;

        private int _panelsCount;

        /// <summary>
        /// Computed before UpdateSeasonInfoViews, which uses it to size everything on the first
        /// call.
        /// </summary>
        public void Initialize()
        {
            _activeSeasonsDelta = ApplicationController.Instance.DataBaseHolder.SeasonPlayersFinalists.Count + 1;

            UpdateRatingBarView();
            UpdateSeasonInfoViews();

            InitializeTabTogglesGroup();
            
            _uiController.PlayerInfoPanel.Hide();
        }

        /// <summary>
        /// Deactivates the tab group before the controller closes the screen.
        /// </summary>
        public void Close()
        {
            _tabTogglesGroup.Deactivate();
            _uiController.CloseScreen();
        }
        
        public void OnRatingButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.RatingScreen);
        }

        public void OnBackToStartScreenButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.Start);
        }

        /// <summary>
        /// Panels must be created before cards, because each card is parented to the panel picked
        /// by its index.
        /// </summary>
        private void UpdateSeasonInfoViews()
        {
            if (!_seasonInfoViewsAreInitialized)
            {
                // ToArray and ToList copy the holder's seasons, so the Reverse below does not
                // reorder the holder's own collection.
                _allSeasonsInfos = ApplicationController.Instance.DataBaseHolder.AllSeasonsInfo.ToArray().ToList();
                _allSeasonsInfos = _allSeasonsInfos.Take(_activeSeasonsDelta).ToList();
                _allSeasonsInfos.Reverse();

                // With 5 views per panel, 3 seasons give 1 panel, 10 give 2 and 12 give 3: just
                // enough to hold every view index i / 5.
                _panelsCount = _activeSeasonsDelta <= _seasonInfoViewsInPanelCount ? 
                    1 : (_activeSeasonsDelta - 1) / _seasonInfoViewsInPanelCount + 1;
                
                InitializeSeasonInfoPanelsArray(_panelsCount);
                InitializeSeasonInfoViewsArray(_activeSeasonsDelta);

                InstantiateTeamSeasonInfoPanels(_panelsCount);
                InstantiateTeamSeasonInfoViews(_activeSeasonsDelta);
                
                InstantiatePlayersSeasonInfoPanels(_panelsCount);
                InstantiatePlayersSeasonInfoViews(_activeSeasonsDelta);
                
                _seasonInfoViewsAreInitialized = true;
            }

            InitializeSeasonsInfo(_allSeasonsInfos);
            UpdateTeamSeasonsInfo();
            UpdatePlayerSeasonsInfo();
        }

        private void UpdateRatingBarView()
        {
            _ratingBarView.SetRatingValue(_uiController.GetData.PlayerInformation.Ranking, String.Empty);
        }

        private void InitializeTabTogglesGroup()
        {
            // The order here is the order handed to the tab group: team finalists first, player
            // finalists second.
            _tabTogglesActions = new Action[]
            {
                UpdateTeamSeasonsInfo,
                UpdatePlayerSeasonsInfo
            };
            
            _tabTogglesGroup.Initialize(_tabTogglesActions);
        }

        /// <summary>
        /// Card i of both sets gets entry i of seasonsInfos, so the list must be at least as long
        /// as the card arrays. Unfinished seasons also show the whole days left until the season
        /// end time.
        /// </summary>
        private void InitializeSeasonsInfo(List<AllSeasonsInfo> seasonsInfos)
        {
            for (int i = 0; i < _teamSeasonInfoViews.Length; i++)
            {
                _teamSeasonInfoViews[i].NameHolder.text = seasonsInfos[i].Name.ToUpper();
                _teamSeasonInfoViews[i].StartDateHolder.text = ConvertDate(seasonsInfos[i].Start);
                _teamSeasonInfoViews[i].EndDateHolder.text = ConvertDate(seasonsInfos[i].End);

                _teamSeasonInfoViews[i].SetCompletedState(ApplicationController.Instance
                    .DataBaseHolder.SeasonPlayersFinalists.ContainsKey(seasonsInfos[i].SeasonId));

                if (!_teamSeasonInfoViews[i].IsCompleted)
                {
                    _teamSeasonInfoViews[i].DaysLeftHolder.text =
                        ApplicationController.Instance.DataBaseHolder.SeasonEndTime.Days.ToString();
                }
            }
            
            for (int i = 0; i < _playerSeasonInfoViews.Length; i++)
            {
                _playerSeasonInfoViews[i].NameHolder.text = seasonsInfos[i].Name.ToUpper();
                _playerSeasonInfoViews[i].StartDateHolder.text = ConvertDate(seasonsInfos[i].Start);
                _playerSeasonInfoViews[i].EndDateHolder.text = ConvertDate(seasonsInfos[i].End);

                _playerSeasonInfoViews[i].SetCompletedState(ApplicationController.Instance
                    .DataBaseHolder.SeasonPlayersFinalists.ContainsKey(seasonsInfos[i].SeasonId));

                if (!_playerSeasonInfoViews[i].IsCompleted)
                {
                    _playerSeasonInfoViews[i].DaysLeftHolder.text =
                        ApplicationController.Instance.DataBaseHolder.SeasonEndTime.Days.ToString();
                }
            }
        }

        /// <summary>
        /// Drops the first five characters of the stored date string; a string shorter than five
        /// characters throws ArgumentOutOfRangeException.
        /// </summary>
        private string ConvertDate(string date)
        {
            return date.Substring(5);
        }
        
        /// <summary>
        /// With no team finalists at all, the cards keep their current rows.
        /// </summary>
        private void UpdateTeamSeasonsInfo()
        {
            Dictionary<int, List<SeasonTeamsFinalistsData>> teamsFinalistses
                = ApplicationController.Instance.DataBaseHolder.SeasonTeamsFinalists;

            if (teamsFinalistses.Count == 0)
            {
                return;
            }
            
            InitializeSeasonInfoViewsWithTeamsData(teamsFinalistses);
        }

        /// <summary>
        /// With no player finalists, nothing is drawn; since completion is also read from that
        /// table, no card would be completed anyway.
        /// </summary>
        private void UpdatePlayerSeasonsInfo()
        {
            Dictionary<int, SeasonPlayersFinalistsData[]> playersFinalists 
                = ApplicationController.Instance.DataBaseHolder.SeasonPlayersFinalists;

            if (playersFinalists.Count == 0)
            {
                return;
            }
            
            InitializeSeasonInfoViewsWithPlayersData(playersFinalists);
        }

        /// <summary>
        /// Starts at index 1, so the first card never gets finalist rows here, and skips cards not
        /// marked completed. Each completed season id is looked up directly, so it must have an
        /// entry in the team table.
        /// </summary>
        private void InitializeSeasonInfoViewsWithTeamsData(IDictionary<int, List<SeasonTeamsFinalistsData>> teamsFinalistses)
        {
            for (int i = 1; i < _allSeasonsInfos.Count; i++)
            {
                if (!_teamSeasonInfoViews[i].IsCompleted)
                {
                    continue;
                }
                
                InitializeSeasonInfoViewRatingElementsWithTeams(
                    _teamSeasonInfoViews[i], teamsFinalistses[_allSeasonsInfos[i].SeasonId]);
            }
        }

        /// <summary>
        /// Same walk as for teams, reading the player table instead.
        /// </summary>
        private void InitializeSeasonInfoViewsWithPlayersData(IDictionary<int, SeasonPlayersFinalistsData[]> playersFinalists)
        {
            for (int i = 1; i < _allSeasonsInfos.Count; i++)
            {
                if (!_playerSeasonInfoViews[i].IsCompleted)
                {
                    continue;
                }
                
                InitializeSeasonInfoViewRatingElementsWithPlayers(
                    _playerSeasonInfoViews[i], playersFinalists[_allSeasonsInfos[i].SeasonId]);
            }
        }

        /// <summary>
        /// Sorts the stored list itself by ascending position (for example 3, 1, 2 becomes 1, 2,
        /// 3), so the holder's list keeps that order afterwards. With fewer finalists than rows, it
        /// logs an error and stops, leaving the rows' old text but the new highlight.
        /// </summary>
        private void InitializeSeasonInfoViewRatingElementsWithTeams(
            SeasonInfoView seasonInfoView, List<SeasonTeamsFinalistsData> seasonFinalists)
        {
            HighlightRatingElements(seasonInfoView.ElementInRatingViews);
            seasonFinalists.Sort((c1, c2) => c1.position - c2.position);
            
            if (seasonFinalists.Count < seasonInfoView.ElementInRatingViews.Length)
            {
                Debug.LogError($"[{GetType().Name}][" + "Teams finalists data is not valid!");
                return;
            }

            for (int i = 0; i < seasonInfoView.ElementInRatingViews.Length; i++)
            {
                seasonInfoView.ElementInRatingViews[i].IconHolder.sprite = ApplicationController.Instance
                    .ContentProvider.GetTeamIcon(seasonFinalists[i].teamId);
                seasonInfoView.ElementInRatingViews[i].NameHolder.text = ApplicationController.Instance
                    .ContentProvider.GetTeamName(seasonFinalists[i].teamId).ToUpper();
                seasonInfoView.ElementInRatingViews[i].PointsHolder.text = seasonFinalists[i].ranking.ToString();
                seasonInfoView.ElementInRatingViews[i].PositionHolder.text = seasonFinalists[i].position.ToString();
            }
        }

        /// <summary>
        /// Sorts a copy, so the stored array keeps its order; otherwise it fills the rows just like
        /// the team version, with a country flag instead of a team icon.
        /// </summary>
        private void InitializeSeasonInfoViewRatingElementsWithPlayers(
            SeasonInfoView seasonInfoView, IList<SeasonPlayersFinalistsData> seasonFinalists)
        {
            HighlightRatingElements(seasonInfoView.ElementInRatingViews);
            
            List<SeasonPlayersFinalistsData> localList = seasonFinalists.ToList();
            localList.Sort((c1, c2) => c1.position - c2.position);
            
            if (localList.Count < seasonInfoView.ElementInRatingViews.Length)
            {
                Debug.LogError($"[{GetType().Name}][" + "Players finalists data is not valid!");
                return;
            }

            for (int i = 0; i < seasonInfoView.ElementInRatingViews.Length; i++)
            {
                seasonInfoView.ElementInRatingViews[i].IconHolder.sprite = ApplicationController.Instance
                    .ContentProvider.GetCountryFlag(localList[i].countryId);
                seasonInfoView.ElementInRatingViews[i].NameHolder.text = localList[i].playerName.ToUpper();
                seasonInfoView.ElementInRatingViews[i].PointsHolder.text = localList[i].ranking.ToString();
                seasonInfoView.ElementInRatingViews[i].PositionHolder.text = localList[i].position.ToString();
            }
        }

        /// <summary>
        /// Card i goes into panel i / _seasonInfoViewsInPanelCount: with 5 per panel, cards 0 to 4
        /// go to panel 0 and card 7 goes to panel 1.
        /// </summary>
        private void InstantiateTeamSeasonInfoViews(int viewsCount)
        {
            for (int i = 0; i < viewsCount; i++)
            {
                int parentIndex = i / _seasonInfoViewsInPanelCount;
                _teamSeasonInfoViews[i] = ObjectCreator<SeasonInfoView>
                    .CreateObjectWithComponent(_seasonInfoViewPrefab, _teamSeasonInfoPanels[parentIndex].ParentTransform);
            }
        }

        /// <summary>
        /// Panels are created under the team parent; the player panels repeat this under their own
        /// parent.
        /// </summary>
        private void InstantiateTeamSeasonInfoPanels(int panelsCount)
        {
            for (int i = 0; i < panelsCount; i++)
            {
                _teamSeasonInfoPanels[i] = ObjectCreator<SeasonInfoPanel>
                    .CreateObjectWithComponent(_seasonInfoPanelPrefab, _teamPanelsParentTransform);
            }
        }

        private void InstantiatePlayersSeasonInfoViews(int viewsCount)
        {
            for (int i = 0; i < viewsCount; i++)
            {
                int parentIndex = i / _seasonInfoViewsInPanelCount;
                _playerSeasonInfoViews[i] = ObjectCreator<SeasonInfoView>
                    .CreateObjectWithComponent(_seasonInfoViewPrefab, _playerSeasonInfoPanels[parentIndex].ParentTransform);
            }
        }

        private void InstantiatePlayersSeasonInfoPanels(int panelsCount)
        {
            for (int i = 0; i < panelsCount; i++)
            {
                _playerSeasonInfoPanels[i] = ObjectCreator<SeasonInfoPanel>
                    .CreateObjectWithComponent(_seasonInfoPanelPrefab, _playersPanelsParentTransform);
            }
        }
        
        /// <summary>
        /// Both sets get arrays of the same length, so team and player cards share indices.
        /// </summary>
        private void InitializeSeasonInfoPanelsArray(int length)
        {
            _teamSeasonInfoPanels = new SeasonInfoPanel[length];
            _playerSeasonInfoPanels = new SeasonInfoPanel[length];
        }

        private void InitializeSeasonInfoViewsArray(int length)
        {
            _teamSeasonInfoViews = new SeasonInfoView[length];
            _playerSeasonInfoViews = new SeasonInfoView[length];
        }

        /// <summary>
        /// Tints the first rows, one per colour: with 3 colours and 10 rows, rows 0 to 2 get
        /// colours 0 to 2. When there are fewer rows than colours, nothing is tinted.
        /// </summary>
        private void HighlightRatingElements(IList<ElementInRatingView> ratingElements)
        {
            if (ratingElements.Count < _ratingHighlightColors.Length)
            {
                return;
            }
            
            for (int i = 0; i < _ratingHighlightColors.Length; i++)
            {
                ratingElements[i].SetTextColor(_ratingHighlightColors[i]);
                ratingElements[i].SetPositionFrame(_ratingHighlightColors[i]);
            }
        }
    }
}
