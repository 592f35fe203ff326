// Stand-in for 2D Toolkit's tk2dBaseSprite, which can't be had here: 2D Toolkit is a paid Unity
// add-on. It keeps which sprite of which collection is shown; it draws nothing.
using UnityEngine;

/// <summary>
/// A sprite showing one definition of a sprite collection.
/// </summary>
public class tk2dBaseSprite : MonoBehaviour
{
    /// <summary>
    /// Where a sprite's origin sits on it.
    /// </summary>
    public enum Anchor
    {
        LowerLeft,
        LowerCenter,
        LowerRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        UpperLeft,
        UpperCenter,
        UpperRight,
    }

    // The collection the shown sprite comes from, and the sprite's id in it; kept by copies.
    [SerializeField]
    private tk2dSpriteCollectionData collection;
    [SerializeField]
    private int spriteId;

    /// <summary>
    /// The definition shown now, or null when none is.
    /// </summary>
    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            if (collection == null || spriteId < 0 || spriteId >= collection.Count)
            {
                return null;
            }
            return collection.spriteDefinitions[spriteId];
        }
    }

    /// <summary>
    /// Shows the sprite of that name. The art is not here, so a name the collection lacks is
    /// added to it as a blank placeholder.
    /// </summary>
    public bool SetSprite(string name)
    {
        if (collection == null)
        {
            collection = new tk2dSpriteCollectionData();
        }

        int id = collection.GetSpriteIdByName(name);
        if (id < 0)
        {
            id = collection.Add(new tk2dSpriteDefinition { name = name });
        }

        spriteId = id;
        return true;
    }

    /// <summary>
    /// Shows the sprite with that id in that collection.
    /// </summary>
    public bool SetSprite(tk2dSpriteCollectionData newCollection, int id)
    {
        if (newCollection == null || id < 0 || id >= newCollection.Count)
        {
            Debug.LogError("tk2dBaseSprite: no sprite " + id + " in the collection");
            return false;
        }

        collection = newCollection;
        spriteId = id;
        return true;
    }
}
