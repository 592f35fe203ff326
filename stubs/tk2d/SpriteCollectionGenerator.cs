// Stand-in for 2D Toolkit's tk2dRuntime.SpriteCollectionGenerator, which can't be had here: 2D
// Toolkit is a paid Unity add-on. It makes the collection's definitions; it builds no atlas.
using UnityEngine;

namespace tk2dRuntime
{
    /// <summary>
    /// Makes sprite collections at run time.
    /// </summary>
    public static class SpriteCollectionGenerator
    {
        /// <summary>
        /// A collection with one sprite, named after the texture, cut from region of it, with
        /// anchor in pixels from the region's upper-left corner.
        /// </summary>
        public static tk2dSpriteCollectionData CreateFromTexture(Texture2D texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
        {
            string name = texture != null && !string.IsNullOrEmpty(texture.name) ? texture.name : "Unnamed";

            var collection = new tk2dSpriteCollectionData();
            collection.Add(new tk2dSpriteDefinition
            {
                name = name,
                texture = texture,
                region = region,
                anchor = anchor,
            });
            return collection;
        }
    }
}
