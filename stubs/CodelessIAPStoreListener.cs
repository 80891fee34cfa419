// Stand-in for Unity's store (purchases and app stores cannot be had here): it answers unpaid, so
// a purchase fails unless a test's own call has set ApprovesPurchases.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public decimal localizedPrice;
        public string isoCurrencyCode;
    }

    public class Product
    {
        public ProductMetadata metadata = new ProductMetadata();
        public string transactionID;
    }

    public class CodelessIAPStoreListener
    {
        public static CodelessIAPStoreListener Instance { get; } = new CodelessIAPStoreListener();
        public static event Action<string> IAPOpen;
        public static event Action<string, string> IAPFailed;
        public static event Action<string, string> IAPCompleted;

        private readonly Dictionary<string, Product> _products = new Dictionary<string, Product>();
        public bool ApprovesPurchases;

        public void AddProduct(string id, decimal localizedPrice, string isoCurrencyCode)
        {
            _products[id] = new Product { metadata = { localizedPrice = localizedPrice, isoCurrencyCode = isoCurrencyCode } };
        }

        public Product GetProduct(string id)
        {
            // An unknown id throws KeyNotFoundException here; Unity's listener logs an error and
            // returns null.
            return _products[id];
        }

        public void InitiatePurchase(string id)
        {
            IAPOpen?.Invoke(id);
            if (!ApprovesPurchases)
            {
                IAPFailed?.Invoke(id, "PaymentDeclined");
                return;
            }
            GetProduct(id).transactionID = Guid.NewGuid().ToString();
            IAPCompleted?.Invoke(id, Guid.NewGuid().ToString());
        }
    }
}
