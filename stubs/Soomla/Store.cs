// Stand-in for the Soomla store plug-in (a billing service, not rebuilt): the catalogue types, the
// store's events and a market that answers unpaid unless a test sets Market.paid.
using System;
using System.Collections.Generic;

namespace Soomla.Store {
	public interface IStoreAssets {
		int GetVersion ();
		VirtualCurrency[] GetCurrencies ();
		VirtualGood[] GetGoods ();
		VirtualCurrencyPack[] GetCurrencyPacks ();
		VirtualCategory[] GetCategories ();
	}

	public class VirtualItem {
		public string Name;
		public string Description;
		public string ItemId;

		public VirtualItem (string name, string description, string itemId){
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem {
		public VirtualCurrency (string name, string description, string itemId) : base (name, description, itemId){
		}
	}

	public class VirtualCategory {
	}

	public class PurchaseWithMarket {
		public string ProductId;
		public double Price;

		public PurchaseWithMarket (string productId, double price){
			ProductId = productId;
			Price = price;
		}
	}

	public class PurchasableVirtualItem : VirtualItem {
		public PurchaseWithMarket PurchaseType;

		public PurchasableVirtualItem (string name, string description, string itemId, PurchaseWithMarket purchaseType) : base (name, description, itemId){
			PurchaseType = purchaseType;
		}
	}

	public class VirtualGood : PurchasableVirtualItem {
		public VirtualGood (string name, string description, string itemId, PurchaseWithMarket purchaseType) : base (name, description, itemId, purchaseType){
		}
	}

	public class LifetimeVG : VirtualGood {
		public LifetimeVG (string name, string description, string itemId, PurchaseWithMarket purchaseType) : base (name, description, itemId, purchaseType){
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem {
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack (string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseWithMarket purchaseType) : base (name, description, itemId, purchaseType){
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public static class SoomlaStore {
		internal static Dictionary<string, PurchasableVirtualItem> items = null;

		public static void Initialize (IStoreAssets assets){
			items = new Dictionary<string, PurchasableVirtualItem> ();
			// Only goods and currency packs are registered here; currencies, categories and the
			// version are ignored, whereas Soomla's StoreInfo keeps them all.
			foreach (VirtualGood good in assets.GetGoods ()) {
				items[good.ItemId] = good;
			}
			foreach (VirtualCurrencyPack pack in assets.GetCurrencyPacks ()) {
				items[pack.ItemId] = pack;
			}
		}
	}

	public static class StoreEvents {
		public static event Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static event Action<PurchasableVirtualItem, string> OnItemPurchased;

		internal static void purchase (PurchasableVirtualItem item){
			OnItemPurchaseStarted?.Invoke (item);
			if (Market.buy (item.PurchaseType)) {
				// The payload is always empty and the extra dictionary has no entries in this
				// stub, whereas the real store passes on what the market returned.
				OnMarketPurchase?.Invoke (item, "", new Dictionary<string, string> ());
				OnItemPurchased?.Invoke (item, "");
			}
		}
	}

	/// <summary>
	/// The billing service: it answers unpaid. Only a test's own call may set paid.
	/// </summary>
	public static class Market {
		public static bool paid = false;

		internal static bool buy (PurchaseWithMarket purchase){
			Console.WriteLine ("Market " + purchase.ProductId + " " + purchase.Price + (paid ? ": paid" : ": unpaid"));
			return paid;
		}
	}

	public static class StoreInventory {
		public static void BuyItem (string itemId){
			if (SoomlaStore.items == null) {
				throw new InvalidOperationException ("The store is not initialized.");
			}
			if (!SoomlaStore.items.TryGetValue (itemId, out PurchasableVirtualItem item)) {
				throw new ArgumentException ("No item in the catalogue with id " + itemId);
			}
			StoreEvents.purchase (item);
		}
	}
}
