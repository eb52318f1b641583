// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): not the real SDK. Only the requests,
// results and members the game's scripts use, with the real SDK's names and types.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    // Sign-in
    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool? CreateAccount;
    }

    /// <summary>
    /// A login in this stub returns an empty result, unlike the PlayFab SDK, whose LoginResult also
    /// carries PlayFabId, SessionTicket and NewlyCreated.
    /// </summary>
    public class LoginResult
    {
    }

    // Player data, read-only data, title data
    public class GetUserDataRequest
    {
        public List<string> Keys;
    }

    /// <summary>
    /// This stub's record holds only Value, unlike the SDK's, which also has LastUpdated and
    /// Permission.
    /// </summary>
    public class UserDataRecord
    {
        public string Value;
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult
    {
    }

    public class GetTitleDataRequest
    {
        public List<string> Keys;
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }

    // Server time
    public class GetTimeRequest
    {
    }

    public class GetTimeResult
    {
        public DateTime Time;
    }

    // Inventory and virtual currency
    public class ItemInstance
    {
        public string ItemId;
    }

    public class GetUserInventoryRequest
    {
    }

    public class GetUserInventoryResult
    {
        public List<ItemInstance> Inventory;
        public Dictionary<string, int> VirtualCurrency;
    }

    public class PurchaseItemRequest
    {
        public string ItemId;
        public string VirtualCurrency;
        public int Price;
        public string CatalogVersion;
        public string StoreId;
    }

    public class PurchaseItemResult
    {
    }

    public class RedeemCouponRequest
    {
        public string CouponCode;
    }

    public class RedeemCouponResult
    {
    }

    // Cloud script
    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        public bool? GeneratePlayStreamEvent;
    }

    /// <summary>
    /// Log entries are empty in this stub, unlike the SDK's, which carry Level, Message and Data.
    /// </summary>
    public class LogStatement
    {
    }

    /// <summary>
    /// This stub's error is empty, unlike the SDK's, which carries Error, Message and StackTrace.
    /// </summary>
    public class ScriptExecutionError
    {
    }

    public class ExecuteCloudScriptResult
    {
        public object FunctionResult;
        public List<LogStatement> Logs;
        public ScriptExecutionError Error;
    }

    // Statistics and leaderboard
    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class UpdatePlayerStatisticsResult
    {
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int StartPosition;
        public int? MaxResultsCount;
    }

    public class PlayerLeaderboardEntry
    {
        public string DisplayName;
        public int Position;
        public int StatValue;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    // Real-money purchase (Steam through PlayFab)
    public class ItemPurchaseRequest
    {
        public string ItemId;
        public uint Quantity;
        public string Annotation;
    }

    public class StartPurchaseRequest
    {
        public string CatalogVersion;
        public List<ItemPurchaseRequest> Items;
    }

    public class StartPurchaseResult
    {
        public string OrderId;
    }

    public class PayForPurchaseRequest
    {
        public string OrderId;
        public string ProviderName;
        public string Currency;
    }

    public class PayForPurchaseResult
    {
        public string OrderId;
    }

    public class ConfirmPurchaseRequest
    {
        public string OrderId;
    }

    public class ConfirmPurchaseResult
    {
        public List<ItemInstance> Items;
    }
}
