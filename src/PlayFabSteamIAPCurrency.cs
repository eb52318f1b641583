using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab;
using UnityEngine;
using System.Threading.Tasks;

/// <summary>
/// Steam real-money purchase in two phases: PurchaseIAP starts and pays for the order, then
/// ConfirmPurchase finalizes the stored order id.
/// </summary>
public static class PlayFabSteamIAPCurrency
{
    /// <summary>
    /// Holds the paid order id between PurchaseIAP and ConfirmPurchase; only one order can be
    /// pending at a time.
    /// </summary>
    private static string pendingOrder = string.Empty;

    /// <summary>
    /// async void: an exception from CompletePurchase cannot be caught by the caller, and
    /// pendingOrder stays unchanged on failure.
    /// </summary>
    public static async void PurchaseIAP(string itemId)
    {
        // Start the purchase process asynchronously.
        pendingOrder = await CompletePurchase(itemId);
        // Once the purchase is completed, the result will be assigned to pendingOrder.
    }

    private static Task<string> CompletePurchase(string itemId)
    {
        // Create a TaskCompletionSource to handle the asynchronous operation.
        TaskCompletionSource<string> tcs = new TaskCompletionSource<string>();

        // Set up the purchase request.
        var request = new StartPurchaseRequest()
        {
            CatalogVersion = "IPshop",
            Items = new List<ItemPurchaseRequest>() { new ItemPurchaseRequest() { ItemId = itemId, Quantity = 1, Annotation = "Purchased via in-game store" } }
        };

        // Start the purchase request.
        PlayFabClientAPI.StartPurchase(request,
            (result) =>
            {
                // The StartPurchase call was a success. Get the order ID.
                var orderId = result.OrderId;

                // Now that the purchase has been started, attempt to make payment.
                PlayFabClientAPI.PayForPurchase(new PayForPurchaseRequest()
                {
                    OrderId = orderId,
                    ProviderName = "Steam",
                    Currency = "RM",
                },
                (payRquest) =>
                {
                    tcs.SetResult(payRquest.OrderId);
                },
                (error) =>
                {
                    tcs.SetException(new System.Exception(error.ErrorMessage));
                    EventsController.FirePurchaseMessage("Error with the payment");
                });
            },
            (error) =>
            {
                tcs.SetException(new System.Exception(error.ErrorMessage));
                // The busy flag is cleared here only when starting fails; after a payment error it
                // stays set.
                PlayFabConnect.comprando = false;
                EventsController.FirePurchaseMessage("Error starting the purchase");
            });

        return tcs.Task;
    }

    public static void ConfirmPurchase()
    {
        // The request is sent with the current pendingOrder, which is then cleared right away,
        // before the server replies.
        PlayFabClientAPI.ConfirmPurchase(new ConfirmPurchaseRequest { OrderId = pendingOrder },
            (result) =>
            {
                foreach (ItemInstance item in result.Items)
                {
                    EventsController.FirePurchaseFinished(item.ItemId);
                }
            },
            (error) =>
            {
                pendingOrder = string.Empty;
            }
        );
        // Both resets run right after the request is sent, not inside the callbacks.
        PlayFabConnect.comprando = false;
        pendingOrder = string.Empty;
    }

}
