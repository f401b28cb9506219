/*
 * Lists the clubs of one tournament category as rows under a scroll content parent and handles the
 * pick of one club. Initialize builds one id array per category once, then setting TeamCategory
 * marks the matching toggle and resizes and refills the rows; toggle buttons reach the same setter
 * through OnToogleButtonPressed. Rows are reused: those beyond the current category's count are
 * deactivated, not destroyed, and list index i always matches child i of the content parent. Each
 * row's button passes its club id to OnTeamSelected, which either hands it to the cup flow or
 * stores it and refreshes the teams manager.
 */
using System;
using System.Collections.Generic;
using Assets.Content.Scripts.Core.PvP.Common;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.System.ServerProvider;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.TeamSelection
{
    /// <summary>
    /// Screen that lists clubs for one tournament category and saves the chosen club; on first
    /// launch the choice starts the tutorial instead of closing the screen. Opened for a new cup,
    /// the choice starts that cup instead.
    /// </summary>
    public class TeamSelection : MonoBehaviour, IScreen
    {
        [SerializeField] private UIController _uiController;
                
        private IServerProviderGameLogick _serverProviderGameLogick;
        
        /// <summary>
        /// PlayerPrefs key under which the chosen club's TeamId, not its row index, is stored.
        /// </summary>
        private const string CurrentTeamNumberSaveKey = "CURRENT_TEAM";

        /// <summary>
        /// Rows bound to the category now shown; its count equals the number of active children at
        /// the front of _contentParentTransform.
        /// </summary>
        private List<TeamSelectionElement> _teamsInSliderList = new List<TeamSelectionElement>();

        private bool _isInitialized;

        /// <summary>
        /// Set after the first batch of rows is instantiated; from then on growth reactivates
        /// existing children instead of creating new ones.
        /// </summary>
        private bool isTeamElementsCreated = false;

        /// <summary>
        /// Id arrays indexed by the integer value of PvPTeamTournamentCode, in the order
        /// InitializeTeamsArrayData adds them.
        /// </summary>
        private List<int[]> _teamsArrayData;

        [SerializeField] private Transform _contentParentTransform;

        [SerializeField] private TeamSelectionElement _teamSelectionElementPrefab;

        [SerializeField] private List<ToggleButtonSelectScript> _tooglesArray;

        PvPTeamTournamentCode _teamCategory;

        private int TeamsNumber
        {
            get { return _uiController.GetData.TeamsList.Count; }
        }

        public PvPTeamTournamentCode TeamCategory
        {
            get { return _teamCategory; }
            // Clears every toggle, then selects the one at the category's integer value, so
            // _tooglesArray needs an entry for each category value.
            set
            {
                _teamCategory = value;

                for (int i = 0; i < _tooglesArray.Count; i++)
                {
                    _tooglesArray[i].IsSelected = false;
                }

                _tooglesArray[(int) _teamCategory].IsSelected = true;
                // Does nothing until Initialize has run, because the refresh returns early while
                // _isInitialized is false.
                UpdateTeamsSliderContent();
            }
        }

        /// <summary>
        /// Set when the cup opens the list (GameManager.GoToTeamSelection); cleared when it is hidden.
        /// </summary>
        public bool StartsCup { get; set; }

        /// <summary>
        /// The player panel is hidden on every opening, but the data is built only once; later
        /// openings keep the last category and its rows.
        /// </summary>
        public void Initialize()
        {
            _uiController.PlayerInfoPanel.Hide();

            if (_isInitialized)
            {
                return;
            }

            // In auto-work mode no server provider is fetched.
            if (!_uiController.IsAutoWork)
            {
                _serverProviderGameLogick = Singleton<ApplicationController>.Instance.ServerProvider;
            }

            InitializeTeamsArrayData();
            _isInitialized = true;
            
            // Assigned after _isInitialized is set; in the other order the setter's refresh would
            // return early and leave the list empty.
            TeamCategory = PvPTeamTournamentCode.All;
        }

        public void Close()
        {
            _uiController.CloseScreen();
        }

        private void InitializeTeamsArray()
        {
        }

        /// <summary>
        /// Five arrays: all clubs first, then the four tournament lists; each toggle's TeamAmount
        /// gets the length of the array with the same index.
        /// </summary>
        private void InitializeTeamsArrayData()
        {
            _teamsArrayData = new List<int[]>();
            _teamsArrayData.Add(GetAllTeamIds());
            _teamsArrayData.Add(Singleton<ApplicationController>.Instance.PvPTeamsManager.ClubWorldCupTeamIds);
            _teamsArrayData.Add(Singleton<ApplicationController>.Instance.PvPTeamsManager.ChampionsLeagueTeamIds);
            _teamsArrayData.Add(Singleton<ApplicationController>.Instance.PvPTeamsManager.EuropaLeagueTeamIds);
            _teamsArrayData.Add(Singleton<ApplicationController>.Instance.PvPTeamsManager.CopaLibertadoresTeamIds);

            _tooglesArray[0].TeamAmount = _teamsArrayData[0].Length;
            _tooglesArray[3].TeamAmount = _teamsArrayData[3].Length;
            _tooglesArray[1].TeamAmount = _teamsArrayData[1].Length;
            _tooglesArray[2].TeamAmount = _teamsArrayData[2].Length;
            _tooglesArray[4].TeamAmount = _teamsArrayData[4].Length;
        }

        /// <summary>
        /// Copies the TeamId of each club in TeamsList order; an empty TeamsList gives an empty
        /// array.
        /// </summary>
        private int[] GetAllTeamIds()
        {
            int[] res = new int[_uiController.GetData.TeamsList.Count];

            for (int i = 0; i < res.Length; i++)
            {
                res[i] = _uiController.GetData.TeamsList[i].TeamId;
            }

            return res;
        }

        /// <summary>
        /// Resizes the row list to the category's count, then fills it. Example: 10 rows shown, new
        /// category has 6 ids: entries 6 to 9 are removed and children 6 to 9 deactivated;
        /// switching back to 10 ids reactivates and re-adds children 6 to 9.
        /// </summary>
        private void UpdateTeamsSliderContent()
        {
            if (!_isInitialized)
            {
                return;
            }

            int teamSelectInSliderCount = _teamsInSliderList.Count;
            int currentLeagueTeamCount = _teamsArrayData[(int) TeamCategory].Length;

            if (teamSelectInSliderCount < currentLeagueTeamCount)
            {
                if (!isTeamElementsCreated)
                {
                    for (int i = teamSelectInSliderCount; i < currentLeagueTeamCount; i++)
                    {
                        // Only the first growth instantiates rows from the prefab under the
                        // content parent.
                        _teamsInSliderList.Add(ObjectCreator<TeamSelectionElement>.CreateObjectWithComponent(
                            _teamSelectionElementPrefab, _contentParentTransform));
                        isTeamElementsCreated = true;
                    }
                }
                else
                {
                    for (int i = teamSelectInSliderCount; i < currentLeagueTeamCount; i++)
                    {
                        // Later growth takes child i, so it assumes child order matches list
                        // order.
                        _contentParentTransform.GetChild(i).gameObject.SetActive(true);
                        _teamsInSliderList.Add(_contentParentTransform.GetChild(i)
                            .GetComponent<TeamSelectionElement>());
                    }
                }
            }
            else if (teamSelectInSliderCount > currentLeagueTeamCount)
            {
                // Trailing list entries are dropped first, then the children with the same indices
                // are hidden.
                _teamsInSliderList.RemoveRange(currentLeagueTeamCount, teamSelectInSliderCount - currentLeagueTeamCount);
                for (int i = currentLeagueTeamCount; i < teamSelectInSliderCount; i++)
                {
                    _contentParentTransform.GetChild(i).gameObject.SetActive(false);
                }
            }

            // Every id must exist in TeamsList, because the result of Find is dereferenced for
            // Name and Ranking with no check.
            for (int i = 0; i < _teamsArrayData[(int) TeamCategory].Length; i++)
            {
                // Copied into a local so the click listener below captures this row's id; the Find
                // lambdas may use i because they run at once.
                int tempId = _teamsArrayData[(int) TeamCategory][i];

                _teamsInSliderList[i]._teamIcon.sprite = _uiController.GetContentProvider.GetTeamIcon(tempId);
                _teamsInSliderList[i]._teamName.text = _uiController.GetData.TeamsList
                    .Find(v => v.TeamId == _teamsArrayData[(int) TeamCategory][i]).Name;
                _teamsInSliderList[i]._teamPoints.text = string.Format("{0} pt", _uiController.GetData.TeamsList
                    .Find(v => v.TeamId == _teamsArrayData[(int) TeamCategory][i]).Ranking);

                // Rows are reused across categories, so the old listener is removed; otherwise one
                // click would also fire for the id the row showed earlier.
                _teamsInSliderList[i].SelectButton().onClick.RemoveAllListeners();
                _teamsInSliderList[i].SelectButton().onClick.AddListener(() => OnTeamSelected(tempId));
            }
        }

        /// <summary>
        /// Resets cup mode on hide, so a later opening that does not set StartsCup saves a club
        /// instead of starting a cup.
        /// </summary>
        private void OnDisable()
        {
            StartsCup = false;
        }

        private void OnTeamSelected(int teamID)
        {
            // Cup mode closes the screen and passes the id to the input handler, without saving it
            // or updating the teams manager.
            if (StartsCup)
            {
                Close();
                UIInputHandler.Instance.OnTeamSelectButtonClicked(teamID);
                return;
            }

            SaveCurrentTeamNumber(teamID);
            Singleton<ApplicationController>.Instance.PvPTeamsManager.UpdateTeam();
            
            // On first launch the tutorial is loaded and the first-launch flag stored as 1, and
            // the screen is not closed here.
            if (Singleton<ApplicationController>.Instance.FirstLaunch)
            {
                LevelLoader.Instance.LoadTutorial();
                PlayerPrefs.SetInt(FirstLaunchSaveKey, 1);
                return;
            }

            Close();
        }
        
        private void SaveCurrentTeamNumber(int value)
        {
            PlayerPrefs.SetInt(CurrentTeamNumberSaveKey, value);
        }

        /// <summary>
        /// The index selects the value at that position of Enum.GetValues, which sorts by
        /// underlying value; an index outside the enum's range throws.
        /// </summary>
        public void OnToogleButtonPressed(int index)
        {
            Array enumValues = Enum.GetValues(typeof(PvPTeamTournamentCode));
            TeamCategory = (PvPTeamTournamentCode) enumValues.GetValue(index);
        }

        /// <summary>
        /// PlayerPrefs key for the first-launch flag, set to 1 once the tutorial is loaded.
        /// </summary>
        private const string FirstLaunchSaveKey = "FIRST_LAUNCH";
    }
}
