// Halloween Scripty Thingy
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Globalization;

/// <summary>
/// Holds one shared HalloweenData record in HalloweenList[0], twelve pumpkin slots in SeedsList,
/// and the reward tables that drive them. Slot machine rolls (ProcessReward) turn into candies.
/// Each candy either charges a random growing pumpkin or becomes a rotten candy. Harvesting a full
/// pumpkin adds fear points, and fear fills tanks that are claimed one level at a time through
/// ClaimHallReward.
/// </summary>
public class Halloween : MonoBehaviour
{
    /// <summary>
    /// Sibling components found on the "Scripts" object in Awake; every method below that uses them
    /// needs Awake to have run first.
    /// </summary>
    private Main m;
    private BigNumbers bn;
    private Levels l;
    private PlayFabConnect p;
    private StaticDataBase sdb;
    private Chests ch;
    private Utilities u;
    private SaveLoad sl;

    /// <summary>
    /// Indexed by tier 0..9 for growing pumpkins, with index 10 used for locked slots, so it needs
    /// at least 11 sprites.
    /// </summary>
    public Sprite[] pumpImg;
    private bool HALLOWEEN_STARTED = false;

    /// <summary>
    /// Recounted from SeedsList by UpdateUnlockedPumpkinsNumber, and caps the random tier picked
    /// when planting.
    /// </summary>
    public int SEED_SLOTS_NOW = 4;

    /// <summary>
    /// Candies a pumpkin must receive before harvest, indexed by its TIER; the ten entries cover
    /// tiers 0..9.
    /// </summary>
    [SerializeField]
    public readonly List<int> CANDIES_TO_HARVEST = new List<int>(); // Per Tier

    /// <summary>
    /// Fear points added per harvest, indexed by TIER like CANDIES_TO_HARVEST; for example, a tier
    /// 3 pumpkin needs 70 candies and gives 9 fear.
    /// </summary>
    [SerializeField]
    private readonly List<int> HARVESTED_FEAR = new List<int>(); // Per Tier

    /// <summary>
    /// Fear needed to fill each tank level, indexed by CLAIMED_REWARD; the 31 entries cover levels
    /// 0..30, and level 0 is never reached because the count starts at 1.
    /// </summary>
    [SerializeField]
    private readonly List<int> FEAR_TO_REWARD = new List<int>();

    public List<SeedsData> SeedsList = new List<SeedsData>();
    public List<HalloweenData> HalloweenList = new List<HalloweenData>();

    /// <summary>
    /// IDs of pumpkins that are planted but not yet full: UpdatePumpkingText adds them, and
    /// ProcessReward removes them once they fill.
    /// </summary>
    public List<int> PlantedList = new List<int>();

    public GameObject _pumpContainer;
    public GameObject pumpPrefab;

    public Text hallowingDeriumText;
    public TextMeshProUGUI candyText;

    public GameObject unlockingPumpkinGO;
    public bool unlockingPumpkin = false;
    /// <summary>
    /// Slot index stored by ShowConfirmationPumpkin and read later by UnlockPumpkinExe.
    /// </summary>
    private int unlockingPumpkinID = 0;

    public int prioMode;
    public Text prioText;

    public Image tankBar;
    public Text tankBarPC;
    public Text tankBarLevel;

    public GameObject barraFullAnim;
    public GameObject completedGO;

    public GameObject candyPrefab;
    public CanvasGroup hallCG;

    public GameObject claimRottenGO;
    public GameObject confirmationpumpkinGO;

    private void Awake()
    {
        GameObject Scripts = GameObject.Find("Scripts");
        m = Scripts.GetComponent<Main>();
        bn = Scripts.GetComponent<BigNumbers>();
        l = Scripts.GetComponent<Levels>();
        p = Scripts.GetComponent<PlayFabConnect>();
        sdb = Scripts.GetComponent<StaticDataBase>();
        ch = Scripts.GetComponent<Chests>();
        u = Scripts.GetComponent<Utilities>();
        sl = Scripts.GetComponent<SaveLoad>();

        // The single event record starts with CLAIMED_REWARD 1, so the first tank needs
        // FEAR_TO_REWARD[1] = 5 points.
        HalloweenList.Add(new HalloweenData(0, 0, 0, 1));
        // Twelve slots whose ID equals both their list index and their child index under
        // _pumpContainer; the first four start unlocked.
        SeedsList.Add(new SeedsData(0, true, false, 0, 0));
        SeedsList.Add(new SeedsData(1, true, false, 0, 0));
        SeedsList.Add(new SeedsData(2, true, false, 0, 0));
        SeedsList.Add(new SeedsData(3, true, false, 0, 0));
        SeedsList.Add(new SeedsData(4, false, false, 0, 0));
        SeedsList.Add(new SeedsData(5, false, false, 0, 0));
        SeedsList.Add(new SeedsData(6, false, false, 0, 0));
        SeedsList.Add(new SeedsData(7, false, false, 0, 0));
        SeedsList.Add(new SeedsData(8, false, false, 0, 0));
        SeedsList.Add(new SeedsData(9, false, false, 0, 0));
        SeedsList.Add(new SeedsData(10, false, false, 0, 0));
        SeedsList.Add(new SeedsData(11, false, false, 0, 0));

        Utilities.AddMany(CANDIES_TO_HARVEST, new int[] { 10, 18, 33, 70, 120, 200, 300, 880, 1000, 2000 });
        Utilities.AddMany(HARVESTED_FEAR, new int[] { 1, 2, 4, 9, 18, 34, 60, 220, 350, 1000 });
        Utilities.AddMany(FEAR_TO_REWARD, new int[] { 0, 5, 10, 25, 50, 100, 150, 200, 300, 400, 500, 700, 900, 1100, 1500, 2000, 2500, 3000, 3500, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 12000, 14000, 16000, 18000, 20000 });
        // One counter for each reel symbol 0..9. RollEvent and ExecuteReward index these slots
        // directly, so all ten must exist before the first roll. The rew field initializer has
        // already run by the time Awake executes.
        rew.Add(0);
        rew.Add(0);
        rew.Add(0);
        rew.Add(0);
        rew.Add(0);
        rew.Add(0);
        rew.Add(0);
        rew.Add(0);
        rew.Add(0);
        rew.Add(0);
    }

