// Stand-in for 2D Toolkit's tk2dSlicedSprite, which can't be had here: 2D Toolkit is a paid Unity
// add-on. It is a tk2dBaseSprite and draws nothing.

/// <summary>
/// A nine-sliced sprite.
/// </summary>
public class tk2dSlicedSprite : tk2dBaseSprite
{
}
