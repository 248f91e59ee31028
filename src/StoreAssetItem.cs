/*
 * Describes the catalogue given to the Soomla store: a muffin currency, a lifetime no-ads good
 * sold through the market for 0.99, and a 400-muffin pack sold through the market for 4.99. The
 * Get methods return the arrays Soomla reads. The currency and category arrays are empty, and the
 * goods and packs arrays each hold one item.
 */
using UnityEngine;
using Soomla.Store;

public class StoreAssetItem : IStoreAssets {
	/// Goods
	public const string NO_ADS_LIFETIME_PRODUCT_ID = "no_ads";
	/// <summary>
	/// The item ids are the keys used to look items up. The no-ads good uses the same string as its
	/// item id and its market SKU, while the pack's SKU comes from FOURHUNDMUFF_PACK_PRODUCT_ID.
	/// </summary>
	public const string MUFFIN_CURRENCY_ITEM_ID = "currency_muffin";
	public const string FOURHUNDMUFF_PACK_PRODUCT_ID = "android.test.purchased";

	/** Virtual Currencies **/
	public static VirtualCurrency MUFFIN_CURRENCY = new VirtualCurrency("Muffins", string.Empty, MUFFIN_CURRENCY_ITEM_ID);
	
	/** Virtual Goods **/
	public static VirtualGood NO_ADS_LTVG = new LifetimeVG("No Ads", "No More Ads!", NO_ADS_LIFETIME_PRODUCT_ID, new PurchaseWithMarket(NO_ADS_LIFETIME_PRODUCT_ID, 0.99));
	
	
	/** Virtual Currency Packs **/
	public static VirtualCurrencyPack FOURHUNDMUFF_PACK = new VirtualCurrencyPack(
		"400 Muffins",                                               // name
		"Test purchase of an item",                                // description
		"muffins_400",                                           // item id
		400,                                                       // number of currencies in the pack
		MUFFIN_CURRENCY_ITEM_ID,                                     // the currency associated with this pack
		new PurchaseWithMarket(FOURHUNDMUFF_PACK_PRODUCT_ID, 4.99)); // purchase type with marketplace SKU
	
	public int GetVersion() {
		return 0;
	}
	
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{};
	}
	
	public VirtualGood[] GetGoods() {
		return new VirtualGood[] {NO_ADS_LTVG};
	}
	
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[] {FOURHUNDMUFF_PACK};
	}
	
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[] {};
	}
}