    private void Start()
    {
        HideConfirmationpumpkin();
        barraFullAnim.SetActive(false);
        completedGO.SetActive(false);
    }

    /// <summary>
    /// Needs _pumpContainer to have at least twelve children in SeedsList order. It should run
    /// after SetHallSaveString, because the saved string does not store PlantedList; the list is
    /// built here through UpdatePumpkingText.
    /// </summary>
    public void SpawnPumpkins()
    {
        // Spawn them all
        foreach (SeedsData sd in SeedsList)
        {
            int i = sd.ID;
            GameObject pump = _pumpContainer.transform.GetChild(sd.ID).gameObject;
            pump.name = "pumpkin" + i.ToString();

            UpdatePumpkingText(pump, i);
        }

        // 31 means all thirty tanks were claimed but FinishEvent has not been taken yet, so the
        // completion panel is shown again.
        if (HalloweenList[0].CLAIMED_REWARD == 31)
        {
            completedGO.SetActive(true);
        }

        StartCandiesPS();
        UpdateUnlockedPumpkinsNumber();
    }

    /// <summary>
    /// Each pumpkin object uses child 0 for a CanvasGroup, child 1 for the filling sprite Image and
    /// child 2 for the status Text. It only appends to PlantedList, for pumpkins that are planted
    /// and below their target; it never removes from it.
    /// </summary>
    private void UpdatePumpkingText(GameObject pumpkin, int i)
    {
        SeedsData planted = SeedsList[i];

        if (planted.UNLOCKED == true)
        {
            double candiesToHarvest = CANDIES_TO_HARVEST[planted.TIER];
            // CHARGES is a double, so this divides without integer truncation; 9 charges on a tier
            // 0 pumpkin gives 9 / 10 = 0.9, shown as "90.0%".
            double fillAmount = planted.CHARGES / candiesToHarvest;
            pumpkin.transform.GetChild(1).GetComponent<Image>().fillAmount = (float)fillAmount;
            pumpkin.transform.GetChild(1).GetComponent<Image>().sprite = pumpImg[planted.TIER];

            Text statusText = pumpkin.transform.GetChild(2).GetComponent<Text>();

            if (planted.PLANTED == false)
            {
                // Not planted
                pumpkin.transform.GetChild(0).GetComponent<CanvasGroup>().alpha = 0.3f;
                statusText.text = "Plant!";
            }
            else
            {
                pumpkin.transform.GetChild(0).GetComponent<CanvasGroup>().alpha = 1f;
                // Planted - Add to tracking list
                if (planted.CHARGES >= CANDIES_TO_HARVEST[planted.TIER])
                    statusText.text = "100%";
                else
                {
                    statusText.text = (fillAmount * 100d).ToString("F1") + "%";
                    PlantedList.Add(i);
                }
            }
        }
        else
        {
            // Locked slots are drawn fully filled with the locked sprite, and the CanvasGroup on
            // child 0 is hidden.
            pumpkin.transform.GetChild(0).GetComponent<CanvasGroup>().alpha = 0f;
            pumpkin.transform.GetChild(1).GetComponent<Image>().fillAmount = 1f;
            pumpkin.transform.GetChild(2).GetComponent<Text>().text = "";
            pumpkin.transform.GetChild(1).GetComponent<Image>().sprite = pumpImg[10];
        }
    }

    /// <summary>
    /// Marks an unlock as in progress and passes 250 to PlayFabConnect.PumpUnlock; this method does
    /// not change SeedsList itself.
    /// </summary>
    public void UnlockPumpkin()
    {
        unlockingPumpkin = true;
        unlockingPumpkinGO.SetActive(true);
        p.PumpUnlock(250);
    }

    /// <summary>
    /// Unlocks whichever slot ShowConfirmationPumpkin last stored, so it must follow a click on a
    /// locked pumpkin. The unlocked count is refreshed before redrawing so that later plantings use
    /// the new tier range.
    /// </summary>
    public void UnlockPumpkinExe()
    {
        SeedsList[unlockingPumpkinID].UNLOCKED = true;
        UpdateUnlockedPumpkinsNumber();
        GameObject pump = _pumpContainer.transform.GetChild(unlockingPumpkinID).gameObject;
        UpdatePumpkingText(pump, unlockingPumpkinID);
    }

