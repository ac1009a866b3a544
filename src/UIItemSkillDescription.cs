/*
 * Shows one item skill as an icon plus a localized name built from the skill's value. Tapping the
 * icon opens UIStatHelp for that skill, with the button's interactability set from enableHelp.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemSkillDescription : MonoBehaviour
{
    private PlayerItemData.PlayerItemSkill _skill;
    public Image icon;
    public Text description;
    public Button statIconButton;

    /// <summary>
    /// Read only during a refresh, so a change takes effect on the next skill assignment or enable.
    /// </summary>
    public bool enableHelp = true;
    public PlayerItemData.PlayerItemSkill skill
    {
        get
        {
            return _skill;
        }
        set
        {
            _skill = value;
            UpdateInfo();
        }
    }

    private void OnEnable()
    {
        UpdateInfo();
    }

    private void UpdateInfo()
    {
        if (_skill != null)
        {
            icon.sprite = skill.data.icon;
            description.text = skill.data.GetLocalizedName(skill.value);
        }
        // Applied even when no skill is assigned.
        statIconButton.interactable = enableHelp;
    }

    public void OnSkillIconButtonClicked()
    {
        UIStatHelp.ShowSkillHelp(skill.data, icon.rectTransform);
    }
}
