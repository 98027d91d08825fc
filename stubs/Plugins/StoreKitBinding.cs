// Stand-in for the in-app store plug-in: answers later with fixed prices; purchases fail as unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class StoreKitBinding
{
	private const float answerDelay = 0.5f;
	
	public static event Action<List<StoreKitProduct>> productListReceivedEvent;
	public static event Action<string> productListRequestFailedEvent;
	public static event Action<string> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseCancelledEvent;
	
	// Only tests set this: purchases then succeed.
	internal static bool answerPaid = false;
	
	public static void initIAB(string key)
	{
	}
	
	public static bool canMakePayments()
	{
		return true;
	}
	
	public static void requestProductData(string commaSeparatedIds)
	{
		// One product for each id asked for.
		List<StoreKitProduct> products = new List<StoreKitProduct>();
		foreach(string part in commaSeparatedIds.Split(','))
		{
			string id = part.Trim();
			if(id.Length == 0)
			{
				continue;
			}
			string price = PriceOf(id);
			StoreKitProduct product = new StoreKitProduct();
			product.productIdentifier = id;
			product.title = id;
			product.price = price;
			product.formattedPrice = "$" + price;
			products.Add(product);
		}
		
		EngineLoop.Schedule(answerDelay, delegate
		{
			Action<List<StoreKitProduct>> handler = productListReceivedEvent;
			if(handler != null)
			{
				handler(products);
			}
		});
	}
	
	public static void purchaseProduct(string productId, int quantity)
	{
		bool paid = answerPaid;
		EngineLoop.Schedule(answerDelay, delegate
		{
			Action<string> handler = paid ? purchaseSuccessfulEvent : purchaseFailedEvent;
			if(handler != null)
			{
				handler(paid ? productId : "unpaid");
			}
		});
	}
	
	private static string PriceOf(string id)
	{
		if(id == "HintPackLarge")
		{
			return "1.99";
		}
		if(id == "HintPackExtraLarge")
		{
			return "2.99";
		}
		return "0.99";
	}
}
