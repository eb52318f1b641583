/*
 * Wraps PlayFab client reads of per-player data, title data and server time, plus coupon
 * redemption, as tasks. Each method builds a request, completes a TaskCompletionSource from the
 * success or error callback, and returns that task. Data and time reads fault their task on error,
 * while coupon redemption reports any failure as false.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using System.Threading.Tasks;

public static class PlayFabStaticStuff
{
    /// <summary>
    /// Copies the key array into the request. A null array throws at s.Length before any request is
    /// sent.
    /// </summary>
    public static Task<Dictionary<string, UserDataRecord>> GetUserData(string[] s)
    {
        List<string> keys = new List<string>();

        for (int i = 0; i < s.Length; i++)
        {
            keys.Add(s[i]);
        }

        // An empty key list is replaced by null, which PlayFab treats as "return all keys". For
        // example, {"a","b"} requests those two keys and {} requests everything.
        if (keys.Count == 0)
        {
            keys = null;
        }

        GetUserDataRequest request = new GetUserDataRequest()
        {
            Keys = keys
        };

        TaskCompletionSource<Dictionary<string, UserDataRecord>> tcs = new TaskCompletionSource<Dictionary<string, UserDataRecord>>();
        PlayFabClientAPI.GetUserData(request,
            (success) =>
            {
                // The result maps each key to a UserDataRecord rather than a plain string.
                tcs.SetResult(success.Data);
            },
            (error) =>
            {
                tcs.SetException(new System.Exception("Failed to get user user data"));
            });

        return tcs.Task;
    }

    /// <summary>
    /// Uses the same key handling as GetUserData, including empty meaning all, but reads title-wide
    /// data whose values are plain strings.
    /// </summary>
    public static Task<Dictionary<string, string>> GetTitleData(string[] s)
    {
        List<string> keys = new List<string>();

        for (int i = 0; i < s.Length; i++)
        {
            keys.Add(s[i]);
        }

        if (keys.Count == 0)
        {
            keys = null;
        }

        GetTitleDataRequest request = new GetTitleDataRequest()
        {
            Keys = keys
        };


        TaskCompletionSource<Dictionary<string, string>> tcs = new TaskCompletionSource<Dictionary<string, string>>();
        PlayFabClientAPI.GetTitleData(request,
            (success) =>
            {
                tcs.SetResult(success.Data);
            },
            (error) =>
            {
                tcs.SetException(new System.Exception("Failed to get user game data"));
            });

        return tcs.Task;
    }


    /// <summary>
    /// Converts the server time with Utilities.ConvertToUnixTimestamp, so the unit of the returned
    /// double follows that helper.
    /// </summary>
    public static Task<double> GetServerTime()
    {
        TaskCompletionSource<double> tcs = new TaskCompletionSource<double>();
        PlayFabClientAPI.GetTime(new GetTimeRequest(),
            (success) =>
            {
                tcs.SetResult(Utilities.ConvertToUnixTimestamp(success.Time));
            },
            (error) =>
            {
                tcs.SetException(new System.Exception("Failed to get server time"));
            });

        return tcs.Task;
    }

    /// <summary>
    /// Any error gives false, whether the code is invalid or the request failed, so the two cases
    /// cannot be told apart.
    /// </summary>
    public static Task<bool> ValidatePromoCode(string promoCode)
    {
        TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
        PlayFabClientAPI.RedeemCoupon(new RedeemCouponRequest() { CouponCode = promoCode },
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