    private void UpdateUnlockedPumpkinsNumber()
    {
        int unlocked = 0;
        foreach (SeedsData sd in SeedsList)
        {
            if (sd.UNLOCKED == true)
                unlocked += 1;
        }
        SEED_SLOTS_NOW = unlocked;
    }

    /// <summary>
    /// A single click drives each slot through its states: a locked slot asks for confirmation, an
    /// empty one plants, a full one harvests, and a growing one does nothing.
    /// </summary>
    public void ClickPumpkin(int id)
    {
        SeedsData planted = SeedsList[id];

        if (planted.UNLOCKED == false)
        {
            ShowConfirmationPumpkin(id);
            return;
        }

        GameObject pump = _pumpContainer.transform.GetChild(id).gameObject;

        if (planted.PLANTED == false)
        {
            // Not planted
            planted.TIER = UnityEngine.Random.Range(0, SEED_SLOTS_NOW - 2);
            planted.PLANTED = true;
            UpdatePumpkingText(pump, id);
            return;
        }
        else
        {
            // Planted
            if (planted.CHARGES >= CANDIES_TO_HARVEST[planted.TIER])
            {
                // Atemt harvest
                if (tankBar.fillAmount < 1)
                {
                    // The pumpkin resets to an empty tier 0 slot, and it is not in PlantedList
                    // because full pumpkins were already removed.
                    HalloweenList[0].FEAR_POINTS = HalloweenList[0].FEAR_POINTS + HARVESTED_FEAR[planted.TIER];
                    planted.PLANTED = false;
                    planted.TIER = 0;
                    planted.CHARGES = 0;
                    UpdateFearTank();
                    UpdatePumpkingText(pump, planted.ID);
                    return;
                }
                else
                {
                    if (HalloweenList[0].CLAIMED_REWARD <= 30)
                    {
                        m.ShowNotification("Claim the reward before!", false, false);
                        return;
                    }
                    else
                    {
                        m.ShowPopUp("You have completed the event! However, you can keep collecting candies. Who knows. Maybe you can find some use for Rotten Candies...");
                        return;
                    }
                }
            }
            else
            {
                // Too early, do nothing
            }
        }
    }

    /// <summary>
    /// Cycles 0, 1, 2 and back to 0 with labels "L", "H" and "Ra"; values outside that range are
    /// left unchanged.
    /// </summary>
    public void ChangePrio()
    {
        switch (prioMode)
        {
            case 0: prioMode = 1; prioText.text = "L"; break;
            case 1: prioMode = 2; prioText.text = "H"; break;
            case 2: prioMode = 0; prioText.text = "Ra"; break;
            default: break;
        }
    }

    /// <summary>
    /// Fills the bar with the fraction of the current level's cost. For example, 12 fear at level 3
    /// (cost 25) gives 0.48, and 30 fear at level 4 (cost 50) gives 0.6. Any ratio of 1 or more is
    /// drawn as full with the full-bar animation.
    /// </summary>
    public void UpdateFearTank()
    {
        // Update Text
        HalloweenData hd = HalloweenList[0];

        float vol;
        if (HalloweenList[0].CLAIMED_REWARD <= 30)
        {
            vol = (float)hd.FEAR_POINTS / (float)FEAR_TO_REWARD[hd.CLAIMED_REWARD];
            tankBarLevel.text = "Fear Tank " + hd.CLAIMED_REWARD;
        }
        else
        {
            // Beyond level 30 there is no cost entry left, so the bar is simply shown as full.
            vol = 1;
            tankBarLevel.text = "Fear Tank 30";
        }

        if (vol >= 1)
        {
            tankBar.fillAmount = 1;
            // 32 is only reached through FinishEvent, after which this label replaces "100%".
            if (HalloweenList[0].CLAIMED_REWARD == 32) tankBarPC.text = "Over 9,000!"; else tankBarPC.text = "100%";
            barraFullAnim.SetActive(true);
        }
        else
        {
            tankBar.fillAmount = vol;
            tankBarPC.text = bn.Double2dec(vol * 100f) + "%";
            barraFullAnim.SetActive(false);
        }
    }

