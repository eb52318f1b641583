/*
 * Runs a seasonal chocolate event. Five chocolate tiers are kept as counters in the single
 * ValentinesList entry: DropChocolate adds to them, the two exchange methods move amounts between
 * tiers, and BuyShopItem spends them on sixty one-time rewards. Stored amounts are 22 times the
 * count the player sees, so every cost, conversion and drop here is a multiple of 22, and
 * UpdateChocolateAmount divides by 22 before showing a count. Chocolate purchases set a REW flag
 * and then call CheckBought, which rebuilds the shop entries, the house decorations and the
 * completion readout from those flags. UpdateBoBMinCharge derives drop chance, cooldown and charge
 * from the active formation and from the Candy House mob started by StartEventMob, and a coroutine
 * reports chocolates gathered per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;
using System;

public class Valentines : MonoBehaviour {
    /// <summary>
    /// References to sibling components. Awake fetches all of them from the scene object named
    /// "Scripts", and every method below assumes Awake has already filled them in.
    /// </summary>
    Main main; SpawnBalls spawn; Levels levels; Utilities u; StaticDataBase sdb; BigNumbers bn; Chests chest; FormationsLogic fLogic; PlayFabConnect play; SaveLoad sl;

    /// <summary>
    /// Holds the one ValentinesClass entry added in Awake. Every method here reads and writes it as
    /// index 0, including the five CHOCO_AM counters, the sixty REW flags and FINISHED.
    /// </summary>
    public List<ValentinesClass> ValentinesList = new List<ValentinesClass>();

    /// <summary>
    /// Runtime values rebuilt by UpdateBoBMinCharge on each call. NonSerialized keeps Unity from
    /// storing or showing them, so the initializers are their only starting values. cdBoB is a
    /// cooldown in seconds. pcBoBCharge is the low end of the attack range as a percent of full
    /// attack. doubleHitchance is the percent chance of a double drop. doubleHitchance starts at 5
    /// here, but the first UpdateBoBMinCharge resets it to 0 before adding the gift bonuses.
    /// </summary>
    [System.NonSerialized]
    public double cdBoB = 2, doubleHitchance = 5, pcBoBCharge;
    /// <summary>
    /// Percent chance that DropChocolate yields anything; it is passed to Utilities.RandomFloat.
    /// With the formation values and the Candy House bonus in UpdateBoBMinCharge, it ranges from 1
    /// up to 25 + 10 = 35.
    /// </summary>
    [System.NonSerialized]
    public float dropChance = 1;

    /// <summary>
    /// Info panel texts filled by UpdateValentinesInfo: the attack range, the cooldown range and
    /// the double-drop chance.
    /// </summary>
    public Text valInfoAt, valInfocd, valInfo2hit;

    // Convert choc UI
    public Text ch1, ch2, ch3, ch4, ch5;
    /// <summary>
    /// Canvas groups switched through Utilities.ChangeCG. houseCG is shown and hidden by ShowHouse
    /// and HideHouse.
    /// </summary>
    public CanvasGroup valentinesCG, houseCG;

    // Buy shop
    private bool CompardoAlgo, shiftPulsado, ctrlPulsado;
    /// <summary>
    /// Set by BuyShopItem case 3 just before it calls play.EventCompra, so further clicks make no
    /// second call while it stays true. Nothing in this class sets it back to false.
    /// </summary>
    [SerializeField]
    public bool procesandoEventCompra = false;
    /// <summary>
    /// Shop entries. shopBuyN pairs with REWN, and CheckBought deactivates each entry whose reward
    /// is owned and activates the rest.
    /// </summary>
    public GameObject shopBuy1, shopBuy2, shopBuy3, shopBuy4, shopBuy5, shopBuy6, shopBuy7, shopBuy8, shopBuy9, shopBuy10,
        shopBuy11, shopBuy12, shopBuy13, shopBuy14, shopBuy15, shopBuy16, shopBuy17, shopBuy18, shopBuy19, shopBuy20, shopBuy21,
        shopBuy22, shopBuy23, shopBuy24, shopBuy25, shopBuy26, shopBuy27, shopBuy28, shopBuy29, shopBuy30, shopBuy31, shopBuy32,
        shopBuy33, shopBuy34, shopBuy35, shopBuy36, shopBuy37, shopBuy38, shopBuy39, shopBuy40, shopBuy41, shopBuy42, shopBuy43,
        shopBuy44, shopBuy45, shopBuy46, shopBuy47, shopBuy48, shopBuy49, shopBuy50, shopBuy51, shopBuy52, shopBuy53, shopBuy54,
        shopBuy55, shopBuy56, shopBuy57, shopBuy58, shopBuy59, shopBuy60;
    /// <summary>
    /// House decorations and the finish button. CheckBought turns on letterGO, roseGO, wineGO,
    /// changeGO, changeGO2, keyGO and doorGO for rewards 5, 6, 7, 31, 32, 59 and 60. It turns on
    /// eventFinishGO once all sixty rewards are owned and FINISHED is still false. HideHouse
    /// switches every one of them off.
    /// </summary>
    public GameObject letterGO, roseGO, wineGO, changeGO, changeGO2, keyGO, doorGO, eventFinishGO;
    /// <summary>
    /// Completion percentage written by CheckEventPC.
    /// </summary>
    public Text eventPCtext;

    // HOUSE
    public Sprite[] eventMobImg;
    /// <summary>
    /// Set by StartEventMob and not cleared anywhere in this class. While it is true, StartEventMob
    /// refuses another summon. UpdateBoBMinCharge adds its drop bonus only when this flag is set
    /// and the mob name reads "Candy House".
    /// </summary>
    public bool fightingEventMob;

    // ChocoPerSecond
    [SerializeField]
    public double choc1temp = 0, choc2temp = 0, choc3temp = 0, choc4temp = 0, choc5temp = 0;
    /// <summary>
    /// Tooltip group for the per-second readout, shown and hidden by ShowChoPStt and HideChoPStt.
    /// </summary>
    public CanvasGroup ChocPSCG;
    /// <summary>
    /// Receives the three per-second lines that ChocoPScorr writes on each one-second tick.
    /// </summary>
    public Text ChocPStext;
    /// <summary>
    /// Handle of the running per-second coroutine, or null after ToggleChoc stops it. ToggleChoc
    /// uses this null check to decide whether to start or stop.
    /// </summary>
    public Coroutine ChocoPScr;
    /// <summary>
    /// Timer for ChocoPScorr: totalTime collects frame time until it reaches duration, which is one
    /// second.
    /// </summary>
    private float totalTime, duration = 1f;
    /// <summary>
    /// ChocPSvalue is the weighted sum of tier drops. listStep is the number of one-second ticks
    /// since the last reset. Both readouts divide by listStep to give a per-second figure.
    /// </summary>
    private double ChocPSvalue = 0, listStep = 0;
    /// <summary>
    /// Whole chocolates dropped since ResetChocoPS, counting a double drop as two.
    /// </summary>
    public double totalChoc = 0;
    /// <summary>
    /// Divided by the tick count for the ChiPS line. Nothing in this class assigns it.
    /// </summary>
    public double chiVal;

    /// <summary>
    /// Caches the sibling components and creates the event record. Because Unity runs Awake before
    /// this component's Start, ValentinesList[0] already exists when Start and later calls read it.
    /// </summary>
    private void Awake() {
        // Looked up by name, so an object named "Scripts" must exist when Awake runs. If it does
        // not, Find returns null and the GetComponent calls below fail.
        GameObject scripts = GameObject.Find("Scripts");
        main = scripts.GetComponent<Main>();
        spawn = scripts.GetComponent<SpawnBalls>();
        levels = scripts.GetComponent<Levels>();
        u = scripts.GetComponent<Utilities>();
        sdb = scripts.GetComponent<StaticDataBase>();
        bn = scripts.GetComponent<BigNumbers>();
        chest = scripts.GetComponent<Chests>();
        fLogic = scripts.GetComponent<FormationsLogic>();
        play = scripts.GetComponent<PlayFabConnect>();
        sl = scripts.GetComponent<SaveLoad>();

        // Creates the event record. Every method indexes [0], so this first entry is the only one
        // read or changed here.
        ValentinesList.Add(new ValentinesClass(false, 220.86, 0.78, 0.12, 0.44, 0.31, 1, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false));
    }

    /// <summary>
    /// Starts with the house and its decorations hidden, and leaves it to CheckBought to turn owned
    /// items back on. It then starts the per-second coroutine and keeps its handle so ToggleChoc
    /// can stop it later.
    /// </summary>
    void Start() {
        HideHouse();
        HideValentines();

        // Choco ps
        ChocoPScr = StartCoroutine(ChocoPScorr());
    }

    /// <summary>
    /// Refreshes the info panel. The counts update first, then UpdateBoBMinCharge brings
    /// pcBoBCharge and cdBoB in line with the current formation before the texts use them. Example:
    /// an average attack of 40 with formation 18 gives pcBoBCharge 20, so the range reads "8 - 40"
    /// and the cooldown reads "0.1s - 1.5s".
    /// </summary>
    void UpdateValentinesInfo() {
        UpdateChocolateAmount();
        UpdateBoBMinCharge();
        // GetValentinesAtk runs twice on this line, and each call runs UpdateBoBMinCharge again.
        // The low end is the full attack scaled by pcBoBCharge / 100; with formation 20 that gives
        // 80 % of it.
        valInfoAt.text = bn.Double2dec(GetValentinesAtk() * (pcBoBCharge / 100d)) + " - " + bn.Double2dec(GetValentinesAtk());
        valInfocd.text = "0.1s - " + cdBoB.ToString() + "s";
        // "F0" prints a whole percent, for example "30%" when the letter, the rose and the wine
        // are all owned.
        valInfo2hit.text = doubleHitchance.ToString("F0") + "%";
    }

    /// <summary>
    /// Rebuilds charge, cooldown, drop chance and double-drop chance from scratch on every call, so
    /// callers can run it as often as they like without values piling up. Formations 18, 19 and 20
    /// give rising charge and drop chance with shorter cooldowns; any other formation gets 0 %, 2 s
    /// and 1 %. While the Candy House is being fought, drop chance gains 10 more points. Example:
    /// formation 19 against the Candy House, with REW5 and REW6 owned, gives charge 50, cooldown 1,
    /// drop 20 and double-drop 15.
    /// </summary>
    public void UpdateBoBMinCharge() {
        // Resetting first matters most for doubleHitchance, which the lines below only add to.
        // Without this reset, each call would raise it again.
        pcBoBCharge = 0; cdBoB = 2; doubleHitchance = 0; dropChance = 1;
        // Keep these formation values in step with GetValentinesCD, which returns the same
        // cooldowns without touching any fields.
        if (fLogic.formationID == 18) {
            pcBoBCharge = 20;
            cdBoB = 1.5;
            dropChance = 5;
        }
        else if (fLogic.formationID == 19) {
            pcBoBCharge = 50;
            cdBoB = 1;
            dropChance = 10;
        }
        else if (fLogic.formationID == 20) {
            pcBoBCharge = 80;
            cdBoB = 0.5;
            dropChance = 25;
        }
        else {
            pcBoBCharge = 0;
            cdBoB = 2;
            dropChance = 1;
        }

        // Drop
        if (fightingEventMob && levels.mobName.text == "Candy House") dropChance += 10;

        // Each owned gift adds its own share. The letter, rose and wine together give 5 + 10 + 15
        // = 30 % double-drop chance; with none of them the chance stays at 0.
        if (ValentinesList[0].REW5) doubleHitchance += 5;
        if (ValentinesList[0].REW6) doubleHitchance += 10;
        if (ValentinesList[0].REW7) doubleHitchance += 15;
    }

    // Updates how many chocolates there are in text format
    public void UpdateChocolateAmount() {
        // Each text shows the stored amount divided by 22, so 2200 stored reads "x100".
        // DoubleNoDec prints the result without decimals.
        ch1.text = "x" + bn.DoubleNoDec(ValentinesList[0].CHOCO_AM1 / 22);
        ch2.text = "x" + bn.DoubleNoDec(ValentinesList[0].CHOCO_AM2 / 22);
        ch3.text = "x" + bn.DoubleNoDec(ValentinesList[0].CHOCO_AM3 / 22);
        ch4.text = "x" + bn.DoubleNoDec(ValentinesList[0].CHOCO_AM4 / 22);
        ch5.text = "x" + bn.DoubleNoDec(ValentinesList[0].CHOCO_AM5 / 22);
    }

    public void ShowValentines() {
    }

    public void HideValentines() {
        // Search for new extra pin if you hid the valentines event in the shop
        if (CompardoAlgo) {
            // Clears CompardoAlgo, which most BuyShopItem cases set to true. Start and SummonHouse
            // both call this method.
            CompardoAlgo = false;
        }
    }

    public void ShowHouse() {
        // Passes 1, true, true to ChangeCG, the reverse of HideHouse's 0, false, false. Only
        // houseCG is touched, so the decorations stay as CheckBought left them.
        u.ChangeCG(houseCG, 1, true, true);
    }

    public void HideHouse() {
        // Hides the house group and then switches off every decoration and the finish button.
        // CheckBought calls this when REW4 is not owned and sets the decorations again afterwards.
        u.ChangeCG(houseCG, 0, false, false);
        letterGO.SetActive(false);
        roseGO.SetActive(false);
        wineGO.SetActive(false);
        changeGO.SetActive(false);
        changeGO2.SetActive(false);
        keyGO.SetActive(false);
        doorGO.SetActive(false);
        eventFinishGO.SetActive(false);
    }

    // Returns the CD of the BoB
    public double GetValentinesCD() {
        // Same formation-to-cooldown table as UpdateBoBMinCharge but read-only. It changes no
        // fields, so it can be called anywhere without side effects.
        if (fLogic.formationID == 18) return 1.5;
        else if (fLogic.formationID == 19) return 1.0;
        else if (fLogic.formationID == 20) return 0.5;
        else return 2.0;
    }

    // Returns the dmg of the BoB
    public double GetValentinesAtk() {
        // Refreshes the charge fields as a side effect, so asking for the attack also updates
        // pcBoBCharge, cdBoB, dropChance and doubleHitchance.
        UpdateBoBMinCharge();
        // Averages damage per second over the active pins that deal damage. Example: one pin with
        // 100 damage every 2 s and another with 30 damage every 1 s give (50 + 30) / 2 = 40.
        double tempAtk = 0, pins = 0;
        // Walks the direct children of the active ball container. Each child needs a
        // PinInformation component, because GetComponent returns null otherwise and reading its
        // fields then fails.
        foreach (Transform ball in spawn.activeBolasContainer.transform) {
            PinInformation temponpin = ball.GetComponent<PinInformation>();
            // Pins named "BoBnLove" are left out, so their damage never enters the average or the
            // pin count.
            if (temponpin.PIN_NAME != "BoBnLove") {
                if (temponpin.IS_DMGER) {
                    pins++;
                    tempAtk += (temponpin.PIN_DAMAGE_TOTAL / temponpin.PIN_CD);
                }
            }
        }
        // When no pin qualifies, the result is 1 rather than 0, so the info panel still shows a
        // nonzero range.
        if (pins > 0) return tempAtk / pins;
        return 1;
    }

    /// <summary>
    /// Shows the CanvasGroup passed in, using the same ChangeCG arguments as the per-second tooltip
    /// below.
    /// </summary>
    public void ShowValentineTooltip(CanvasGroup cg) {
        u.ChangeCG(cg, 1, false, false);
    }
    public void HideValentineTooltip(CanvasGroup cg) {
        u.ChangeCG(cg, 0, false, false);

    }

    /// <summary>
    /// Tracks whether left Shift and left Control are held, using their key-down and key-up events
    /// each frame. The exchange methods read these flags to scale a conversion. The right-hand
    /// Shift and Control keys are not watched.
    /// </summary>
    private void Update() {
        if (Input.GetKeyDown(KeyCode.LeftShift))
            shiftPulsado = true;
        if (Input.GetKeyUp(KeyCode.LeftShift))
            shiftPulsado = false;

        if (Input.GetKeyDown(KeyCode.LeftControl))
            ctrlPulsado = true;
        if (Input.GetKeyUp(KeyCode.LeftControl))
            ctrlPulsado = false;
    }

    /// <summary>
    /// Shared message for every chocolate case of BuyShopItem whose check fails.
    /// </summary>
    void NoChocolateError() {
        main.ShowPopUp("Not enough chocolate.");
    }

    /// <summary>
    /// Trades one tier up into the next at 10 to 1, with amounts in stored units. A plain click
    /// takes 220 (10 shown) and adds 22 (1 shown); Shift takes 2200, Control 22000, and both
    /// together 220000 (10000 shown, giving 1000). It acts only if the owned formation at index 18
    /// has LEVEL exactly 1, otherwise it shows the popup. If the source tier holds less than the
    /// amount, nothing happens and no message appears.
    /// </summary>
    public void ConvertChocolate(int i) {
        // If has unlocked the event
        if (sdb.OwnedFormationsList[18].LEVEL == 1) {
            // Shift alone multiplies the base amount by 10, Control alone by 100, and both by
            // 1000.
            int chosen = 220;
            if (shiftPulsado) {
                if (ctrlPulsado)
                    chosen = 220000;
                else
                    chosen = 2200;
            } else if (ctrlPulsado) {
                chosen = 22000;
            }

            // i picks the source tier from 1 to 4 and moves into tier i + 1. Any other value
            // reaches default and does nothing, so the top tier cannot be converted upward.
            switch (i) {
                case 1: // Min to kiss
                    {
                        // The check covers the whole amount, so a tier holding 219 stored (9.95
                        // shown) cannot make a plain-click trade.
                        if (ValentinesList[0].CHOCO_AM1 >= chosen) {
                            ValentinesList[0].CHOCO_AM1 -= chosen;
                            // chosen is always a multiple of 10, so the integer division is exact:
                            // 220 / 10 = 22, one shown chocolate of the next tier.
                            ValentinesList[0].CHOCO_AM2 += chosen / 10;
                            UpdateChocolateAmount();
                        }
                        break;
                    }
                case 2: // Kiss to Heart
                    {
                        if (ValentinesList[0].CHOCO_AM2 >= chosen) {
                            ValentinesList[0].CHOCO_AM2 -= chosen;
                            ValentinesList[0].CHOCO_AM3 += chosen / 10;
                            UpdateChocolateAmount();
                        }
                        break;
                    }
                case 3: // Heart to B-Heart
                    {
                        if (ValentinesList[0].CHOCO_AM3 >= chosen) {
                            ValentinesList[0].CHOCO_AM3 -= chosen;
                            ValentinesList[0].CHOCO_AM4 += chosen / 10;
                            UpdateChocolateAmount();
                        }
                        break;
                    }
                case 4: // B-Heart to Max
                    {
                        if (ValentinesList[0].CHOCO_AM4 >= chosen) {
                            ValentinesList[0].CHOCO_AM4 -= chosen;
                            ValentinesList[0].CHOCO_AM5 += chosen / 10;
                            UpdateChocolateAmount();
                        }
                        break;
                    }
                default:
                    break;
            }
        }
        else {
            main.ShowPopUp("Why don't you buy The Cupid Formation first?");
        }
    }
    /// <summary>
    /// Trades one tier down at 1 to 8, gated by the same formation check as ConvertChocolate. Case
    /// i takes from tier i + 1 and adds to tier i, so case 1 moves the second tier into the first.
    /// A plain click takes 22 stored (1 shown) and adds 176 (8 shown); Shift takes 220, Control
    /// 2200, and both together 22000.
    /// </summary>
    public void ConvertChocolate2(int i) {
        // If has unlocked the event
        if (sdb.OwnedFormationsList[18].LEVEL == 1) {
            // The base step is one shown chocolate; the modifier keys scale it by 10, 100 and
            // 1000, the same way as in ConvertChocolate.
            int chosen = 22;
            if (shiftPulsado) {
                if (ctrlPulsado)
                    chosen = 22000;
                else
                    chosen = 220;
            } else if (ctrlPulsado) {
                chosen = 2200;
            }
            // Values outside 1 to 4 fall to default and change nothing, so the first tier cannot
            // be traded further down.
            switch (i) {
                case 1: // Min to kiss
                    {
                        if (ValentinesList[0].CHOCO_AM2 >= chosen) {
                            ValentinesList[0].CHOCO_AM2 -= chosen;
                            // chosen * 8 of the lower tier: taking 22 adds 176 stored, which shows
                            // as 8.
                            ValentinesList[0].CHOCO_AM1 += chosen * 8;
                            UpdateChocolateAmount();
                        }
                        break;
                    }
                case 2: // Kiss to Heart
                    {
                        if (ValentinesList[0].CHOCO_AM3 >= chosen) {
                            ValentinesList[0].CHOCO_AM3 -= chosen;
                            ValentinesList[0].CHOCO_AM2 += chosen * 8;
                            UpdateChocolateAmount();
                        }
                        break;
                    }
                case 3: // Heart to B-Heart
                    {
                        if (ValentinesList[0].CHOCO_AM4 >= chosen) {
                            ValentinesList[0].CHOCO_AM4 -= chosen;
                            ValentinesList[0].CHOCO_AM3 += chosen * 8;
                            UpdateChocolateAmount();
                        }
                        break;
                    }
                case 4: // B-Heart to Max
                    {
                        if (ValentinesList[0].CHOCO_AM5 >= chosen) {
                            ValentinesList[0].CHOCO_AM5 -= chosen;
                            ValentinesList[0].CHOCO_AM4 += chosen * 8;
                            UpdateChocolateAmount();
                        }
                        break;
                    }
                default:
                    break;
            }
        }
        else {
            main.ShowPopUp("Why don't you buy The Cupid Formation first?");
        }
    }

    /// <summary>
    /// Sells reward i, from 1 to 60, once each. Chocolate cases check the flag and the tier's
    /// stored amount in one condition, then deduct, spawn the reward chest, refresh the counts, set
    /// the flag and call CheckBought. The flag must be set before CheckBought so the entry hides
    /// and the completion count includes it. If either check fails the "Not enough chocolate."
    /// popup appears, including when the reward is already owned. Several pins are sold more than
    /// once, each copy with its own flag and tier.
    /// </summary>
    public void BuyShopItem(int i) {
        switch (i) {
            case 1: // 0 CD Portavela
                {
                    // 220 stored is 10 first-tier chocolates as shown. Every cost below reads the
                    // same way: stored amount divided by 22.
                    if (!ValentinesList[0].REW1 && ValentinesList[0].CHOCO_AM1 >= 220) {
                        ValentinesList[0].CHOCO_AM1 -= 220;
                        chest.SpawnChest(1501, 15, 87, "Open it! Open it!", "You have unlocked\n<color=red>The Cupid</color> Formation!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW1 = true;
                        CheckBought();
                    }
                    else
                        NoChocolateError();
                    break;
                }
            case 2: // b-cupid formation
                {
                    // 22 stored is a single top-tier chocolate.
                    if (!ValentinesList[0].REW2 && ValentinesList[0].CHOCO_AM5 >= 22) {
                        ValentinesList[0].CHOCO_AM5 -= 22;
                        chest.SpawnChest(1502, 15, 88, "Open, open, open!", "You have unlocked\n<color=red>The B-Cupid</color> Formation!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW2 = true;
                        CheckBought();
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 3: // dio wabos
                {
                    // Spends no chocolate. It sets procesandoEventCompra and passes 5000 to
                    // play.EventCompra. This case neither sets REW3 nor calls CheckBought, and
                    // when its check fails no popup is shown.
                    if (!ValentinesList[0].REW3 && procesandoEventCompra == false) {
                        procesandoEventCompra = true;
                        play.EventCompra(5000);
                    }
                    break;
                }
            case 4: // candy house
                {
                    // 44000 stored is 2000 third-tier chocolates. Once REW4 is set, CheckBought
                    // calls ShowHouse, so the house appears right after the purchase.
                    if (!ValentinesList[0].REW4 && ValentinesList[0].CHOCO_AM3 >= 44000) {
                        ValentinesList[0].CHOCO_AM3 -= 44000;
                        chest.SpawnChest(1504, 15, 90, "Open, open, open!", "You have unlocked\n<color=red>The Candy House</color>!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW4 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 5: // Love Letter
                {
                    // Rewards 5 to 7 feed doubleHitchance in UpdateBoBMinCharge, so these cases
                    // also refresh the info panel and call spawn.UpdatePinsStats after setting the
                    // flag. 1100 stored is 50 second-tier chocolates.
                    if (!ValentinesList[0].REW5 && ValentinesList[0].CHOCO_AM2 >= 1100) {
                        ValentinesList[0].CHOCO_AM2 -= 1100;
                        chest.SpawnChest(1505, 15, 91, "Open, open, open!", "You got a\n<color=red>Love Letter</color>!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW5 = true;
                        // Runs after REW5 is set, so the panel already shows the added 5 %.
                        UpdateValentinesInfo();
                        CheckBought();
                        spawn.UpdatePinsStats();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 6: // Rose
                {
                    // 11000 stored is 500 fourth-tier chocolates; the rose adds 10 % double-drop
                    // chance.
                    if (!ValentinesList[0].REW6 && ValentinesList[0].CHOCO_AM4 >= 11000) {
                        ValentinesList[0].CHOCO_AM4 -= 11000;
                        chest.SpawnChest(1506, 15, 92, "Open, open, open!", "You got a\n<color=red>Rose</color>!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW6 = true;
                        UpdateValentinesInfo();
                        CheckBought();
                        spawn.UpdatePinsStats();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 7: // Wine
                {
                    // 4400 stored is 200 top-tier chocolates; the wine adds 15 % double-drop
                    // chance.
                    if (!ValentinesList[0].REW7 && ValentinesList[0].CHOCO_AM5 >= 4400) {
                        ValentinesList[0].CHOCO_AM5 -= 4400;
                        chest.SpawnChest(1506, 15, 93, "Open, open, open!", "You got\n<color=red>Wine</color>!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW7 = true;
                        UpdateValentinesInfo();
                        CheckBought();
                        spawn.UpdatePinsStats();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 8: // A-Ray
                {
                    // 220000 stored is 10000 first-tier chocolates. Cases 8, 9 and 10 all grant
                    // the same pin, each paid from a different tier and recorded under its own
                    // flag.
                    if (!ValentinesList[0].REW8 && ValentinesList[0].CHOCO_AM1 >= 220000) {
                        ValentinesList[0].CHOCO_AM1 -= 220000;
                        chest.SpawnChest(1507, 15, 94, "Open, open, open!", "You got an\n<color=red>A-Ray</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW8 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 9: // A-Ray
                {
                    // 110000 stored is 5000 third-tier chocolates.
                    if (!ValentinesList[0].REW9 && ValentinesList[0].CHOCO_AM3 >= 110000) {
                        ValentinesList[0].CHOCO_AM3 -= 110000;
                        chest.SpawnChest(1507, 15, 94, "Open, open, open!", "You got an\n<color=red>A-Ray</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW9 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 10: // A-Ray
                {
                    // 22000 stored is 1000 top-tier chocolates.
                    if (!ValentinesList[0].REW10 && ValentinesList[0].CHOCO_AM5 >= 22000) {
                        ValentinesList[0].CHOCO_AM5 -= 22000;
                        chest.SpawnChest(1507, 15, 94, "Open, open, open!", "You got an\n<color=red>A-Ray</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW10 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 11: // Sonic 1
                {
                    // 110000 stored is 5000 fourth-tier chocolates; case 12 sells the same pin for
                    // top-tier chocolate.
                    if (!ValentinesList[0].REW11 && ValentinesList[0].CHOCO_AM4 >= 110000) {
                        ValentinesList[0].CHOCO_AM4 -= 110000;
                        chest.SpawnChest(1508, 15, 39, "Open, open, open!", "You got a \n<color=red>Sonic I</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW11 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 12: // Sonic 1
                {
                    // 4400 stored is 200 top-tier chocolates.
                    if (!ValentinesList[0].REW12 && ValentinesList[0].CHOCO_AM5 >= 4400) {
                        ValentinesList[0].CHOCO_AM5 -= 4400;
                        chest.SpawnChest(1508, 15, 39, "Open, open, open!", "You got a \n<color=red>Sonic I</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW12 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 13: // Critical 1
                {
                    // 264000 stored is 12000 first-tier chocolates; cases 13 to 15 grant the same
                    // pin from three tiers.
                    if (!ValentinesList[0].REW13 && ValentinesList[0].CHOCO_AM1 >= 264000) {
                        ValentinesList[0].CHOCO_AM1 -= 264000;
                        chest.SpawnChest(1509, 15, 40, "Open, open, open!", "You got a \n<color=red>Critical I</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW13 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 14: // Critical 1
                {
                    if (!ValentinesList[0].REW14 && ValentinesList[0].CHOCO_AM3 >= 44000) {
                        ValentinesList[0].CHOCO_AM3 -= 44000;
                        chest.SpawnChest(1509, 15, 40, "Open, open, open!", "You got a \n<color=red>Critical I</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW14 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 15: // Critical 1
                {
                    // 330 stored is 15 top-tier chocolates.
                    if (!ValentinesList[0].REW15 && ValentinesList[0].CHOCO_AM5 >= 330) {
                        ValentinesList[0].CHOCO_AM5 -= 330;
                        chest.SpawnChest(1509, 15, 40, "Open, open, open!", "You got a \n<color=red>Critical I</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW15 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 16: // Spark
                {
                    // 132000 stored is 6000 third-tier chocolates.
                    if (!ValentinesList[0].REW16 && ValentinesList[0].CHOCO_AM3 >= 132000) {
                        ValentinesList[0].CHOCO_AM3 -= 132000;
                        chest.SpawnChest(329, 15, 16, "Open, open, open!", "You got a \n<color=red>Spark</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW16 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 17: // Spark
                {
                    // 440 stored is 20 top-tier chocolates.
                    if (!ValentinesList[0].REW17 && ValentinesList[0].CHOCO_AM5 >= 440) {
                        ValentinesList[0].CHOCO_AM5 -= 440;
                        chest.SpawnChest(329, 15, 16, "Open, open, open!", "You got a \n<color=red>Spark</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW17 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 18: // Small potion
                {
                    // 22000 stored is 1000 first-tier chocolates.
                    if (!ValentinesList[0].REW18 && ValentinesList[0].CHOCO_AM1 >= 22000) {
                        ValentinesList[0].CHOCO_AM1 -= 22000;
                        chest.SpawnChest(1510, 15, 38, "Open, open, open!", "You got a \n<color=red>Small Potion</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW18 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 19: // Small potion
                {
                    // 66000 stored is 3000 second-tier chocolates.
                    if (!ValentinesList[0].REW19 && ValentinesList[0].CHOCO_AM2 >= 66000) {
                        ValentinesList[0].CHOCO_AM2 -= 66000;
                        chest.SpawnChest(1510, 15, 38, "Open, open, open!", "You got a \n<color=red>Small Potion</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW19 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 20: // Medium potion
                {
                    // 2200 stored is 100 fourth-tier chocolates.
                    if (!ValentinesList[0].REW20 && ValentinesList[0].CHOCO_AM4 >= 2200) {
                        ValentinesList[0].CHOCO_AM4 -= 2200;
                        chest.SpawnChest(1511, 15, 95, "Open, open, open!", "You got a \n<color=red>Medium Potion</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW20 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 21: // Medium potion
                {
                    // 44 stored is 2 top-tier chocolates, one of the lowest prices in the shop.
                    if (!ValentinesList[0].REW21 && ValentinesList[0].CHOCO_AM5 >= 44) {
                        ValentinesList[0].CHOCO_AM5 -= 44;
                        chest.SpawnChest(1511, 15, 95, "Open, open, open!", "You got a \n<color=red>Medium Potion</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW21 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 22: // Big potion
                {
                    // 66000 stored is 3000 second-tier chocolates.
                    if (!ValentinesList[0].REW22 && ValentinesList[0].CHOCO_AM2 >= 66000) {
                        ValentinesList[0].CHOCO_AM2 -= 66000;
                        chest.SpawnChest(1512, 15, 96, "Open, open, open!", "You got a \n<color=red>Big Potion</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW22 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 23: // Big potion
                {
                    if (!ValentinesList[0].REW23 && ValentinesList[0].CHOCO_AM4 >= 11000) {
                        ValentinesList[0].CHOCO_AM4 -= 11000;
                        chest.SpawnChest(1512, 15, 96, "Open, open, open!", "You got a \n<color=red>Big Potion</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW23 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 24: // Epsilon
                {
                    // 2200 stored is 100 first-tier chocolates; the second copy in case 25 costs
                    // three times as much, 6600.
                    if (!ValentinesList[0].REW24 && ValentinesList[0].CHOCO_AM1 >= 2200) {
                        ValentinesList[0].CHOCO_AM1 -= 2200;
                        chest.SpawnChest(1513, 15, 97, "Open, open, open!", "You got an \n<color=red>Epsilon</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW24 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 25: // Epsilon
                {
                    if (!ValentinesList[0].REW25 && ValentinesList[0].CHOCO_AM1 >= 6600) {
                        ValentinesList[0].CHOCO_AM1 -= 6600;
                        chest.SpawnChest(1513, 15, 97, "Open, open, open!", "You got an \n<color=red>Epsilon</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW25 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 26: // Eta
                {
                    // 2200 stored is 100 second-tier chocolates, and case 27 charges 6600 for the
                    // second copy.
                    if (!ValentinesList[0].REW26 && ValentinesList[0].CHOCO_AM2 >= 2200) {
                        ValentinesList[0].CHOCO_AM2 -= 2200;
                        chest.SpawnChest(1514, 15, 98, "Open, open, open!", "You got an \n<color=red>Eta</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW26 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 27: // Eta
                {
                    if (!ValentinesList[0].REW27 && ValentinesList[0].CHOCO_AM2 >= 6600) {
                        ValentinesList[0].CHOCO_AM2 -= 6600;
                        chest.SpawnChest(1514, 15, 98, "Open, open, open!", "You got an \n<color=red>Eta</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW27 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 28: // Iota
                {
                    // 2200 stored is 100 third-tier chocolates, with case 29 charging 6600.
                    if (!ValentinesList[0].REW28 && ValentinesList[0].CHOCO_AM3 >= 2200) {
                        ValentinesList[0].CHOCO_AM3 -= 2200;
                        chest.SpawnChest(1515, 15, 99, "Open, open, open!", "You got an \n<color=red>Iota</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW28 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 29: // Iota
                {
                    if (!ValentinesList[0].REW29 && ValentinesList[0].CHOCO_AM3 >= 6600) {
                        ValentinesList[0].CHOCO_AM3 -= 6600;
                        chest.SpawnChest(1515, 15, 99, "Open, open, open!", "You got an \n<color=red>Iota</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW29 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 30: // Xi
                {
                    // 660 stored is 30 top-tier chocolates.
                    if (!ValentinesList[0].REW30 && ValentinesList[0].CHOCO_AM5 >= 660) {
                        ValentinesList[0].CHOCO_AM5 -= 660;
                        chest.SpawnChest(1516, 15, 100, "Open, open, open!", "You got a \n<color=red>Xi</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW30 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 31: // Choco Exchange 1
                {
                    // 6600 stored is 300 second-tier chocolates. Setting REW31 makes CheckBought
                    // show changeGO.
                    if (!ValentinesList[0].REW31 && ValentinesList[0].CHOCO_AM2 >= 6600) {
                        ValentinesList[0].CHOCO_AM2 -= 6600;
                        chest.SpawnChest(1517, 15, 101, "Open, open, open!", "You can now use the\n<color=red>Chocolate Exchange</color>!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW31 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 32: // Choco Exchange 2
                {
                    // 1100 stored is 50 fourth-tier chocolates. Setting REW32 makes CheckBought
                    // show changeGO2.
                    if (!ValentinesList[0].REW32 && ValentinesList[0].CHOCO_AM4 >= 1100) {
                        ValentinesList[0].CHOCO_AM4 -= 1100;
                        chest.SpawnChest(1518, 15, 102, "Open, open, open!", "You can now use the\n<color=red>Chocolate Exchange 2</color>!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW32 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 33: // Hot Dirk
                {
                    // 88000 stored is 4000 third-tier chocolates; cases 33 to 35 grant the same
                    // pin from three tiers.
                    if (!ValentinesList[0].REW33 && ValentinesList[0].CHOCO_AM3 >= 88000) {
                        ValentinesList[0].CHOCO_AM3 -= 88000;
                        chest.SpawnChest(1519, 15, 79, "Open, open, open!", "You got a \n<color=red>Hot Dirk</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW33 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 34: // Hot Dirk
                {
                    if (!ValentinesList[0].REW34 && ValentinesList[0].CHOCO_AM4 >= 4400) {
                        ValentinesList[0].CHOCO_AM4 -= 4400;
                        chest.SpawnChest(1519, 15, 79, "Open, open, open!", "You got a \n<color=red>Hot Dirk</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW34 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 35: // Hot Dirk
                {
                    if (!ValentinesList[0].REW35 && ValentinesList[0].CHOCO_AM5 >= 220) {
                        ValentinesList[0].CHOCO_AM5 -= 220;
                        chest.SpawnChest(1519, 15, 79, "Open, open, open!", "You got a \n<color=red>Hot Dirk</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW35 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 36: // Ignited Sword
                {
                    // 3300000 stored is 150000 first-tier chocolates.
                    if (!ValentinesList[0].REW36 && ValentinesList[0].CHOCO_AM1 >= 3300000) {
                        ValentinesList[0].CHOCO_AM1 -= 3300000;
                        chest.SpawnChest(1520, 15, 103, "Open, open, open!", "You got an\n<color=red>Ignited Sword</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW36 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 37: // Ignited Sword
                {
                    if (!ValentinesList[0].REW37 && ValentinesList[0].CHOCO_AM5 >= 11000) {
                        ValentinesList[0].CHOCO_AM5 -= 11000;
                        chest.SpawnChest(1520, 15, 103, "Open, open, open!", "You got an\n<color=red>Ignited Sword</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW37 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 38: // Plasma Sword
                {
                    // 1760000 stored is 80000 third-tier chocolates.
                    if (!ValentinesList[0].REW38 && ValentinesList[0].CHOCO_AM3 >= 1760000) {
                        ValentinesList[0].CHOCO_AM3 -= 1760000;
                        chest.SpawnChest(1521, 15, 52, "Open, open, open!", "You got a\n<color=red>Plasma Sword</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW38 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 39: // Bubbles
                {
                    // 242 stored is 11 top-tier chocolates.
                    if (!ValentinesList[0].REW39 && ValentinesList[0].CHOCO_AM5 >= 242) {
                        ValentinesList[0].CHOCO_AM5 -= 242;
                        chest.SpawnChest(1522, 15, 104, "Open, open, open!", "You got a\n<color=red>Bubbles</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW39 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 40: // Bubbles
                {
                    if (!ValentinesList[0].REW40 && ValentinesList[0].CHOCO_AM3 >= 110000) {
                        ValentinesList[0].CHOCO_AM3 -= 110000;
                        chest.SpawnChest(1522, 15, 104, "Open, open, open!", "You got a\n<color=red>Bubbles</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW40 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 41: // Bubbles
                {
                    if (!ValentinesList[0].REW41 && ValentinesList[0].CHOCO_AM4 >= 6600) {
                        ValentinesList[0].CHOCO_AM4 -= 6600;
                        chest.SpawnChest(1522, 15, 104, "Open, open, open!", "You got a\n<color=red>Bubbles</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW41 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 42: // Star Bubble
                {
                    // 3520000 stored is 160000 first-tier chocolates.
                    if (!ValentinesList[0].REW42 && ValentinesList[0].CHOCO_AM1 >= 3520000) {
                        ValentinesList[0].CHOCO_AM1 -= 3520000;
                        chest.SpawnChest(1523, 15, 105, "Open, open, open!", "You got a\n<color=red>Star Bubble</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW42 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 43: // Star Bubble
                {
                    // 13200 stored is 600 top-tier chocolates.
                    if (!ValentinesList[0].REW43 && ValentinesList[0].CHOCO_AM5 >= 13200) {
                        ValentinesList[0].CHOCO_AM5 -= 13200;
                        chest.SpawnChest(1523, 15, 105, "Open, open, open!", "You got a\n<color=red>Star Bubble</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW43 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 44: // Ice Shuriken
                {
                    if (!ValentinesList[0].REW44 && ValentinesList[0].CHOCO_AM3 >= 1540000) {
                        ValentinesList[0].CHOCO_AM3 -= 1540000;
                        chest.SpawnChest(1524, 15, 105, "Open, open, open!", "You got a\n<color=red>Ice Shuriken</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW44 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 45: // Leaf
                {
                    // 550 stored is 25 top-tier chocolates.
                    if (!ValentinesList[0].REW45 && ValentinesList[0].CHOCO_AM5 >= 550) {
                        ValentinesList[0].CHOCO_AM5 -= 550;
                        chest.SpawnChest(1525, 15, 106, "Open, open, open!", "You got a\n<color=red>Leaf</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW45 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 46: // Leaf
                {
                    // 1100000 stored is 50000 second-tier chocolates.
                    if (!ValentinesList[0].REW46 && ValentinesList[0].CHOCO_AM2 >= 1100000) {
                        ValentinesList[0].CHOCO_AM2 -= 1100000;
                        chest.SpawnChest(1525, 15, 106, "Open, open, open!", "You got a\n<color=red>Leaf</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW46 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 47: // Leaf
                {
                    if (!ValentinesList[0].REW47 && ValentinesList[0].CHOCO_AM4 >= 9900) {
                        ValentinesList[0].CHOCO_AM4 -= 9900;
                        chest.SpawnChest(1525, 15, 106, "Open, open, open!", "You got a\n<color=red>Leaf</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW47 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 48: // Star Leaf
                {
                    // 5500000 stored is 250000 first-tier chocolates.
                    if (!ValentinesList[0].REW48 && ValentinesList[0].CHOCO_AM1 >= 5500000) {
                        ValentinesList[0].CHOCO_AM1 -= 5500000;
                        chest.SpawnChest(1526, 15, 107, "Open, open, open!", "You got a\n<color=red>Star Leaf</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW48 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 49: // Star Leaf
                {
                    if (!ValentinesList[0].REW49 && ValentinesList[0].CHOCO_AM5 >= 33000) {
                        ValentinesList[0].CHOCO_AM5 -= 33000;
                        chest.SpawnChest(1526, 15, 107, "Open, open, open!", "You got a\n<color=red>Star Leaf</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW49 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 50: // Hunter Leaf
                {
                    // 4400000 stored is 200000 third-tier chocolates.
                    if (!ValentinesList[0].REW50 && ValentinesList[0].CHOCO_AM3 >= 4400000) {
                        ValentinesList[0].CHOCO_AM3 -= 4400000;
                        chest.SpawnChest(1527, 15, 108, "Open, open, open!", "You got a\n<color=red>Hunter Leaf</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW50 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 51: // E2XV
                {
                    if (!ValentinesList[0].REW51 && ValentinesList[0].CHOCO_AM3 >= 11000) {
                        ValentinesList[0].CHOCO_AM3 -= 11000;
                        chest.SpawnChest(1528, 15, 109, "Open, open, open!", "You got a\n<color=red>E2XV</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW51 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 52: // E2XV
                {
                    if (!ValentinesList[0].REW52 && ValentinesList[0].CHOCO_AM4 >= 1100) {
                        ValentinesList[0].CHOCO_AM4 -= 1100;
                        chest.SpawnChest(1528, 15, 109, "Open, open, open!", "You got a\n<color=red>E2XV</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW52 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 53: // E2XV
                {
                    if (!ValentinesList[0].REW53 && ValentinesList[0].CHOCO_AM5 >= 44) {
                        ValentinesList[0].CHOCO_AM5 -= 44;
                        chest.SpawnChest(1528, 15, 109, "Open, open, open!", "You got a\n<color=red>E2XV</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW53 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 54: // ECL
                {
                    // 660000 stored is 30000 first-tier chocolates.
                    if (!ValentinesList[0].REW54 && ValentinesList[0].CHOCO_AM1 >= 660000) {
                        ValentinesList[0].CHOCO_AM1 -= 660000;
                        chest.SpawnChest(1529, 15, 110, "Open, open, open!", "You got a\n<color=red>ECL</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW54 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 55: // ECL
                {
                    if (!ValentinesList[0].REW55 && ValentinesList[0].CHOCO_AM2 >= 88000) {
                        ValentinesList[0].CHOCO_AM2 -= 88000;
                        chest.SpawnChest(1529, 15, 110, "Open, open, open!", "You got a\n<color=red>ECL</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW55 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 56: // EM
                {
                    // 264000 stored is 12000 third-tier chocolates.
                    if (!ValentinesList[0].REW56 && ValentinesList[0].CHOCO_AM3 >= 264000) {
                        ValentinesList[0].CHOCO_AM3 -= 264000;
                        chest.SpawnChest(1530, 15, 111, "Open, open, open!", "You got a\n<color=red>EM</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW56 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 57: // Scrap
                {
                    // 44000 stored is 2000 top-tier chocolates.
                    if (!ValentinesList[0].REW57 && ValentinesList[0].CHOCO_AM5 >= 44000) {
                        ValentinesList[0].CHOCO_AM5 -= 44000;
                        chest.SpawnChest(1532, 15, 112, "Open, open, open!", "You got a\n<color=red>Scrap</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW57 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 58: // Forming
                {
                    if (!ValentinesList[0].REW58 && ValentinesList[0].CHOCO_AM3 >= 4400000) {
                        ValentinesList[0].CHOCO_AM3 -= 4400000;
                        chest.SpawnChest(1531, 15, 113, "Open, open, open!", "You got a\n<color=red>Forming</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW58 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 59: // CH Key
                {
                    // 11000000 stored is 500000 first-tier chocolates, the largest single price
                    // here. Setting REW59 makes CheckBought show keyGO.
                    if (!ValentinesList[0].REW59 && ValentinesList[0].CHOCO_AM1 >= 11000000) {
                        ValentinesList[0].CHOCO_AM1 -= 11000000;
                        chest.SpawnChest(1533, 15, 114, "Open, open, open!", "You got a\n<color=red>Candy House Key</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW59 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            case 60: // CH Doormat
                {
                    // 2200 stored is 100 top-tier chocolates. Setting REW60 makes CheckBought show
                    // doorGO.
                    if (!ValentinesList[0].REW60 && ValentinesList[0].CHOCO_AM5 >= 2200) {
                        ValentinesList[0].CHOCO_AM5 -= 2200;
                        chest.SpawnChest(1533, 15, 115, "Open, open, open!", "You got a\n<color=red>Candy House Doormat</color> Pin!");
                        UpdateChocolateAmount();
                        ValentinesList[0].REW60 = true;
                        CheckBought();
                        CompardoAlgo = true; // Search for the pin if closed in the shop
                    } else {
                        NoChocolateError();
                    }
                    break;
                }
            // Values outside 1 to 60 land here and do nothing, without a popup.
            default: {
                    break;
                }
        }
    }

    // Show the items bought
    public void CheckBought() {
        // Rebuilds every entry's visibility from the flags on each call, so running it repeatedly
        // gives the same result. The order matters: the REW4 block may call HideHouse, which
        // switches off every decoration and the finish button. The decoration blocks after it and
        // CheckEventPC at the end then turn back on whatever the flags call for.
        if (ValentinesList[0].REW1) shopBuy1.SetActive(false);
        else shopBuy1.SetActive(true);

        if (ValentinesList[0].REW2) shopBuy2.SetActive(false);
        else shopBuy2.SetActive(true);

        if (ValentinesList[0].REW3) shopBuy3.SetActive(false);
        else shopBuy3.SetActive(true);

        // With REW4 owned the house group is shown; without it, HideHouse also clears all
        // decorations, which the blocks below restore where owned.
        if (ValentinesList[0].REW4) {
            shopBuy4.SetActive(false);
            ShowHouse();
        } else {
            shopBuy4.SetActive(true);
            HideHouse();
        }

        // Rewards 5, 6, 7, 31, 32, 59 and 60 each toggle a decoration alongside their shop entry:
        // shown when owned, hidden otherwise.
        if (ValentinesList[0].REW5) {
            shopBuy5.SetActive(false);
            letterGO.SetActive(true);
        } else {
            shopBuy5.SetActive(true);
            letterGO.SetActive(false);
        }

        if (ValentinesList[0].REW6) {
            shopBuy6.SetActive(false);
            roseGO.SetActive(true);
        } else {
            shopBuy6.SetActive(true);
            roseGO.SetActive(false);
        }

        if (ValentinesList[0].REW7) {
            shopBuy7.SetActive(false);
            wineGO.SetActive(true);
        } else {
            shopBuy7.SetActive(true);
            wineGO.SetActive(false);
        }

        if (ValentinesList[0].REW8) shopBuy8.SetActive(false);
        else shopBuy8.SetActive(true);

        if (ValentinesList[0].REW9) shopBuy9.SetActive(false);
        else shopBuy9.SetActive(true);

        if (ValentinesList[0].REW10) shopBuy10.SetActive(false);
        else shopBuy10.SetActive(true);

        if (ValentinesList[0].REW11) shopBuy11.SetActive(false);
        else shopBuy11.SetActive(true);

        if (ValentinesList[0].REW12) shopBuy12.SetActive(false);
        else shopBuy12.SetActive(true);

        if (ValentinesList[0].REW13) shopBuy13.SetActive(false);
        else shopBuy13.SetActive(true);

        if (ValentinesList[0].REW14) shopBuy14.SetActive(false);
        else shopBuy14.SetActive(true);

        if (ValentinesList[0].REW15) shopBuy15.SetActive(false);
        else shopBuy15.SetActive(true);

        if (ValentinesList[0].REW16) shopBuy16.SetActive(false);
        else shopBuy16.SetActive(true);

        if (ValentinesList[0].REW17) shopBuy17.SetActive(false);
        else shopBuy17.SetActive(true);

        if (ValentinesList[0].REW18) shopBuy18.SetActive(false);
        else shopBuy18.SetActive(true);

        if (ValentinesList[0].REW19) shopBuy19.SetActive(false);
        else shopBuy19.SetActive(true);

        if (ValentinesList[0].REW20) shopBuy20.SetActive(false);
        else shopBuy20.SetActive(true);

        if (ValentinesList[0].REW21) shopBuy21.SetActive(false);
        else shopBuy21.SetActive(true);

        if (ValentinesList[0].REW22) shopBuy22.SetActive(false);
        else shopBuy22.SetActive(true);

        if (ValentinesList[0].REW23) shopBuy23.SetActive(false);
        else shopBuy23.SetActive(true);

        if (ValentinesList[0].REW24) shopBuy24.SetActive(false);
        else shopBuy24.SetActive(true);

        if (ValentinesList[0].REW25) shopBuy25.SetActive(false);
        else shopBuy25.SetActive(true);

        if (ValentinesList[0].REW26) shopBuy26.SetActive(false);
        else shopBuy26.SetActive(true);

        if (ValentinesList[0].REW27) shopBuy27.SetActive(false);
        else shopBuy27.SetActive(true);

        if (ValentinesList[0].REW28) shopBuy28.SetActive(false);
        else shopBuy28.SetActive(true);

        if (ValentinesList[0].REW29) shopBuy29.SetActive(false);
        else shopBuy29.SetActive(true);

        if (ValentinesList[0].REW30) shopBuy30.SetActive(false);
        else shopBuy30.SetActive(true);

        if (ValentinesList[0].REW31) {
            shopBuy31.SetActive(false);
            changeGO.SetActive(true);
        } else {
            shopBuy31.SetActive(true);
            changeGO.SetActive(false);
        }

        if (ValentinesList[0].REW32) {
            shopBuy32.SetActive(false);
            changeGO2.SetActive(true);
        } else {
            shopBuy32.SetActive(true);
            changeGO2.SetActive(false);
        }

        if (ValentinesList[0].REW33) shopBuy33.SetActive(false);
        else shopBuy33.SetActive(true);

        if (ValentinesList[0].REW34) shopBuy34.SetActive(false);
        else shopBuy34.SetActive(true);

        if (ValentinesList[0].REW35) shopBuy35.SetActive(false);
        else shopBuy35.SetActive(true);

        if (ValentinesList[0].REW36) shopBuy36.SetActive(false);
        else shopBuy36.SetActive(true);

        if (ValentinesList[0].REW37) shopBuy37.SetActive(false);
        else shopBuy37.SetActive(true);

        if (ValentinesList[0].REW38) shopBuy38.SetActive(false);
        else shopBuy38.SetActive(true);

        if (ValentinesList[0].REW39) shopBuy39.SetActive(false);
        else shopBuy39.SetActive(true);

        if (ValentinesList[0].REW40) shopBuy40.SetActive(false);
        else shopBuy40.SetActive(true);

        if (ValentinesList[0].REW41) shopBuy41.SetActive(false);
        else shopBuy41.SetActive(true);

        if (ValentinesList[0].REW42) shopBuy42.SetActive(false);
        else shopBuy42.SetActive(true);

        if (ValentinesList[0].REW43) shopBuy43.SetActive(false);
        else shopBuy43.SetActive(true);

        if (ValentinesList[0].REW44) shopBuy44.SetActive(false);
        else shopBuy44.SetActive(true);

        if (ValentinesList[0].REW45) shopBuy45.SetActive(false);
        else shopBuy45.SetActive(true);

        if (ValentinesList[0].REW46) shopBuy46.SetActive(false);
        else shopBuy46.SetActive(true);

        if (ValentinesList[0].REW47) shopBuy47.SetActive(false);
        else shopBuy47.SetActive(true);

        if (ValentinesList[0].REW48) shopBuy48.SetActive(false);
        else shopBuy48.SetActive(true);

        if (ValentinesList[0].REW49) shopBuy49.SetActive(false);
        else shopBuy49.SetActive(true);

        if (ValentinesList[0].REW50) shopBuy50.SetActive(false);
        else shopBuy50.SetActive(true);

        if (ValentinesList[0].REW51) shopBuy51.SetActive(false);
        else shopBuy51.SetActive(true);

        if (ValentinesList[0].REW52) shopBuy52.SetActive(false);
        else shopBuy52.SetActive(true);

        if (ValentinesList[0].REW53) shopBuy53.SetActive(false);
        else shopBuy53.SetActive(true);

        if (ValentinesList[0].REW54) shopBuy54.SetActive(false);
        else shopBuy54.SetActive(true);

        if (ValentinesList[0].REW55) shopBuy55.SetActive(false);
        else shopBuy55.SetActive(true);

        if (ValentinesList[0].REW56) shopBuy56.SetActive(false);
        else shopBuy56.SetActive(true);

        if (ValentinesList[0].REW57) shopBuy57.SetActive(false);
        else shopBuy57.SetActive(true);

        if (ValentinesList[0].REW58) shopBuy58.SetActive(false);
        else shopBuy58.SetActive(true);

        if (ValentinesList[0].REW59) {
            shopBuy59.SetActive(false);
            keyGO.SetActive(true);
        } else {
            shopBuy59.SetActive(true);
            keyGO.SetActive(false);
        }

        if (ValentinesList[0].REW60) {
            shopBuy60.SetActive(false);
            doorGO.SetActive(true);
        } else {
            shopBuy60.SetActive(true);
            doorGO.SetActive(false);
        }
        // Runs last so the completion text and the finish button reflect every flag handled above.
        CheckEventPC();
    }

    // Check the completion of the event
    private void CheckEventPC() {
        // Turns the owned count into a percentage of sixty rewards: 30 owned gives 30 * 100 / 60 =
        // 50 %, and 45 gives 75 %. The cast to double keeps the fraction, so 1 owned shows about
        // 1.67 %. The finish button is only turned on here, at exactly 60 with FINISHED still
        // false.
        int temp = GetCompletion();
        eventPCtext.text = bn.Double2dec(((double)temp * 100) / 60) + "%";
        if (temp == 60 && !ValentinesList[0].FINISHED) {
            eventFinishGO.SetActive(true);
        }
    }

    // Grant the pin for event completion
    public void FinishEvent() {
        // FINISHED is set right after the chest spawns, so further clicks grant nothing more; the
        // button is hidden at the same time.
        if (!ValentinesList[0].FINISHED) {
            chest.SpawnChest(1534, 15, 116, "Open, open, open!", "You got a\n<color=red>Valentines 2020</color> Pin!");
            ValentinesList[0].FINISHED = true;
            eventFinishGO.SetActive(false);
        }
    }

    /// <summary>
    /// Counts the sixty REW flags one by one, giving a value from 0 to 60. REW3 counts like any
    /// other flag, so a full count also needs the case 3 purchase to be recorded elsewhere.
    /// </summary>
    private int GetCompletion() {
        int temp = 0;

        if (ValentinesList[0].REW1) temp++;
        if (ValentinesList[0].REW2) temp++;
        if (ValentinesList[0].REW3) temp++;
        if (ValentinesList[0].REW4) temp++;
        if (ValentinesList[0].REW5) temp++;
        if (ValentinesList[0].REW6) temp++;
        if (ValentinesList[0].REW7) temp++;
        if (ValentinesList[0].REW8) temp++;
        if (ValentinesList[0].REW9) temp++;
        if (ValentinesList[0].REW10) temp++;
        if (ValentinesList[0].REW11) temp++;
        if (ValentinesList[0].REW12) temp++;
        if (ValentinesList[0].REW13) temp++;
        if (ValentinesList[0].REW14) temp++;
        if (ValentinesList[0].REW15) temp++;
        if (ValentinesList[0].REW16) temp++;
        if (ValentinesList[0].REW17) temp++;
        if (ValentinesList[0].REW18) temp++;
        if (ValentinesList[0].REW19) temp++;
        if (ValentinesList[0].REW20) temp++;
        if (ValentinesList[0].REW21) temp++;
        if (ValentinesList[0].REW22) temp++;
        if (ValentinesList[0].REW23) temp++;
        if (ValentinesList[0].REW24) temp++;
        if (ValentinesList[0].REW25) temp++;
        if (ValentinesList[0].REW26) temp++;
        if (ValentinesList[0].REW27) temp++;
        if (ValentinesList[0].REW28) temp++;
        if (ValentinesList[0].REW29) temp++;
        if (ValentinesList[0].REW30) temp++;
        if (ValentinesList[0].REW31) temp++;
        if (ValentinesList[0].REW32) temp++;
        if (ValentinesList[0].REW33) temp++;
        if (ValentinesList[0].REW34) temp++;
        if (ValentinesList[0].REW35) temp++;
        if (ValentinesList[0].REW36) temp++;
        if (ValentinesList[0].REW37) temp++;
        if (ValentinesList[0].REW38) temp++;
        if (ValentinesList[0].REW39) temp++;
        if (ValentinesList[0].REW40) temp++;
        if (ValentinesList[0].REW41) temp++;
        if (ValentinesList[0].REW42) temp++;
        if (ValentinesList[0].REW43) temp++;
        if (ValentinesList[0].REW44) temp++;
        if (ValentinesList[0].REW45) temp++;
        if (ValentinesList[0].REW46) temp++;
        if (ValentinesList[0].REW47) temp++;
        if (ValentinesList[0].REW48) temp++;
        if (ValentinesList[0].REW49) temp++;
        if (ValentinesList[0].REW50) temp++;
        if (ValentinesList[0].REW51) temp++;
        if (ValentinesList[0].REW52) temp++;
        if (ValentinesList[0].REW53) temp++;
        if (ValentinesList[0].REW54) temp++;
        if (ValentinesList[0].REW55) temp++;
        if (ValentinesList[0].REW56) temp++;
        if (ValentinesList[0].REW57) temp++;
        if (ValentinesList[0].REW58) temp++;
        if (ValentinesList[0].REW59) temp++;
        if (ValentinesList[0].REW60) temp++;

        return temp;
    }

    // Summon Candy House
    public void SummonHouse() {
        // Starts the event mob, then clears CompardoAlgo through HideValentines and hides
        // spawn.dropButton. The last two steps run whether or not StartEventMob accepted the
        // summon.
        StartEventMob();
        HideValentines();
        spawn.dropButton.SetActive(false);
    }

    // Spawns a mob and restarts the normal waves
    public void StartEventMob() {
        // Refuses while levels.fightingBoss is true or while a Candy House is already up, each
        // case with its own popup.
        if (!levels.fightingBoss) {
            if (!fightingEventMob) {
                fightingEventMob = true;
                // Set the levels for a mob
                levels.resting = false;
                // Rest mode is turned off and CheckRestFire is called before the mob's fields are
                // set. nextB and prevB are hidden here, and this class does not show them again.
                levels.CheckRestFire();
                levels.nextB.SetActive(false);
                levels.prevB.SetActive(false);
                levels.mapText.text = "Valentines Event";
                levels.enemyKillsTxt.text = "1";
                // The mob name is written before UpdateBoBMinCharge runs at the end, which is what
                // lets that method's "Candy House" check add the 10-point drop bonus.
                levels.mobName.text = "Candy House";
                // Sets a very large max HP, current HP 0 and a very long cooldown, and shows "∞"
                // in place of the HP figure. How these values act in combat is decided by Levels.
                levels.MONSTER_HP_MAX = 900000000000000000000d;
                levels.MONSTER_HP = 0;
                levels.MONSTER_CD = 999999999.0;
                levels.vidaText.text = "∞";
                levels.mobHPbar.fillAmount = 1;

                // Mob spawn time
                main.invocando = true;
                // main.invocando is set just before main.spawnTime is passed to
                // main.InvokedMobSpawn.
                main.InvokedMobSpawn(main.spawnTime);
                // Restarts the Levels timer fields, with duration taken from the new MONSTER_CD
                // cast to float.
                levels.duration = ((float)levels.MONSTER_CD);
                levels.totalTime = 0;

                // Recomputes the drop values now that fightingEventMob and the mob name are both
                // set.
                UpdateBoBMinCharge();
            } else main.ShowPopUp("It's already summoned.");
        } else main.ShowPopUp("You are fighting a Leader. Now is not a good moment to summon a Candy House.");
    }


    /// <summary>
    /// dropChance % give a chocolate, doubleHitchance % of them two. The tier is drawn at the
    /// inverse of the readout's weights: 60, 30, 8, 1.9 and 0.1 %. Each adds 22 stored.
    /// </summary>
    public void DropChocolate() {
        // Refreshing first makes dropChance and doubleHitchance match the current formation, the
        // mob and the owned gifts.
        UpdateBoBMinCharge();
        // A failed roll ends the call with no counters or display touched.
        if (!Utilities.RandomFloat(dropChance)) return;
        // The second roll only sets the count, 1 or 2, and both chocolates land in the same tier.
        int n = Utilities.RandomFloat((float)doubleHitchance) ? 2 : 1;
        float r = UnityEngine.Random.Range(0f, 100f);
        // Cumulative thresholds on a roll from 0 to 100: r = 59.9 gives tier 0, 75 gives tier 1,
        // 95 gives tier 2, 99.5 gives tier 3 and 99.95 gives tier 4.
        int tier = r < 60 ? 0 : r < 90 ? 1 : r < 98 ? 2 : r < 99.9f ? 3 : 4;
        // Besides the stored counters, the matching choc temp counter grows by whole chocolates;
        // ChocoPScorr weights those counts for its estimated value.
        if (tier == 0) { ValentinesList[0].CHOCO_AM1 += 22 * n; choc1temp += n; }
        else if (tier == 1) { ValentinesList[0].CHOCO_AM2 += 22 * n; choc2temp += n; }
        else if (tier == 2) { ValentinesList[0].CHOCO_AM3 += 22 * n; choc3temp += n; }
        else if (tier == 3) { ValentinesList[0].CHOCO_AM4 += 22 * n; choc4temp += n; }
        else { ValentinesList[0].CHOCO_AM5 += 22 * n; choc5temp += n; }
        // Counts both chocolates of a double drop, so the CHPS line reflects the actual number
        // received.
        totalChoc += n;
        // Passes the tier and the transform of that tier's count text to Levels for the drop
        // display. The array order ch1 to ch5 must match tiers 0 to 4.
        levels.ShowEventDrop(tier, new Text[] { ch1, ch2, ch3, ch4, ch5 }[tier].transform);
    }

    // To get all chocolates
    public void CheatChocolates() {
        // Adds 2200000 stored, shown as 100000, to every tier with no checks, then refreshes the
        // count texts.
        ValentinesList[0].CHOCO_AM1 += 2200000;
        ValentinesList[0].CHOCO_AM2 += 2200000;
        ValentinesList[0].CHOCO_AM3 += 2200000;
        ValentinesList[0].CHOCO_AM4 += 2200000;
        ValentinesList[0].CHOCO_AM5 += 2200000;
        UpdateChocolateAmount();
    }



    // CHOCO PER SECOND
    public void ResetChocoPS() {
        // Zeroes every per-second counter, so the next tick starts fresh averages with listStep 1.
        choc1temp = 0; choc2temp = 0; choc3temp = 0; choc4temp = 0; choc5temp = 0; ChocPSvalue = 0; listStep = 0; totalChoc = 0;
    }

    public void ToggleChoc() {
        // A restarted coroutine keeps the existing counters unless ResetChocoPS has run, so its
        // averages carry on from the old listStep.
        if (ChocoPScr == null) {
            ChocoPScr = StartCoroutine(ChocoPScorr());
        } else {
            // Stopping by handle ends only this coroutine, and nulling the field lets the next
            // call start a new one.
            StopCoroutine(ChocoPScr);
            ChocoPScr = null;
        }
    }

    public void ShowChoPStt() {
        // Same ChangeCG arguments as the valentine tooltips: shown with 1, hidden with 0.
        u.ChangeCG(ChocPSCG, 1, false, false);
    }
    public void HideChoPStt() {
        u.ChangeCG(ChocPSCG, 0, false, false);
    }

    /// <summary>
    /// Writes the per-second readout once per second. Because totalTime is set back to 0 after each
    /// tick, the while condition stays true, and the loop ends only when ToggleChoc stops it.
    /// </summary>
    IEnumerator ChocoPScorr() {
        duration = 1;
        totalTime = 0;
        // Each pass adds one frame's time; the body below runs once the total reaches one second.
        while (totalTime <= duration) {
            // Frame time beyond the one-second mark is discarded at the reset, so each tick lasts
            // at least a second and listStep can fall slightly behind real time.
            totalTime += Time.deltaTime;
            if (totalTime >= duration) {
                // doesn't take multis in account
                ChocPSvalue = (choc1temp * 1.666) + (choc2temp * 3.333) + (choc3temp * 12.5) + (choc4temp * 52.63) + (choc5temp * 1000);
                // listStep is the divisor for every line below. It is at least 1 here, so the
                // divisions never use zero. Example: 30 chocolates over 60 ticks give a CHPS of
                // 0.5, and a single top-tier drop adds 1000 to the estimated value, shown as 1000
                // / listStep.
                listStep++;
                // TimeFormatDHMS receives the tick count, so the header shows how long the
                // averages have been running.
                ChocPStext.text = "CHPS (" + Utilities.TimeFormatDHMS(listStep) + "): " + bn.Double2dec(totalChoc / listStep) + "\nEst.Value: " + bn.Double2dec(ChocPSvalue / listStep) + "\nChiPS: " + bn.Double2dec(chiVal / listStep);

                // Resetting to 0 starts the next one-second window.
                totalTime = 0;
            }
            // Waits one frame before adding more time.
            yield return null;
        }
    }

    // Give the event finish pin
    public void CheckValFinishPin() {
        // Spawns ball 174 only when the event is finished and sdb.NewPins[174].AM is 0, so this
        // check stops a second spawn while that count is nonzero.
        if (ValentinesList[0].FINISHED && sdb.NewPins[174].AM == 0) spawn.SpawnBall(174, 0, false, false, true, false, 0, true);
    }
}
