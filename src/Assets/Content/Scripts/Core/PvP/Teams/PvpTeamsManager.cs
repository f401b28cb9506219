/*
 * Loads per-tournament team id lists from resource text files, builds Team objects from the
 * application's database team list, and tracks the player's own team from PlayerPrefs. Initialize
 * must be called before any other member: it marks the GameObject to survive scene loads, builds
 * the lists once, then resolves MyTeam. GetRandomTeamId draws a tournament at weighted random and
 * returns an id from that tournament's list that differs from the player's. UpdateTeam re-reads
 * the saved team id after it has been changed.
 */
using System;
using System.Linq;
using Assets.Content.Scripts.Core.PvP.Common;
using Assets.Content.Scripts.System;
using UnityEngine;
using Assets.Content.Scripts.Utilities;
using Random = UnityEngine.Random;

namespace Assets.Content.Scripts.Core.PvP.Teams
{
    public class PvPTeamsManager : MonoBehaviour
    {
        /// <summary>
        /// Random.Range with ints excludes the upper limit, so each draw falls between 0 and 99.
        /// </summary>
        private const int TeamTournamentsPossibilityfactorUpperLimit = 100;
        /// <summary>
        /// Divisors tried in turn by GetTeamTournamentType. A draw divisible by the current divisor
        /// selects that index.
        /// </summary>
        private readonly int[] _teamsPossibilityFactors = {2, 3, 7};
        private Team[] _allTeams;
        private const string CurrentTeamNumberSaveKey = "CURRENT_TEAM";
        private const string ChampionsLeagueTeamIdsFilePath = "TournamentTeamsList/CHTeamIds";
        private const string EuropaLeagueTeamIdsFilePath = "TournamentTeamsList/ELTeamIds";
        private const string ClubWorldCupTeamIdsFilePath = "TournamentTeamsList/CWCTeamIds";
        private const string CopaLibertadoresTeamIdsFilePath = "TournamentTeamsList/CLTeamIds";
        /// <summary>
        /// Makes repeated Initialize calls skip the file and database loading and only re-resolve
        /// the player's team.
        /// </summary>
        private bool _allTeamsAreInitialized;

        public int[] ChampionsLeagueTeamIds { get; private set; }
        public int[] EuropaLeagueTeamIds { get; private set; }
        public int[] ClubWorldCupTeamIds { get; private set; }
        public int[] CopaLibertadoresTeamIds { get; private set; }
        public Team MyTeam { get; private set; }
        public int MyTeamId { get; private set; }

        public void Initialize()
        {
            DontDestroyOnLoad(gameObject);
            if (!_allTeamsAreInitialized)
                CreateTeamsList();
            SetMyTeam();
        }

        public Team GetTeam(int teamId)
        {
            // Linear search that returns the default Team value when no id matches.
            return _allTeams.ToList().Find(v => v.TeamId == teamId);
        }

        public int GetRandomTeamId()
        {
            var id = 0;
            var teamIds = GetTeamIds(GetTeamTournamentType());

            // Redraws until the id differs from the player's own, so the chosen list must hold at
            // least one other id or the loop never ends.
            do
            {
                id = teamIds[Random.Range(0, teamIds.Length)];
            } while (id == MyTeamId);

            return id;
        }

        public void UpdateTeam()
        {
            SetMyTeam();
        }

        private PvPTeamTournamentCode GetTeamTournamentType()
        {
            var counter = 0;
            while (true)
            {
                // Takes a fresh draw for each divisor in the cycle 2, 3, 7, repeating the cycle
                // until one divides its draw. For example, a first draw of 45 fails for 2 and a
                // second draw of 42 passes for 3, so counter is 1 and the result is
                // (PvPTeamTournamentCode)2. A draw of 0 passes at once. The result is always 1, 2
                // or 3.
                var probability = Random.Range(0, TeamTournamentsPossibilityfactorUpperLimit);
                if (counter > _teamsPossibilityFactors.Length - 1)
                    counter = 0;
                if (probability %  _teamsPossibilityFactors[counter] == 0)
                    break;
                counter++;
            }

            return (PvPTeamTournamentCode) (counter + 1);
        }

