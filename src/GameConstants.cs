/*
 * Holds only compile-time constants: on/off switches and show intervals for ads, social sharing,
 * analytics and the rate-this-app prompt, plus store links and preference key names.
 */
using UnityEngine;

public class GameConstants : MonoBehaviour
{
    #region Advertisement
    public const bool ADS_ENABLED = true;

    public const bool ADMOB_ENABLED		= true;
    public const bool REVMOB_ENABLED	= false;
    public const bool VUNGLE_ENABLED	= false;

    public const int VIDEO_SHOW_INTERVAL = 4;
    public const int INTERSTITIAL_SHOW_INTERVAL = 2;
    #endregion

    #region Communication
    public const bool FACEBOOK_ENABLED  = true;
    public const bool TWITTER_ENABLED   = true;
    #endregion

    #region Analytic
    public const bool ANALYTICS_ENABLED = true;
    #endregion

    #region RateThisApp
    public const bool RATE_THIS_APP_ENABLED	= true;

    public const string RATE_APP_URL_IOS = "";

    public const string RATE_APP_URL_GOOGLE = "https://play.google.com/store/apps/details?id=com.wellenor.swampfly";

    /// <summary>
    /// Chooses between the two Android store variants; the Amazon rate link beside it belongs to
    /// that variant.
    /// </summary>
    public const bool IS_AMAZON = false;
    public const string RATE_APP_URL_AMAZON = "http://www.amazon.com/gp/mas/dl/android?p=com.wellenor.swampfly_ama";

    /// <summary>
    /// Key strings for the rate prompt's later and never choices; renaming one leaves any value
    /// stored under the old key unread.
    /// </summary>
    public const string RATE_THIS_LATER_KEY	= "RATE_THIS_LATER";
    public const string RATE_THIS_NEVER_KEY	= "RATE_THIS_NEVER";
    #endregion

    public const string STORE_LINK = "http://smarturl.it/swamp-fly";
}
