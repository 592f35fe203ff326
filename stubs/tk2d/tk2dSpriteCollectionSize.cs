// Stand-in for 2D Toolkit's tk2dSpriteCollectionSize, which can't be had here: 2D Toolkit is a
// paid Unity add-on. Nothing is drawn, so it holds no settings.

/// <summary>
/// How big a generated sprite collection's sprites are in the world.
/// </summary>
public class tk2dSpriteCollectionSize
{
}
