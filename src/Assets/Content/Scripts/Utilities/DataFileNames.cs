/*
 * Holds the save-file names and the root folder they are written under. Names with a leading slash
 * are appended straight onto the folder path; the teams-list name has neither a slash nor an
 * extension.
 */
using UnityEngine;

namespace Assets.Content.Scripts.Utilities
{
    public static class DataFileNames
    {
        public const string CupDataFileName = "/Cup_save.binary";
        public const string LeageDataFileName = "/Leage_save.binary";

        public const string AchievementsDataFileName = "/achievements.binary";
        public const string PlayerStatisticsDataFileName = "/stats.binary";

        public const string AllTeamsListFileName = "All_Teams";

        public static readonly string MainGameFolderName = Application.persistentDataPath;
    }
}
