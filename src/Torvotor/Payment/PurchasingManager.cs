/*
 * Wraps the Store calls for a list of Product entries. InitializePurchasing must run first and
 * registers each product under the store name that StoreId picks from Store.Name. Until Store's
 * callback sets isInitialized, purchases are refused and nothing counts as owned. A paid purchase,
 * and each owned product that RestorePurchases finds, is announced through PurchaseSuccess with
 * the app-side Product.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Torvotor.Payment
{
    /// <summary>
    /// Talks to the platform's store: registers the products, buys them and tells which are owned.
    /// </summary>
    public class PurchasingManager : MonoBehaviour
    {
        public event Action<Product> PurchaseSuccess;

        private List<Product> products = new List<Product>();
        private bool isInitialized;

        public bool IsInitialized
        {
            get { return isInitialized; }
        }

        public void InitializePurchasing(List<Product> products)
        {
            this.products = products;
            Dictionary<string, ProductType> storeProducts = new Dictionary<string, ProductType>();
            foreach (Product product in products)
            {
                // The indexer means two products sharing a store name register once, with the type
                // of the last one.
                storeProducts[StoreId(product)] = product.Type;
            }
            Store.Initialize(storeProducts, () => isInitialized = true);
        }

        public void BuyProduct(string id)
        {
            Product product = products.Find(p => p.ID == id);
            if (!isInitialized || product == null)
            {
                Debug.Log("BuyProduct FAIL. Not initialized or unknown product: " + id);
                return;
            }
            // The callback acts only on a paid result; an unpaid one raises nothing.
            Store.Purchase(StoreId(product), (storeId, paid) =>
            {
                if (paid && PurchaseSuccess != null)
                {
                    PurchaseSuccess(product);
                }
            });
        }

        public bool GetIsProductBought(string id)
        {
            Product product = products.Find(p => p.ID == id);
            return isInitialized && product != null && Store.Owns(StoreId(product));
        }

        public void RestorePurchases()
        {
            foreach (Product product in products)
            {
                if (GetIsProductBought(product.ID) && PurchaseSuccess != null)
                {
                    PurchaseSuccess(product);
                }
            }
        }

        private static string StoreId(Product product)
        {
            // Any store other than AppleAppStore uses the Google Play name.
            return Store.Name == "AppleAppStore" ? product.ProductNameApple : product.ProductNameGooglePlay;
        }
    }
}
