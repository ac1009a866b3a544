/*
 * Lists an item's stats at max level as bars, followed by skill descriptions, and runs a timed
 * upgrade animation over those bars. RunUpgradeAnimation gives each bar a duration in proportion
 * to its upgrade. It then starts a coroutine that raises the pitch of a looping sound, clears
 * isRunningAnimation and raises onUpgradeItemStatsAnimationFinished. StopUpgradeAnimation halts
 * the run early without raising that event.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIItemStats : MonoBehaviour {

	public UIStatBar barPrefab;
    public UIItemSkillDescription itemSkillDescriptionPrefab;
    public bool showSkills = true;
	public bool showNextUpgrades = false;
	/// <summary>
	/// Bars built in level-up mode also get their help turned off.
	/// </summary>
	public bool isLevelUpAnimation = false;
	[HideInInspector]
	public bool isRunningAnimation = false;
	public AudioSource audioSourceUpgrade;
	private PlayerItemData _item;
    public PlayerItemData item
	{
		get
		{
            return _item;
		}
		set
		{
            _item = value;
			UpdateStats();
		}
	}

	private void OnEnable()
	{
		UpdateStats();
	}

    private void OnDisable()
    {
        // Stops the sound and clears the flag, so a panel disabled mid-animation is not left
        // reporting a running animation.
        audioSourceUpgrade.Stop();
        isRunningAnimation = false;
    }

    private void UpdateStats()
    {
        if (_item != null)
        {
            PlayerItemData.PlayerItemLevelStats stats = _item.GetStats(_item.maxLevel); // Monstra o status máximo, mesmo estando currentLevel < que maxLevel.
            // Rebuilds from scratch; bars and skills from an earlier item are destroyed first.
            transform.DestroyChildren();

            for (int i = 0; i < stats.stats.Length; i++)
            {
                PlayerItemData.PlayerItemStatValue statValue = stats.stats[i];
                // A stat whose max-level value is zero or negative gets no bar.
                if (statValue.value > 0)
                {
                    UIStatBar bar = Instantiate<UIStatBar>(barPrefab);
                    bar.transform.SetParent(transform, false);
                    bar.showNextUpgradeValue = showNextUpgrades;
                    bar.isLevelUpAnimation = isLevelUpAnimation;
                    bar.enableHelp = !isLevelUpAnimation;
                    bar.statType = statValue.statType;
                    bar.item = _item;
                }
            }
            if (showSkills)
            {
                for (int i = 0; i < _item.skills.Count; i++)
                {
                    PlayerItemData.PlayerItemSkill skill = _item.skills[i];
                    UIItemSkillDescription description = Instantiate<UIItemSkillDescription>(itemSkillDescriptionPrefab);
                    description.skill = skill;
                    description.transform.SetParent(transform, false);
                }
            }
        }
    }

	public void RunUpgradeAnimation(float animationDuration)
	{
		// The first pass finds the largest delta among the bars, and the second pass scales each
		// bar's time by it. Example: duration 2 with deltas 4 and 2 gives 2 and 1 seconds, so the
		// largest change takes the full time.
		float maxUpgrade = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			UIStatBar bar = transform.GetChild(i).GetComponent<UIStatBar>();
			if(bar != null)
			{
				maxUpgrade = Mathf.Max(bar.GetDeltaUpgrade(), maxUpgrade);
			}
		}
		// If no bar gains anything, there is no bar animation, no sound and no finished event.
		if(maxUpgrade > 0)
		{
            isRunningAnimation = true;
			for (int i = 0; i < transform.childCount; i++)
			{
				UIStatBar bar = transform.GetChild(i).GetComponent<UIStatBar>();
				if(bar != null)
				{
					int deltaUpgrade = bar.GetDeltaUpgrade();
					if(deltaUpgrade > 0)
					{
						bar.RunUpgradeAnimation(deltaUpgrade * animationDuration / maxUpgrade);
					}
				}
			}
            StartCoroutine(Animation(animationDuration));
		}
	}

    public void StopUpgradeAnimation()
    {
        audioSourceUpgrade.loop = false;
        // Stops the Animation coroutine, so a stopped run never raises the finished event.
        // Clearing loop lets the clip that is playing end on its own.
        StopAllCoroutines();
        for (int i = 0; i < transform.childCount; i++)
        {
            UIStatBar bar = transform.GetChild(i).GetComponent<UIStatBar>();
            if (bar != null)
            {
                bar.StopUpgradeAnimation();
            }
        }
        isRunningAnimation = false;
    }

    private IEnumerator Animation(float animationDuration)
    {
        audioSourceUpgrade.pitch = 0.5f;
        audioSourceUpgrade.loop = true;
        audioSourceUpgrade.Play();

        float elapsed = 0.0f;
        while (elapsed < animationDuration)
        {
            elapsed += Time.deltaTime;
            // Pitch rises from 0.5 to 1.5 across the duration. Lerp clamps its input, so overshoot
            // on the last frame stays at 1.5.
            audioSourceUpgrade.pitch = Mathf.Lerp(0.5f, 1.5f, (elapsed / animationDuration));
            yield return null;
        }
        audioSourceUpgrade.loop = false;

        isRunningAnimation = false;
        EventManager.instance.onUpgradeItemStatsAnimationFinished.Invoke();
    }
}
