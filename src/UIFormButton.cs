/*
 * Multi-layout button: at Start it activates one of five layout roots for its type and applies
 * featured styling and optional localized text, while SetButtonText and SetPrice write to every
 * layout. Price layouts send clicks to the CurrencyManager with this button as ICurrencySpender,
 * and DidSpend fires spendCallback and the buy sound on success.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SmartLocalization;

[RequireComponent(typeof(Button))]
public class UIFormButton : MonoBehaviour, ICurrencySpender
{
	/// <summary>
	/// Each layout has a plain and a Featured value; Start maps both values of a pair to the same
	/// root, and only Featured values turn on shining and the featured sprite.
	/// </summary>
	public enum ButtonType
	{
		Text = 10,
		TextFeatured = 20,
		TextAndIcon = 30,
		TextAndIconFeatured = 40,
		TextAndPriceVertical = 50,
		TextAndPriceVerticalFeatured = 60,
		TextAndPriceHorizontal = 65,
		TextAndPriceHorizontalFeatured = 66,
		NoTextAndPrice = 70,
		NoTextAndPriceFeatured = 80
	}

	public ButtonType type = ButtonType.Text;

	public Sprite featuredButtonSprite;
	public Image featuredButtonImage;
	public Button button;
	public Transform normalRoot;
	public Text normalText;
	public Transform iconRoot;
	public Text iconText;
	public Image icon;
	public Transform textAndPriceVerticalRoot;
	public Text textAndPriceVerticalText;
	public UICurrencyPrice textAndPriceVerticalPrice;
	public Transform textAndPriceHorizontalRoot;
	public Text textAndPriceHorizontalText;
	public UICurrencyPrice textAndPriceHorizontalPrice;
	public Transform noTextAndPriceRoot;
	public UICurrencyPrice noTextAndPricePrice;
	public Transform shining;
	public UISoundClick soundClick;

	[Header("Localization")]
	public bool useTextLocalization;

	[ConditionalHide("useTextLocalization")]
	public string textLocalizationKey = string.Empty;

	/// <summary>
	/// Only listeners assigned in the Inspector count here: OnSpendClick checks
	/// GetPersistentEventCount, so listeners added only through AddListener do not enable spending.
	/// </summary>
	public UnityEvent spendCallback = new UnityEvent();

	private Button _button;
	public bool useGradientInFeaturedText = true;

	private void Awake()
	{
		_button = GetComponent<Button>();
	}

	// Use this for initialization
	private void Start()
	{
		// Exactly one root ends active; all five are set explicitly, so a root left enabled in the
		// prefab cannot stay visible.
		switch (type)
		{
			case ButtonType.Text:
			case ButtonType.TextFeatured:
				normalRoot.gameObject.SetActive(true);
				iconRoot.gameObject.SetActive(false);
				textAndPriceVerticalRoot.gameObject.SetActive(false);
				textAndPriceHorizontalRoot.gameObject.SetActive(false);
				noTextAndPriceRoot.gameObject.SetActive(false);
				break;

			case ButtonType.TextAndIcon:
			case ButtonType.TextAndIconFeatured:
				normalRoot.gameObject.SetActive(false);
				iconRoot.gameObject.SetActive(true);
				textAndPriceVerticalRoot.gameObject.SetActive(false);
				textAndPriceHorizontalRoot.gameObject.SetActive(false);
				noTextAndPriceRoot.gameObject.SetActive(false);
				break;

			case ButtonType.TextAndPriceVertical:
			case ButtonType.TextAndPriceVerticalFeatured:
				normalRoot.gameObject.SetActive(false);
				iconRoot.gameObject.SetActive(false);
				textAndPriceVerticalRoot.gameObject.SetActive(true);
				textAndPriceHorizontalRoot.gameObject.SetActive(false);
				noTextAndPriceRoot.gameObject.SetActive(false);
				break;

			case ButtonType.TextAndPriceHorizontal:
			case ButtonType.TextAndPriceHorizontalFeatured:
				normalRoot.gameObject.SetActive(false);
				iconRoot.gameObject.SetActive(false);
				textAndPriceVerticalRoot.gameObject.SetActive(false);
				textAndPriceHorizontalRoot.gameObject.SetActive(true);
				noTextAndPriceRoot.gameObject.SetActive(false);
				break;

			case ButtonType.NoTextAndPrice:
			case ButtonType.NoTextAndPriceFeatured:
				normalRoot.gameObject.SetActive(false);
				iconRoot.gameObject.SetActive(false);
				textAndPriceVerticalRoot.gameObject.SetActive(false);
				textAndPriceHorizontalRoot.gameObject.SetActive(false);
				noTextAndPriceRoot.gameObject.SetActive(true);
				break;
		}

		bool isFeatured = type == ButtonType.TextFeatured ||
		                  type == ButtonType.TextAndIconFeatured ||
		                  type == ButtonType.TextAndPriceVerticalFeatured ||
		                  type == ButtonType.TextAndPriceHorizontalFeatured ||
		                  type == ButtonType.NoTextAndPriceFeatured;
		shining.gameObject.SetActive(isFeatured);
		if (isFeatured)
		{
			featuredButtonImage.sprite = featuredButtonSprite;

			// The gradient is toggled on the four text components only when the button is
			// featured; non-featured buttons leave each UIGradient as the prefab had it.
			foreach (Text text in new Text[] { normalText, iconText, textAndPriceVerticalText, textAndPriceHorizontalText })
			{
				UIGradient gradient = text.GetComponent<UIGradient>();
				if (gradient != null)
				{
					gradient.enabled = useGradientInFeaturedText;
				}
			}
		}

		// This runs at Start, so text set earlier through SetButtonText is replaced by the
		// localized value.
		if (useTextLocalization)
		{
			SetButtonText(LanguageManager.Instance.GetTextValue(textLocalizationKey));
		}
	}

	public void SetButtonText(string text)
	{
		// All four text components get the same string regardless of type, so whichever root Start
		// activated shows it.
		normalText.text = iconText.text = textAndPriceVerticalText.text = textAndPriceHorizontalText.text = text;
	}

	public void SetPrice(CurrencyPrice price)
	{
		// All three price widgets share the price; OnSpendClick reads it from the vertical one,
		// which therefore also holds for horizontal and no-text types.
		textAndPriceVerticalPrice.price = textAndPriceHorizontalPrice.price = noTextAndPricePrice.price = price;
	}

	private void OnEnable()
	{
		// Only price types spend. Their generic click sound is turned off because OnSpendClick and
		// DidSpend play their own failure and buy sounds.
		if (type == ButtonType.TextAndPriceVertical ||
			type == ButtonType.TextAndPriceVerticalFeatured ||
			type == ButtonType.TextAndPriceHorizontal ||
			type == ButtonType.TextAndPriceHorizontalFeatured ||
			type == ButtonType.NoTextAndPrice ||
			type == ButtonType.NoTextAndPriceFeatured)
		{
			_button.onClick.AddListener(OnSpendClick);
			soundClick.enabled = false;
		}
	}

	private void OnDisable()
	{
		_button.onClick.RemoveListener(OnSpendClick);
	}

	private void OnSpendClick()
	{
		// Without a price or an Inspector-assigned callback the click does nothing, so no currency
		// is spent on a button with nothing to trigger.
		if (textAndPriceVerticalPrice.price != null && spendCallback.GetPersistentEventCount() > 0) 
		{
			// A false return plays the open sound instead of the buy sound; the success path is
			// handled in DidSpend.
			if (!CurrencyManager.instance.SpendCurrency(this, textAndPriceVerticalPrice.price.currency, textAndPriceVerticalPrice.price.quantity))
			{
				AudioManager.instance.guiSource.PlayOneShot(AudioManager.instance.audioClipUIButtonOpen);
			}
		}
	}

	public void DidSpend(bool success)
	{
		// With success false nothing happens; the callback and the buy sound run only on success.
		if (success)
		{
			spendCallback.Invoke();
			AudioManager.instance.guiSource.PlayOneShot(AudioManager.instance.audioClipUIButtonBuy);
		}
	}
}
