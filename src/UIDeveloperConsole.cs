/*
 * Debug console that mirrors the save manager's debug logger text into a Text field, refreshed
 * every second while enabled. It can also clear the log or append a check of all stage data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDeveloperConsole : MonoBehaviour
{
    public Text textConsole;

    void OnEnable()
    {
        textConsole.text    = string.Empty;
        // The polling coroutine ends when the object is deactivated and restarts here on each
        // enable.
        StartCoroutine(CheckDebugLog());
    }

    IEnumerator CheckDebugLog()
    {
        while(true)
        {
            textConsole.text = SaveGameManager.instance.debugLogger.stack;
            yield return new WaitForSeconds(1f);
        }
    }

    void ClearLog()
    {
        // Clears the shared logger text as well as the display; otherwise the next poll would
        // bring the old text back.
        SaveGameManager.instance.debugLogger.stack  = string.Empty;
        textConsole.text                            = string.Empty;
    }

    void AddLog(string log)
    {
        SaveGameManager.instance.debugLogger.stack += log;
    }

    public void OnClearButtonClicked()
    {
        ClearLog();
    }

    public void OnCheckStagesButtonClicked()
    {
        // The leading newline separates this report from earlier log text. Stages whose error is
        // null or empty add nothing, and a closing message follows the list.
        string log      = "\n";
        var allStages   = InventoryData.instance.GetAllStages();
        for(int i = 0; i < allStages.Count; ++i)
        {
            var stage    = allStages[i];
            string error = stage.CheckErrors();
            if (error != null && error.Length > 0)
            {
                log += error + "\n";
            }
        }
        log += "Comprobación terminada";
        AddLog(log);
    }
}
