namespace AssemblyCSharp
{
    /// <summary>
    /// An item the shop lists: a weapon, a shield, a potion or a store pack.
    /// </summary>
    public interface IShopObject
    {
        /// <summary>
        /// Gets or sets the name the item is known by; list slots are matched to it.
        /// </summary>
        string Header { get; set; }

        /// <summary>
        /// Gets or sets the name of the sprite that pictures the item.
        /// </summary>
        string Sprite { get; set; }

        /// <summary>
        /// Gets or sets the price in coins, or in gems when IsGems is set.
        /// </summary>
        int Price { get; set; }

        /// <summary>
        /// Gets the price as the shop shows it.
        /// </summary>
        string LocalizedPrice { get; }

        /// <summary>
        /// Gets the text shown under the item.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets or sets the hero level the item needs.
        /// </summary>
        int Level { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the price is in gems.
        /// </summary>
        bool IsGems { get; set; }
    }
}
