// Stand-in for 2D Toolkit's tk2dSprite, which can't be had here: 2D Toolkit is a paid Unity
// add-on. It is a tk2dBaseSprite and draws nothing.

/// <summary>
/// A plain sprite.
/// </summary>
public class tk2dSprite : tk2dBaseSprite
{
}
