// Stand-in for 2D Toolkit's tk2dUIScrollableArea, which can't be had here: 2D Toolkit is a paid
// Unity add-on. It keeps its settings; it does not scroll.
using UnityEngine;

/// <summary>
/// A scrollable area holding its content under one object.
/// </summary>
public class tk2dUIScrollableArea : MonoBehaviour
{
    /// <summary>
    /// The axis the area scrolls along.
    /// </summary>
    public enum Axes
    {
        XAxis,
        YAxis,
    }

    /// <summary>
    /// The parent of the scrolled content.
    /// </summary>
    public GameObject contentContainer;

    /// <summary>
    /// The axis the area scrolls along.
    /// </summary>
    public Axes scrollAxes = Axes.YAxis;

    /// <summary>
    /// The length of the content along the scroll axis.
    /// </summary>
    public float ContentLength;
}
