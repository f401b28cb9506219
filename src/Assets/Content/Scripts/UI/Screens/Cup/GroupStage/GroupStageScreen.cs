/*
 * Shows the user's cup group: the team table, the group letter and match number, the user's
 * current match, the user's group matches and the player's rating. Initialize takes the cup from
 * the UI controller; outside auto mode it refreshes all of these, and in auto mode it only points
 * the start button at the NextMatch screen. What the start button does depends on the group state:
 * once the group stage is complete a mask covers the group and the button starts the play-off, and
 * before that it starts the next match through the game manager. Match views are cloned from a
 * template once and refilled on later calls.
 */
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.UI.Common;
using Assets.Content.Scripts.UI.Screens.Cup;
using UnityEngine;
using UnityEngine.UI;
using Assets.Content.Scripts.Logic.MatchesUtil.Keepers;
using Assets.Content.Scripts.Logic;

namespace Assets.Content.Scripts.UI.Screens.Cup.GroupStage
{
    public class GroupStageScreen : MonoBehaviour, IScreen
    {
        [SerializeField]
        private UIController _uiController;

        [Space(), SerializeField]
        private RatingBarView _ratingBarView;

        [Header("Group"), SerializeField]
        private GroupView _groupView;
        [SerializeField]
        private GameObject _groupStageMask;


        [Header("Essential Buttons"), SerializeField]
        private Button _startPlayOffButton;


        [Header("Matches"), SerializeField]
        private Transform _matchesContentHolder;
        [SerializeField]
        private MatchView _matchViewTemplate;

        [SerializeField]
        private MatchView _currentMatchView;

        private MatchView[] _matchViews;

        private bool _matchesViewsAreInitialized;

        /// <summary>
        /// Fetched again on every Initialize, so the screen shows whatever cup the controller holds
        /// at that moment.
        /// </summary>
        private global::Cup _cup;


        public void Initialize()
        {
            _cup = _uiController.GetCup;

            if (!_uiController.IsAutoWork)
            {
                UpdateGroupTable();
                UpdateCurrentMatch();
                UpdateMatches();
                UpdateRatingBarView();
            }//automatic mode
            else
            {
                // Listeners are cleared before adding because the same button is reused across
                // Initialize calls and modes.
                _startPlayOffButton.onClick.RemoveAllListeners();
                _startPlayOffButton.onClick.AddListener(() => _uiController.ShowScreen(ScreenType.NextMatch));
            }
        }

        public void Close()
        {
            _uiController.CloseScreen();
        }


        private void UpdateGroupTable()
        {
            UpdateGroupView();

            if (_cup.GroupStageIsCompleted)
            {
                ConcludeGroupStage();
            }
            else
            {
                ResetGroupStageMode();
            }
        }

        private void UpdateMatches()
        {
            UpdateMatchesTable(_cup.UserGroupMatches);
        }

        private void UpdateCurrentMatch()
        {
            SetCurrentMatchView(_cup.CurrentUserMatch);
        }

        private void UpdateRatingBarView()
        {
            _ratingBarView.SetRatingValue(_uiController.GetData.PlayerInformation.Ranking, string.Empty);
        }


        private void UpdateGroupView()
        {
            // Loops over the group size from the cup features and reads the view and the team at
            // the same index, so both lists need at least that many entries; the position shown is
            // i + 1, so list order sets the rank.
            for (int i = 0; i < _cup.CupFeatures.TeamsInGroupCount; i++)
            {
                TeamInGroupView teamView = _groupView.TeamsInGroup[i];
                Team teamModel = _cup.UserTeamGroup.Teams[i];

                // The user's row is found by TeamId. Other rows are unhighlighted only if they are
                // highlighted, which clears a row left highlighted by an earlier call after the
                // teams move.
                if (teamModel.TeamId == _cup.UserTeam.TeamId)
                {
                    UIUtil.HighlightTarget(teamView);
                }
                else
                {
                    if (teamView.IsHighlighted)
                    {
                        UIUtil.UnHighlightTarget(teamView);
                    }
                }

                UpdateTeamInGroupView(teamView, teamModel, i + 1);
            }

            // The group character is shown in upper case, so 'b' is shown as "B".
            _groupView.GroupLabel.text = _cup.UserTeamGroup.GroupChar.ToString().ToUpper();
            // CurrentGroupMatchNumber counts from zero, so a value of 0 is shown as "1".
            _groupView.CurrentGroupMatchNumber.text = (_cup.CurrentGroupMatchNumber + 1).ToString();

            UpdateChangeTeamFunctionAvailability();
        }

