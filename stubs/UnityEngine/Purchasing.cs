// Stand-in for the billing service (UnityEngine.Purchasing): a store that holds the products that the host supplies,
// as a store's console would, and answers every purchase unpaid. Only the tests can make it answer paid.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
    }

    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public class CodelessIAPStoreListener
    {
        public static CodelessIAPStoreListener Instance { get; } = new CodelessIAPStoreListener();
        internal readonly Dictionary<string, Product> products = new Dictionary<string, Product>();
        internal bool answersPaid;

        /// <summary>For the host: a product that the store holds, with its price.</summary>
        public void AddProduct(string id, string price) =>
            products[id] = new Product { definition = new ProductDefinition { id = id }, metadata = new ProductMetadata { localizedPriceString = price } };

        public Product GetProduct(string productId) => products.TryGetValue(productId, out Product p) ? p : null;

        internal void Purchase(IAPButton button)
        {
            Product p = GetProduct(button.productId);
            if (p == null) button.onPurchaseFailed.Invoke(null, PurchaseFailureReason.ProductUnavailable);
            else if (!answersPaid) button.onPurchaseFailed.Invoke(p, PurchaseFailureReason.PaymentDeclined);
            else button.onPurchaseComplete.Invoke(p);
        }
    }

    /// <summary>A click on the Button beside it asks the store for productId.</summary>
    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();

        void Awake() => GetComponent<Button>().onClick.AddListener(() => CodelessIAPStoreListener.Instance.Purchase(this));
    }
}
