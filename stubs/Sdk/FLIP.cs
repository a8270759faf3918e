// Stand-in for the FLIP publisher SDK: purchase reports are logged (no server here) and host callbacks are raised by the host.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FLIPHandler
{
    public static void ReportGoogleInappPurchase(string googleProductId, string signedData, string receipt, FLIPCurrencyValues values, string price, bool isSandboxed)
    {
        Debug.Log("FLIP report Google purchase: product " + googleProductId + ", signedData " + signedData + ", receipt " + receipt + ", values " + values + ", price " + price + ", sandboxed " + isSandboxed);
    }

    public static void ReportAmazonInappPurchase(string productId, string receipt, FLIPCurrencyValues values, string amazonUser, string price, bool isSandboxed)
    {
        Debug.Log("FLIP report Amazon purchase: product " + productId + ", receipt " + receipt + ", values " + values + ", user " + amazonUser + ", price " + price + ", sandboxed " + isSandboxed);
    }
}

public static class FLIPCallbacks
{
    public delegate void Callback();
    public static event Callback ResumeLaunchDetected;
    public static Callback HwBackButtonPressed;

    public static void RaiseResumeLaunch() { ResumeLaunchDetected?.Invoke(); }
    public static void RaiseHwBackButton() { HwBackButtonPressed?.Invoke(); }
}

public class FLIPCurrencyValues
{
    SortedDictionary<int, int> amounts;

    public FLIPCurrencyValues() { amounts = new SortedDictionary<int, int>(); }
    public FLIPCurrencyValues(int currencyType, int amount) : this() { SetAmount(currencyType, amount); }

    public void SetAmount(int type, int amount) { amounts[type] = amount; }

    public override string ToString()
    {
        return string.Join(", ", amounts.Select(a => "type " + a.Key + " = " + a.Value));
    }
}
