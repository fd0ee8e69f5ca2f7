// Stands in for the Unibill billing library (Unibiller): items from Resources/unibillInventory.json; every purchase answers unpaid.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using Unibill.Impl;

public static class Unibiller
{
	public static Action<UnibillState> onBillerReady;
	public static Action<bool> onTransactionsRestored;
	public static Action<PurchasableItem> onPurchaseCancelled;
	public static Action<PurchasableItem> onPurchaseFailed;
	public static Action<PurchasableItem> onPurchaseDeferred;
	public static Action<PurchaseEvent> onPurchaseCompleteEvent;

	static BillerState state = BillerState.Uninitilised;
	static PurchasableItem[] items = new PurchasableItem[0];
	static Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

	public static BillerState State { get { return state; } }
	public static PurchasableItem[] AllPurchasableItems { get { return items; } }
	public static PurchasableItem[] AllConsumablePurchasableItems { get { return Array.FindAll(items, i => i.PurchaseType == PurchaseType.Consumable); } }
	public static PurchasableItem[] AllNonConsumablePurchasableItems { get { return Array.FindAll(items, i => i.PurchaseType == PurchaseType.NonConsumable); } }

	/// Reads the inventory; the store reports ready on the next frame, as a store answers after connecting.
	public static void Initialise()
	{
		List<PurchasableItem> list = new List<PurchasableItem>();
		using (JsonDocument doc = JsonDocument.Parse(Resources.Load<TextAsset>("unibillInventory.json").text))
		{
			foreach (JsonElement e in doc.RootElement.GetProperty("items").EnumerateArray())
			{
				list.Add(new PurchasableItem(e.GetProperty("id").GetString(), e.GetProperty("name").GetString(), e.GetProperty("description").GetString(),
					(PurchaseType)Enum.Parse(typeof(PurchaseType), e.GetProperty("type").GetString()), e.GetProperty("price").GetDouble()));
			}
		}
		items = list.ToArray();
		state = BillerState.PurchasesQueried;
		NextFrame.Run(() => {
			state = BillerState.Ready;
			if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
		});
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		return Array.Find(items, i => i.Id == id);
	}

	/// No payment can be made here: every purchase is answered as failed (unpaid) on the next frame.
	public static void initiatePurchase(string id, string developerPayload = "")
	{
		PurchasableItem item = GetPurchasableItemById(id);
		NextFrame.Run(() => { if (onPurchaseFailed != null) onPurchaseFailed(item); });
	}

	/// The store knows no earlier purchases: the restore succeeds and finds nothing.
	public static void restoreTransactions()
	{
		NextFrame.Run(() => { if (onTransactionsRestored != null) onTransactionsRestored(true); });
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		return GetPurchaseCount(item.Id);
	}

	public static int GetPurchaseCount(string id)
	{
		int n;
		return purchaseCounts.TryGetValue(id, out n) ? n : 0;
	}

	/// Test-only: sets the purchase count the store reports for an item (0 unless a test sets one).
	public static void SetPurchaseCountForTest(string id, int count)
	{
		purchaseCounts[id] = count;
	}
}
