/*
 * Displays one currency's amount and animates each change to it. While enabled, it listens to
 * onCurrencyChanged. When the amount differs from the last value shown, a glow fades out and the
 * text counts from the old value to the new one, both over 0.8 s. Start does the first sync and
 * sets _initialized; after that, each re-enable resyncs without animation.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICurrencyScore : MonoBehaviour
{
    public CurrencyData.Type currencyType;
    public bool showMax;
    public Text currencyQuantity;
    public CanvasGroup currencyGlow;
    private const float _animationTime = 0.8f;
    private bool _initialized;
    private int _previousValue;
    private Coroutine _changeCurrencyValueTextCoroutine;

    void Start()
    {
        var currency        = InventoryData.instance.GetCurrencyByType(currencyType);
        if (currency != null)
        {
            currencyQuantity.color = currency.color;
        }
        _previousValue = CurrencyManager.instance.GetCurrency(currencyType);
        SetQuantityTextValue(_previousValue);
        currencyGlow.gameObject.SetActive(false);
        UpdateStats();
        _initialized    = true;
    }

    void OnEnable ()
    {
        EventManager.instance.onCurrencyChanged.AddListener(OnCurrencyChanged);
        // OnEnable runs before Start on the first activation, so this guard leaves the first sync
        // to Start. Setting _previousValue first makes UpdateStats see no change, so a re-enable
        // jumps straight to the current value with no glow.
        if (_initialized)
        {
            _previousValue = CurrencyManager.instance.GetCurrency(currencyType);
            SetQuantityTextValue(_previousValue);
            currencyGlow.gameObject.SetActive(false);
            UpdateStats();
        }
    }

    void OnDisable()
    {
        EventManager.instance.onCurrencyChanged.RemoveListener(OnCurrencyChanged);
    }

    void OnCurrencyChanged(CurrencyData.Type t)
    {
        if (currencyType == t)
        {
            UpdateStats();
        }
    }

    void UpdateStats ()
    {
        var value = CurrencyManager.instance.GetCurrency(currencyType);

        if (value != _previousValue)
        {
            currencyGlow.gameObject.SetActive(true);
            // Kills any running fade without completing it, so each change restarts the glow from
            // full alpha.
            currencyGlow.DOKill(false);
            currencyGlow.alpha = 1;
            currencyGlow.DOFade(0, _animationTime);

            // Stopping the earlier count keeps two coroutines from writing the text at the same
            // time.
            if (_changeCurrencyValueTextCoroutine != null)
            {
                StopCoroutine(_changeCurrencyValueTextCoroutine);
            }
            // StartCoroutine runs the coroutine up to its first yield straight away. It therefore
            // captures the old _previousValue before the next line overwrites it.
            _changeCurrencyValueTextCoroutine = StartCoroutine(ChangeCurrencyValueText(value));
            _previousValue = value;
        }
    }

    private IEnumerator ChangeCurrencyValueText(int newValue)
    {
        int oldValue = _previousValue;
        float elapsed = 0f;
        while (elapsed <= _animationTime)
        {
            yield return null;
            elapsed += Time.deltaTime;
            // Example: counting from 100 to 200, at elapsed 0.4 the fraction is 0.5 and the text
            // shows 150. InverseLerp clamps at 1, so the last frame, after elapsed passes 0.8,
            // shows exactly 200.
            SetQuantityTextValue((int)Mathf.Lerp(oldValue, newValue, Mathf.InverseLerp(0f, _animationTime, elapsed)));
        }
    }

    private void SetQuantityTextValue(int value)
    {
        if (showMax)
        {
            // With showMax set, the text reads like "120/200".
            currencyQuantity.text = value.ToString() + '/' + CurrencyManager.instance.GetMaxCurrency(currencyType);
        }
        else
        {
            currencyQuantity.text = value.ToString();
        }
    }
}
