// Stand-in for the attribution service: logs the events it would send; nothing leaves the game.
using UnityEngine;


/// <summary>
/// Attribution events.
/// </summary>
public static class AppsFlyerManager
{
	public static void SendFinishRegionEvent(int region)
	{
		Send("finish_region", "region=" + region);
	}

	public static void SendFinishTutorialEvent()
	{
		Send("finish_tutorial", string.Empty);
	}

	public static void SendPurchaseIAPEvent(RealCurrency price)
	{
		Send("purchase", string.Format("product={0} revenue={1} currency={2}", price.ident, price.quantity, price.currencyType));
	}

	private static void Send(string eventName, string parameters)
	{
		Debug.Log("[AppsFlyerManager] Would send " + eventName + " " + parameters);
	}
}
