/// <summary>
/// Static relay for purchase outcomes: callers fire success with an id or failure with a message,
/// and each event reaches its subscribers only when any exist.
/// </summary>
public static class EventsController
{
    public delegate void PurchaseComplete(string Id);
    public static event PurchaseComplete PurchaseFinished;
    public static void FirePurchaseFinished(string Id)
    {
        if (PurchaseFinished != null)
            PurchaseFinished(Id);
    }

    public delegate void PurchaseFail(string msg);
    public static event PurchaseFail PurchaseError;
    public static void FirePurchaseMessage(string msg)
    {
        if (PurchaseError != null)
            PurchaseError(msg);
    }
}
