// Stand-in for the Tapjoy ad plug-in's TapjoyPlugin, which can't be had here: the ad service needs
// an Android device and a publisher account. A full-screen ad is always at hand; showing only logs
// and counts.
using System;
using UnityEngine;

/// <summary>
/// Calls to the ad service.
/// </summary>
public static class TapjoyPlugin
{
    /// <summary>
    /// Raised when a full-screen ad has been fetched.
    /// </summary>
    public static event Action getFullScreenAdSucceeded;

    /// <summary>
    /// How many full-screen ads were shown.
    /// </summary>
    public static int FullScreenAdsShown;

    /// <summary>
    /// How many times the offer wall was shown.
    /// </summary>
    public static int OffersShown;

    /// <summary>
    /// Fetches a full-screen ad and raises getFullScreenAdSucceeded at once.
    /// </summary>
    public static void GetFullScreenAd()
    {
        Debug.Log("TapjoyPlugin.GetFullScreenAd");
        var handler = getFullScreenAdSucceeded;
        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// Shows the fetched full-screen ad.
    /// </summary>
    public static void ShowFullScreenAd()
    {
        Debug.Log("TapjoyPlugin.ShowFullScreenAd");
        FullScreenAdsShown++;
    }

    /// <summary>
    /// Shows the offer wall.
    /// </summary>
    public static void ShowOffers()
    {
        Debug.Log("TapjoyPlugin.ShowOffers");
        OffersShown++;
    }

    /// <summary>
    /// Clears the counts and the handlers (for tests).
    /// </summary>
    public static void Reset()
    {
        FullScreenAdsShown = 0;
        OffersShown = 0;
        getFullScreenAdSucceeded = null;
    }
}
