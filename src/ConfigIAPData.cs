using System.Collections.Generic;

/// <summary>
/// Store products, split by kind into the three id lists IAPService.Init takes.
/// </summary>
public class ConfigIAPData : GConfigDataTable<ConfigIAPItem>
{
    public List<string> consumableProductIDs = new List<string>();
    public List<string> nonConsumableProductIDs = new List<string>();
    public List<string> subscriptionProductIDs = new List<string>();

    public ConfigIAPData() : base("ConfigIapData")
    {
    }

    /// <summary>
    /// A row of an unknown kind is left out of every list.
    /// </summary>
    protected override void OnDataLoaded()
    {
        consumableProductIDs.Clear();
        nonConsumableProductIDs.Clear();
        subscriptionProductIDs.Clear();
        foreach (ConfigIAPItem item in records)
        {
            switch (item.productType)
            {
                case "consumable":
                    consumableProductIDs.Add(item.productId);
                    break;
                case "nonconsumable":
                    nonConsumableProductIDs.Add(item.productId);
                    break;
                case "subscription":
                    subscriptionProductIDs.Add(item.productId);
                    break;
            }
        }
    }
}
