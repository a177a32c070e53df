// Stand-in for Unity's billing service (UnityEngine.Purchasing), plain: it always answers unpaid.
// Only a test's own call to BillingStore.PayForTests makes it answer paid; no start, setting or
// key can.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class BillingStore
    {
        static readonly HashSet<string> products = new HashSet<string>();
        static bool paysForTests;

        // For tests only: true makes later purchases of offered products paid, false unpaid again.
        public static void PayForTests(bool pay) { paysForTests = pay; }

        // Offers the products; purchasing one not offered is answered unpaid.
        public static void Initialize(IEnumerable<string> productIds)
        {
            foreach (string id in productIds) products.Add(id);
        }

        // Answers at once through onResult with the product id and whether it was paid.
        public static void Purchase(string productId, Action<string, bool> onResult)
        {
            onResult(productId, paysForTests && products.Contains(productId));
        }
    }
}
