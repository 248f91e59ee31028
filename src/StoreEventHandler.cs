/*
 * Starts the Soomla store with the StoreAssetItem catalogue on Start and subscribes three store
 * events, each writing a short code into a text field. It also provides a buy-button handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Soomla.Store;

public class StoreEventHandler : MonoBehaviour {
	public Text txt;

	// Use this for initialization
	void Start () {
		SoomlaStore.Initialize(new StoreAssetItem());		
		StoreEvents.OnItemPurchased += onItemPurchased;
		StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
		StoreEvents.OnMarketPurchase += onMarketPurchase;
	}
	
	
	public void ClickBuyNoAds(){
		try {
			// Buys the 400-muffin pack by its item id; any exception is caught and only logged.
			StoreInventory.BuyItem(StoreAssetItem.FOURHUNDMUFF_PACK.ItemId);
		} catch (Exception e) {
			Debug.Log ("SOOMLA/UNITY " + e.Message);
		}
	}

	public void onItemPurchased(PurchasableVirtualItem pvi,string payload){
		txt.text = "B1";
	}

	public void onItemPurchaseStarted(PurchasableVirtualItem pvi){
		txt.text = "B2";
	}

	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra){
		// Purchase-start and market-purchase both write "B2", so the text can't tell them apart.
		txt.text = "B2";
	}
}