    /// <summary>
    /// Only claims while a level 1..30 remains. The cost is subtracted and the rest carries over:
    /// with 7 fear at level 1 (cost 5), claiming leaves 2 fear for level 2 (cost 10).
    /// </summary>
    public void ClaimHallReward()
    {
        if (HalloweenList[0].CLAIMED_REWARD <= 30)
        {
            HalloweenList[0].FEAR_POINTS = HalloweenList[0].FEAR_POINTS - FEAR_TO_REWARD[HalloweenList[0].CLAIMED_REWARD];
            HalloweenList[0].CLAIMED_REWARD += 1;

            // Switches on the level just claimed, so each tank level from 1 to 30 gets its own
            // chest; level 30 also shows the completion panel.
            switch (HalloweenList[0].CLAIMED_REWARD - 1)
            {
                case 1: ch.SpawnChest(1410, 16, 29, "Look Look!", "You got x3 Delta Pin!"); break;
                case 2: ch.SpawnChest(1411, 16, 27, "Look Look!", "You got an ELX Pin!"); break;
                case 3: ch.SpawnChest(1412, 16, 126, "Look Look!", "You got a Forming Pin!"); break;
                case 4: ch.SpawnChest(1413, 16, 38, "Look Look!", "You got a Small Potion Pin!"); break;
                case 5: ch.SpawnChest(1414, 16, 123, "Look Look!", "You got a SkelleBoB Pin!"); break;
                case 6: ch.SpawnChest(1415, 16, 73, "Look Look!", "You got an Eta Pin!"); break;
                case 7: ch.SpawnChest(1416, 16, 61, "Look Look!", "You got a Hot Sword Pin!"); break;
                case 8: ch.SpawnChest(1417, 16, 127, "Look Look!", "You got a Vibrating Bubbles Pin!"); break;
                case 9: ch.SpawnChest(1418, 16, 40, "Look Look!", "You got a Critical I Pin!"); break;
                case 10: ch.SpawnChest(1419, 16, 124, "Look Look!", "You got a WolfBoB Pin!"); break;
                case 11: ch.SpawnChest(1420, 16, 128, "Look Look!", "You got a Lambda Pin!"); break;
                case 12: ch.SpawnChest(1421, 16, 129, "Look Look!", "You got an Energy Sword Pin!"); break;
                case 13: ch.SpawnChest(1422, 16, 130, "Look Look!", "You got a Frozen Bubble Pin!"); break;
                case 14: ch.SpawnChest(1423, 16, 131, "Look Look!", "You got an Ultimate Potion Pin!"); break;
                case 15: ch.SpawnChest(1424, 16, 133, "Look Look!", "You got a ReI Pin!"); break;
                case 16: ch.SpawnChest(1425, 16, 112, "Look Look!", "You got a Scrap Pin!"); break;
                case 17: ch.SpawnChest(1426, 16, 134, "Look Look!", "You got a Spoil A Pin!"); break;
                case 18: ch.SpawnChest(1427, 16, 125, "Look Look!", "You got a Jack-O-BoB Pin!"); break;
                case 19: ch.SpawnChest(1428, 16, 136, "Look Look!", "You got an E-VM Pin!"); break;
                case 20: ch.SpawnChest(1429, 16, 137, "Look Look!", "You got a Sonic Leaf Pin!"); break;
                case 21: ch.SpawnChest(1430, 16, 135, "Look Look!", "You got a Libra A Pin!"); break;
                case 22: ch.SpawnChest(1431, 16, 138, "Look Look!", "You got a Candybag Pin!"); break;
                case 23: ch.SpawnChest(1432, 16, 139, "Look Look!", "You got a Sigma Pin!"); break;
                case 24: ch.SpawnChest(1433, 16, 94, "Look Look!", "You got an A-Ray Pin!"); break;
                case 25: ch.SpawnChest(1434, 16, 141, "Look Look!", "You got an U-Square Pin!"); break;
                case 26: ch.SpawnChest(1435, 16, 142, "Look Look!", "You got a Spark Pin!"); break;
                case 27: ch.SpawnChest(1436, 16, 143, "Look Look!", "You got a Star Egg Pin!"); break;
                case 28: ch.SpawnChest(1437, 16, 34, "Look Look!", "You got a Sonic I Pin!"); break;
                case 29: ch.SpawnChest(1438, 16, 144, "Look Look!", "You got a Forming S++ Pin!"); break;
                case 30: ch.SpawnChest(1439, 16, 120, "Look Look!", "You got a Double-Extinction Pin!"); completedGO.SetActive(true); break;
                default:
                    break;
            }
            // The animation is hidden first, and UpdateFearTank turns it back on if the
            // carried-over points already fill the next level.
            barraFullAnim.SetActive(false);
            UpdateFearTank();
        }
    }

    /// <summary>
    /// Moves CLAIMED_REWARD from 31 to 32, which enables the "Over 9,000!" label and, together with
    /// enough rotten candies, the rotten candy claim.
    /// </summary>
    public void FinishEvent()
    {
        HalloweenList[0].CLAIMED_REWARD++;
        ch.SpawnChest(1440, 16, 145, "Look Look!", "You got a Halloween 2020 Pin!");
        completedGO.SetActive(false);
        UpdateFearTank();
    }

    /// <summary>
    /// The drop animation depends on the SHOW_FX setting, and the totals text is only refreshed
    /// while the panel is visible (alpha 1).
    /// </summary>
    public void ShowCandyDrop()
    {
        // Spawn Animation - Confetti
        if (m.GameDataList[0].SHOW_FX == true)
        {
            GameObject candy = Instantiate(candyPrefab, l._dropContainer.transform);
            candy.transform.position = l._dropContainer.transform.position;
            candy.GetComponent<GameObjectMove>().target = l.eventTarget.position;
        }

        if (hallCG.alpha == 1)
            UpdateCandyText();
    }

    /// <summary>
    /// Uses the CanvasGroup alpha as the open/closed state, toggling visibility, interaction and
    /// raycasts together.
    /// </summary>
    public void ShowHideHalloween()
    {
        if (hallCG.alpha == 1)
        {
            hallCG.alpha = 0;
            hallCG.interactable = false;
            hallCG.blocksRaycasts = false;
        }
        else
        {
            if(HALLOWEEN_STARTED == false)
            {
                HALLOWEEN_STARTED = true;
            }
            UpdateCandyText();
            hallCG.alpha = 1;
            hallCG.interactable = true;
            hallCG.blocksRaycasts = true;
        }
    }

