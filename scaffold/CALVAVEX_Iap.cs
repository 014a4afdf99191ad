using System;

public static class CALVAVEX_Iap
{
    public static void RestorePurchases() { }
    public static bool isAvailable() { throw null; }
    public static bool isPending() { throw null; }
    public static string GetPriceString(string inSku) { throw null; }
    public static void Purchase(string inSku, Action inOnSuccess, Action inOnFail) { }
}
