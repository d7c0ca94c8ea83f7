using System;
using System.Collections.Generic;
using Evvezo.Utils;

/// <summary>
/// In-app purchases: makes the game's products known to the store's billing service.
/// </summary>
public class IAPService : Singleton<IAPService>
{
    /// <summary>
    /// Registers the product ids by kind, then reports success through onComplete.
    /// </summary>
    public void Init(List<string> consumableProductIDs, List<string> nonConsumableProductIDs, List<string> subscriptionProductIDs, Action<bool> onComplete)
    {
        BillingStore.Register(consumableProductIDs, nonConsumableProductIDs, subscriptionProductIDs);
        if (onComplete != null)
        {
            onComplete(true);
        }
    }
}
