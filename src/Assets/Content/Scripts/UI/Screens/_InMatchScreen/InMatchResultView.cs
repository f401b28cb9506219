/*
 * Shows the after-match panel for a match whose home side is the user's. Initialize re-enables the
 * double-points button, fills the texts through UpdateData and then shows the panel. Pressing
 * double points disables the button and asks UnityAds for an ad: its first callback raises the
 * points-doubled event through EventsHolder, and its second enables the button again. Back to menu
 * forwards to UIInputHandler.
 */
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.UI.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens._InMatchScreen
{
    /// <summary>
    /// The after-match panel: result, score, the rating points earned and the player's rating.
    /// Watching a rewarded ad doubles the points once; the match controller then refreshes the
    /// panel through UpdateData.
    /// </summary>
    public class InMatchResultView : MonoBehaviour
    {
        [SerializeField]
        private Text _resultText;
        [SerializeField]
        private Text _scoreText;
        [SerializeField]
        private Text _pointsText;
        [SerializeField]
        private RatingBarView _ratingBarView;
        [SerializeField]
        private RatingBarView _topPannelRatingBarView;
        [SerializeField]
        private Button _doublePointsButton;
        [SerializeField]
        private Button _backToMenuButton;

        public RatingBarView RatingBarView => _ratingBarView;
        public RatingBarView TopPannelRatingBarView => _topPannelRatingBarView;

        /// <summary>
        /// Listeners are added once here, so Initialize can run for every match without stacking
        /// handlers.
        /// </summary>
        private void Awake()
        {
            _doublePointsButton.onClick.AddListener(OnDoublePointsButtonClicked);
            _backToMenuButton.onClick.AddListener(() => UIInputHandler.Instance.OnBackToMenuButtonClicked());
        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
        }

        public void Initialize(global::Match<Team> match, int afterMatchPoints, int playerRanking)
        {
            // Reset on each Initialize, so a new match can be doubled again after the previous one
            // left the button disabled.
            _doublePointsButton.interactable = true;
            UpdateData(match, afterMatchPoints, playerRanking);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The home side of the match is the user's.
        /// </summary>
        public void UpdateData(global::Match<Team> match, int afterMatchPoints, int playerRanking)
        {
            // Any result other than Won or Lose, None included, reads as DRAW.
            _resultText.text = match.Result == MatchResult.Won ? "YOU WIN" : match.Result == MatchResult.Lose ? "YOU LOSE" : "DRAW";
            _scoreText.text = $"{match.HomeTeam.Name} {match.HomeScore} : {match.GuestScore} {match.GuestTeam.Name}";
            // For example, 30 shows as "+30".
            _pointsText.text = $"+{afterMatchPoints}";
            // Both bars get the same ranking; only the main bar gets the " > " separator.
            _ratingBarView.SetRatingValue(playerRanking, " > ");
            _topPannelRatingBarView.SetRatingValue(playerRanking, string.Empty);
        }

        private void OnDoublePointsButtonClicked()
        {
            // Disabled before the ad is requested, so another press cannot start a second request
            // while one is pending.
            _doublePointsButton.interactable = false;
            ApplicationController.Instance.UnityAds.WatchAd(
                () => EventsHolder.Instance.InvokeOnOnPointsDoubled(),
                () => _doublePointsButton.interactable = true);
        }
    }
}
