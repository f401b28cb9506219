/*
 * Static wrapper over Unity's Debug logging. WriteLog writes only while EnableLogs is true, and
 * WriteError only while EnableErrorLogs is true.
 */
using UnityEngine;

public static class GameLogger
{
    /// <summary>
    /// Process-wide switch; ApplicationController sets it to false in Awake.
    /// </summary>
    public static bool EnableLogs = true;
    public static bool EnableErrorLogs = true;

    public static void WriteLog(object message)
    {
        if (EnableLogs)
        {
            Debug.Log(message);
        }
    }

    public static void WriteLog(object message, Object context)
    {
        if (EnableLogs)
        {
            Debug.Log(message, context);
        }
    }

    public static void WriteError(object message)
    {
        if (EnableErrorLogs)
        {
            Debug.LogError(message);
        }
    }
}
