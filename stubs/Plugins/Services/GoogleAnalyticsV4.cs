// Stands in for the Google Analytics v4 Unity plugin's prefab component: each hit is one log line.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LogScreen(string title)
    {
        Debug.Log($"[Analytics] screen {title}");
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log($"[Analytics] event {eventCategory}/{eventAction}/{eventLabel}/{value}");
    }
}
