/*
 * Runs a daily check-in against PlayFab cloud script functions and shows its state in the UI.
 * CheckinCheck asks the server whether the player may check in, and the reply sets checkinState
 * and the button's CanvasGroup. CheckIn then claims the reward, refreshes the inventory and shows
 * a message chosen from that earlier checkinState. ChangeCheckinColors reads the "CheckInTracker"
 * read-only user data to get the streak and the last check-in date, ticks the reward tiles and may
 * grant an achievement. Awake fills the reward list and looks up collaborators, and Unity runs it
 * before Start, which builds one tile per reward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Data;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;

public class Checkin : MonoBehaviour
{
    private PlayFabConnect p;
    private Main m;
    private AchievementManager ach;

    private int streak;
    public CanvasGroup checkinReadyCG;
    public CanvasGroup checkinButton;
    public TMP_Text lastCheckinText;
    /// <summary>
    /// Busy flag shared by CheckinCheck and CheckIn; it is set before a server call and cleared in
    /// their callbacks.
    /// </summary>
    private bool _isChecking = false;
    /*checkin states:
        0 - already checkedin
        1 - normal check in
        2 - absent check in, blow streak
    */
    private int checkinState = 0;
    public Sprite[] rewRarity;
    public GameObject rewPrefab;
    public GameObject _rewContainer;
    /// <summary>
    /// The order of this list becomes the sibling order of the reward tiles, which
    /// ChangeCheckinColors compares with the streak.
    /// </summary>
    List<CheckinRewards> rew = new List<CheckinRewards>();

    void Start() {
        CreateCheckinRewards();
    }

    /// <summary>
    /// On either kind of failure the callbacks schedule this method again by its string name, so
    /// renaming it stops the retries.
    /// </summary>
    public void CheckinCheck() {
        _isChecking = true;

        var request = new ExecuteCloudScriptRequest
        {
            FunctionName = "CheckinCheck"
        };
        PlayFabClientAPI.ExecuteCloudScript(request, OnCheckInCheckCallback, OnCheckInCheckError);
    }

    void OnCheckInCheckError(PlayFabError err) {
        m.ShowPopUp("Error connecting with the server.\nError Code 011");
        _isChecking = false;
        // Retries the check 300 seconds later.
        Invoke("CheckinCheck", 300f);
    }

    void OnCheckInCheckCallback(ExecuteCloudScriptResult result) {
        if (result.Error != null) {
            m.ShowPopUp("Error whith the Check in.\nError Code 010");
            _isChecking = false;
            Invoke("CheckinCheck", 300f);
            return;
        }
        object r;
        // The function result is read as a JSON object whose "r" key holds a string; a missing key
        // leaves action null, which falls to the already-checked-in branch.
        var jsonResult = (JsonObject)result.FunctionResult;
        jsonResult.TryGetValue("r", out r);
        string action = (string)r;
        // "2" and "1" both enable the button; they differ only in which message CheckIn shows
        // afterwards.
        if (action == "2") {
            checkinReadyCG.alpha = 1f;
            checkinButton.alpha = 1f;
            checkinButton.interactable = true;
            checkinButton.blocksRaycasts = true;
            checkinState = 2;
        } else if (action == "1") {
            checkinReadyCG.alpha = 1f;
            checkinButton.alpha = 1f;
            checkinButton.interactable = true;
            checkinButton.blocksRaycasts = true;
            checkinState = 1;
        } else {
            checkinReadyCG.alpha = 0f;
            checkinButton.alpha = .4f;
            checkinButton.interactable = false;
            checkinButton.blocksRaycasts = false;
            checkinState = 0;
        }
        ChangeCheckinColors();
        _isChecking = false;
    }

    public void CheckIn() {
        if (_isChecking) return;
        _isChecking = true;
        // The dimmed alpha of .4 is the "already checked in" marker; the exact float comparison
        // matches because the same literal is assigned elsewhere.
        if (checkinButton.alpha == .4f) {       //Check to Checkin only one time per day
            return;
        }
        //Call the cloudscript function called "CheckIn"
        var request = new ExecuteCloudScriptRequest
        {
            FunctionName = "CheckIn",
            GeneratePlayStreamEvent = true
        };
        PlayFabClientAPI.ExecuteCloudScript(request, OnCheckInCallback, OnApiCallError);
    }

    void OnCheckInCallback(ExecuteCloudScriptResult result) {
        //check for errors from the cloudscript function
        if (result.Error != null) {
            m.ShowPopUp("Ops! Something went wrong. Save and refresh the game.\nError Code 012");
            _isChecking = false;
            return;
        }
        checkinReadyCG.alpha = 0f;
        checkinButton.alpha = .4f;
        // The result is turned back into JSON text and parsed as granted items; if there are none,
        // any cloud script log entries are taken as a currency grant, and each entry triggers its
        // own inventory refresh.
        List<ItemInstance> grantedItems = PlayFabSimpleJson.DeserializeObject<List<ItemInstance>>(result.FunctionResult.ToString());
        if (grantedItems != null && grantedItems.Count > 0) {       //check ITEM REWARD
            p.GetUserInventory();
        } else if (result.Logs.Count > 0) {
            foreach (var lg in result.Logs) {       //check VIRTUAL CURRENCY REWARD
                p.GetUserInventory();
            }
        }

        ChangeCheckinColors();

        // checkinState comes from the last CheckinCheck reply, not from this response.
        switch (checkinState) {
            case 0:
                m.ShowNotification("You already got todays reward.", false);
                break;
            case 1:
                m.ShowNotification("Success!\nCome back tomorrow for more rewards!", true);
                break;
            case 2:
                m.ShowNotification("Your consecutive login streak has been broken.\nLogin everyday to get better rewards", false);
                break;
        }
        _isChecking = false;
    }

    private void ChangeCheckinColors() {
        PlayFabClientAPI.GetUserReadOnlyData(
            new GetUserDataRequest(),
            (GetUserDataResult res) => {
                // Cheack hge if record is available
                if (res.Data.ContainsKey("CheckInTracker")) {

                    // The streak is the text after the first 15 characters up to the first comma;
                    // for example, if that part reads "5,...", streak becomes 5.
                    string strLogs = res.Data["CheckInTracker"].Value;
                    string strTrue = strLogs.Substring(15);
                    string[] streak_Str = strTrue.Split(',');
                    streak = int.Parse(streak_Str[0]);
                    // Keeps cStreak in step with the streak read from the tracker, overriding any
                    // value set by GetStreak.
                    cStreak = streak;

                    // ACHIEVEMENT ALL COMPLETE
                    if (!ach.BOOL_ACH["LOGGER KAPPA"] && (cStreak >= 40)) {
                        ach.EarnAchievement("LOGGER KAPPA", true);
                        ach.BOOL_ACH["LOGGER KAPPA"] = true;
                        ach.BuildBoolAchString();
                        CheckinProtection();
                    }

                    // Takes the last six characters and drops the final one, giving a
                    // five-character day number. A value of 19001 gives (19001−1)×86400 =
                    // 1,641,600,000 seconds. The product is an int, so it stays in range only for
                    // values up to 24856.
                    string strLast = strLogs.Substring(strLogs.Length - 6);
                    strLast = strLast.Remove(strLast.Length - 1);

                    lastCheckinText.text = "Last Checkin: " + Utilities.ConvertFromUnixTimestamp(((int.Parse(strLast) - 1)*86400)).ToString("dd/MM/yyyy");

                    // MODIFY CHECKIN REWARDS
                    foreach (Transform t in _rewContainer.transform) {
                        // A tile is ticked when its index is below the streak; with a streak of 3,
                        // tiles 0–2 (DAY 1–3) are ticked.
                        if (t.GetSiblingIndex() < streak) {
                            t.Find("done").gameObject.SetActive(true);
                        } else {
                            t.Find("done").gameObject.SetActive(false);
                        }
                    }
                    ach.UpdateProgress(true, "streak");
                }
            },
            (PlayFabError error) => {
                Debug.Log("Got error getting userData:");
                Debug.Log(error.ErrorMessage);
            }
        );
    }

    void OnApiCallError(PlayFabError err) {
        m.ShowPopUp("Network error, try again (you may need to relaod.\nError Code 013");
        _isChecking = false;
    }
    /// <summary>
    /// Needs a GameObject named "Scripts" that carries PlayFabConnect, Main and AchievementManager.
    /// </summary>
    private void Awake() {
        GameObject scripts = GameObject.Find("Scripts");
        p = scripts.GetComponent<PlayFabConnect>();
        m = scripts.GetComponent<Main>();
        ach = scripts.GetComponent<AchievementManager>();

        // AMOUNT is display text, which is why larger values include comma separators. RARITY
        // steps up at days 14, 21 and 28, and the last entry stands for every day from 29 on.
        rew.Add(new CheckinRewards("1", "100", 1));    //DAY 1
        rew.Add(new CheckinRewards("2", "100", 1));    //DAY 2
        rew.Add(new CheckinRewards("3", "100", 1));    //DAY 3
        rew.Add(new CheckinRewards("4", "100", 1));    //DAY 4
        rew.Add(new CheckinRewards("5", "100", 1));    //DAY 5
        rew.Add(new CheckinRewards("6", "100", 1));    //DAY 6
        rew.Add(new CheckinRewards("7", "600", 1));    //DAY 7
        rew.Add(new CheckinRewards("8", "200", 1));   //DAY 8
        rew.Add(new CheckinRewards("9", "200", 1));   //DAY 9
        rew.Add(new CheckinRewards("10", "200", 1));  //DAY 10
        rew.Add(new CheckinRewards("11", "200", 1));  //DAY 11
        rew.Add(new CheckinRewards("12", "200", 1));  //DAY 12
        rew.Add(new CheckinRewards("13", "200", 1));  //DAY 13
        rew.Add(new CheckinRewards("14", "1,200", 2));   //DAY 14
        rew.Add(new CheckinRewards("15", "300", 2));   //DAY 15
        rew.Add(new CheckinRewards("16", "300", 2));   //DAY 16
        rew.Add(new CheckinRewards("17", "300", 2));   //DAY 17
        rew.Add(new CheckinRewards("18", "300", 2));   //DAY 18
        rew.Add(new CheckinRewards("19", "300", 2));   //DAY 19
        rew.Add(new CheckinRewards("20", "300", 2));   //DAY 20
        rew.Add(new CheckinRewards("21", "1,800", 3));   //DAY 21
        rew.Add(new CheckinRewards("22", "400", 3));   //DAY 22
        rew.Add(new CheckinRewards("23", "400", 3));   //DAY 23
        rew.Add(new CheckinRewards("24", "400", 3));   //DAY 24
        rew.Add(new CheckinRewards("25", "400", 3));   //DAY 25
        rew.Add(new CheckinRewards("26", "400", 3));   //DAY 26
        rew.Add(new CheckinRewards("27", "400", 3));   //DAY 27
        rew.Add(new CheckinRewards("28", "2,400", 4));   //DAY 28
        rew.Add(new CheckinRewards("29+", "600", 4));   //DAY 29+
    }

    /// <summary>
    /// Each call adds a full new set of tiles. The prefab must have children named "dia", "amount"
    /// and "done", because Find looks them up by those names.
    /// </summary>
    public void CreateCheckinRewards() {
        foreach (CheckinRewards r in rew) {
            GameObject t = Instantiate(rewPrefab, _rewContainer.transform);
            t.name = r.DAY;
            t.transform.Find("dia").GetComponent<Text>().text = "DAY " + r.DAY;
            t.transform.Find("amount").GetComponent<Text>().text = r.AMOUNT;
            t.transform.Find("done").gameObject.SetActive(false);
        }
    }

    // when last day of checkin achieved set CheckinProtection 1
    void CheckinProtection() {
        // Sets the "CheckinProtection" statistic to 1; a successful update does nothing further,
        // and only failure shows a message.
        var req = new UpdatePlayerStatisticsRequest {
            Statistics = new List<StatisticUpdate>(){
                new StatisticUpdate{
                    StatisticName = "CheckinProtection",
                    Value = 1
                }
            }
        };
        PlayFabClientAPI.UpdatePlayerStatistics(req,
            (UpdatePlayerStatisticsResult result) => {
            },
            (PlayFabError error) => {
                m.ShowNotification("Error connecting.\nError Code 014", false);
            }
        );
    }

    /// <summary>
    /// Starts at 1 and is replaced by the streak read in OnGetStk or ChangeCheckinColors.
    /// </summary>
    public int cStreak = 1;
    public void GetStreak() {
        PlayFabClientAPI.ExecuteCloudScript(
            new ExecuteCloudScriptRequest { FunctionName = "GetStk" },
            OnGetStk,
            OnGetStkError
        );
        // if retrieved streak is 0 => player never checked in before => keep 1
    }

    private void OnGetStk(ExecuteCloudScriptResult result) {
        if (result.Error != null) {
            m.ShowPopUp("Connection error.\nError Code 015");
            return;
        }
        object r;
        // Reads the same "r" string format that OnCheckInCheckCallback uses.
        var jsonResult = (JsonObject)result.FunctionResult;
        jsonResult.TryGetValue("r", out r);
        string nStr = (string)r;
        // "0" keeps the default of 1. A missing key leaves nStr null, and int.Parse throws on it.
        if (nStr != "0")
            cStreak = int.Parse(nStr);
    }

    private void OnGetStkError(PlayFabError err) {
        m.ShowPopUp("Connection error.\nError Code 015");
    }
}

/// <summary>
/// Plain holder for one reward tile's day label, amount text and rarity tier.
/// </summary>
public class CheckinRewards {
    public string DAY { get; set; }
    public string AMOUNT { get; set; }
    public int RARITY { get; set; }

    public CheckinRewards(string _DAY, string _AMOUNT, int _RARITY) {
        DAY = _DAY;
        AMOUNT = _AMOUNT;
        RARITY = _RARITY;
    }
}
