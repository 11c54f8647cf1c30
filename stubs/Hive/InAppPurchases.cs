// Stand-in for the in-app purchase module and the store behind it. The phone's store is not here:
// the store in use is unpaid - product data comes back valid with each product's own price, every
// purchase is cancelled, and a restore succeeds with nothing owned. All answers come at once
// (synchronously, inside the call). Tests, and only tests (InternalsVisibleTo "Tests"), may put a
// paying store in InAppPurchases.Store; a purchased or restored subscription then becomes active
// and SubscriptionsChanged is raised before the caller's callback.
// While the phone is offline (Application.internetReachability NotReachable) every request, to
// any store, answers Failed (cannot connect) at once without reaching the store.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Hive.LLSdk;
using UnityEngine;

namespace Hive.InAppPurchases
{
    public enum InAppProductType
    {
        Managed, Consumable, Subscription
    }

    public enum InAppProductState
    {
        Unknown, Valid, Invalid
    }

    public enum InAppResultCodes
    {
        Ok, Canceled, Failed
    }

    public class InAppProduct
    {
        public InAppProduct(string identifier, InAppProductType type, decimal price)
        {
            Identifier = identifier;
            Type = type;
            Price = price;
        }

        public string Identifier { get; }
        public InAppProductType Type { get; }

        /// <summary>
        /// The price the product is listed at, in dollars.
        /// </summary>
        public decimal Price { get; }

        /// <summary>
        /// Unknown until the store answers a product data request.
        /// </summary>
        public InAppProductState State { get; internal set; }

        /// <summary>
        /// Null until the store answers a product data request.
        /// </summary>
        public string FormattedPrice { get; internal set; }
    }

    public class InAppEventArgs : EventArgs
    {
        public InAppEventArgs(InAppResultCodes code, string message)
        {
            ResultCode = code;
            Message = message;
            Products = new InAppProduct[0];
        }

        public InAppResultCodes ResultCode { get; }
        public string Message { get; }

        public bool Succeeded
        {
            get { return ResultCode == InAppResultCodes.Ok; }
        }

        /// <summary>
        /// The products the answer is about (for a restore: the ones owned).
        /// </summary>
        public InAppProduct[] Products { get; set; }

        public InAppProduct FindProduct(string identifier)
        {
            return Products == null ? null : Products.FirstOrDefault(p => p != null && p.Identifier == identifier);
        }
    }

    public class InAppProductsCollection : Collection<InAppProduct>
    {
    }

    /// <summary>
    /// The store the module talks to. The callback gets the store as sender.
    /// </summary>
    internal interface IInAppStore
    {
        void RequestProductsData(InAppProduct[] products, EventHandler<InAppEventArgs> callback);
        void PurchaseProduct(InAppProduct product, string payload, EventHandler<InAppEventArgs> callback);

        /// <summary>
        /// products: every product the game registered; the answer's Products are the owned ones.
        /// </summary>
        void RestorePurchases(InAppProduct[] products, EventHandler<InAppEventArgs> callback);
    }

    /// <summary>
    /// The store of a player who pays nothing.
    /// </summary>
    internal class UnpaidInAppStore : IInAppStore
    {
        public void RequestProductsData(InAppProduct[] products, EventHandler<InAppEventArgs> callback)
        {
            foreach (InAppProduct product in products)
            {
                product.State = InAppProductState.Valid;
                product.FormattedPrice = product.Price.ToString("$0.00", CultureInfo.InvariantCulture);
            }
            Debug.Log("Store: product data: " + string.Join(", ", products.Select(p => p.Identifier + " " + p.FormattedPrice)));
            callback(this, new InAppEventArgs(InAppResultCodes.Ok, null) { Products = products });
        }

        public void PurchaseProduct(InAppProduct product, string payload, EventHandler<InAppEventArgs> callback)
        {
            Debug.Log("Store: purchase of " + product.Identifier + " cancelled");
            callback(this, new InAppEventArgs(InAppResultCodes.Canceled, "cancelled by the user"));
        }

        public void RestorePurchases(InAppProduct[] products, EventHandler<InAppEventArgs> callback)
        {
            Debug.Log("Store: purchases restored: nothing owned");
            callback(this, new InAppEventArgs(InAppResultCodes.Ok, null));
        }
    }