    private void UpdateCandyText()
    {
        candyText.text = bn.DoubleNoDec(HalloweenList[0].CANDIES) + " total candies collected";
        candyText.text += "\n" + bn.DoubleNoDec(HalloweenList[0].ROTTEN_CANDIES) + " rotten candies";

        // The rotten candy claim is offered only after FinishEvent (CLAIMED_REWARD 32) and only
        // with at least 20000 rotten candies.
        if (HalloweenList[0].ROTTEN_CANDIES >= 20000 && HalloweenList[0].CLAIMED_REWARD > 31)
            claimRottenGO.SetActive(true);
        else
            claimRottenGO.SetActive(false);
    }

    /// <summary>
    /// This method only checks the rotten candy balance; the CLAIMED_REWARD condition is enforced
    /// by whether UpdateCandyText shows claimRottenGO. Each claim costs 20000, so 45000 rotten
    /// candies allow two claims and leave 5000.
    /// </summary>
    public void ClaimRotten()
    {
        if (HalloweenList[0].ROTTEN_CANDIES >= 20000)
        {
            HalloweenList[0].ROTTEN_CANDIES = HalloweenList[0].ROTTEN_CANDIES - 20000;
            ch.SpawnChest(112, 16, 126, "What is inside!?", "You got a <color=#67FF4F>Forming</color> Pin!");
            UpdateCandyText();
        }
    }

    private void ShowConfirmationPumpkin(int id)
    {
        unlockingPumpkinID = id;
        confirmationpumpkinGO.SetActive(true);
    }

    public void HideConfirmationpumpkin()
    {
        confirmationpumpkinGO.SetActive(false);
    }

    public void ConfirmBuy()
    {
        confirmationpumpkinGO.SetActive(false);
        UnlockPumpkin();
    }

    // Candies Per Second
    public TextMeshProUGUI CandiesPSText;
    /// <summary>
    /// Set once by StartCandiesPS; because it is never set back to null here, later calls do not
    /// start a second counter.
    /// </summary>
    public Coroutine CandiesPScr;
    private float totalTime;
    private float duration = 1f;
    private double StartingCandies;
    private double CandiesPvalue;
    /// <summary>
    /// Number of whole seconds measured since StartingCandies was taken; ResetCandiesPS sets it
    /// back to zero.
    /// </summary>
    private double listStep = 0;

    /// <summary>
    /// totalTime is reset to 0 every time it reaches 1 second, so the loop condition stays true and
    /// the coroutine runs for as long as the object lives. Each second the rate is candies gained
    /// divided by seconds counted; for example, 120 candies over 60 seconds gives 2.
    /// </summary>
    private IEnumerator CandiesPScorr()
    {
        duration = 1f;
        totalTime = 0.0f;

        while (totalTime <= duration)
        {
            totalTime += Time.deltaTime;

            if (totalTime >= duration)
            {
                CandiesPvalue = HalloweenList[0].CANDIES - StartingCandies;
                listStep = listStep + 1;
                CandiesPSText.text = "Candies/s (" + Utilities.TimeFormatDHMS(listStep) + "): " + bn.Double2dec(CandiesPvalue / listStep);
                totalTime = 0;
            }

            yield return null;
        }
    }

    public void StartCandiesPS()
    {
        if(CandiesPScr == null)
        {
            CandiesPScr = StartCoroutine(CandiesPScorr());
            StartingCandies = HalloweenList[0].CANDIES;
        }
    }

    public void ResetCandiesPS()
    {
        listStep = 0;
        StartingCandies = HalloweenList[0].CANDIES;
    }

    // Event Slot Machine
    public Sprite[] navSprites;
    public Coroutine hallMachine1;
    public Coroutine hallMachine2;
    public Coroutine hallMachine3;
    private List<int> rew = new List<int>();
    public Text winText;
    public Text buttonText;
    public CanvasGroup hallRollButCG;
    public bool jugandoSlot = false;
    private bool rolling = false;
    public Image traga1;
    public Image traga2;
    public Image traga3;

    private int r1;
    private int r2;
    private int r3;

    /// <summary>
    /// The jugandoSlot check blocks a second request while one is pending. The button is dimmed and
    /// disabled, and 50 is passed to PlayFabConnect.EventRoll.
    /// </summary>
    public void TryHallSlot()
    {
        if (jugandoSlot == false)
        {
            winText.text = "";
            u.ChangeCG(hallRollButCG, 0.5f, false, false);
            jugandoSlot = true;
            p.EventRoll(50);
        }
    }

    /// <summary>
    /// Clears all ten symbol counters before the reels spin, because ExecuteReward only ever adds
    /// to them.
    /// </summary>
    public void RollEvent()
    {
        if (rolling == false)
        {
            for (int i = 0; i < rew.Count; i++)
            {
                rew[i] = 0;
            }
            InitMaquinaCR();
            buttonText.text = "WAIT";
        }
    }

