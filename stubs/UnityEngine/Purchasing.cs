// Stand-in for Unity's in-app purchasing (not Unity's): there is no store and no payment. Initialize hands
// the listener a controller whose configured products are available with no receipt, and every purchase
// it is asked for fails. Only a test's own call may hand a listener a product with a receipt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing {
	public enum ProductType { NonConsumable }
	public enum InitializationFailureReason { PurchasingUnavailable }
	public enum PurchaseFailureReason { PurchasingUnavailable }
	public enum PurchaseProcessingResult { Complete }

	public interface IStoreListener {
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider { }

	public class ProductDefinition {
		public string id, storeSpecificId;
	}

	public class Product {
		public ProductDefinition definition;
		public bool availableToPurchase = true;
		public string receipt;
		public bool hasReceipt { get { return receipt != null; } }
		public Product(string id) { definition = new ProductDefinition { id = id, storeSpecificId = id }; }
	}

	public class ProductCollection {
		Product[] all;
		public ProductCollection(Product[] products) { all = products; }
		public Product WithID(string id) { return Array.Find(all, p => p.definition.id == id); }
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct;
	}

	public class StandardPurchasingModule {
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder {
		internal List<string> ids = new List<string>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type) { ids.Add(id); return this; }
	}

	public static class UnityPurchasing {
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
			StoreController c = new StoreController(listener, builder.ids.Select(id => new Product(id)).ToArray());
			listener.OnInitialized(c, c);
		}
	}

	// The controller and its (empty) extensions: no store is reached, so a purchase fails at once.
	public class StoreController : IStoreController, IExtensionProvider {
		IStoreListener listener;
		public ProductCollection products { get; }
		public StoreController(IStoreListener listener, params Product[] products) {
			this.listener = listener;
			this.products = new ProductCollection(products);
		}
		public void InitiatePurchase(Product product) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable); }
	}
}
