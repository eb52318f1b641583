/*
 * Wraps PlayFab client inventory and purchase calls, which report back through success and error
 * callbacks, as awaitable tasks. Each method creates a TaskCompletionSource, sends one request,
 * and completes the task from whichever callback runs. The methods share no state between calls.
 * Most failures become a false result, but the item-list query faults its task instead.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using System.Threading.Tasks;

public static class PlayFabPlayerData
{
    /// <summary>
    /// Fetches the whole inventory and scans it for an entry whose ItemId matches by
    /// string.CompareTo, a culture-sensitive comparison. An empty inventory and a failed request
    /// both give false, so callers cannot tell "not owned" from "request failed".
    /// </summary>
    public static Task<bool> DoesUserHaveInventoryItem(string itemId)
    {
        var tcs = new TaskCompletionSource<bool>();
        PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(),
            (success) =>
            {
                foreach (ItemInstance item in success.Inventory)
                {
                    if (item.ItemId.CompareTo(itemId) == 0)
                    {
                        tcs.SetResult(true);
                        // Returning here keeps SetResult(false) below from also running, which
                        // would throw because the task is already completed.
                        return;
                    }
                }
                tcs.SetResult(false);
            },
            (error) =>
            {
                tcs.SetResult(false);
            });
        return tcs.Task;
    }

    /// <summary>
    /// On error the task faults with a generic exception that drops PlayFab's error details, so
    /// awaiting callers must catch it.
    /// </summary>
    public static Task<List<ItemInstance>> GetInventoryItems()
    {
        TaskCompletionSource<List<ItemInstance>> tcs = new TaskCompletionSource<List<ItemInstance>>();
        PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(),
            (success) =>
            {
                tcs.SetResult(success.Inventory);
            },
            (error) =>
            {
                tcs.SetException(new System.Exception("Failed to get user items"));
            });
        return tcs.Task;
    }

    /// <summary>
    /// Sends a purchase for the item at the given currency and price; any error gives false.
    /// </summary>
    public static Task<bool> AddInventoryItem(string itemId, string virtualCurrency, int price)
    {
        TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
        PlayFabClientAPI.PurchaseItem(new PurchaseItemRequest() { ItemId = itemId, VirtualCurrency = virtualCurrency, Price = price },
            (success) =>
            {
                tcs.SetResult(true);
            },
            (error) =>
            {
                tcs.SetResult(false);
            });
        return tcs.Task;
    }
	
    /// <summary>
    /// Same as the overload above, but the request also carries CatalogVersion and StoreId.
    /// </summary>
    public static Task<bool> AddInventoryItem(string catalogVersion, string storeId, string itemId, string virtualCurrency, int price)
    {
        TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
        PlayFabClientAPI.PurchaseItem(new PurchaseItemRequest() { ItemId = itemId, VirtualCurrency = virtualCurrency, Price = price, CatalogVersion = catalogVersion, StoreId = storeId },
            (success) =>
            {
                tcs.SetResult(true);
            },
            (error) =>
            {
                tcs.SetResult(false);
            });
        return tcs.Task;
    }
}