    /// <summary>
    /// The three reels start on the same frame; the rolling flag stays true until
    /// InvokedRollingOff, two seconds after the last reel stops.
    /// </summary>
    private void InitMaquinaCR()
    {
        if (rolling == false)
        {
            rolling = true;
            hallMachine1 = StartCoroutine(MaquinaCR1());
            hallMachine2 = StartCoroutine(MaquinaCR2());
            hallMachine3 = StartCoroutine(MaquinaCR3());
        }
    }

    /// <summary>
    /// The Invoke calls look up methods by their string names, so renaming InvokedRollingOff or
    /// ProcessReward breaks them without a compile error. ProcessReward runs at 1 second and the
    /// button comes back at 2 seconds.
    /// </summary>
    private void ExecuteReward()
    {
        if (rolling == true)
        {
            // Ejecutamos la rueda
            Invoke("InvokedRollingOff", 2);

            // Each reel adds one to its symbol's counter. For example, reels 4, 4, 7 give rew[4] =
            // 2 and rew[7] = 1, and three equal reels give a count of 3.
            rew[r1] = rew[r1] + 1; // Suma numero de resultados
            rew[r2] = rew[r2] + 1; // Segun resultado suma distinta cantidad al punto que se lleva
            rew[r3] = rew[r3] + 1;

            Invoke("ProcessReward", 1);
        }
    }

    private void InvokedRollingOff()
    {
        rolling = false;
        buttonText.text = "READY";
        u.ChangeCG(hallRollButCG, 1f, true, true);
    }

    /// <summary>
    /// totalTime never changes, so the loop only ends when StopCoroutine is called. Reel 1 stops on
    /// its 21st frame, reel 2 on its 41st and reel 3 on its 81st.
    /// </summary>
    private IEnumerator MaquinaCR1()
    {
        float duration = 0.1f;
        float totalTime = 0f;
        int reps = 0;

        while (totalTime <= duration)
        {
            StartTraga(1);
            reps++;

            if (reps > 20)
                StopCoroutine(hallMachine1);

            yield return null;
        }
    }

    private IEnumerator MaquinaCR2()
    {
        float duration = 0.1f;
        float totalTime = 0f;
        int reps = 0;

        while (totalTime <= duration)
        {
            StartTraga(2);
            reps++;

            if (reps > 40)
                StopCoroutine(hallMachine2);

            yield return null;
        }
    }

    private IEnumerator MaquinaCR3()
    {
        float duration = 0.1f;
        float totalTime = 0f;
        int reps = 0;

        while (totalTime <= duration)
        {
            StartTraga(3);
            reps++;

            if (reps > 80)
            {
                StopCoroutine(hallMachine3);
                // Reel 3 stops last, so by this point r1, r2 and r3 all hold their final values.
                ExecuteReward();
            }

            yield return null;
        }
    }

    /// <summary>
    /// Each call redraws one reel with a new symbol 0..9, which means navSprites needs at least ten
    /// sprites.
    /// </summary>
    public void StartTraga(int r)
    {
        if (r == 1)
        {
            r1 = UnityEngine.Random.Range(0, 10);
            traga1.sprite = navSprites[r1];
        }
        if (r == 2)
        {
            r2 = UnityEngine.Random.Range(0, 10);
            traga2.sprite = navSprites[r2];
        }
        if (r == 3)
        {
            r3 = UnityEngine.Random.Range(0, 10);
            traga3.sprite = navSprites[r3];
        }
    }

