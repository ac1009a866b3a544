/*
 * Shows one stat, picked by statType, as a name, an icon, value texts and up to three sliders:
 * current, next upgrade and max. If an item is set, the values come from that item's stats at its
 * current, next and maximum level. Without an item, they come from the player's total equipped
 * stats and the highest value the equipped gear can reach. Setting item or enabling the bar
 * recomputes everything. RunUpgradeAnimation slides the current bar toward the next value, and the
 * icon button opens UIStatHelp.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIStatBar : MonoBehaviour
{
    public StatData.Type statType;
    
    public Text statName;
    public Image statIcon;
    public Button statIconButton;
    public Button statContainerButton;

    public Text maxText;
    public Slider maxSlider;
    
    public Transform nextUpgradeSymbol;
    public Text nextUpgradeText;
    public Slider nextUpgradeSlider;
    
    public Text currentText;
    public Slider currentSlider;

    public TweenScaleLoop upgradeScaleEffect;
    private Vector3 _origScale;

    public bool showNextUpgradeValue;
    public bool isLevelUpAnimation;
    
    public bool showAsAdditive = true;
    public bool enableHelp = true;

    private PlayerItemData _item;
    private PlayerItemData.PlayerItemStatValue _currentValue;
    private PlayerItemData.PlayerItemStatValue _nextValue;
    private PlayerItemData.PlayerItemStatValue _maxValue;
    
    private Coroutine _animateCoroutine;

    public PlayerItemData item
    {
        get
        {
            return _item;
        }
        set
        {
            // The setter refreshes right away, so assigning an item is enough to redraw the bar.
            _item = value;
            UpdateStats();
        }
    }

    private void OnEnable()
    {
        UpdateStats();
    }

    public void UpdateStats()
    {
        if (_item != null)
        {
            PlayerStats.PlayerItemProgress progress = _item.GetProgress();
            // During a level-up animation the progress has already gone up, so the previous level
            // is shown as current. For example, progress level 5 gives level 4 and nextLevel 5.
            int level = isLevelUpAnimation ? progress.level - 1 : progress.level;
            // Clamping at maxLevel makes next equal current on a maxed item, so GetDeltaUpgrade
            // returns 0.
            int nextLevel = Mathf.Min(level + 1, _item.maxLevel);
            PlayerItemData.PlayerItemLevelStats stats = _item.GetStats(level);
            PlayerItemData.PlayerItemLevelStats nextStats = _item.GetStats(nextLevel);
            PlayerItemData.PlayerItemLevelStats maxStats = _item.GetStats(_item.maxLevel);
            _currentValue = stats.GetStatByType(statType);
            _nextValue = nextStats.GetStatByType(statType);
            _maxValue = maxStats.GetStatByType(statType);

            // The next value shows only when requested and the item is below max. The max value
            // shows only when next is not requested and the item has more than one level.
            bool showNextStats = showNextUpgradeValue && level < _item.maxLevel;
            bool showMaxStats = !showNextUpgradeValue && _item.maxLevel > _item.minLevel;
            UpdateStats(showNextStats, showMaxStats);
        }
        else
        {
            PlayerItemData.PlayerItemLevelStats stats = PlayerStats.instance.GetEquippedStats();
            PlayerItemData.PlayerItemStatValue value = stats.GetStatByType(statType);
            PlayerItemData.PlayerItemStatValue maxValue = PlayerStats.instance.GetMaxEquippedPossibleStatValue(statType);
            // Without an item, next equals current, so no upgrade delta is shown or returned.
            _currentValue = _nextValue = value;
            _maxValue = maxValue;
            UpdateStats(false, false);
        }
        statIconButton.interactable = statContainerButton.interactable = enableHelp;
    }

    private void UpdateStats(bool showNextStats, bool showMaxStats)
    {
        StatData data = InventoryData.instance.GetStatByType(statType);
        if (data != null)
        {
            statName.text = data.GetLocalizedName();
            statIcon.sprite = data.icon;
            // "+" is added only for additive stats and only while showAsAdditive is on; "%"
            // depends only on the stat's isPercentage.
            string prefixSymbol = data.isAdditive && showAsAdditive ? "+" : string.Empty;
            string suffixSymbol = data.isPercentage ? "%" : string.Empty;
            // minValue holds the result of GetMaxStatValueByType and is the denominator for
            // maxSlider. For example, max 80 and minValue 100 give maxSlider 0.8. Then current 40
            // gives currentSlider 40/80*0.8 = 0.4, and next 60 gives 0.6. A null minValue makes
            // maxSlider 1.
            PlayerItemData.PlayerItemStatValue minValue = PlayerStats.instance.GetMaxStatValueByType(statType);
           
			bool soloShowDashes = false;
			// A FireShootsPerMinute value of 2 or less is shown as N/A, with every slider at zero.
			if (data.type == StatData.Type.FireShootsPerMinute && _currentValue != null && _currentValue.value <= 2) {
					soloShowDashes = true;
			}
			
			if (_currentValue != null && _nextValue != null && _maxValue != null)
            {
				if(soloShowDashes) {
					maxText.text = string.Empty;
					maxSlider.value = 0;
					currentText.text = "N/A";
					currentSlider.value = 0;
					nextUpgradeSlider.value = 0;
					nextUpgradeText.text = "N/A";
				} else {
					maxText.text = "/" + prefixSymbol + _maxValue.value + suffixSymbol;
					maxSlider.value = minValue != null ? ((float)_maxValue.value / (float)minValue.value) : 1;
					currentText.text = prefixSymbol + _currentValue.value + suffixSymbol;
					// The float casts keep the division from truncating to an integer.
					currentSlider.value = ((float)_currentValue.value / (float)_maxValue.value) * maxSlider.value;
					nextUpgradeSlider.value = ((float)_nextValue.value / (float)_maxValue.value) * maxSlider.value;
					nextUpgradeText.text = string.Format("{0}", _nextValue.value);
				}
            }
            
            // Visibility is updated even when a value is null and the texts were left unchanged.
            nextUpgradeSymbol.gameObject.SetActive(showNextStats);
            nextUpgradeText.gameObject.SetActive(showNextStats);
            nextUpgradeSlider.gameObject.SetActive(showNextStats);
            maxText.gameObject.SetActive(showMaxStats);
            maxSlider.gameObject.SetActive(showMaxStats);
        }
    }

    public int GetDeltaUpgrade()
    {
        if (_currentValue != null && _nextValue != null)
        {
            // For example, current 40 and next 60 return 20.
            return _nextValue.value - _currentValue.value;
        }
        return 0; 
    }

    public void RunUpgradeAnimation(float duration)
    {
        if (_item != null)
        {
            // The scale is saved so it can be restored when the looping scale tween is switched
            // off at the end of the animation.
            _origScale = transform.localScale;
            upgradeScaleEffect.enabled = true;
            _animateCoroutine = StartCoroutine(AnimateCoroutine(duration));
        }
    }

    public void StopUpgradeAnimation()
    {
        // Stopping early leaves the scale effect running and the scale unrestored, because that
        // cleanup happens only when AnimateCoroutine completes.
        if (_animateCoroutine != null) StopCoroutine(_animateCoroutine);
        _animateCoroutine = null;
    }

    private IEnumerator AnimateCoroutine(float duration)
    {
        float elapsed = 0;
        float currentSliderInitValue = currentSlider.value;
        while (elapsed < duration)
        {
            yield return null;
            elapsed += Time.deltaTime;
            // t runs from 0 to 1 over the duration. The text is rounded up, so going from 40 to 60
            // shows 50 at t 0.5 and 51 at t 0.51. It drops the prefix and suffix while the
            // animation runs.
            float t = Mathf.InverseLerp(0, duration, elapsed);
            currentSlider.value = Mathf.Lerp(currentSliderInitValue, nextUpgradeSlider.value, t);
            currentText.text = Mathf.CeilToInt(Mathf.Lerp(_currentValue.value, _nextValue.value, t)).ToString();
        }
        upgradeScaleEffect.enabled = false;
        transform.localScale = _origScale;
    }
    
    public void OnStatIconButtonClicked()
    {
        UIStatHelp.ShowStatHelp(statType, statIcon.rectTransform);
    }
}
