// Stand-in for Unity IAP (UnityEngine.Purchasing). The store is reachable: initializing registers the products
// the game adds and reports them available. Buying answers unpaid (the listener gets OnPurchaseFailed with
// UserCancelled) unless a test has called StandIn.Billing.PayNext, which makes that one purchase go to
// ProcessPurchase with the test's receipt.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// The enums hold only the values the game uses, unlike Unity IAP's fuller ones (for example
	/// NonConsumable, Subscription and more failure reasons), and every store callback here runs
	/// synchronously inside the call that causes it.
	/// </summary>
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { UserCancelled }
	public enum InitializationFailureReason { NoProductsAvailable }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product, string payload);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductDefinition(string id) { this.id = id; storeSpecificId = id; }
	}

	/// <summary>The store stand-in has no price list: prices are 0 yen.</summary>
	public class ProductMetadata
	{
		public string isoCurrencyCode { get { return "JPY"; } }
		public decimal localizedPrice { get { return 0m; } }
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; internal set; }
		public string receipt { get; internal set; }
		internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(); }
	}

	public class ProductCollection
	{
		readonly List<Product> all;
		internal ProductCollection(List<Product> all) { this.all = all; }
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// The listener is called before Initialize returns, whereas Unity IAP initializes
		/// asynchronously and calls the listener later.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Engine.Report("Unity IAP: initialize, " + builder.products.Count + " products");
			if (builder.products.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
			Store store = new Store(listener, builder.products.Select(d => new Product(d) { availableToPurchase = true }).ToList());
			listener.OnInitialized(store, store);
		}
	}

	class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;
		public ProductCollection products { get; private set; }

		public Store(IStoreListener listener, List<Product> all) { this.listener = listener; products = new ProductCollection(all); }

		public void InitiatePurchase(Product product, string payload)
		{
			string receipt = Billing.Take();
			Engine.Report("Unity IAP: purchase " + product.definition.id + (receipt == null ? " cancelled (unpaid)" : " paid"));
			if (receipt == null) { listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled); return; }
			product.receipt = receipt;
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		public T GetExtension<T>() { return (T)(object)this; }

		/// <summary>Nothing was bought that could be restored.</summary>
		public void RestoreTransactions(Action<bool> callback) { callback(true); }
	}
}