        private void UpdateChangeTeamFunctionAvailability()
        {
            UpdateChangeTeamFunctionAvailability(_cup.UserTeam);
        }

        private void UpdateTeamInGroupView(TeamInGroupView teamView, Team teamModel, int position)
        {
            teamView.SetDraws(teamModel.Draw);
            teamView.SetIcon(_uiController.GetContentProvider.GetTeamIcon(teamModel.TeamId));
            teamView.SetLoses(teamModel.Lose);
            teamView.SetMatches(teamModel.Matches);
            teamView.SetName(teamModel.Name.ToUpper());
            teamView.SetPoints(teamModel.Points);
            teamView.SetPosition(position);
            teamView.SetWins(teamModel.Won);
        }

        private void ActivateGroupStageMask()
        {
            _groupStageMask.SetActive(true);
        }

        private void DeactivateGroupStageMask()
        {
            _groupStageMask.SetActive(false);
        }


        private void UpdateChangeTeamFunctionAvailability(Team userTeamModel)
        {

        }


        private void ConcludeGroupStage()
        {
            ActivateGroupStageMask();

            _startPlayOffButton.onClick.RemoveAllListeners();
            // The listener is bound to the cup instance held at this moment, so the button keeps
            // calling that cup even if _cup is later replaced.
            _startPlayOffButton.onClick.AddListener(_cup.StartPlayOff);
        }

        private void ResetGroupStageMode()
        {
            DeactivateGroupStageMask();

            _startPlayOffButton.onClick.RemoveAllListeners();
            // Bound to the game manager returned now; each click starts a match through it.
            _startPlayOffButton.onClick.AddListener(_uiController.GetGameManager.StartMatch);
        }

        //Table
        private void UpdateMatchesTable(Match<Team>[] matchModels)
        {
            if (!_matchesViewsAreInitialized)
            {
                // Sized from the first array's length only; later calls refill the same views and
                // read matchModels at each view index, so later arrays need at least that many
                // entries.
                InitializeMatchesTable(matchModels.Length);
            }

            InitializeMatchViews(matchModels);
        }

        private void InitializeMatchesTable(int numberOfMatches)
        {
            InitializeMatchViewsArray(numberOfMatches);
            InstantiateMatchViews(numberOfMatches);

            _matchesViewsAreInitialized = true;
        }

        private void InitializeMatchViews(Match<Team>[] matchModels)
        {
            for (int i = 0; i < _matchViews.Length; i++)
            {
                _matchViews[i].SetHomeTeamIcon(_uiController.GetContentProvider.GetTeamIcon(matchModels[i].HomeTeam.TeamId));
                _matchViews[i].SetGuestTeamIcon(_uiController.GetContentProvider.GetTeamIcon(matchModels[i].GuestTeam.TeamId));
                _matchViews[i].SetHomeScore(matchModels[i].HomeScore);
                _matchViews[i].SetGuestScore(matchModels[i].GuestScore);
                _matchViews[i].SetMatchViewDependingOnResult(matchModels[i].Result);
            }
        }

        private void InstantiateMatchViews(int numberOfViews)
        {
            for (int i = 0; i < numberOfViews; i++)
            {
                _matchViews[i] = ObjectCreator<MatchView>.CreateObjectWithComponent(_matchViewTemplate, _matchesContentHolder);
                // Each clone is switched on, so it shows even when the template itself is
                // inactive.
                _matchViews[i].gameObject.SetActive(true);
            }
        }

        private void InitializeMatchViewsArray(int length)
        {
            _matchViews = new MatchView[length];
        }


        private void SetCurrentMatchView(Match<Team> match)
        {
            // Only the team names are set for the current match; its icons and scores are not
            // touched here.
            _currentMatchView.SetHomeTeamName(match.HomeTeam.Name);
            _currentMatchView.SetGuestTeamName(match.GuestTeam.Name);
        }
    }
}
