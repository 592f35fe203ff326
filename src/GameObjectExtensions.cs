using UnityEngine;

/// <summary>
/// Game object extensions.
/// </summary>
public static class GameObjectExtensions
{
    /// <summary>
    /// Sets the active recursively.
    /// </summary>
    /// <param name="gameObject">Game object.</param>
    /// <param name="val">If set to <c>true</c> value.</param>
    public static void SetActiveRecursively(this GameObject gameObject, bool val)
    {
        // The object is set first, then every descendant depth-first, so each child's own
        // activeSelf ends up equal to val.
        gameObject.SetActive(val);
        for(int i = 0; i < gameObject.transform.GetChildCount(); i++)
        {
            gameObject.transform.GetChild(i).gameObject.SetActiveRecursively(val);
        }
    }
}
