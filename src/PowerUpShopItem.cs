/*
 * Displays a power-up's name, description, icon and price. A click asks the currency manager to
 * spend that price, and a successful spend disables the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpShopItem : MonoBehaviour, ICurrencySpender {
	public Image itemImage;
	public Button button;
	public Text itemName;
	public Text itemDescription;
	public UICurrencyPrice itemPrice;

	private PowerUpData _data;

	/// <summary>
	/// The setter refreshes the display, so data assigned after instantiation shows at once.
	/// UpdateInfo does nothing while data is null.
	/// </summary>
	public PowerUpData data {
		get {
			return _data;
		}

		set {
			_data = value;
			UpdateInfo ();
		}
	}

	void OnEnable () {
		UpdateInfo ();
	}

	private void UpdateInfo () {
		if (_data != null) {
			
			itemName.text = _data.GetLocalizedName ();
			itemDescription.text = _data.GetLocalizedDescription ();
			itemImage.sprite = _data.icon;
			itemPrice.price = _data.price;
		}
	}

	public void OnClick () {
		CurrencyManager.instance.SpendCurrency (this, _data.price);
	}

	/// <summary>
	/// Spend result callback. On failure the button stays usable.
	/// </summary>
	public void DidSpend (bool success) {
		if (success) {
			button.enabled = false;
		}
	}
}
