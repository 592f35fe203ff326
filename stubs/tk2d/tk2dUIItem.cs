// Stand-in for 2D Toolkit's tk2dUIItem, which can't be had here: 2D Toolkit is a paid Unity
// add-on. There is no touch handling: a click comes from SimulateClick.
using System;
using UnityEngine;

/// <summary>
/// A clickable UI item.
/// </summary>
public class tk2dUIItem : MonoBehaviour
{
    /// <summary>
    /// Raised when the item is clicked.
    /// </summary>
    public event Action OnClick;

    /// <summary>
    /// Clicks the item.
    /// </summary>
    public void SimulateClick()
    {
        if (OnClick != null)
        {
            OnClick();
        }
    }
}
