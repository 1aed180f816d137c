// Stands in for the store's billing: prices come from prices.json, and every purchase is answered unpaid unless a test says paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class ShopItem
{
	public string id;
}

public class UncleBill
{
	public ShopItem GetShopItemByID(string id)
	{
		return new ShopItem { id = id };
	}
}

public static class Context
{
	public static UncleBill UncleBill = new UncleBill();
}

public static class ServerPrice
{
	static Dictionary<string, string> prices;

	public static string GetItemPrice(string id)
	{
		if (prices == null)
			prices = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "prices.json")));
		string price;
		return id != null && prices.TryGetValue(id, out price) ? price : string.Empty;
	}
}

public static class StoreService
{
	internal static bool answerPaid;

	public static void ProcessBuyItem(ShopItem item, Action<bool> onResult)
	{
		Debug.Log("StoreService.ProcessBuyItem " + item.id + (answerPaid ? ": paid" : ": unpaid"));
		onResult(answerPaid);
	}
}
