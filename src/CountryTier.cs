/*
 * Decides whether interstitial ads may show, based on the user's flags, a stored country code and
 * campaign progress. Country codes fall into a top tier, a floor tier or neither.
 */
using UnityEngine;
using System.Collections.Generic;

public class CountryTier : MonoBehaviour
{
    /* Tier 1
     * 
     * United States
     * United Kingdom
     * France
     * Korea
     * Japan
     * Germany
     * Australia
     * Malaysia
     * Singapore
     */

    /* Tier 2
     * 
	 * Vietnam
	 * China
	 * Brazil
	 * Mexico
	 * Philippines
	 * Indonesia
	 * Russia
	 * India
	 * Turkey 
	 */

    private static List<string> _topTierCountries = new List<string>() { "US", "GB", "FR", "KR", "JP", "DE", "AU", "MY", "SG" };
    private static List<string> _floorTierCountries = new List<string>() { "VN", "CN", "BR", "MX", "PH", "ID", "RU", "IN", "TR" };

    /// <summary>
    /// Without a stored code this returns empty, which matches neither list, so the user is handled
    /// as the middle tier.
    /// </summary>
    private static string GetCountryCode()
    {

        if (PlayerPrefsHelper.ExistsKey(PlayerPrefsHelper.PrefType.CountryCode))
        {
            return PlayerPrefsHelper.GetString(PlayerPrefsHelper.PrefType.CountryCode);
        }

        return string.Empty;

    }

    private static bool IsTopTierCountry()
    {
        return _topTierCountries.Contains(GetCountryCode());
    }

    private static bool IsFloorTierCountry()
    {
        return _floorTierCountries.Contains(GetCountryCode());
    }

    /// <summary>
    /// Always false, whatever the user or country.
    /// </summary>
    public static bool CanShowSplashInterstitial()
    {
        return false;
    }

    public static bool CanShowGameOverInterstitialVideo()
    {
        // IsPirateUser is checked before IsPurchaserUser, so a user flagged as both still gets the
        // ad.
        if (PlayerStats.instance.IsPirateUser())
        {
            return true;
        }
        else if (PlayerStats.instance.IsPurchaserUser())
        {
            return false;
        }
        else
        {

            if (IsFloorTierCountry()) return true;

            StageData last = PlayerStats.instance.GetNextStageCampaignToComplete();

            // A null next stage allows the ad. Otherwise the region threshold is 4 for top tier
            // and 3 for the rest.
            if (last == null)
            {
                return true;
            }
            else if (IsTopTierCountry())
            {
                return last.campaign.region >= 4;
            }
            else
            {
                return last.campaign.region >= 3;
            }
        }
    }

    public static bool CanShowGameOverInterstitialBanner()
    {
        if (PlayerStats.instance.IsPirateUser())
        {
            return true;
        }
        else if (PlayerStats.instance.IsPurchaserUser())
        {
            return false;
        }
        else
        {

            StageData last = PlayerStats.instance.GetNextStageCampaignToComplete();

            // Floor tier unlocks earlier. For example, region 1 with order 3 allows the banner,
            // while region 1 with order 2 does not.
            if (IsFloorTierCountry())
                return last == null || last.campaign.region > 1 || last.campaign.order >= 3;

            return last == null || last.campaign.region >= 2;
        }
    }
}
