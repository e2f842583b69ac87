// Stand-in for the billing plug-in (not the plug-in): no store is here. It answers unpaid: billing
// is not available and nothing is bought. The manager's methods are what the store's native side
// calls; only a test's own call to them may report a purchase. Called members only.
using System;
using UnityEngine;

public class IABAndroidManager : MonoBehaviour
{
    public static event Action<bool> billingSupportedEvent;
    public static event Action<string> purchaseSucceededEvent;
    public static event Action<string> purchaseCancelledEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<string> purchaseRefundedEvent;
    public static event Action<string, string> purchaseSignatureVerifiedEvent;
    public static event Action<string> transactionRestoreFailedEvent;
    public static event Action transactionsRestoredEvent;

    public void billingSupported(string supported) { if (billingSupportedEvent != null) billingSupportedEvent(supported == "true"); }
    public void purchaseSucceeded(string productId) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(productId); }
    public void purchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
    public void transactionRestoreFailed(string error) { if (transactionRestoreFailedEvent != null) transactionRestoreFailedEvent(error); }
}

public static class IABAndroid
{
    static IABAndroidManager manager { get { return UnityEngine.Object.FindObjectOfType(typeof(IABAndroidManager)) as IABAndroidManager; } }

    public static void init(string publicKey) { }
    public static void startCheckBillingAvailableRequest() { if (manager != null) manager.billingSupported("false"); }
    public static void purchaseProduct(string productId) { if (manager != null) manager.purchaseFailed("billing not available: " + productId); }
    public static void restoreTransactions() { if (manager != null) manager.transactionRestoreFailed("billing not available"); }
}

public class StoreKitManager : MonoBehaviour { }
