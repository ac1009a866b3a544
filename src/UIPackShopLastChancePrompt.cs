/*
 * Asks whether the player still wants a pack whose offer is on its last chance. Interested returns
 * to packShopInfo. Not interested ends that offer, resets the offer time of each IAP that depends
 * on it, saves and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPackShopLastChancePrompt : UIForm
{
    public UIPackShopInfo packShopInfo;
    public IAPData iap;
    
    public void OnInterestedButtonClicked()
    {
        PopForm();
        packShopInfo.PushForm();
    }

    public void OnNotInterestedButtonClicked()
    {
        if (iap != null)
        {
            iap.RemoveLimitedOfferTime();

            for (int i = 0; i < InventoryData.instance.iaps.Count; i++)
            {
                IAPData current = InventoryData.instance.iaps[i];

                if (current.useIAPDependency && current.iapDependencyData == iap)
                {
                    current.ResetLimitedOfferTime();
                }
            }

            PlayerStats.instance.Save(false);
        }

        PopForm();
    }
}