    /// <summary>
    /// One roll gives ten candies. Each candy either adds a charge to a random entry in PlantedList
    /// or, if nothing is growing, becomes a rotten candy.
    /// </summary>
    private void ProcessReward()
    {
        // Special resource
        for (int i = 0; i < 10; i++)
        {
            HalloweenList[0].CANDIES++;

            if (PlantedList.Count > 0)
            {
                // Harvest random plant
                int id = UnityEngine.Random.Range(0, PlantedList.Count);
                int planted = PlantedList[id];

                // Modify
                SeedsList[planted].CHARGES = SeedsList[planted].CHARGES + 1;

                // Update text and reload card
                GameObject pump = _pumpContainer.transform.GetChild(planted).gameObject;
                SeedsData seed = SeedsList[planted];

                // The division is done in doubles; the 10th charge on a tier 0 pumpkin gives 10 /
                // 10 = 1, which marks it full.
                pump.transform.GetChild(1).GetComponent<Image>().fillAmount = (float)((seed.CHARGES / CANDIES_TO_HARVEST[seed.TIER]));

                if (pump.transform.GetChild(1).GetComponent<Image>().fillAmount >= 1)
                {
                    pump.transform.GetChild(2).GetComponent<Text>().text = "100%";
                    // id is a position in PlantedList, not a pumpkin ID, so the entry just charged
                    // is the one removed.
                    PlantedList.RemoveAt(id);
                }
                else
                    pump.transform.GetChild(2).GetComponent<Text>().text = (seed.CHARGES / CANDIES_TO_HARVEST[seed.TIER] * 100d).ToString("F1") + "%";
            }
            else
            {
                HalloweenList[0].ROTTEN_CANDIES++;
            }
        }


        // Each roll also adds 5 to REPLICATIONS, whether or not any symbols matched.
        m.GameDataList[0].REPLICATIONS = m.GameDataList[0].REPLICATIONS + 5;
        l.UpdateReplicationText();

        UpdateCandyText();

        // Prio list
        if (rew[0] == 3)
        {
            ch.SpawnChest(100, 16, 9, "What is inside!?", "You got a<color=#67FF4F>P-Square</color> Pin!");
            winText.text = "You got a P-Square Pin!";
        }
        else if (rew[1] == 3)
        {
            ch.SpawnChest(101, 16, 146, "What is inside!?", "You got an <color=#67FF4F>E-X-L</color> Pin!");
            winText.text = "You got an E-X-L Pin!";
        }
        else if (rew[2] == 3)
        {
            ch.SpawnChest(102, 16, 147, "What is inside!?", "You got a <color=#67FF4F>Forming S++</color> Pin!");
            winText.text = "You got a Forming S++ Pin!";
        }
        else if (rew[3] == 3)
        {
            ch.SpawnChest(103, 16, 148, "What is inside!?", "You got a <color=#67FF4F>Bumblebee</color> Pin!");
            winText.text = "You got a Bumblebee Pin!";
        }
        else if (rew[4] == 3)
        {
            ch.SpawnChest(104, 16, 135, "What is inside!?", "You got a<color=#67FF4F>Libra A</color> Pin!");
            winText.text = "You got a Libra A Pin!";
        }
        else if (rew[5] == 3)
        {
            ch.SpawnChest(105, 16, 134, "What is inside!?", "You got a <color=#67FF4F>Spoil A</color> Pin!");
            winText.text = "You got a Spoil A Pin!";
        }
        else if (rew[6] == 3)
        {
            ch.SpawnChest(106, 16, 151, "What is inside!?", "You got a <color=#67FF4F>Sonic Leaf</color> Pin!");
            winText.text = "You got a Sonic Leaf Pin!";
        }
        else if (rew[7] == 3)
        {
            ch.SpawnChest(107, 16, 52, "What is inside!?", "You got a <color=#67FF4F>Plasma Sword</color> Pin!");
            winText.text = "You got a Plasma Sword Pin!";
        }
        else if (rew[8] == 3)
        {
            ch.SpawnChest(108, 16, 51, "What is inside!?", "You got an <color=#67FF4F>Ice Shuriken</color> Pin!");
            winText.text = "You got an Ice Shuriken Pin!";
        }
        else if (rew[9] == 3)
        {
            ch.SpawnChest(109, 16, 152, "What is inside!?", "You got a <color=#67FF4F>Wish IV</color> Pin!");
            winText.text = "You got a Wish IV Pin!";
        }
        else if (rew[0] == 2)
        {
            ch.SpawnChest(110, 16, 153, "What is inside!?", "You got <color=#67FF4F>100 RCap</color>!");
            winText.text = "You got 100 RCap!";
        }
        else if (rew[1] == 2)
        {
            ch.SpawnChest(111, 16, 111, "What is inside!?", "You got an <color=#67FF4F>EM</color> Pin!");
            winText.text = "You got an EM Pin!";
        }
        else if (rew[2] == 2)
        {
            ch.SpawnChest(112, 16, 126, "What is inside!?", "You got a <color=#67FF4F>Forming</color> Pin!");
            winText.text = "You got a Forming Pin!";
        }
        else if (rew[3] == 2)
        {
            ch.SpawnChest(113, 16, 43, "What is inside!?", "You got a <color=#67FF4F>Scrap</color> Pin!");
            winText.text = "You got a Scrap Pin!";
        }
        else if (rew[4] == 2)
        {
            ch.SpawnChest(114, 16, 149, "What is inside!?", "You got a <color=#67FF4F>Libra F</color> Pin!");
            winText.text = "You got a Libra F Pin!";
        }
        else if (rew[5] == 2)
        {
            ch.SpawnChest(115, 16, 150, "What is inside!?", "You got a <color=#67FF4F>Spoil F</color> Pin!");
            winText.text = "You got a Spoil F Pin!";
        }
        else if (rew[6] == 2)
        {
            ch.SpawnChest(118, 16, 106, "What is inside!?", "You got a <color=#67FF4F>Leaf</color> Pin!");
            winText.text = "You got a Leaf Pin!";
        }
        else if (rew[7] == 2)
        {
            ch.SpawnChest(116, 16, 155, "What is inside!?", "You got a <color=#67FF4F>Hot Dirk</color> Pin!");
            winText.text = "You got a Hot Dirk Pin!";
        }
        else if (rew[8] == 2)
        {
            ch.SpawnChest(117, 16, 104, "What is inside!?", "You got a <color=#67FF4F>Bubbles</color> Pin!");
            winText.text = "You got a Bubbles Pin!";
        }
        else if (rew[9] == 2)
        {
            ch.SpawnChest(119, 16, 156, "What is inside!?", "You got a <color=#67FF4F>Wish I</color> Pin!");
            winText.text = "You got a Wish I Pin!";
        }
    }

