/*
 * Backs a personal statistics panel made of nine rows, each a serializable field view exposed
 * through a read-only property so other code can fill it with a ready-made string. Only a row's
 * value text is ever written; its icon and title references are serialized but hidden from the
 * inspector and are not used here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.Rating
{
    /// <summary>
    /// Serializable so Unity stores each row inline inside PersonalStatisticsView rather than as a
    /// separate component.
    /// </summary>
    [Serializable]
    public class PersonalStatisticsFieldView
    {
        [SerializeField, HideInInspector] private Image _iconHolder;
        [SerializeField, HideInInspector] private Text _titleHolder;
        [SerializeField] private Text _valueHolder;

        /// <summary>
        /// The string is written as given; any formatting of numbers is left to the caller.
        /// </summary>
        public void Initialize(string value)
        {
            _valueHolder.text = value;
        }
    }

    /// <summary>
    /// Stores only references; each property returns the serialized row itself, so callers write
    /// into these rows directly.
    /// </summary>
    public class PersonalStatisticsView : MonoBehaviour
    {
        [SerializeField] private PersonalStatisticsFieldView _tournamentParticipationsView;
        [SerializeField] private PersonalStatisticsFieldView _tournamentVictoriesView;
        [SerializeField] private PersonalStatisticsFieldView _secondPlaceTournamentView;
        [SerializeField] private PersonalStatisticsFieldView _matchVictoriesView;
        [SerializeField] private PersonalStatisticsFieldView _shotsView;
        [SerializeField] private PersonalStatisticsFieldView _goalsView;
        [SerializeField] private PersonalStatisticsFieldView _missesView;
        [SerializeField] private PersonalStatisticsFieldView _accuracyView;
        [SerializeField] private PersonalStatisticsFieldView _pointsView;

        public PersonalStatisticsFieldView TournamentParticipationsView { get { return _tournamentParticipationsView; } }
        public PersonalStatisticsFieldView TournamentVictoriesView { get { return _tournamentVictoriesView; } }
        public PersonalStatisticsFieldView SecondPlaceTournamentView { get { return _secondPlaceTournamentView; } }
        public PersonalStatisticsFieldView MatchVictoriesView { get { return _matchVictoriesView; } }
        public PersonalStatisticsFieldView ShotsView { get { return _shotsView; } }
        public PersonalStatisticsFieldView GoalsView { get { return _goalsView; } }
        public PersonalStatisticsFieldView MissesView { get { return _missesView; } }
        public PersonalStatisticsFieldView AccuracyView { get { return _accuracyView; } }
        public PersonalStatisticsFieldView PointsView { get { return _pointsView; } }
    }
}
