// Stand-in for 2D Toolkit's tk2dSpriteCollectionData, which can't be had here: 2D Toolkit is a
// paid Unity add-on. It holds sprite definitions; there is no atlas.
using System;

/// <summary>
/// A collection of sprite definitions, found by index or by name.
/// </summary>
public class tk2dSpriteCollectionData
{
    /// <summary>
    /// The sprites, by id.
    /// </summary>
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

    /// <summary>
    /// The number of sprites.
    /// </summary>
    public int Count
    {
        get { return spriteDefinitions.Length; }
    }

    /// <summary>
    /// The id of the sprite with that name, or -1 when there is none.
    /// </summary>
    public int GetSpriteIdByName(string name)
    {
        for (int i = 0; i < spriteDefinitions.Length; i++)
        {
            if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Adds a definition and returns its id.
    /// </summary>
    internal int Add(tk2dSpriteDefinition definition)
    {
        var definitions = spriteDefinitions;
        Array.Resize(ref definitions, definitions.Length + 1);
        definitions[definitions.Length - 1] = definition;
        spriteDefinitions = definitions;
        return definitions.Length - 1;
    }
}