    /// <summary>
    /// The layout is "%CANDIES/ROTTEN/FEAR/CLAIMED%" followed by one
    /// "(UNLOCKED/PLANTED/TIER/CHARGES" group per slot in SeedsList order. PlantedList and the fear
    /// tank display are not saved.
    /// </summary>
    public string GetHallSaveString()
    {
        string s = "";

        // Add HallData
        HalloweenData hd = HalloweenList[0];
        s = s + "%" + hd.CANDIES.ToString() + "/" + hd.ROTTEN_CANDIES.ToString() + "/" + hd.FEAR_POINTS.ToString() + "/" + hd.CLAIMED_REWARD.ToString() + "%";

        // Add Seeds
        foreach (SeedsData sd in SeedsList)
        {
            s = s + "(" + Utilities.BoolToString(sd.UNLOCKED) + "/" + Utilities.BoolToString(sd.PLANTED) + "/" + sd.TIER.ToString() + "/" + sd.CHARGES.ToString();
        }
        /*
        FORMATO:
        %HALLDATA%SEEDS
        HALLDATA = %INT/INT/...%
        SEEDS = (BOOL/BOOL/INT/DOUBLE(INT/...
        */
        return s;
    }

    /// <summary>
    /// Expects the layout GetHallSaveString writes and the full set of twelve slot groups; missing
    /// fields or bad numbers throw before everything is assigned. Only the totals text is refreshed
    /// afterwards, so SpawnPumpkins and UpdateFearTank must be called separately to redraw the
    /// rest.
    /// </summary>
    public void SetHallSaveString(string s)
    {
        // Remove first %
        String[] currentData = s.Split('%');
        // A leading "%" makes the first split element empty; after Skip(1), element 0 holds the
        // event totals and element 1 holds all slot groups.
        currentData = currentData.Skip(1).ToArray();

        // Set HallData
        String[] hd = currentData[0].Split('/');
        HalloweenList[0].CANDIES = int.Parse(hd[0]);
        HalloweenList[0].ROTTEN_CANDIES = int.Parse(hd[1]);
        HalloweenList[0].FEAR_POINTS = int.Parse(hd[2]);
        HalloweenList[0].CLAIMED_REWARD = int.Parse(hd[3]);

        // Set SeedsData
        String[] seed = currentData[1].Split('(');
        // Each slot group starts with "(", so the first element is empty and is dropped; slot data
        // is then picked by sd.ID.
        seed = seed.Skip(1).ToArray();

        foreach (SeedsData sd in SeedsList)
        {
            String[] t = seed[sd.ID].Split('/');

            sd.UNLOCKED = Utilities.StringToBool(t[0]);
            sd.PLANTED = Utilities.StringToBool(t[1]);
            sd.TIER = int.Parse(t[2]);
            // CHARGES is written with the current culture, which may use a comma as the decimal
            // separator, so commas are changed to dots before parsing with the invariant culture.
            sd.CHARGES = double.Parse(t[3].Replace(",", "."), CultureInfo.InvariantCulture);
        }

        UpdateCandyText();
    }

    /// <summary>
    /// Adds the given number of fear points plus 50000 rotten candies, then redraws the tank and
    /// the totals.
    /// </summary>
    public void CheatFear(int i)
    {
        HalloweenList[0].FEAR_POINTS = HalloweenList[0].FEAR_POINTS + i;
        HalloweenList[0].ROTTEN_CANDIES = HalloweenList[0].ROTTEN_CANDIES + 50000;
        UpdateFearTank();
        UpdateCandyText();
    }
}

public static class ListExtenstions
{ // Custom List Edit
    /// <summary>
    /// Appends the elements in the given order; the params array lets callers pass either separate
    /// values or one array.
    /// </summary>
    public static void AddMany<T>(this List<T> list, params T[] elements)
    {
        list.AddRange(elements);
    }
}

/// <summary>
/// One pumpkin slot. TIER indexes the per-tier tables, and CHARGES counts the candies received
/// since planting.
/// </summary>
public class SeedsData
{
    public int ID { get; set; }
    public bool UNLOCKED { get; set; }
    public bool PLANTED { get; set; }
    public int TIER { get; set; }
    public double CHARGES { get; set; }

    /// <summary>
    /// The charges argument is an int but is stored in a double property.
    /// </summary>
    public SeedsData(int _ID, bool _UNLOCKED, bool _PLANTED, int _TIER, int _CHARGES)
    {
        ID = _ID;
        UNLOCKED = _UNLOCKED;
        PLANTED = _PLANTED;
        TIER = _TIER;
        CHARGES = _CHARGES;
    }
}

/// <summary>
/// Event totals kept in HalloweenList[0]. CLAIMED_REWARD means the next tank level while it is
/// 1..30, all tanks claimed at 31, and event finished at 32.
/// </summary>
public class HalloweenData
{
    public int CANDIES { get; set; }
    public int ROTTEN_CANDIES { get; set; }
    public int FEAR_POINTS { get; set; }
    public int CLAIMED_REWARD { get; set; }

    public HalloweenData(int _CANDIES, int _ROTTEN_CANDIES, int _FEAR_POINTS, int _CLAIMED_REWARD)
    {
        CANDIES = _CANDIES;
        ROTTEN_CANDIES = _ROTTEN_CANDIES;
        FEAR_POINTS = _FEAR_POINTS;
        CLAIMED_REWARD = _CLAIMED_REWARD;
    }
}
