// Stand-in for the Google Play Games plug-in's GoogleGamesManager, which can't be had here: the
// sign-in service needs an Android device and a Google account. It holds the service's events,
// raised by the GoogleGamesBinding stand-in.
using System;
using System.Collections.Generic;

/// <summary>
/// Events the sign-in service raises.
/// </summary>
public static class GoogleGamesManager
{
    /// <summary>
    /// Raised when sign-in succeeds.
    /// </summary>
    public static event Action OnSignInSucceeded;

    /// <summary>
    /// Raised when sign-in fails or is declined.
    /// </summary>
    public static event Action OnSignInFailed;

    /// <summary>
    /// Raised with whether loading worked and the player's achievements.
    /// </summary>
    public static event Action<bool, List<GoogleAchievement>> OnAchievementsLoaded;

    internal static void RaiseSignInSucceeded()
    {
        var handler = OnSignInSucceeded;
        if (handler != null)
        {
            handler();
        }
    }

    internal static void RaiseSignInFailed()
    {
        var handler = OnSignInFailed;
        if (handler != null)
        {
            handler();
        }
    }

    internal static void RaiseAchievementsLoaded(bool success, List<GoogleAchievement> achievements)
    {
        var handler = OnAchievementsLoaded;
        if (handler != null)
        {
            handler(success, achievements);
        }
    }

    internal static void ClearHandlers()
    {
        OnSignInSucceeded = null;
        OnSignInFailed = null;
        OnAchievementsLoaded = null;
    }
}
