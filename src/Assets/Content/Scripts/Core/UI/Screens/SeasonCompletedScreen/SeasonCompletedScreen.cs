/*
 * Fills a season-end screen with one season's name and dates and its top teams and top players,
 * all taken from the UI controller's data. Initialize first copies the season list and the two
 * finalist maps into fields, then picks a season and fills both SeasonInfoView instances. The
 * season is chosen by using the number of entries in the player-finalist map as a 1-based index
 * into the season list. That season's SeasonId then keys both finalist maps. Each rating filler
 * applies highlight colors, sorts finalists by ascending position, and stops with an error log
 * when there are fewer finalists than rating slots.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.UI;
using Assets.Content.Scripts.UI.Common;
using Assets.Content.Scripts.UI.Screens;
using Assets.Content.Scripts.UI.Screens.HallOfFame;
using UnityEngine;
using SQLite = Assets.Content.Scripts.System.ServerProvider.SQLite;
using ServerRequest = Assets.Content.Scripts.System.ServerProvider.ServerRequest;

namespace Assets.Content.Scripts.Core.UI.Screens.SeasonCompletedScreen
{
    public class SeasonCompletedScreen : MonoBehaviour, IScreen
    {
        [SerializeField]
        private UIController _uiController;

        [SerializeField]
        private SeasonInfoView _bestTeamsView;
        [SerializeField]
        private SeasonInfoView _bestPlayersView;

        [Header("Highlight Colors")]
        [SerializeField]
        private Color[] _ratingHighlightColors;

        public void Initialize()
        {
            InitializeSeeasonInfos();
            InitializeFinilists();
            // The entry count acts as a 1-based index: with 3 seasons in the player-finalist map,
            // index 2 selects the third AllSeasonsInfo entry. An empty map gives -1, which makes
            // the list indexer throw.
            _activeSeasonsDelta = _uiController.GetData.SeasonPlayersFinalists.Count;
            // Only the teams view receives the season name and dates; the players view shows only
            // its rating rows.
            InitializeSeasonsInfo(_bestTeamsView, _allSeasonsInfos[_activeSeasonsDelta-1]);

            // The chosen SeasonId must exist as a key in both finalist maps, or the indexer throws
            // KeyNotFoundException.
            InitializeSeasonInfoViewRatingElementsWithTeams(_bestTeamsView, _teamsFinalistses[_allSeasonsInfos[_activeSeasonsDelta - 1].SeasonId]);
            InitializeSeasonInfoViewRatingElementsWithPlayers(_bestPlayersView, _playersFinalists[_allSeasonsInfos[_activeSeasonsDelta - 1].SeasonId]);
        }

        public void Close()
        {
            _uiController.CloseScreen();
        }

        public void OnGoToHallOfFameButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.HallOfFameScreen);
        }

        public void OnOptionsButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.Options);
        }

        private void InitializeSeeasonInfos()
        {
            _allSeasonsInfos = _uiController.GetData.AllSeasonsInfo;
        }
        private void InitializeFinilists()
        {
            _playersFinalists = _uiController.GetData.SeasonPlayersFinalists;
            _teamsFinalistses = _uiController.GetData.SeasonTeamsFinalists;
        }
        private void InitializeSeasonsInfo(SeasonInfoView seasonInfoView,
            SQLite.AllSeasonsInfo seasonsInfo)
        {

            seasonInfoView.NameHolder.text = seasonsInfo.Name.ToUpper();
            seasonInfoView.StartDateHolder.text = ConvertDate(seasonsInfo.Start);
            seasonInfoView.EndDateHolder.text = ConvertDate(seasonsInfo.End);
        }

        /// <summary>
        /// Drops the first five characters of the string, so for the format shown the year and its
        /// dash are removed. Strings shorter than five characters make Substring throw.
        /// </summary>
        private string ConvertDate(string date)
        {
            //2016-09-20 15:32:59.0000000
            return date.Substring(5);
        }

        /// <summary>
        /// The list from the dictionary is sorted in place, so the stored data itself is reordered
        /// by position. Highlighting runs before validation, so slots are recolored even when the
        /// data is rejected.
        /// </summary>
        private void InitializeSeasonInfoViewRatingElementsWithTeams(SeasonInfoView seasonInfoView, List<ServerRequest.SeasonTeamsFinalistsData> seasonFinalists)
        {
            HighlightRatingElements(seasonInfoView.ElementInRatingViews);
            // Subtracting positions orders finalists ascending, for example positions 3, 1, 2
            // become 1, 2, 3.
            seasonFinalists.Sort((c1, c2) => c1.position - c2.position);

            if (seasonFinalists.Count < seasonInfoView.ElementInRatingViews.Length)
            {
                Debug.LogError($"[{GetType().Name}][Teams finalists data is not valid!");
                return;
            }

            // Exactly as many finalists are shown as the view has slots; any extra sorted entries
            // are ignored.
            for (int i = 0; i < seasonInfoView.ElementInRatingViews.Length; i++)
            {
                seasonInfoView.ElementInRatingViews[i].IconHolder.sprite = _uiController.GetContentProvider.GetTeamIcon(seasonFinalists[i].teamId);
                seasonInfoView.ElementInRatingViews[i].NameHolder.text = _uiController.GetContentProvider.GetTeamName(seasonFinalists[i].teamId).ToUpper();
                seasonInfoView.ElementInRatingViews[i].PointsHolder.text = seasonFinalists[i].ranking.ToString();
                seasonInfoView.ElementInRatingViews[i].PositionHolder.text = seasonFinalists[i].position.ToString();

            }
        }

        private void InitializeSeasonInfoViewRatingElementsWithPlayers(SeasonInfoView seasonInfoView, IList<ServerRequest.SeasonPlayersFinalistsData> seasonFinalists)
        {
            HighlightRatingElements(seasonInfoView.ElementInRatingViews);
            // ToList builds a new list, so sorting here leaves the array stored in the dictionary
            // untouched.
            var finalists = seasonFinalists.ToList();
            finalists.Sort((c1, c2) => c1.position - c2.position);

            if (finalists.Count < seasonInfoView.ElementInRatingViews.Length)
            {
                Debug.LogError($"[{GetType().Name}][Players finalists data is not valid!");
                return;
            }
            for (int i = 0; i < seasonInfoView.ElementInRatingViews.Length; i++)
            {
                seasonInfoView.ElementInRatingViews[i].IconHolder.sprite = _uiController.GetContentProvider.GetCountryFlag(finalists[i].countryId);
                seasonInfoView.ElementInRatingViews[i].NameHolder.text = finalists[i].playerName.ToUpper();
                seasonInfoView.ElementInRatingViews[i].PointsHolder.text = finalists[i].ranking.ToString();
                seasonInfoView.ElementInRatingViews[i].PositionHolder.text = finalists[i].position.ToString();

            }
        }

        /// <summary>
        /// Colors the first N rows, where N is the number of configured colors. With 3 colors and 5
        /// rows, rows 0 to 2 are tinted; with 3 colors and 2 rows, nothing is tinted.
        /// </summary>
        private void HighlightRatingElements(IList<ElementInRatingView> ratingElements)
        {

            if (ratingElements.Count< _ratingHighlightColors.Length)
            {
                return;
            }

            for (int i = 0; i < _ratingHighlightColors.Length; i++)
            {
                ratingElements[i].SetTextColor(_ratingHighlightColors[i]);
                ratingElements[i].SetPositionFrame(_ratingHighlightColors[i]);
            }

        }

        private List<SQLite.AllSeasonsInfo> _allSeasonsInfos;
        /// <summary>
        /// Keyed by SeasonId; each value holds that season's team finalists.
        /// </summary>
        private IDictionary<int, List<ServerRequest.SeasonTeamsFinalistsData>> _teamsFinalistses;
        private IDictionary<int, ServerRequest.SeasonPlayersFinalistsData[]> _playersFinalists;
        /// <summary>
        /// Holds the count of seasons in the player-finalist map, used as a 1-based index into
        /// _allSeasonsInfos.
        /// </summary>
        private int _activeSeasonsDelta;
    }

}
