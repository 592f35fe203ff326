// Stand-in for the Google Play Games plug-in's GoogleGamesBinding, which can't be had here: the
// sign-in service needs an Android device and a Google account. It signs in at once and records
// what the game sends; every call is logged.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls to the sign-in service.
/// </summary>
public static class GoogleGamesBinding
{
    private class AchievementRecord
    {
        public bool Unlocked;
        public bool Incremented;
        public int Steps;
    }

    private static bool signedIn;
    private static readonly Dictionary<string, AchievementRecord> achievements = new Dictionary<string, AchievementRecord>();
    private static readonly List<string> achievementOrder = new List<string>();

    /// <summary>
    /// When set (by a test), sign-in is declined.
    /// </summary>
    public static bool DeclineSignIn;

    /// <summary>
    /// How many times the leaderboards were shown.
    /// </summary>
    public static int LeaderboardsShown;

    /// <summary>
    /// How many times the achievements were shown.
    /// </summary>
    public static int AchievementsShown;

    /// <summary>
    /// Every score submitted, by leaderboard id, in order.
    /// </summary>
    public static List<KeyValuePair<string, long>> SubmittedScores = new List<KeyValuePair<string, long>>();

    /// <summary>
    /// Every increment call, by achievement id, in order.
    /// </summary>
    public static List<KeyValuePair<string, int>> Increments = new List<KeyValuePair<string, int>>();

    /// <summary>
    /// Whether the player is signed in.
    /// </summary>
    public static bool GetIsSignedIn()
    {
        Debug.Log("GoogleGamesBinding.GetIsSignedIn: " + signedIn);
        return signedIn;
    }

    /// <summary>
    /// Signs in and raises OnSignInSucceeded, or OnSignInFailed when sign-in is declined.
    /// </summary>
    public static void DoSignIn()
    {
        if (DeclineSignIn)
        {
            Debug.Log("GoogleGamesBinding.DoSignIn: declined");
            signedIn = false;
            GoogleGamesManager.RaiseSignInFailed();
            return;
        }

        Debug.Log("GoogleGamesBinding.DoSignIn: signed in");
        signedIn = true;
        GoogleGamesManager.RaiseSignInSucceeded();
    }

    /// <summary>
    /// Shows the leaderboards.
    /// </summary>
    public static void DoShowAllLeaderboards()
    {
        Debug.Log("GoogleGamesBinding.DoShowAllLeaderboards");
        LeaderboardsShown++;
    }

    /// <summary>
    /// Shows the achievements.
    /// </summary>
    public static void DoShowAllAchievements()
    {
        Debug.Log("GoogleGamesBinding.DoShowAllAchievements");
        AchievementsShown++;
    }

    /// <summary>
    /// Submits a score to a leaderboard. Ignored when signed out.
    /// </summary>
    public static void DoSubmitScore(string leaderboardId, long score)
    {
        if (!SignedInFor("DoSubmitScore " + leaderboardId + " " + score))
        {
            return;
        }
        SubmittedScores.Add(new KeyValuePair<string, long>(leaderboardId, score));
    }

    /// <summary>
    /// Unlocks an achievement. Ignored when signed out.
    /// </summary>
    public static void DoUnlockAchievement(string id)
    {
        if (!SignedInFor("DoUnlockAchievement " + id))
        {
            return;
        }
        Record(id).Unlocked = true;
    }

    /// <summary>
    /// Adds steps to an incremental achievement. Ignored when signed out.
    /// </summary>
    public static void DoIncrementAchievement(string id, int steps)
    {
        if (!SignedInFor("DoIncrementAchievement " + id + " " + steps))
        {
            return;
        }
        var record = Record(id);
        record.Incremented = true;
        record.Steps += steps;
        Increments.Add(new KeyValuePair<string, int>(id, steps));
    }

    /// <summary>
    /// Raises OnAchievementsLoaded with every achievement recorded so far (false and none when
    /// signed out).
    /// </summary>
    public static void DoLoadAchievements()
    {
        var list = new List<GoogleAchievement>();
        if (!SignedInFor("DoLoadAchievements"))
        {
            GoogleGamesManager.RaiseAchievementsLoaded(false, list);
            return;
        }

        foreach (var id in achievementOrder)
        {
            var record = achievements[id];
            list.Add(new GoogleAchievement(id, record.Unlocked, !record.Incremented, record.Steps));
        }
        GoogleGamesManager.RaiseAchievementsLoaded(true, list);
    }

    /// <summary>
    /// Signs out and forgets everything, handlers included (for tests).
    /// </summary>
    public static void Reset()
    {
        Debug.Log("GoogleGamesBinding.Reset");
        signedIn = false;
        DeclineSignIn = false;
        LeaderboardsShown = 0;
        AchievementsShown = 0;
        SubmittedScores.Clear();
        Increments.Clear();
        achievements.Clear();
        achievementOrder.Clear();
        GoogleGamesManager.ClearHandlers();
    }

    private static bool SignedInFor(string call)
    {
        if (!signedIn)
        {
            Debug.Log("GoogleGamesBinding." + call + ": ignored, not signed in");
            return false;
        }
        Debug.Log("GoogleGamesBinding." + call);
        return true;
    }

    private static AchievementRecord Record(string id)
    {
        AchievementRecord record;
        if (!achievements.TryGetValue(id, out record))
        {
            record = new AchievementRecord();
            achievements.Add(id, record);
            achievementOrder.Add(id);
        }
        return record;
    }
}
