// Stand-in for the platform store (billing). It initialises at once, answers every purchase as
// unpaid and owns nothing; only a test's own call to MarkPaid makes a product paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public static class Store
    {
        static readonly Dictionary<string, ProductType> products = new Dictionary<string, ProductType>();
        static readonly List<string> paid = new List<string>();

        public static string Name { get { return Application.platform == RuntimePlatform.IPhonePlayer ? "AppleAppStore" : "GooglePlay"; } }

        public static void Initialize(IDictionary<string, ProductType> storeProducts, Action onInitialized)
        {
            foreach (var p in storeProducts) products[p.Key] = p.Value;
            onInitialized();
        }

        /// <summary>Answers whether the purchase was paid.</summary>
        public static void Purchase(string storeId, Action<string, bool> onResult)
        {
            onResult(storeId, products.ContainsKey(storeId) && paid.Contains(storeId));
        }

        public static bool Owns(string storeId) { return products.ContainsKey(storeId) && paid.Contains(storeId); }

        /// <summary>Tests only: the store answers this product as paid from now on.</summary>
        public static void MarkPaid(string storeId) { paid.Add(storeId); }
    }
}
