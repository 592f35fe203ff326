// Stand-in for 2D Toolkit's tk2dSpriteGeomGen, which can't be had here: 2D Toolkit is a paid
// Unity add-on. Only the anchor maths is here.
using UnityEngine;

/// <summary>
/// Sprite geometry helpers.
/// </summary>
public static class tk2dSpriteGeomGen
{
    /// <summary>
    /// The anchor's point on a width by height sprite, in whole pixels from its upper-left
    /// corner (x to the right, y down), as 2D Toolkit gives it.
    /// </summary>
    public static Vector2 GetAnchorOffset(tk2dBaseSprite.Anchor anchor, float width, float height)
    {
        float x = 0;
        float y = 0;

        switch (anchor)
        {
            case tk2dBaseSprite.Anchor.LowerCenter:
            case tk2dBaseSprite.Anchor.MiddleCenter:
            case tk2dBaseSprite.Anchor.UpperCenter:
                x = (int)(width / 2.0f);
                break;
            case tk2dBaseSprite.Anchor.LowerRight:
            case tk2dBaseSprite.Anchor.MiddleRight:
            case tk2dBaseSprite.Anchor.UpperRight:
                x = (int)width;
                break;
        }

        switch (anchor)
        {
            case tk2dBaseSprite.Anchor.MiddleLeft:
            case tk2dBaseSprite.Anchor.MiddleCenter:
            case tk2dBaseSprite.Anchor.MiddleRight:
                y = (int)(height / 2.0f);
                break;
            case tk2dBaseSprite.Anchor.LowerLeft:
            case tk2dBaseSprite.Anchor.LowerCenter:
            case tk2dBaseSprite.Anchor.LowerRight:
                y = (int)height;
                break;
        }

        return new Vector2(x, y);
    }
}
