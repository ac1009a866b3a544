/*
 * Compares the equipped weapon's current DPS with a stage. It shows the DPS value, a difficulty
 * label and colour from the stage's DPS band for that value, and the stage's required DPS. Setting
 * stage redraws, and so does enabling the object; nothing is drawn while stage is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDPSStageRecommended : MonoBehaviour
{
    private StageData _stage;
    public UIDps uiDps;
    public Text textRecommendation;
    public Text textDifficulty;

    public StageData stage
    {
        get
        {
            return _stage;
        }

        set
        {
            _stage  = value;
            UpdateInfo();
        }
    }

    void OnEnable()
    {
        UpdateInfo();
    }


    void UpdateInfo()
    {
        if(_stage != null)
        {
            // The cast requires equippedWeapon to hold a WeaponData.
            var weapon      = (WeaponData)PlayerStats.instance.equippedWeapon.item;
            int dpsValue    = weapon.GetCurrentDPS();
            StageData.DPSDifficulty DPSDifficulty = _stage.GetDPSDifficulty(dpsValue);
            uiDps.dpsValue          = dpsValue;
            uiDps.SetColor(DPSDifficulty.color);
            textDifficulty.color    = DPSDifficulty.color;
            textDifficulty.text     = DPSDifficulty.localizedName;
            textRecommendation.text = SmartLocalization.LanguageManager.Instance.GetTextValue("DpsRecommended") + ' ' + stage.dpsRequired;
        }
    }
}
