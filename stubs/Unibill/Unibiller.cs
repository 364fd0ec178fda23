// Stand-in for the Unibill purchase library: it answers unpaid. Its inventory is the list of item
// ids in Resources/unibillInventory (one a line); nothing is owned, every purchase fails, and only a
// test's own call to MarkBoughtForTests sets an item bought.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS }

public class PurchasableItem
{
	public PurchasableItem(string id) { name = id; }

	/// <summary>The item's id in the inventory.</summary>
	public string name { get; private set; }
}

/// <summary>What the store reports on a completed purchase.</summary>
public class PurchaseEvent
{
}

public static class Unibiller
{
	static PurchasableItem[] items = new PurchasableItem[0];
	static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();
	static bool initialised;

	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseComplete;
	// The code listens for these too; this store has nothing to download, refund or restore, and no
	// purchase here is cancelled, so they never fire.
#pragma warning disable 0067
	public static event Action<PurchasableItem, DirectoryInfo> onDownloadCompletedEvent;
	public static event Action<PurchasableItem, string> onDownloadCompletedEventString;
	public static event Action<PurchasableItem, string> onDownloadFailedEvent;
	public static event Action<PurchasableItem, int> onDownloadProgressedEvent;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseRefunded;
	public static event Action<bool> onTransactionsRestored;
#pragma warning restore 0067

	/// <summary>
	/// The first call reads the inventory and reports ready; the library stays initialised for the
	/// rest of the run, so later calls do nothing.
	/// </summary>
	public static void Initialise()
	{
		if (initialised) return;
		initialised = true;
		List<PurchasableItem> list = new List<PurchasableItem>();
		TextAsset inventory = Resources.Load("unibillInventory", typeof(TextAsset)) as TextAsset;
		if (inventory != null)
			foreach (string line in inventory.text.Split('\n'))
				if (line.Trim().Length > 0) list.Add(new PurchasableItem(line.Trim()));
		items = list.ToArray();
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	public static PurchasableItem[] AllPurchasableItems { get { return items; } }

	/// <summary>0 unless a test marked the item bought.</summary>
	public static int GetPurchaseCount(PurchasableItem item)
	{
		int count;
		return item != null && purchaseCounts.TryGetValue(item.name, out count) ? count : 0;
	}

	/// <summary>Nothing is paid here: every purchase ends failed.</summary>
	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		if (onPurchaseFailed != null) onPurchaseFailed(item);
	}

	/// <summary>A new run owns nothing.</summary>
	internal static void ResetState() { purchaseCounts.Clear(); }

	/// <summary>
	/// For tests only: marks the item bought and reports the purchase complete, as the store does
	/// once a payment clears.
	/// </summary>
	public static void MarkBoughtForTests(string itemId)
	{
		PurchasableItem item = Array.Find(items, i => i.name == itemId);
		if (item == null) throw new ArgumentException("No item '" + itemId + "' in the inventory");
		purchaseCounts[itemId] = GetPurchaseCount(item) + 1;
		if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent());
		if (onPurchaseComplete != null) onPurchaseComplete(item);
	}
}
