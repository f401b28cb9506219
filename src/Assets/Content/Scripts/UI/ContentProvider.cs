/*
 * Loads sprites and textures from Resources by joining a folder name with an id or name, and reads
 * team and country data from the database holder on the ApplicationController singleton. Each
 * loader returns what Resources.Load gives, which is null when no asset sits at that path. The
 * lookup methods need the database lists to be filled before they are called.
 */
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.System.ServerProvider.SQLite;

namespace Assets.Content.Scripts.UI
{
    using Logic;

    public class ContentProvider : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Sprite GetTeamIcon(int teamId)
        {
            // The path is the folder plus the id, so team 12 loads "Icons/12".
            return UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/" + teamId);
        }

        public UnityEngine.Sprite GetCountryFlag(string countryName)
        {
            return UnityEngine.Resources.Load<UnityEngine.Sprite>("UICountryFlags/" + countryName);
        }

        /// <summary>
        /// This overload uses a numeric id in the same folder as the name-based one, so flags can
        /// be found by either key.
        /// </summary>
        public UnityEngine.Sprite GetCountryFlag(int countryId)
        {
            return UnityEngine.Resources.Load<UnityEngine.Sprite>("UICountryFlags/" + countryId);
        }

        public UnityEngine.Texture GetPlayerModelTexture(int teamId)
        {
            return UnityEngine.Resources.Load<UnityEngine.Texture>("Uniform/Player/" + teamId);
        }

        public UnityEngine.Texture GetPlayerBootsTexture(int id)
        {
            return UnityEngine.Resources.Load<UnityEngine.Texture>("Uniform/Boots/" + id);
        }

        public UnityEngine.Texture GetPlayerSkinTexture(int id)
        {
            return UnityEngine.Resources.Load<UnityEngine.Texture>("Uniform/Skin/" + id);
        }

        public UnityEngine.Texture GetGoalkeeperModelTexture(int teamId)
        {
            return UnityEngine.Resources.Load<UnityEngine.Texture>("Uniform/Goalkeeper/" + teamId);
        }

        public string[] GetTeamNamesArray()
        {
            // The array is sized from the team list and filled in list order, so index i holds the
            // name of TeamsList[i].
            var array = new string[Singleton<ApplicationController>.Instance.DataBaseHolder.TeamsList.Count];

            for (int i = 0; i < array.Length; i++)
            {
                array[i] = Singleton<ApplicationController>.Instance.DataBaseHolder.TeamsList[i].Name;
            }
            return array;
        }

        public CountrysList[] GetCountriesArray()
        {
            return Singleton<ApplicationController>.Instance.DataBaseHolder.CountrysList.ToArray();
        }
        public string GetCountryName(int countryId)
        {
            // Returns the name of the first country whose countryId matches.
            return Singleton<ApplicationController>.Instance.DataBaseHolder.CountrysList.Find(x => x.countryId == countryId).name;
        }

        public string GetTeamName(int teamId)
        {
            // Starts empty, so a team id that is not in the list gives an empty string after a log
            // line.
            string name = string.Empty;
            var currentTeam = Singleton<ApplicationController>.Instance.DataBaseHolder.TeamsList.Find((v) => v.TeamId == teamId);
            if (currentTeam != null)
            {
                name = currentTeam.Name;
            }
            else
            {
                UnityEngine.Debug.Log(string.Format("[{0}][GetTeamName]ERROR:D currentTeam is null!", GetType().Name));
            }

            return name;
        }
    }
}
