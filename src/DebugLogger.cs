/*
 * Collects log text into one public string. It hooks Unity's log messages only when the helper
 * reports a development build, while AddLog appends in any build.
 */
using UnityEngine;

public class DebugLogger : MonoBehaviour
{
    public string stack = string.Empty;

    private void OnEnable()
    {
        if (PlayerPrefsHelper.IsDevelopmentBuild())
        {
            Application.logMessageReceived += HandleLog;
        }
    }

    private void OnDisable()
    {
        if (PlayerPrefsHelper.IsDevelopmentBuild())
        {
            Application.logMessageReceived -= HandleLog;
        }
    }

    /// <summary>
    /// Only the message is kept; the stack trace and log type are dropped.
    /// </summary>
    private void HandleLog(string logString, string stackTrace, LogType type)
    {        
        stack += "\n" + logString;
    }

    public void AddLog(string log)
    {
        stack += "\n" + log;
    }
}
