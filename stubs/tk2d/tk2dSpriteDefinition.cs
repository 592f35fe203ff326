// Stand-in for 2D Toolkit's tk2dSpriteDefinition, which can't be had here: 2D Toolkit is a paid
// Unity add-on. It names a sprite and the texture region it comes from; there is no mesh.
using UnityEngine;

/// <summary>
/// One sprite of a collection.
/// </summary>
public class tk2dSpriteDefinition
{
    /// <summary>
    /// The sprite's name.
    /// </summary>
    public string name;

    /// <summary>
    /// The texture the sprite is cut from (null for a blank placeholder).
    /// </summary>
    public Texture2D texture;

    /// <summary>
    /// The region of the texture, in pixels.
    /// </summary>
    public Rect region;

    /// <summary>
    /// The anchor point, in pixels from the region's upper-left corner.
    /// </summary>
    public Vector2 anchor;
}
