// Stand-in for the store's billing service: knows the registered products and answers unpaid unless a test bought one.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Calls records every call as one line. Nothing is owned unless a test calls SetPurchasedForTest.</summary>
public static class BillingStore
{
    public static readonly List<string> Calls = new List<string>();
    public static readonly Dictionary<string, string> Products = new Dictionary<string, string>();
    private static readonly HashSet<string> purchased = new HashSet<string>();

    public static void Reset()
    {
        Calls.Clear();
        Products.Clear();
        purchased.Clear();
    }

    private static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("[Billing] " + call);
    }

    /// <summary>Registers the product ids by kind ("consumable", "nonconsumable", "subscription").</summary>
    public static void Register(IEnumerable<string> consumable, IEnumerable<string> nonConsumable, IEnumerable<string> subscription)
    {
        foreach (string id in consumable ?? Enumerable.Empty<string>()) Products[id] = "consumable";
        foreach (string id in nonConsumable ?? Enumerable.Empty<string>()) Products[id] = "nonconsumable";
        foreach (string id in subscription ?? Enumerable.Empty<string>()) Products[id] = "subscription";
        Record("Register " + string.Join(", ", Products.Select(p => p.Key + ":" + p.Value)));
    }

    public static bool IsOwned(string productId)
    {
        bool owned = purchased.Contains(productId);
        Record("IsOwned " + productId + " " + owned);
        return owned;
    }

    public static void SetPurchasedForTest(string productId)
    {
        purchased.Add(productId);
        Record("SetPurchasedForTest " + productId);
    }
}
