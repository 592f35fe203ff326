using System;

/// <summary>
/// Relays the store plug-in's raw answers, which reach the "IAPManager" object as messages, to
/// the IAppPurchase that parses them.
/// </summary>
public interface IAppPurchaseManager
{
    /// <summary>
    /// Raised with the plug-in's raw purchase answer ("id:token" or "Error:reason").
    /// </summary>
    event Action<string> OnPurchaseComplete;

    /// <summary>
    /// Raised with the plug-in's raw product list ("id:price:title:description" joined by "##").
    /// </summary>
    event Action<string> OnInitializationComplete;

    /// <summary>
    /// Passes a purchase answer on to OnPurchaseComplete.
    /// </summary>
    /// <param name="message">The plug-in's message.</param>
    void PurchaseComplete(string message);

    /// <summary>
    /// Passes a product list on to OnInitializationComplete.
    /// </summary>
    /// <param name="message">The plug-in's message.</param>
    void InitializationComplete(string message);
}
