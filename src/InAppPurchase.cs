/*
 * Acts as a static relay between game code and an external store integration that listens to its
 * events. Callers start a purchase or restore, which raises OnPurchase or OnRestore. The
 * integration then reports back through PurchaseCompleted, PurchaseCancelled, PurchaseFailed,
 * RestoreCompleted, RestoreFailed, UpdateItems or Error, and each of these raises the matching
 * event. Most static calls go through Instance, which is found lazily in the scene, and do nothing
 * or return an empty value when no InAppPurchase exists. The item list from Inventory is kept
 * twice: as an ordered list for lookup by index and as a dictionary keyed by id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class InAppPurchase : MonoBehaviour {

    public static event System.Action<InAppItem> OnPurchaseCompleted;
    public static event System.Action<List<InAppItem>> OnItemsUpdated;
    public static event System.Action<string> OnPurchaseCancelled;
    public static event System.Action<string> OnPurchaseFailed;
    /// <summary>
    /// Carries the nested Exception enum declared below, not System.Exception.
    /// </summary>
    public static event System.Action<Exception> OnError;

    public static event System.Action<InAppItem> OnPurchase;
    public static event System.Action OnRestore;
    public static event System.Action OnRestoreCompleted;
    public static event System.Action OnRestoreFailed;

    /// <summary>
    /// Error codes passed to Error and OnError; inside this class the name refers to this enum.
    /// </summary>
    public enum Exception {
        PurchaseNotSupported,
        PurchaseCancelled,
        PurchaseFailed,
        ItemRequestNotFinished,
        ItemRequestFailed
    }

    List<InAppItem> items;
    Dictionary<string, InAppItem> itemDictionary;

    public List<InAppItem> Items {
        get { return items; }
        set {
            items = value;
            // ToDictionary throws if two items share an id, so ids must be unique. The list and
            // the dictionary hold the same item objects, so a price written through one is seen
            // through the other.
            itemDictionary = items.ToDictionary(item => item.id, item => item);
        }
    }

    /// <summary>
    /// True from Restore until RestoreCompleted or RestoreFailed clears it; Awake resets it.
    /// </summary>
    bool restoring;
    public static bool Restoring {
        get {
            if(Instance == null) return false;
            return Instance.restoring;
        }
    }

    static InAppPurchase _instance;

    static InAppPurchase Instance {
        get {
            if(_instance == null) {
                // Resolved lazily from the scene when Awake has not yet run, so static calls made
                // before Awake still find the component.
                _instance = (InAppPurchase)FindObjectOfType(typeof(InAppPurchase));
            }
            return _instance;
        }
    }

    void Awake() {
        _instance = this;
        restoring = false;
        // Must run before any lookup, since itemDictionary stays null until the Items setter runs.
        Items = Inventory.GetInAppItems();
    }

    //-------------------------------------------------------------------------
    // Buy.
    //-------------------------------------------------------------------------

    public static void Purchase(int index) {
        // An out-of-range index throws from the list indexer. With no instance the lookup yields
        // null and the overload below returns.
        Purchase(GetItem(index));
    }

    public static void Purchase(string itemID) {
        Purchase(GetItem(itemID));
    }

    public static void Purchase(InAppItem item) {
        if(Instance == null) return;
        // Only raises OnPurchase; the outcome arrives later through PurchaseCompleted,
        // PurchaseCancelled or PurchaseFailed.
        if(OnPurchase != null) OnPurchase(item);
    }

    //-------------------------------------------------------------------------
    // Restore.
    //-------------------------------------------------------------------------

    public static void Restore() {
        if(Instance == null) return;
        // Set before the event is raised, so listeners that read Restoring see true.
        Instance.restoring = true;
        if(OnRestore != null) OnRestore();
    }

    public static void RestoreCompleted() {
        if(Instance == null) return;
        Instance.restoring = false;
        if(OnRestoreCompleted != null) OnRestoreCompleted();
    }

    public static void RestoreFailed() {
        if(Instance == null) return;
        Instance.restoring = false;
        if(OnRestoreFailed != null) OnRestoreFailed();
    }

    //-------------------------------------------------------------------------
    // REST & Retrieve.
    //-------------------------------------------------------------------------

    public static List<InAppItem> AllItems() {
        if(Instance == null) return new List<InAppItem>();
        return Instance.items;
    }

    public static void UpdateItems(Dictionary<string,string> info) {
        if(Instance == null) return;
        foreach(KeyValuePair<string, string> pair in info) {
            if(!Instance.itemDictionary.ContainsKey(pair.Key)) continue;
            // Example: info {"coins100": "0.99"} sets that item's Price to "0.99"; keys with no
            // matching item are skipped rather than throwing.
            Instance.itemDictionary[pair.Key].Price = pair.Value;
        }
        if(OnItemsUpdated != null) OnItemsUpdated(Instance.items);
    }

    //-------------------------------------------------------------------------
    // Purchase result.
    //-------------------------------------------------------------------------

    public static void PurchaseCompleted(string id) {
        if(Instance == null) return;
        // Throws KeyNotFoundException for an id that is not in the item list.
        InAppItem item = GetItem(id);
        if(OnPurchaseCompleted != null) OnPurchaseCompleted(item);
    }

    public static void PurchaseCancelled(string error) {
        if(Instance == null) return;
        if(OnPurchaseCancelled != null) OnPurchaseCancelled(error);
    }

    public static void PurchaseFailed(string error) {
        if(Instance == null) return;
        if(OnPurchaseFailed != null) OnPurchaseFailed(error);
    }

    public static void PurchaseFailed() {
        PurchaseFailed("Unknown error.");
    }

    //-------------------------------------------------------------------------
    // Errors.
    //-------------------------------------------------------------------------

    public static void Error(Exception exception) {
        // Logs before the instance check, so the error is recorded even when no InAppPurchase is
        // in the scene.
        Debug.Log("[InAppPurchase] Error: " + exception);
        if(Instance == null) return;
        if(OnError != null) OnError(exception);
    }

    //-------------------------------------------------------------------------
    // Misc.
    //-------------------------------------------------------------------------

    public static bool Contains(string id) {
        if(Instance == null) return false;
        // A linear scan, unlike GetItem, so an unknown id returns false instead of throwing.
        foreach(InAppItem item in Instance.items) {
            if(item.id == id) return true;
        }
        return false;
    }

    public static InAppItem GetItem(string id) {
        if(Instance == null) return null;
        // The indexer throws for an unknown id; call Contains first when the id may be absent.
        return (Instance.itemDictionary[id]);
    }

    static InAppItem GetItem(int index) {
        if(Instance == null) return null;
        return (Instance.items[index]);
    }
    
}
