// Stand-in for the PlayFab client SDK (PlayFabClientAPI) and the game's server behind it: not the
// real thing. Only the calls the game's scripts make, with the real SDK's shapes; each answers through
// its callbacks at once (synchronously), from the account PlayFabStandIn keeps.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab.Json;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        static void Fail(Action<PlayFabError> errorCallback, string message)
        {
            errorCallback?.Invoke(new PlayFabError { ErrorMessage = message });
        }

        // Sign-in: any id signs in to the one stored account, creating it the first time.
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Account a = PlayFabStandIn.Account;
            a.CustomId = request.CustomId;
            PlayFabStandIn.Save();
            resultCallback?.Invoke(new LoginResult());
        }

        // Player data (Keys null = every key)
        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            resultCallback?.Invoke(new GetUserDataResult { Data = Records(PlayFabStandIn.Account.UserData, request.Keys) });
        }

        public static void GetUserReadOnlyData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            resultCallback?.Invoke(new GetUserDataResult { Data = Records(PlayFabStandIn.Account.ReadOnlyData, request.Keys) });
        }

        static Dictionary<string, UserDataRecord> Records(Dictionary<string, string> store, List<string> keys)
        {
            Dictionary<string, UserDataRecord> data = new Dictionary<string, UserDataRecord>();
            foreach (KeyValuePair<string, string> kv in store)
            {
                if (keys == null || keys.Contains(kv.Key))
                {
                    data.Add(kv.Key, new UserDataRecord { Value = kv.Value });
                }
            }
            return data;
        }

        /// <summary>Sets the given keys; a null value removes its key, as on the real server.</summary>
        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Account a = PlayFabStandIn.Account;
            foreach (KeyValuePair<string, string> kv in request.Data)
            {
                if (kv.Value == null)
                    a.UserData.Remove(kv.Key);
                else
                    a.UserData[kv.Key] = kv.Value;
            }
            PlayFabStandIn.Save();
            resultCallback?.Invoke(new UpdateUserDataResult());
        }

        // Title data (stubs/PlayFab/title-data.json; Keys null = every key)
        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> kv in PlayFabStandIn.TitleData)
            {
                if (request.Keys == null || request.Keys.Contains(kv.Key))
                {
                    data.Add(kv.Key, kv.Value);
                }
            }
            resultCallback?.Invoke(new GetTitleDataResult { Data = data });
        }

        // Server time: the UTC clock at start-up plus the game time, so game waits move it too.
        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            resultCallback?.Invoke(new GetTimeResult { Time = PlayFabStandIn.Now });
        }

        // Inventory and virtual currency
        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Account a = PlayFabStandIn.Account;
            List<ItemInstance> items = new List<ItemInstance>();
            foreach (string id in a.Inventory)
            {
                items.Add(new ItemInstance { ItemId = id });
            }
            resultCallback?.Invoke(new GetUserInventoryResult { Inventory = items, VirtualCurrency = new Dictionary<string, int>(a.VirtualCurrency) });
        }

        /// <summary>
        /// Buys an item with virtual currency. There is no catalogue: the request's price is the price.
        /// It goes through only when the balance covers it, takes it and grants the item (once).
        /// </summary>
        public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Account a = PlayFabStandIn.Account;
            int balance;
            a.VirtualCurrency.TryGetValue(request.VirtualCurrency ?? "", out balance);
            if (request.Price < 0)
            {
                Fail(errorCallback, "Invalid price");
                return;
            }
            if (balance < request.Price)
            {
                Fail(errorCallback, "Insufficient funds");
                return;
            }
            if (request.Price > 0)
            {
                a.VirtualCurrency[request.VirtualCurrency] = balance - request.Price;
            }
            if (!a.Inventory.Contains(request.ItemId))
            {
                a.Inventory.Add(request.ItemId);
            }
            PlayFabStandIn.Save();
            resultCallback?.Invoke(new PurchaseItemResult());
        }

        /// <summary>No coupon catalogue here: every coupon is unknown.</summary>
        public static void RedeemCoupon(RedeemCouponRequest request, Action<RedeemCouponResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Fail(errorCallback, "Coupon code not found");
        }

        // Statistics and leaderboard
        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Account a = PlayFabStandIn.Account;
            foreach (StatisticUpdate s in request.Statistics)
            {
                a.Statistics[s.StatisticName] = s.Value;
            }
            PlayFabStandIn.Save();
            resultCallback?.Invoke(new UpdatePlayerStatisticsResult());
        }

        /// <summary>Built from the stored statistics: one entry per stored account, that is this player.</summary>
        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Account a = PlayFabStandIn.Account;
            List<PlayerLeaderboardEntry> lb = new List<PlayerLeaderboardEntry>();
            int value;
            if (a.Statistics.TryGetValue(request.StatisticName, out value) && request.StartPosition == 0 && request.MaxResultsCount != 0)
            {
                lb.Add(new PlayerLeaderboardEntry { DisplayName = a.DisplayName, Position = 0, StatValue = value });
            }
            resultCallback?.Invoke(new GetLeaderboardResult { Leaderboard = lb });
        }

        // Cloud script: the check-in functions, computed from the stored tracker
        // (read-only key CheckInTracker = {"LoginStreak":N,"NextEligibleGrant":X}, X = UTC day of the
        // last check-in + 1).
        static readonly int[] checkinDerium = {
            100, 100, 100, 100, 100, 100, 600,          // days 1-7
            200, 200, 200, 200, 200, 200, 1200,         // days 8-14
            300, 300, 300, 300, 300, 300, 1800,         // days 15-21
            400, 400, 400, 400, 400, 400, 2400,         // days 22-28
            600                                         // day 29 and after
        };

        class CheckInTracker
        {
            public int LoginStreak;
            public long NextEligibleGrant;
        }

        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Account a = PlayFabStandIn.Account;
            ExecuteCloudScriptResult result = new ExecuteCloudScriptResult { Logs = new List<LogStatement>() };

            long today = (long)Math.Floor((PlayFabStandIn.Now - DateTime.UnixEpoch).TotalSeconds / 86400d);
            string trackerText;
            CheckInTracker tracker = null;
            if (a.ReadOnlyData.TryGetValue("CheckInTracker", out trackerText))
            {
                tracker = Newtonsoft.Json.JsonConvert.DeserializeObject<CheckInTracker>(trackerText);
            }
            // 0 already checked in today, 1 check in and the streak goes on, 2 check in and the streak is broken
            int state;
            if (tracker == null || today == tracker.NextEligibleGrant)
                state = 1;
            else if (today < tracker.NextEligibleGrant)
                state = 0;
            else if (a.Statistics.TryGetValue("CheckinProtection", out int protection) && protection == 1)
                state = 1; // the "LOGGER KAPPA" reward (Checkin.CheckinProtection): the streak is never broken
            else
                state = 2;

            switch (request.FunctionName)
            {
                case "CheckinCheck":
                    result.FunctionResult = new JsonObject { { "r", state.ToString() } };
                    break;
                case "GetStk":
                    result.FunctionResult = new JsonObject { { "r", tracker == null ? "0" : tracker.LoginStreak.ToString() } };
                    break;
                case "CheckIn":
                    if (state == 0)
                    {
                        // Already checked in today: nothing granted, nothing logged.
                        result.FunctionResult = "[]";
                        break;
                    }
                    int streak = state == 1 && tracker != null ? tracker.LoginStreak + 1 : 1;
                    a.ReadOnlyData["CheckInTracker"] = "{\"LoginStreak\":" + streak + ",\"NextEligibleGrant\":" + (today + 1) + "}";
                    int amount = checkinDerium[Math.Min(streak, checkinDerium.Length) - 1];
                    a.VirtualCurrency[PlayFabStandIn.Derium] = a.VirtualCurrency[PlayFabStandIn.Derium] + amount;
                    PlayFabStandIn.Save();
                    // The grant is logged
                    result.Logs.Add(new LogStatement());
                    result.FunctionResult = "[]";
                    break;
                default:
                    result.Error = new ScriptExecutionError();
                    break;
            }
            resultCallback?.Invoke(result);
        }

        // Real-money purchases (Steam through PlayFab): a billing stand-in, always unpaid.
        public static void StartPurchase(StartPurchaseRequest request, Action<StartPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Fail(errorCallback, "Purchase unavailable: this server takes no real money.");
        }

        public static void PayForPurchase(PayForPurchaseRequest request, Action<PayForPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Fail(errorCallback, "Payment refused: the order is not paid.");
        }

        public static void ConfirmPurchase(ConfirmPurchaseRequest request, Action<ConfirmPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Fail(errorCallback, "No paid order to confirm.");
        }
    }
}
