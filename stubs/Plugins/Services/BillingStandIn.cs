// Stands in for the app store's billing service (what Unity IAP talks to). It answers unpaid:
// every purchase fails and a restore returns nothing. Only a test's own call to PayForTests can
// make it pay; no setting, start option or file does.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BillingStandIn
{
    private static bool _pays;
    private static readonly List<string> PaidProducts = new List<string>();

    /// <summary>
    /// For tests only: makes later purchases succeed (true) or fail again (false, which also
    /// forgets what was paid).
    /// </summary>
    public static void PayForTests(bool pays)
    {
        _pays = pays;
        if (!pays)
        {
            PaidProducts.Clear();
        }
    }

    public static void Purchase(string productId, Action<bool> onResult)
    {
        Debug.Log($"[Billing] purchase {productId}: {(_pays ? "paid" : "not paid")}");
        if (_pays)
        {
            PaidProducts.Add(productId);
        }
        onResult?.Invoke(_pays);
    }

    /// <summary>
    /// Reports the products paid for earlier (none unless a test made the store pay).
    /// </summary>
    public static void Restore(Action<string[]> onRestored)
    {
        Debug.Log($"[Billing] restore: {PaidProducts.Count} product(s)");
        onRestored?.Invoke(PaidProducts.ToArray());
    }
}
