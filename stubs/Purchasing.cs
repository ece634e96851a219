// Stand-in for the store (UnityEngine.Purchasing): it answers unpaid (PaymentDeclined) unless a
// test's own call to ApproveNextPurchase approved the next purchase. Nothing else may approve.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        internal Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> _Products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        /// <summary>
        /// The ProductType argument is dropped here and each definition keeps only its id; Unity's
        /// ProductDefinition also records the type.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            _Products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static bool _Approved;

        /// For tests only: the next purchase is paid.
        public static void ApproveNextPurchase() { _Approved = true; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new Store(listener, builder._Products.Select(d => new Product(d)).ToList()));
        }

        class Store : IStoreController
        {
            readonly IStoreListener _Listener;
            readonly List<Product> _Products;
            internal Store(IStoreListener listener, List<Product> products) { _Listener = listener; _Products = products; }

            public void InitiatePurchase(string productId)
            {
                Product product = _Products.First(p => p.definition.id == productId);
                bool paid = _Approved;
                _Approved = false;
                // The value ProcessPurchase returns is ignored here, so Pending changes nothing;
                // in Unity a Pending purchase stays open until it is confirmed.
                if (paid) _Listener.ProcessPurchase(new PurchaseEventArgs(product));
                else _Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
