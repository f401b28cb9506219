using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI
{
    /// <summary>
    /// One match: both teams' names, icons and scores. Results are the home team's.
    /// </summary>
    public class MatchView : MonoBehaviour
    {
        [SerializeField] private Text _homeTeamNameHolder;
        [SerializeField] private Text _guestTeamNameHolder;
        [SerializeField] private Image _homeTeamIconHolder;
        [SerializeField] private Image _guestTeamIconHolder;
        [SerializeField] private Text _homeScoreHolder;
        [SerializeField] private Text _guestScoreHolder;
        [SerializeField] private Text _resultHolder;

        [Space]
        [SerializeField] private Image _background;
        /// <summary>
        /// Background colours by MatchResult: none, lose, won, draw.
        /// </summary>
        [SerializeField] private Color[] _resultColors = { Color.white, Color.red, Color.green, Color.gray };
        [SerializeField] private GameObject _homeHighlight;
        [SerializeField] private GameObject _guestHighlight;
        [SerializeField] private GameObject _homeMask;
        [SerializeField] private GameObject _guestMask;

        /// <summary>
        /// Shows the teams' short names; with hideScores the scores are cleared until set.
        /// </summary>
        public void Initialize(Match<Team> match, bool hideScores)
        {
            SetHomeTeamName(match.HomeTeam.ShortName);
            SetGuestTeamName(match.GuestTeam.ShortName);
            if (hideScores)
            {
                _homeScoreHolder.text = string.Empty;
                _guestScoreHolder.text = string.Empty;
            }
        }

        public void SetHomeTeamName(string teamName)
        {
            _homeTeamNameHolder.text = teamName;
        }

        public void SetGuestTeamName(string teamName)
        {
            _guestTeamNameHolder.text = teamName;
        }

        public void SetHomeTeamIcon(Sprite icon)
        {
            _homeTeamIconHolder.sprite = icon;
        }

        public void SetGuestTeamIcon(Sprite icon)
        {
            _guestTeamIconHolder.sprite = icon;
        }

        public void SetHomeScore(int score)
        {
            _homeScoreHolder.text = score.ToString();
        }

        public void SetGuestScore(int score)
        {
            _guestScoreHolder.text = score.ToString();
        }

        /// <summary>
        /// W, L or D for a played match, nothing for one still to play.
        /// </summary>
        public void SetMatchResult(MatchResult result)
        {
            _resultHolder.text = result == MatchResult.None ? string.Empty : result.ToString().Substring(0, 1);
        }

        /// <summary>
        /// Masks the side that lost.
        /// </summary>
        public void SetMask(MatchResult result)
        {
            _homeMask.SetActive(result == MatchResult.Lose);
            _guestMask.SetActive(result == MatchResult.Won);
        }

        public void SetMatchViewDependingOnResult(MatchResult result)
        {
            _background.color = _resultColors[(int)result];
            SetMatchResult(result);
        }

        /// <summary>
        /// 0 highlights the home side, 1 the guest side.
        /// </summary>
        public void HighlightBackground(int side)
        {
            (side == 0 ? _homeHighlight : _guestHighlight).SetActive(true);
        }

        public void Reset()
        {
            SetHomeTeamName(string.Empty);
            SetGuestTeamName(string.Empty);
            SetHomeTeamIcon(null);
            SetGuestTeamIcon(null);
            _homeScoreHolder.text = string.Empty;
            _guestScoreHolder.text = string.Empty;
            SetMatchResult(MatchResult.None);
            SetMask(MatchResult.None);
            _homeHighlight.SetActive(false);
            _guestHighlight.SetActive(false);
        }
    }
}
