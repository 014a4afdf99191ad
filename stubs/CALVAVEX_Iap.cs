// Stand-in for the publisher's in-app purchase SDK. The store is always reachable and lists a
// price for every product, but nothing is ever charged: Purchase answers "not paid" through the
// failure callback, so no purchase grants coins, gems or premiumUnlock. Only a test's own call to
// PayNextPurchaseForTest makes the next Purchase succeed; the game never calls it.
using System;
using System.Collections.Generic;

public static class CALVAVEX_Iap
{
	static readonly Dictionary<string, string> _prices = new Dictionary<string, string>
	{
		{ "iap_id_coins_0", "$0.99" }, { "iap_id_coins_1", "$2.99" }, { "iap_id_coins_2", "$4.99" }, { "iap_id_coins_3", "$9.99" }, { "iap_id_coins_4", "$19.99" },
		{ "iap_id_gems_0", "$0.99" }, { "iap_id_gems_1", "$2.99" }, { "iap_id_gems_2", "$4.99" }, { "iap_id_gems_3", "$9.99" }, { "iap_id_gems_4", "$19.99" },
		{ "iap_id_coins_and_gems_0", "$0.99" }, { "iap_id_coins_and_gems_1", "$1.99" }, { "iap_id_coins_and_gems_2", "$4.99" },
		{ "iap_id_coins_and_gems_3", "$6.99" }, { "iap_id_coins_and_gems_4", "$14.99" }, { "iap_id_coins_and_gems_5", "$39.99" },
		{ "iap_id_premium_unlock", "$2.99" }
	};
	static bool _payNext;

	/// <summary>
	/// Nothing was ever bought, so nothing is restored.
	/// </summary>
	public static void RestorePurchases()
	{
	}
	public static bool isAvailable()
	{
		return true;
	}
	/// <summary>
	/// Purchases answer at once, so none is ever pending.
	/// </summary>
	public static bool isPending()
	{
		return false;
	}
	public static string GetPriceString(string inSku)
	{
		string price;
		return _prices.TryGetValue(inSku, out price) ? price : string.Empty;
	}
	/// <summary>
	/// Calls exactly one callback, before returning: inOnFail (unpaid), or inOnSuccess for the one
	/// purchase a test has paid for.
	/// </summary>
	public static void Purchase(string inSku, Action inOnSuccess, Action inOnFail)
	{
		bool paid = _payNext;
		_payNext = false;
		if (paid)
		{
			inOnSuccess();
		}
		else
		{
			inOnFail();
		}
	}
	/// <summary>
	/// Test hook only: the next Purchase is answered as paid.
	/// </summary>
	public static void PayNextPurchaseForTest()
	{
		_payNext = true;
	}
}
