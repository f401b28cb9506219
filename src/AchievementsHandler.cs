/*
 * Keeps the player's achievement list in a static list, built from a whitespace-separated resource
 * file and saved with a binary formatter through DataManagingUtility. InitializeAchievementsData
 * must run first: it loads the saved list and, if there is none or its size differs from the
 * expected count, rebuilds the list from resources and saves it. ParseAchievements then unlocks
 * matching entries as game values change, and writes the whole list back after each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Content.Scripts.Utilities;
using UnityEngine.SocialPlatforms;

public static class AchievementsHandler
{
    /// <summary>
    /// LoadAchievements replaces this list outright, so any reference taken before loading points
    /// at the old list.
    /// </summary>
    private static List<Achievement> _achievements = new List<Achievement>();
    private static bool _areActive = true;
    private const string GooglePlayIdsFilePath = "AchievementsData/GooglePlayIds";
    private const string AppStoreIdsFilePath = "AchievementsData/AppStoreIds";
    /// <summary>
    /// Expected number of achievements. A saved list of any other size is rebuilt from resources,
    /// which also resets its unlocked state.
    /// </summary>
    private static int _achievementsCount = 15;
    private static TextAsset _googlePlayIds;
    private static TextAsset _appStoreIds;

    public static void ShowAchievementsUI()
    {
        // The platform UI opens only for a signed-in local user; otherwise the call does nothing.
        if (!Social.localUser.authenticated)
            return;
        Social.ShowAchievementsUI();
    }

    #region API functions

    public static void ParseAchievements(AchievementType achievementType, int currentValue)
    {
        // Unlocks every still-locked achievement of this type whose UnlockNumber is at or below
        // currentValue. For example, a value of 12 against locked thresholds 1, 5, 10 and 20
        // unlocks the first three in one call.
        var achievement = _achievements.FindAll(v =>
            v.IsUnlocked == false && v.AchievementType == achievementType && v.UnlockNumber <= currentValue);
        achievement.ForEach(v => v.Unlock());
        // Saves on every call, even when nothing was unlocked.
        SaveAchievements();
    }

    #endregion

    #region Data manager

    public static void InitializeAchievementsData()
    {
        if (AchievementsExist())
        {
            LoadAchievements();
            if (_achievements.Count == _achievementsCount)
                return;
        }

        CreateAchievements();
        SaveAchievements();
    }

    private static void CreateAchievements()
    {
        _achievements.Clear();
        InitializeIds();
        // Builds the list from the Google Play id file's text. If that asset failed to load,
        // reading .text throws NullReferenceException, because InitializeIds only logs the
        // failure.
        AddAchievement(ConvertIdsToAchievements(_googlePlayIds.text));
    }

    private static void InitializeIds()
    {
        _googlePlayIds = DataManagingUtility<TextAsset>.LoadDataFromResources<TextAsset>(GooglePlayIdsFilePath);
        _appStoreIds = DataManagingUtility<TextAsset>.LoadDataFromResources<TextAsset>(AppStoreIdsFilePath);

        if (_appStoreIds == null || _googlePlayIds == null)
            GameLogger.WriteLog("Can't load Achievements Ids from resources!");
    }

    private static IEnumerable<Achievement> ConvertIdsToAchievements(string ids)
    {
        // Empty tokens are kept, so records must be separated by single spaces or line breaks.
        // Each record is four tokens: an id, the type as an integer, then two integers for the
        // Achievement constructor.
        var achievementsIs = ids.Split(new[] {"\r\n", "\n", " "}, StringSplitOptions.None);
        var achievements = new List<Achievement>();

        if (achievementsIs.Length < 4)
        {
            GameLogger.WriteLog("Can't read achievements data!");
            return new List<Achievement>();
        }

        for (var i = 0; i < achievementsIs.Length; i += 4)
        {
            // Stops when only one token remains, which drops the empty token left by a trailing
            // newline. One record followed by a newline splits into five tokens, so at i = 4 the
            // loop ends with a single achievement.
            if (i >= achievementsIs.Length - 1)
                break;
            achievements.Add(
                new Achievement(achievementsIs[i], (AchievementType) int.Parse(achievementsIs[i + 1]),
                    int.Parse(achievementsIs[i + 2]),
                    int.Parse(achievementsIs[i + 3])));
        }

        return achievements;
    }

    private static void AddAchievement(IEnumerable<Achievement> achievement)
    {
        _achievements.AddRange(achievement);
    }

    private static void SaveAchievements()
    {
        DataManagingUtility<List<Achievement>>.SaveDataWithBinarryFormatter(_achievements, DataFileNames.AchievementsDataFileName);
    }

    private static void LoadAchievements()
    {
        _achievements =
            DataManagingUtility<List<Achievement>>.LoadDataWithBinarryFormatter(DataFileNames.AchievementsDataFileName);
    }

    public static void DeleteAchievementsData()
    {
        DataManagingUtility<List<Achievement>>.ClearData(DataFileNames.AchievementsDataFileName);
    }

    private static bool AchievementsExist()
    {
        return DataManagingUtility<List<Achievement>>.DataExists(DataFileNames.AchievementsDataFileName);
    }

    #endregion
}