    public static class InAppPurchases
    {
        private static IInAppStore _store;
        private static InAppProduct[] _registered = new InAppProduct[0];

        /// <summary>
        /// When true, the module asks the store for the registered products' data when it starts.
        /// </summary>
        public static bool RequestProductsDataOnStartup { get; set; }

        /// <summary>
        /// Raised (sender null) when a purchase or restore makes a subscription active.
        /// </summary>
        public static event EventHandler SubscriptionsChanged;

        /// <summary>
        /// The test seam: the unpaid store unless a test installed another (null brings it back).
        /// </summary>
        internal static IInAppStore Store
        {
            get { return _store ?? (_store = new UnpaidInAppStore()); }
            set { _store = value; }
        }

        public static void RequestProductsData(InAppProduct[] products, EventHandler<InAppEventArgs> callback)
        {
            if (Offline(callback))
                return;
            Store.RequestProductsData(products, (sender, args) =>
            {
                if (callback != null)
                    callback(sender, args);
            });
        }

        public static void PurchaseProduct(InAppProduct product, string payload, EventHandler<InAppEventArgs> callback)
        {
            if (Offline(callback))
                return;
            Store.PurchaseProduct(product, payload, (sender, args) =>
            {
                if (args.Succeeded)
                    ActivateSubscriptions(new[] { product });
                if (callback != null)
                    callback(sender, args);
            });
        }

        public static void RestorePurchases(EventHandler<InAppEventArgs> callback)
        {
            if (Offline(callback))
                return;
            Store.RestorePurchases(_registered, (sender, args) =>
            {
                if (args.Succeeded && args.Products != null)
                    ActivateSubscriptions(args.Products);
                if (callback != null)
                    callback(sender, args);
            });
        }

        internal static void Start(InAppProductsCollection products)
        {
            _registered = products == null ? new InAppProduct[0] : products.ToArray();
            Debug.Log("Store: " + _registered.Length + " products registered");
            if (RequestProductsDataOnStartup)
                RequestProductsData(_registered, null);
        }

        /// <summary>
        /// Offline the store cannot be reached: the request answers Failed at once.
        /// </summary>
        private static bool Offline(EventHandler<InAppEventArgs> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
                return false;
            Debug.Log("Store: cannot connect (offline)");
            if (callback != null)
                callback(Store, new InAppEventArgs(InAppResultCodes.Failed, "cannot connect to the store"));
            return true;
        }

        private static void ActivateSubscriptions(IEnumerable<InAppProduct> products)
        {
            bool changed = false;
            foreach (LLInAppProduct product in products.OfType<LLInAppProduct>())
            {
                if (product.Type != InAppProductType.Subscription || product.SubscriptionActive)
                    continue;
                product.ActivateSubscription(DateTime.UtcNow);
                Debug.Log("Store: subscription " + product.Identifier + " active");
                changed = true;
            }
            EventHandler handler = SubscriptionsChanged;
            if (changed && handler != null)
                handler(null, EventArgs.Empty);
        }
    }

    public static class InAppPurchasesHostExtensions
    {
        public static HiveHostBuilder AddInAppPurchase(this HiveHostBuilder host, InAppProductsCollection products)
        {
            return host.AddExtension(() => InAppPurchases.Start(products));
        }
    }
}

namespace Hive.LLSdk
{
    using Hive.InAppPurchases;

    /// <summary>
    /// A store product of the SDK: price is its price tier, listed at one cent under (2 is $1.99).
    /// </summary>
    public class LLInAppProduct : InAppProduct
    {
        public LLInAppProduct(string name, int price, string identifier, InAppProductType type)
            : base(identifier, type, Math.Max(0m, price - 0.01m))
        {
            Name = name;
        }

        public string Name { get; }

        public bool SubscriptionActive { get; private set; }

        public DateTime? SubscriptionPurchasingDate { get; private set; }

        internal void ActivateSubscription(DateTime date)
        {
            SubscriptionActive = true;
            SubscriptionPurchasingDate = date;
        }
    }
}
