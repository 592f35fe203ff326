using System;

/// <summary>
/// A store that sells the game's in-app items. IAPManager keeps the one in use in
/// IAPManager.PurchaseManager; the shop, the in-game shop and the revive window buy through it.
/// </summary>
public interface IAppPurchase
{
    /// <summary>
    /// Raised once the store has answered with the products asked for in Initialize.
    /// </summary>
    event Action<ItemInformation[]> OnInitializationComplete;

    /// <summary>
    /// Raised when a purchase has been paid; the argument names the item bought.
    /// </summary>
    event Action<PurchaseInformation> OnItemPurchased;

    /// <summary>
    /// Raised with the store's reason when a purchase fails.
    /// </summary>
    event Action<string> OnItemPurchasingError;

    /// <summary>
    /// Gets or sets a value indicating whether the store has answered Initialize.
    /// </summary>
    /// <value><c>true</c> if the product list has arrived; otherwise, <c>false</c>.</value>
    bool IsInitialized { get; set; }

    /// <summary>
    /// Gets or sets the products the store knows, with their localized prices and titles.
    /// </summary>
    /// <value>The items.</value>
    ItemInformation[] Items { get; set; }

    /// <summary>
    /// Asks the store for the products with the given ids.
    /// </summary>
    /// <param name="ids">Product identifiers.</param>
    void Initialize(string[] ids);

    /// <summary>
    /// Asks the store to sell the product with the given id.
    /// </summary>
    /// <param name="id">Product identifier.</param>
    void Buy(string id);
}
