using UnityEngine;

#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#endif

public class GCAchievementIds
{
    public static string GOALSCORER_1 = "YOUR_GOALSCORER_1_ACHIEVEMENT_ID";
    public static string GOALSCORER_5 = "YOUR_GOALSCORER_5_ACHIEVEMENT_ID";
    public static string GOALSCORER_10 = "YOUR_GOALSCORER_10_ACHIEVEMENT_ID";
    public static string GOALSCORER_20 = "YOUR_GOALSCORER_20_ACHIEVEMENT_ID";
    public static string GOALSCORER_50 = "YOUR_GOALSCORER_50_ACHIEVEMENT_ID";
    public static string GOALSCORER_100 = "YOUR_GOALSCORER_100_ACHIEVEMENT_ID";
}
