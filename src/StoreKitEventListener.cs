/*
 * Each store event records a result and clears the waiting flags it settles. A failed list request
 * also clears waitingPurchase, while a received list leaves it as it is. The three purchase result
 * flags are set here and never cleared here. Handlers are attached in Awake and detached in
 * OnDestroy, so events reach the listener only while it exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Turns the store plug-in's events into flags that GameManager polls to drive its store panels.
/// </summary>
public class StoreKitEventListener : MonoBehaviour
{
	public bool waitingOnProductData;
	public bool productListFailed;
	public bool waitingList;
	public bool waitingPurchase;
	public bool b_purchaseCancelled;
	public bool b_purchaseFailed;
	public bool b_purchaseSuccess;
	
	/// <summary>
	/// This stays null until a list arrives, and each list that arrives replaces it.
	/// </summary>
	public List<StoreKitProduct> products;
	
	// After a purchase, the number of hints bought.
	public int hints;
	
	/// <summary>
	/// These are the hint counts that HintsInPack returns for the matching product id.
	/// </summary>
	public int hintPackSmall = 5;
	public int hintPackLarge = 15;
	public int hintPackExtraLarge = 40;
	
	void Awake()
	{
		StoreKitBinding.productListReceivedEvent += ProductListReceived;
		StoreKitBinding.productListRequestFailedEvent += ProductListRequestFailed;
		StoreKitBinding.purchaseSuccessfulEvent += PurchaseSuccessful;
		StoreKitBinding.purchaseFailedEvent += PurchaseFailed;
		StoreKitBinding.purchaseCancelledEvent += PurchaseCancelled;
	}
	
	/// <summary>
	/// Detaching matters because the static events would otherwise keep calling into a destroyed
	/// listener.
	/// </summary>
	void OnDestroy()
	{
		StoreKitBinding.productListReceivedEvent -= ProductListReceived;
		StoreKitBinding.productListRequestFailedEvent -= ProductListRequestFailed;
		StoreKitBinding.purchaseSuccessfulEvent -= PurchaseSuccessful;
		StoreKitBinding.purchaseFailedEvent -= PurchaseFailed;
		StoreKitBinding.purchaseCancelledEvent -= PurchaseCancelled;
	}
	
	void ProductListReceived(List<StoreKitProduct> productList)
	{
		products = productList;
		waitingOnProductData = false;
		waitingList = false;
		productListFailed = false;
	}
	
	void ProductListRequestFailed(string error)
	{
		waitingOnProductData = false;
		waitingList = false;
		productListFailed = true;
		waitingPurchase = false;
	}
	
	void PurchaseSuccessful(string productId)
	{
		// The hint count is set before success is raised. An unknown id still counts as a success,
		// with 0 hints.
		hints = HintsInPack(productId);
		b_purchaseSuccess = true;
		waitingPurchase = false;
	}
	
	void PurchaseFailed(string error)
	{
		b_purchaseFailed = true;
		waitingPurchase = false;
	}
	
	void PurchaseCancelled(string error)
	{
		b_purchaseCancelled = true;
		waitingPurchase = false;
	}
	
	/// <summary>
	/// The match is exact and case-sensitive: with the defaults, "HintPackLarge" gives 15, and any
	/// other id gives 0.
	/// </summary>
	private int HintsInPack(string productId)
	{
		if(productId == "HintPackSmall")
		{
			return hintPackSmall;
		}
		if(productId == "HintPackLarge")
		{
			return hintPackLarge;
		}
		if(productId == "HintPackExtraLarge")
		{
			return hintPackExtraLarge;
		}
		return 0;
	}
}
