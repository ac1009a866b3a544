/*
 * Counts down arg1 seconds of played time, failing at zero and completing on game victory unless
 * it has already failed.
 */
using UnityEngine;

public class MissionTimeAttack : Mission
{
    private int _seconds;
    
    private void OnEnable()
    {
        EventManager.instance.onGameVictory.AddListener(OnGameVictory);
    }

    private void OnDisable()
    {
        EventManager.instance.onGameVictory.RemoveListener(OnGameVictory);
    }

    private void OnGameVictory()
    {
        isComplete |= !isFailed;
    }
    
    private void Start()
    {
        _seconds = arg1;
    }
    
    private void Update()
    {
        var gameManager = GameManager.instance;
        // Clamped at 0. For example, 60 s with 12.3 elapsed gives 47.7, which CeilToInt shows as
        // 48.
        float value = Mathf.Max(0f, _seconds - gameManager.elapsedPlayedTime);
        isFailed |= (value <= 0f);
        string rightText = SmartLocalization.LanguageManager.Instance.GetTextValue("TimeSeconds");
        if (rightText != null && rightText.Length > 0)
        {
            // Only the first letter of the localized word is used as the unit suffix; missing or
            // empty text gives no suffix.
            rightText = rightText.Substring(0, 1);
        }
        else
        {
            rightText = string.Empty;
        }
        _progressionText = string.Format(": {0}{1}", Mathf.CeilToInt(value), rightText);
    }
}
