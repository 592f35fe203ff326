// Stand-in for the Google Play Games plug-in's GoogleAchievement, which can't be had here: the
// sign-in service needs an Android device and a Google account. It is what the GoogleGamesBinding
// stand-in has recorded for one achievement.

/// <summary>
/// One achievement as the sign-in service knows it.
/// </summary>
public class GoogleAchievement
{
    private readonly string id;
    private readonly bool unlocked;
    private readonly bool standard;
    private readonly int steps;

    internal GoogleAchievement(string id, bool unlocked, bool standard, int steps)
    {
        this.id = id;
        this.unlocked = unlocked;
        this.standard = standard;
        this.steps = steps;
    }

    /// <summary>
    /// The achievement's id.
    /// </summary>
    public string GetAchievementId()
    {
        return id;
    }

    /// <summary>
    /// Whether it is a standard (not incremental) achievement.
    /// </summary>
    public bool IsStandardAchievement()
    {
        return standard;
    }

    /// <summary>
    /// Whether it is unlocked.
    /// </summary>
    public bool IsUnlocked()
    {
        return unlocked;
    }

    /// <summary>
    /// The steps made so far.
    /// </summary>
    public int GetCurrentSteps()
    {
        return steps;
    }
}
