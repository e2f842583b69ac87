/*
 * A lazily created singleton that connects Android in-app billing to saved purchases. Start spawns
 * the billing manager prefab, subscribes the handlers and then requests the billing check. The
 * reply sets the static billingIsSupported flag, which PurchaseItem checks before buying. The
 * success and refund handlers map a product id to a PurchaseType, save it and raise PurchaseEvent.
 */
using UnityEngine;
using System;

public class ShopController : MonoBehaviour {
    private static ShopController _singleton;
    public IABAndroidManager StoreManagerAndroid;
    public StoreKitManager StoreManagerIos;

    public delegate void PurchaseHandler(PurchaseType purchase, bool shouldUnlock);
    public static event PurchaseHandler PurchaseEvent;

    public enum PurchaseType {
        none, fullgame, book1, book2, book3, book4, filmmiramax, filmpixar, filmviacom, filmtristar 
    }
    public string AndroidPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    /// <summary>
    /// Adds the component to a new empty GameObject instead of loading a prefab, so public fields
    /// start with their code defaults; returns null after quit.
    /// </summary>
    public static ShopController Instance {
        get {
            if(!isShuttingDown) {
                if(_singleton == null) {
                    GameObject g = new GameObject();
                    _singleton = g.AddComponent(typeof(ShopController)) as ShopController;
                    g.name = _singleton.GetType().ToString();
                    DontDestroyOnLoad(g);
                }
                return _singleton;
            }
            return null;
        }
    }

    private static bool isShuttingDown = false;

    /// <summary>
    /// Runs after the component is created rather than inside the Instance getter. Handlers are
    /// attached before the billing check is requested, so its reply reaches billingSupportedEvent.
    /// </summary>
    public void Start() {

        Instantiate(Resources.Load("Prefabs/IABAndroidManager"));
        IABAndroidManager.billingSupportedEvent += IABAndroidManager_billingSupportedEvent;
        IABAndroidManager.purchaseRefundedEvent += IABAndroidManager_purchaseRefundedEvent;
        IABAndroidManager.purchaseSucceededEvent += IABAndroidManager_purchaseSucceededEvent;
        IABAndroidManager.purchaseCancelledEvent += IABAndroidManager_purchaseCancelledEvent;
        IABAndroidManager.purchaseFailedEvent += IABAndroidManager_purchaseFailedEvent;
        IABAndroidManager.purchaseSignatureVerifiedEvent += IABAndroidManager_purchaseSignatureVerifiedEvent;
        IABAndroidManager.transactionRestoreFailedEvent += IABAndroidManager_transactionRestoreFailedEvent;
        IABAndroidManager.transactionsRestoredEvent += IABAndroidManager_transactionsRestoredEvent;

        IABAndroid.init(AndroidPublicKey);
        IABAndroid.startCheckBillingAvailableRequest();
    }

    private void IABAndroidManager_transactionsRestoredEvent() {
        Debug.Log("ALL IAB TRANSACTIONS RESTORED - SHOULD WE DO SOMETHING???");
    }

    private void IABAndroidManager_transactionRestoreFailedEvent(string obj) {
        Debug.Log("IABAndroidManager_transactionRestoreFailedEvent:" + obj);
    }

    #region IABAndroidManager: All purchase handlers for Android

    private void IABAndroidManager_purchaseSucceededEvent(string obj) {
        Debug.Log("Purchase success " + obj);
        PurchaseType purchase = getPurchaseType(obj);
        StateController.SavePurchaseInPrefs(purchase, true);
        // Saves first and then notifies, so listeners that read the prefs already see the unlock.
        PurchaseEvent(purchase, true);
    }

    private void IABAndroidManager_purchaseSignatureVerifiedEvent(string arg1, string arg2) {
        Debug.Log("IABAndroidManager_purchaseSignatureVerifiedEvent " + arg1 + ", " + arg2);
    }

    private void IABAndroidManager_purchaseRefundedEvent(string obj) {
        Debug.Log("Purchase refund " + obj);
        PurchaseType purchase = getPurchaseType(obj);
        StateController.SavePurchaseInPrefs(purchase, false);
        PurchaseEvent(purchase, false);
    }

    /// <summary>
    /// Only when billing is known to be supported does a failure trigger a restore of earlier
    /// transactions.
    /// </summary>
    private void IABAndroidManager_purchaseFailedEvent(string obj) {
        if(billingIsSupported) {
            IABAndroid.restoreTransactions();
        }        
    }

    private void IABAndroidManager_purchaseCancelledEvent(string obj) {
        Debug.Log("IABAndroidManager_purchaseCancelledEvent:" + obj);
    }

    /// <summary>
    /// Stays false until billingSupportedEvent reports. It is static so PurchaseItem can read it
    /// without an instance.
    /// </summary>
    [HideInInspector]
    public static bool billingIsSupported;
    private void IABAndroidManager_billingSupportedEvent(bool success) {
        Debug.Log("Billing Supported");
        billingIsSupported = success;
    }

    void OnApplicationQuit() {
        isShuttingDown = true;
    }

    #endregion

    // Hook into Editor - for testing only
    public void PurchaseCompleteInEditor(PurchaseType purchase, bool shouldUnlock) {
        // shouldUnlock only appears in this log; the purchase is always saved and reported as
        // unlocked.
        Debug.Log("PURCHASE COMPLETE IN EDITOR" + purchase + " : " + shouldUnlock);
        StateController.SavePurchaseInPrefs(purchase, true);
        PurchaseEvent(purchase, true);
    }

    /// <summary>
    /// Returns the first PurchaseType, in declaration order, whose name occurs anywhere in the id;
    /// for example, "game_book2" gives book2. An id with no match is logged, and a plain Exception
    /// is thrown to the caller.
    /// </summary>
    private PurchaseType getPurchaseType(string value) {
        System.Array arr = System.Enum.GetValues(typeof(ShopController.PurchaseType));
        foreach (PurchaseType purchaseType in arr) {
            if(value.Contains(purchaseType.ToString())) {
                return purchaseType;
            }
        }
        Debug.Log(value + ": THAT IS NOT A VALID PURCHASE");
        throw new Exception();
    }

    #region Purchases

    /// <summary>
    /// In the editor, the store is bypassed and the item unlocks at once. On a device, the enum
    /// name is sent as the product id. If billing is not yet known to be supported, the call only
    /// re-requests the check and nothing is bought.
    /// </summary>
    public static void PurchaseItem(PurchaseType Item) {
        if(Application.isEditor) {
            Debug.Log("In editor");
            Instance.PurchaseCompleteInEditor(Item, true);
        }
        else {
            Debug.Log("Not in editor");
            Debug.Log("Attempt to purchase " + Item);
            if(billingIsSupported) {
                IABAndroid.purchaseProduct(Item.ToString());
            }
            else {
                IABAndroid.startCheckBillingAvailableRequest();
                Debug.Log("Billing not supportet. Failed to purchase");
            }
        }
    }

    #endregion
}