        private int[] GetTeamIds(PvPTeamTournamentCode teamTournamentCode)
        {
            // Returns the stored array for the chosen code; CopaLibertadores and All fall through
            // to null.
            switch (teamTournamentCode)
            {
                case PvPTeamTournamentCode.ChampionsLeague:
                    return ChampionsLeagueTeamIds;
                case PvPTeamTournamentCode.EuropaLeague:
                    return EuropaLeagueTeamIds;
                case PvPTeamTournamentCode.ClubWorldCup:
                    return ClubWorldCupTeamIds;
                case PvPTeamTournamentCode.CopaLibertadores:
                    break;
                case PvPTeamTournamentCode.All:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("teamTournamentCode", teamTournamentCode, null);
            }

            return null;
        }
        
        private void CreateTeamsList()
        {
            LoadTournamentsTeamIds();
            
            InitializeAllTeamsArray();
        }

        private void LoadTournamentsTeamIds()
        {
            // Each file must hold only integers separated by single spaces or line breaks.
            // StringSplitOptions.None keeps empty tokens, and int.Parse in
            // ConvertStringArrayToIntArray throws FormatException on them.
            ChampionsLeagueTeamIds = ConvertStringArrayToIntArray(
                DataManagingUtility<TextAsset>.LoadDataFromResources<TextAsset>(ChampionsLeagueTeamIdsFilePath).text
                    .Split(new[] {"\r\n", "\n", " "}, StringSplitOptions.None));
            EuropaLeagueTeamIds = ConvertStringArrayToIntArray(
                DataManagingUtility<TextAsset>.LoadDataFromResources<TextAsset>(EuropaLeagueTeamIdsFilePath).text
                    .Split(new[] {"\r\n", "\n", " "}, StringSplitOptions.None));
            ClubWorldCupTeamIds = ConvertStringArrayToIntArray(
                DataManagingUtility<TextAsset>.LoadDataFromResources<TextAsset>(ClubWorldCupTeamIdsFilePath).text
                    .Split(new[] {"\r\n", "\n", " "}, StringSplitOptions.None));
            CopaLibertadoresTeamIds = ConvertStringArrayToIntArray(
                DataManagingUtility<TextAsset>.LoadDataFromResources<TextAsset>(CopaLibertadoresTeamIdsFilePath).text
                    .Split(new[] {"\r\n", "\n", " "}, StringSplitOptions.None));
        }

        private void InitializeAllTeamsArray()
        {
            // Builds one new Team per database entry, in the same order, from its id, name, short
            // name and difficulty.
            var teamsList = Singleton<ApplicationController>.Instance.DataBaseHolder.TeamsList;
            _allTeams = new Team[teamsList.Count];
            for (var i = 0; i < _allTeams.Length; i++)
                _allTeams[i] = new Team(teamsList[i].TeamId, teamsList[i].Name, teamsList[i].ShortName,
                    teamsList[i].Difficulty);
            _allTeamsAreInitialized = true;
        }

        private int[] ConvertStringArrayToIntArray(string[] sourceArray)
        {
            var intArray = new int[sourceArray.Length];
            for (var i = 0; i < sourceArray.Length; i++)
                intArray[i] = int.Parse(sourceArray[i]);
            return intArray;
        }

        private void SetMyTeam()
        {
            LoadMyTeamId();

            // Resolves the id against _allTeams. An id with no matching team leaves MyTeam at the
            // default value.
            MyTeam = _allTeams.ToList().Find(v => v.TeamId == MyTeamId);
        }

        private void LoadMyTeamId()
        {
            if (!PlayerPrefs.HasKey(CurrentTeamNumberSaveKey))
            {
                // With no saved choice, the lowest team id is used. Min throws if the database
                // team list was empty.
                MyTeamId = _allTeams.Min(v => v.TeamId);
                return;
            }

            MyTeamId = PlayerPrefs.GetInt(CurrentTeamNumberSaveKey);
        }
    }
}
