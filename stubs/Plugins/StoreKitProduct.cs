// Stand-in for the store plug-in's product record.
using System;

public class StoreKitProduct
{
	public string productIdentifier;
	public string title;
	public string formattedPrice;
	public string price;
}
