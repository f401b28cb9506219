/*
 * Holds an achievement's unlock threshold and point reward; Unlock marks it unlocked, adds its
 * points to the total score and reports it complete to the social platform.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

[Serializable]
public class Achievement
{
    private string _storeId;

    public Achievement(string id, AchievementType achievementType, int unlockNumber, int unlockPoints)
    {
        _storeId = id;
        AchievementType = achievementType;
        UnlockNumber = unlockNumber;
        UnlockPoints = unlockPoints;
        IsUnlocked = false;
    }

    public AchievementType AchievementType { get; private set; }
    public int UnlockNumber { get; private set; }
    public bool IsUnlocked { get; private set; }
    public int UnlockPoints { get; private set; }
    
    public void Unlock()
    {
        IsUnlocked = true;
        // IsUnlocked is not checked first, so each call adds UnlockPoints again.
        PlayerStatisticsHandler.IncrementTotalScore(UnlockPoints);
        // 100 means fully complete; the empty callback ignores the success result.
        Social.ReportProgress(_storeId, 100, success =>
        {
        });
    }
}
