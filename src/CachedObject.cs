using System;
using UnityEngine;

/// <summary>
/// Cached object.
/// </summary>
public class CachedObject
{

    /// <summary>
    /// Gets or sets the game object.
    /// </summary>
    /// <value>The game object.</value>
    public GameObject GameObject
    {
        get;
        set;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is active.
    /// </summary>
    /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
    public bool IsActive
    {
        get
        {
            // This reads activeSelf, so an inactive parent is not taken into account. It throws if
            // GameObject is null.
            return GameObject.activeSelf;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is disable timeouted.
    /// </summary>
    /// <value><c>true</c> if this instance is disable timeouted; otherwise, <c>false</c>.</value>
    public bool IsDisableTimeouted
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the disable timeout.
    /// </summary>
    /// <value>The disable timeout.</value>
    public float DisableTimeout
    {
        // This is the remaining time in seconds. ObjectsCache.FixedUpdate counts it down only
        // while the object is active.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the start timeout.
    /// </summary>
    /// <value>The start timeout.</value>
    public float StartTimeout
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the timeout.
    /// </summary>
    /// <value>The timeout.</value>
    public float Timeout
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the on disable.
    /// </summary>
    /// <value>The on disable.</value>
    public Action OnDisable
    {
        // This runs once when the timeout expires, before the object is deactivated.
        get;
        set;
    }
}
