// Stand-in for the Amazon in-app purchasing SDK: billing with no prices that answers every purchase unpaid.
using System;
using System.Collections.Generic;

public class AmazonItem
{
    public string sku, price;
}

public class AmazonReceipt
{
    public string sku, token;
}

public class AmazonIAPManager
{
    public static event Action itemDataRequestFailedEvent;
    public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
    public static event Action<bool> onSdkAvailableEvent;
    public static event Action<string> onGetUserIdResponseEvent;

    internal static void SdkAvailable(bool isTestMode) { onSdkAvailableEvent?.Invoke(isTestMode); }
    internal static void ItemDataFinished(List<string> unavailableSkus, List<AmazonItem> availableItems) { itemDataRequestFinishedEvent?.Invoke(unavailableSkus, availableItems); }
    internal static void PurchaseFailed(string reason) { purchaseFailedEvent?.Invoke(reason); }
    internal static void PurchaseSuccessful(AmazonReceipt receipt) { purchaseSuccessfulEvent?.Invoke(receipt); }
    internal static void UserIdResponse(string userId) { onGetUserIdResponseEvent?.Invoke(userId); }
}

public static class AmazonIAP
{
    const string userId = "local-user";
    static bool sdkUp;
    static string paidToken;

    public static void initiateItemDataRequest(string[] skus)
    {
        if (!sdkUp)
        {
            sdkUp = true;
            AmazonIAPManager.SdkAvailable(false);
        }
        // Every SKU comes back unavailable with no items, and the answer fires within this call
        // rather than later, as the real SDK's events do.
        AmazonIAPManager.ItemDataFinished(new List<string>(skus), new List<AmazonItem>());
    }

    public static void initiatePurchaseRequest(string sku)
    {
        // Unlike the real store, a purchase fails unless AnswerNextPurchasePaid has set a token,
        // and each token is used once.
        if (paidToken == null)
        {
            AmazonIAPManager.PurchaseFailed("no store here to pay for " + sku);
            return;
        }
        AmazonReceipt receipt = new AmazonReceipt { sku = sku, token = paidToken };
        paidToken = null;
        AmazonIAPManager.PurchaseSuccessful(receipt);
    }

    // For tests only: the next purchase request is answered as paid with this token.
    public static void AnswerNextPurchasePaid(string token)
    {
        paidToken = token;
    }

    public static void initiateGetUserIdRequest()
    {
        AmazonIAPManager.UserIdResponse(userId);
    }
}
