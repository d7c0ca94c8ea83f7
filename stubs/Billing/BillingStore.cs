// Stand-in for the store's billing service: knows the registered products; nothing is ever paid for.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Calls records every call as one line.</summary>
public static class BillingStore
{
    public static readonly List<string> Calls = new List<string>();
    public static readonly Dictionary<string, string> Products = new Dictionary<string, string>();

    public static void Reset()
    {
        Calls.Clear();
        Products.Clear();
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
}
