/*
 * Runs the derium shop: it builds one UI entry per item of sdb.DeriumShopList, sends purchase
 * requests, grants their rewards, and turns bought items into multiplier and flag fields that
 * other scripts read. CreateDeriumShop fills three containers (one-time, repeatable and event
 * items), orders each by ORDER, then calls UpdateDeriumBonuses and CheckDeriumShopVisibles. A buy
 * click goes through ComprarDeriumUpgradeCheck, which stores selectedCompraID, passes the cost to
 * play.DeriumShopCompra and starts a five-second cooldown. ComprarDeriumUpgrade grants whatever
 * selectedCompraID names and then resets it to 0. All of this assumes an item's ID is also its
 * index in sdb.DeriumShopList.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.CloudScriptModels;
using TMPro;

/// <summary>
/// Unity component holding the shop UI state, the purchase cooldown and the bonus values derived
/// from bought items.
/// </summary>
public class DeriumShop : MonoBehaviour
{
    // SCRIPTS
    Main main;
    /// <summary>
    /// Like main above, these references are filled in Awake from the object named "Scripts" and
    /// are null before Awake has run.
    /// </summary>
    StaticDataBase sdb;
    BigNumbers b;
    SpawnBalls spawn;
    TuningLogic tun;
    Levels levels;
    SynthLogic syn;
    PlayFabConnect play;
    Utilities u;
    SaveLoad sl;
    Season season;
    FormationsLogic fLogic;
    AchievementManager ach;

    // DERIUM SHOP
    public GameObject _deriumShopContainer;
    /// <summary>
    /// The main container holds non-repeatable items, this one holds repeatable items, and the
    /// event container holds the non-repeatable event IDs listed in CreateDeriumShop.
    /// </summary>
    public GameObject _deriumShopContainerRep;
    public GameObject _deriumShopContainerEvent;
    /// <summary>
    /// Template for one entry; the code relies on its children Upgrades, Upgrades/deriumUpg,
    /// Upgrades/Text, bg2/buy/cost, bg2/buybut and comprado, and a missing child makes Find return
    /// null so the chained GetComponent throws.
    /// </summary>
    public GameObject deriumPrefab;
    /// <summary>
    /// True during the five-second cooldown after a purchase request; while it is set,
    /// ComprarDeriumUpgradeCheck only shows a wait notification.
    /// </summary>
    public bool isCdBuy = false;
    /// <summary>
    /// Handle of the running BuyCD coroutine, kept so the coroutine can stop itself.
    /// </summary>
    Coroutine buyCDCO;
    /// <summary>
    /// Cooldown length and elapsed time in seconds; BuyCD sets both when it starts.
    /// </summary>
    float durationCD;
    float totalTimeCD;
    /// <summary>
    /// Children of each container sorted by ORDER; all three lists are rebuilt on every
    /// CreateDeriumShop call.
    /// </summary>
    List<GameObject> _deriumShopOrderList = new List<GameObject>();
    List<GameObject> _deriumShopOrderListRep = new List<GameObject>();
    List<GameObject> _deriumShopOrderListEvent = new List<GameObject>();
    double cdDeriumShop = 5;
    /// <summary>
    /// Activated when a purchase request is sent; this class switches it on but never off.
    /// </summary>
    public GameObject procesingDeriumCompraGO;
    /// <summary>
    /// While true, ComprarDeriumUpgradeCheck ignores buy clicks; it is set there and not cleared
    /// anywhere in this class.
    /// </summary>
    [HideInInspector]
    public bool procesandoCompra = false;
    /// <summary>
    /// ID of the item being bought; 0 means none, and ComprarDeriumUpgrade sets it back to 0 when
    /// it finishes.
    /// </summary>
    [HideInInspector]
    public int selectedCompraID;
    double boughtDerium;

    // BONUSES
    [HideInInspector]
    public double energyBU = 1;
    [HideInInspector]
    public double chikaraBU = 1;
    [HideInInspector]
    public double specialBU = 1;
    [HideInInspector]
    public double materialsBU = 1;

    [HideInInspector]
    public double cellsBU = 1;
    [HideInInspector]
    public double crysbloodBU = 1;
    /// <summary>
    /// Flags switched on by items 1, 2 and 3; UpdateDeriumBonuses only ever sets them to true.
    /// </summary>
    [HideInInspector]
    public bool derium_doubleClick = false;
    [HideInInspector]
    public bool derium_slimeHunter = false;
    [HideInInspector]
    public bool derium_goldenLock = false;
    /// <summary>
    /// Stays 0 until item 31 (giving 1) or item 32 (giving 2) is bought.
    /// </summary>
    [HideInInspector]
    public double ancient = 0;
    [HideInInspector]
    public double grindUP = 1;
    /// <summary>
    /// 0 with no drop upgrade; 5, 10, 20, 30 or 50 for items 72 to 76.
    /// </summary>
    public int deriumBag = 0;
    /// <summary>
    /// 0 with no time upgrade; 0.1 to 0.5 in steps of 0.1 for items 56 to 60.
    /// </summary>
    public float timemachine = 0;


    /// <summary>
    /// If no object named "Scripts" exists, Find returns null and the chained GetComponent throws
    /// here; a missing component only leaves its own field null.
    /// </summary>
    private void Awake()
    {
        main = GameObject.Find("Scripts").GetComponent<Main>();
        sdb = GameObject.Find("Scripts").GetComponent<StaticDataBase>();
        b = GameObject.Find("Scripts").GetComponent<BigNumbers>();
        spawn = GameObject.Find("Scripts").GetComponent<SpawnBalls>();
        tun = GameObject.Find("Scripts").GetComponent<TuningLogic>();
        levels = GameObject.Find("Scripts").GetComponent<Levels>();
        syn = GameObject.Find("Scripts").GetComponent<SynthLogic>();
        play = GameObject.Find("Scripts").GetComponent<PlayFabConnect>();
        u = GameObject.Find("Scripts").GetComponent<Utilities>();
        sl = GameObject.Find("Scripts").GetComponent<SaveLoad>();
        season = GameObject.Find("Scripts").GetComponent<Season>();
        fLogic = GameObject.Find("Scripts").GetComponent<FormationsLogic>();
        ach = GameObject.Find("Scripts").GetComponent<AchievementManager>();
    }

    /// <summary>
    /// Starts the purchase cooldown; in this class it is called only from
    /// ComprarDeriumUpgradeCheck, and only when no cooldown is running.
    /// </summary>
    public void StartBuyCD()
    {
        isCdBuy = true;
        buyCDCO = StartCoroutine(BuyCD());
    }
    /// <summary>
    /// Adds frame time until five seconds have passed, then clears isCdBuy. Because totalTimeCD is
    /// reset to 0 at that point, the while condition would hold again, so the StopCoroutine call
    /// through buyCDCO is what ends the loop after the last yield. Time.deltaTime follows
    /// Time.timeScale, so the cooldown runs in game time; at 60 frames per second it clears after
    /// about 300 frames.
    /// </summary>
    IEnumerator BuyCD()
    {
        isCdBuy = true;
        durationCD = 5;
        totalTimeCD = 0f;
        while (totalTimeCD <= durationCD)
        {
            // Increment the timer by the time that passed since last frame
            totalTimeCD += Time.deltaTime;

            if (totalTimeCD >= durationCD)
            {
                isCdBuy = false;

                StopCoroutine(buyCDCO);
                totalTimeCD = 0;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Instantiates one entry per shop item, then sorts each container by ORDER. Each entry is
    /// named after its ID, and later code parses that name back to index sdb.DeriumShopList, so any
    /// container child with a non-numeric name makes int.Parse throw. Each call adds a new set of
    /// entries to the containers.
    /// </summary>
    public void CreateDeriumShop()
    {
        foreach (var k in sdb.DeriumShopList)
        {
            // Items with an ID of 0 or less get no entry.
            if (k.ID > 0)
            {
                GameObject g;
                if (k.REPETIBLE == false)
                {
                    // Non-repeatable items with these IDs are event items and go to the event
                    // container with their own tint. The same IDs have their own handling in
                    // ComprarDeriumUpgrade and CheckDeriumShopVisibles.
                    if (new int[] { 77, 78, 79, 80, 81, 82, 88, 89, 90, 91, 92, 94, 95, 96, 97 }.Contains(k.ID)) //EVENTO
                    {
                        g = Instantiate(deriumPrefab, this._deriumShopContainerEvent.transform);
                        g.transform.Find("Upgrades").GetComponent<Image>().color = new Color32(195, 45, 45, 255);
                    }
                    else
                    {
                        g = Instantiate(deriumPrefab, this._deriumShopContainer.transform);
                    }
                }
                else
                {
                    // Repeatable items go to their own container whatever their ID, with a
                    // different tint.
                    g = Instantiate(deriumPrefab, this._deriumShopContainerRep.transform);
                    g.transform.Find("Upgrades").GetComponent<Image>().color = new Color32(195, 45, 150, 255);
                }

                g.name = "" + k.ID;
                g.transform.Find("Upgrades/deriumUpg").GetComponent<Text>().text = k.NAME;
                g.transform.Find("Upgrades/Text").GetComponent<Text>().text = k.DESC;
                g.transform.Find("bg2/buy/cost").GetComponent<Text>().text = b.miles(k.COST) + "";
                // k is a fresh variable on each foreach pass, so every button keeps its own item's
                // ID rather than the last one.
                g.transform.Find("bg2/buybut").GetComponent<Button>().onClick.AddListener(() => ComprarDeriumUpgradeCheck(k.ID));
            }

        }
        // The lists are rebuilt from the containers' current children, so entries already present
        // before this call are sorted as well.
        _deriumShopOrderList = new List<GameObject>();
        _deriumShopOrderListRep = new List<GameObject>();
        _deriumShopOrderListEvent = new List<GameObject>();
        foreach (Transform t in _deriumShopContainer.transform)
        {
            _deriumShopOrderList.Add(t.gameObject);
        }
        // Sorting by ORDER and then writing each position as the sibling index makes the layout
        // follow ORDER; children with ORDER 3, 1, 2 end up as 1, 2, 3. OrderBy is stable, so
        // entries with equal ORDER keep their previous relative order.
        _deriumShopOrderList = _deriumShopOrderList.OrderBy(go => sdb.DeriumShopList[int.Parse(go.name)].ORDER).ToList();
        for (var i = 0; i < _deriumShopOrderList.Count; i++)
        {
            _deriumShopOrderList[i].transform.SetSiblingIndex(i);
        }

        foreach (Transform t in _deriumShopContainerRep.transform)
        {
            _deriumShopOrderListRep.Add(t.gameObject);
        }
        _deriumShopOrderListRep = _deriumShopOrderListRep.OrderBy(go => sdb.DeriumShopList[int.Parse(go.name)].ORDER).ToList();
        for (var i = 0; i < _deriumShopOrderListRep.Count; i++)
        {
            _deriumShopOrderListRep[i].transform.SetSiblingIndex(i);
        }

        foreach (Transform t in _deriumShopContainerEvent.transform)
        {
            _deriumShopOrderListEvent.Add(t.gameObject);
        }
        _deriumShopOrderListEvent = _deriumShopOrderListEvent.OrderBy(go => sdb.DeriumShopList[int.Parse(go.name)].ORDER).ToList();
        for (var i = 0; i < _deriumShopOrderListEvent.Count; i++)
        {
            _deriumShopOrderListEvent[i].transform.SetSiblingIndex(i);
        }

        // Bonuses are reapplied from the BOUGHT flags already in sdb, and visibility is set last
        // because it needs the entries that now exist.
        UpdateDeriumBonuses();
        CheckDeriumShopVisibles();
    }

    /// <summary>
    /// Button handler. During the cooldown it only shows a notification. Otherwise it records id in
    /// selectedCompraID even when nothing follows, and it sends a request only when id is not 0,
    /// the item is not marked bought and no purchase is in progress.
    /// </summary>
    void ComprarDeriumUpgradeCheck(int id)
    {
        if (isCdBuy == false)
        {
            selectedCompraID = id;
            if (selectedCompraID != 0)
                if (sdb.DeriumShopList[id].BOUGHT == false)
                    if (procesandoCompra == false)
                    {
                        procesingDeriumCompraGO.SetActive(true);
                        procesandoCompra = true;

                        // The cost is cast to int, which drops any fractional part; the reward is
                        // granted by ComprarDeriumUpgrade, not here.
                        play.DeriumShopCompra((int)sdb.DeriumShopList[id].COST);
                        // The cooldown starts when the request is sent, whatever its outcome.
                        StartBuyCD();
                    }
        }
        else
        {
            main.ShowNotification("Wait 5 seconds to buy more stuff.", false, false);
        }

    }

    /// <summary>
    /// Grants the item named by selectedCompraID, so it must run while that field still holds the
    /// requested ID; an item already marked BOUGHT grants nothing. Cell packs and replication packs
    /// add resources without marking the item bought, so they stay purchasable. Every other item is
    /// marked bought if it is non-repeatable, bonuses are recomputed, and the matching display or
    /// spawn is refreshed.
    /// </summary>
    public void ComprarDeriumUpgrade()
    {
        int id = selectedCompraID;
        if (sdb.DeriumShopList[id].BOUGHT == false)
        {
            //CELLS RECHARGE
            if (new int[] { 52, 53, 54, 55 }.Contains(id))
            {
                if (id == 52)
                {
                    main.GameDataList[0].S_CELLS += 40;
                    main.GameDataList[0].TOTAL_CELLS += 40;
                }
                else if (id == 53)
                {
                    main.GameDataList[0].S_CELLS += 220;
                    main.GameDataList[0].TOTAL_CELLS += 220;
                }
                else if (id == 54)
                {
                    main.GameDataList[0].S_CELLS += 500;
                    main.GameDataList[0].TOTAL_CELLS += 500;
                }
                else if (id == 55)
                {
                    main.GameDataList[0].S_CELLS += 2000;
                    main.GameDataList[0].TOTAL_CELLS += 2000;
                }
                syn.UpdateSoulsText();
                syn.UpdateSoulsCapText();

                sl.SaveAll();
            }
            //REPLICATIONS
            else if (new int[] { 83, 84, 85, 86, 87 }.Contains(id))
            {
                if (id == 83)
                {
                    main.GameDataList[0].REPLICATIONS += 100;
                }
                else if (id == 84)
                {
                    main.GameDataList[0].REPLICATIONS += 220;
                }
                else if (id == 85)
                {
                    main.GameDataList[0].REPLICATIONS += 500;
                }
                else if (id == 86)
                {
                    main.GameDataList[0].REPLICATIONS += 1400;
                }
                else if (id == 87)
                {
                    main.GameDataList[0].REPLICATIONS += 3000;
                }

                // Neither pack branch calls CheckDeriumShopVisibles, because they change no BOUGHT
                // flag.
                levels.UpdateReplicationText();

                sl.SaveData();
            }
            else
            {

                // Only non-repeatable items are marked bought and saved with SaveDerium; a
                // repeatable item keeps BOUGHT false and can be bought again.
                if (sdb.DeriumShopList[id].REPETIBLE == false)
                {
                    sdb.DeriumShopList[id].BOUGHT = true;
                    sl.SaveDerium();
                }

                // Runs after BOUGHT is set, so the new tier is already in the bonus fields when
                // the refreshes below run.
                UpdateDeriumBonuses();

                // CASOS PARTICULARES
                if (new int[] { 4, 5, 6, 7, 8, 9, 10 }.Contains(id)) //LUNGS
                {
                    spawn.UpdatePinsStats();
                }
                else if (id == 3) //GOLD LOCK
                {
                    tun.UpdateLockersImg();
                }
                else if (new int[] { 11, 12, 13, 14, 15, 16 }.Contains(id)) //POWER LVLs
                {
                    levels.UpdateText();
                }
                else if (new int[] { 33, 34, 35, 36, 37, 38, 39, 40 }.Contains(id)) //CELL
                {
                    syn.UpdateCellPowerText();
                }
                else if (new int[] { 56, 57, 58, 59, 60 }.Contains(id)) //TIME DILEN
                {
                    spawn.sonicReduction = spawn.GetSonicReduction();
                }
                else if (new int[] { 72, 73, 74, 75, 76 }.Contains(id)) //PIN ENERGY CAP
                {
                    spawn.UpdateMaxPins();
                }
                else
                {
                    // Every remaining ID reaches this switch. IDs without a case, such as the
                    // double-click item or the ancient tiers, do nothing here but still lead to
                    // SaveAll.
                    switch (id)
                    {
                        //MATERIAL DE FORMACION
                        case 77:
                            // Formation items spawn their ball, set the matching
                            // OwnedFormationsList entry to level 1, show and respawn formations,
                            // and update the forms achievement; items 78 and 79 only spawn a ball.
                            spawn.SpawnBall(146, 0, false, false, true, false, 0, false); //vessel
                            sdb.OwnedFormationsList[14].LEVEL = 1;
                            fLogic.ShowNewFormation();
                            fLogic.SpawnFormations();
                            ach.UpdateProgress(false, "forms");
                            break;
                        case 78:
                            spawn.SpawnBall(145, 0, false, false, true, false, 0, false); //pine
                            break;
                        case 79:
                            spawn.SpawnBall(170, 0, false, false, true, false, 0, false); //magna
                            break;
                        case 80:
                            spawn.SpawnBall(171, 0, false, false, true, false, 0, false); //magna formation
                            sdb.OwnedFormationsList[18].LEVEL = 1;
                            fLogic.ShowNewFormation();
                            fLogic.SpawnFormations();
                            ach.UpdateProgress(false, "forms");
                            break;
                        case 81:
                            spawn.SpawnBall(172, 0, false, false, true, false, 0, false); //mech
                            sdb.OwnedFormationsList[19].LEVEL = 1;
                            fLogic.ShowNewFormation();
                            fLogic.SpawnFormations();
                            ach.UpdateProgress(false, "forms");
                            break;
                        case 82:
                            spawn.SpawnBall(173, 0, false, false, true, false, 0, false); //dazzola
                            sdb.OwnedFormationsList[20].LEVEL = 1;
                            fLogic.ShowNewFormation();
                            fLogic.SpawnFormations();
                            ach.UpdateProgress(false, "forms");
                            break;

                        //EVENT
                        case 88:
                            // Event items only spawn their ball, and CheckDeriumShopVisibles later
                            // counts owning that ball as having bought the item.
                            spawn.SpawnBall(243, 0, false, false, true, false, 0, false); //bi-blood
                            break;
                        case 89:
                            spawn.SpawnBall(244, 0, false, false, true, false, 0, false); //globen
                            break;
                        case 90:
                            spawn.SpawnBall(245, 0, false, false, true, false, 0, false); //crilotan
                            break;
                        case 91:
                            spawn.SpawnBall(246, 0, false, false, true, false, 0, false); //malibdron
                            break;
                        case 92:
                            spawn.SpawnBall(248, 0, false, false, true, false, 0, false); //mureon
                            break;
                        case 94:
                            spawn.SpawnBall(147, 0, false, false, true, false, 0, false); //kugote
                            break;
                        case 95:
                            spawn.SpawnBall(174, 0, false, false, true, false, 0, false); //uranum
                            break;
                        case 96:
                            spawn.SpawnBall(247, 0, false, false, true, false, 0, false); //malibdrox
                            break;
                        case 97:
                            spawn.SpawnBall(253, 0, false, false, true, false, 0, false); //rasterule
                            break;

                    }
                    // Saved after the switch so spawned balls and formation levels are stored
                    // along with the purchase.
                    sl.SaveAll();
                }


                // Refreshes visibility so a bought tier is hidden or marked and its successor
                // appears.
                CheckDeriumShopVisibles();

            }

        }

        // Reset even when nothing was granted, so calling again without a new selection works on
        // ID 0.
        selectedCompraID = 0;
    }

    /// <summary>
    /// Sets each entry's state from BOUGHT and the NEXT chain. A bought item with NEXT 0 keeps its
    /// active state but shows FINISH_TXT and the comprado marker; a bought item with a successor is
    /// hidden. An unbought item is shown only if the item one ID lower names it as NEXT and is
    /// bought; if that item does not chain to it, its active state is left unchanged. For example,
    /// if item 4 has NEXT 5 and is bought, 4 is hidden and 5 is shown.
    /// </summary>
    void CheckDeriumShopVisibles()
    {
        foreach (Transform a in _deriumShopContainer.transform)
        {
            int id = int.Parse(a.name);
            DeriumShopData item = sdb.DeriumShopList[id];
            if (item.BOUGHT)
            {
                if (item.NEXT == 0)
                {
                    a.transform.Find("Upgrades/Text").GetComponent<Text>().text = item.FINISH_TXT;
                    a.transform.Find("comprado").gameObject.SetActive(true);
                }
                else
                {
                    a.gameObject.SetActive(false);
                }
            }
            else
            {
                a.transform.Find("comprado").gameObject.SetActive(false);
                // The predecessor is found as ID minus one, so a chain only works across
                // consecutive IDs.
                if (sdb.DeriumShopList[id - 1].NEXT == id)
                {
                    if (!sdb.DeriumShopList[id - 1].BOUGHT)
                    {
                        a.gameObject.SetActive(false);
                    }
                    else
                    {
                        a.gameObject.SetActive(true);
                    }
                }
            }

        }
        // Repeatable entries never show the bought marker and are never hidden here.
        foreach (Transform a in _deriumShopContainerRep.transform)
        {
            a.transform.Find("comprado").gameObject.SetActive(false);
        }

        // Event entries first infer BOUGHT from what the player owns: a formation above level 0 or
        // a ball with AM above 0. The flag is changed only in memory, and nothing in this method
        // saves it.
        foreach (Transform a in _deriumShopContainerEvent.transform)
        {
            int id = int.Parse(a.name);
            DeriumShopData item = sdb.DeriumShopList[id];

            if (item.ID == 77)
            {
                if (item.BOUGHT == false)
                {
                    if (sdb.OwnedFormationsList[14].LEVEL > 0) // FORM VESSEL
                    {
                        item.BOUGHT = true;
                    }
                }
            }
            else if (item.ID == 78)
            {
                if (item.BOUGHT == false)
                {
                    if (sdb.NewPins[145].AM > 0) // PINE
                    {
                        item.BOUGHT = true;
                    }
                }
            }
            else if (item.ID == 79)
            {
                if (item.BOUGHT == false)
                {
                    if (sdb.NewPins[170].AM > 0) // MAGNA
                    {
                        item.BOUGHT = true;
                    }
                }
            }
            else if (item.ID == 80)
            {
                if (item.BOUGHT == false)
                {
                    if (sdb.OwnedFormationsList[18].LEVEL > 0) // FORM magna
                    {
                        item.BOUGHT = true;
                    }
                }
            }
            else if (item.ID == 81)
            {
                if (item.BOUGHT == false)
                {
                    if (sdb.OwnedFormationsList[19].LEVEL > 0) // FORM mech
                    {
                        item.BOUGHT = true;
                    }
                }
            }
            else if (item.ID == 82)
            {
                if (item.BOUGHT == false)
                {
                    if (sdb.OwnedFormationsList[20].LEVEL > 0) // FORM DAZZLOA
                    {
                        item.BOUGHT = true;
                    }
                }
            }
            else if (item.ID == 88)
            {
                if (item.BOUGHT == false)
                {
                    if (sdb.NewPins[243].AM > 0) // BI
                    {
                        item.BOUGHT = true;
                    }
                }
            }
            else if (item.ID == 89)
            {
                if (item.BOUGHT == false)
                {
                    if (sdb.NewPins[244].AM > 0) // GLOB
                    {
                        item.BOUGHT = true;
                    }
                }
            }
            else if (item.ID == 90)
            {
                if (item.BOUGHT == false)
                {
                    if (sdb.NewPins[245].AM > 0) // CRI
                    {
                        item.BOUGHT = true;
                    }
                }
            }
            else if (item.ID == 91)
            {
                if (item.BOUGHT == false)
                {
                    if (sdb.NewPins[246].AM > 0) // MALI
                    {
                        item.BOUGHT = true;
                    }
                }
            }
            else if (item.ID == 92)
            {
                if (item.BOUGHT == false)
                {
                    if (sdb.NewPins[248].AM > 0) // MUREON
                    {
                        item.BOUGHT = true;
                    }
                }
            }
            else if (item.ID == 94)
            {
                if (item.BOUGHT == false)
                {
                    if (sdb.NewPins[147].AM > 0) // KUGOTE
                    {
                        item.BOUGHT = true;
                    }
                }
            }
            else if (item.ID == 95)
            {
                if (item.BOUGHT == false)
                {
                    if (sdb.NewPins[174].AM > 0) // URANUM
                    {
                        item.BOUGHT = true;
                    }
                }
            }
            else if (item.ID == 96)
            {
                if (item.BOUGHT == false)
                {
                    if (sdb.NewPins[247].AM > 0) // MALIBDORX
                    {
                        item.BOUGHT = true;
                    }
                }
            }
            else if (item.ID == 97)
            {
                if (item.BOUGHT == false)
                {
                    if (sdb.NewPins[253].AM > 0) // RASTER
                    {
                        item.BOUGHT = true;
                    }
                }
            }

            // From here on, event entries follow the same visibility rules as the main container.
            if (item.BOUGHT)
            {
                if (item.NEXT == 0)
                {
                    a.transform.Find("Upgrades/Text").GetComponent<Text>().text = item.FINISH_TXT;
                    a.transform.Find("comprado").gameObject.SetActive(true);
                }
                else
                {
                    a.gameObject.SetActive(false);
                }
            }
            else
            {
                a.transform.Find("comprado").gameObject.SetActive(false);
                if (sdb.DeriumShopList[id - 1].NEXT == id)
                {
                    if (!sdb.DeriumShopList[id - 1].BOUGHT)
                    {
                        a.gameObject.SetActive(false);
                    }
                    else
                    {
                        a.gameObject.SetActive(true);
                    }
                }
            }

        }

    }


    /// <summary>
    /// Derives every bonus field from the BOUGHT flags. Within a group a later check overwrites an
    /// earlier one, so the highest bought tier wins: with items 4, 5 and 6 bought, energyBU ends at
    /// 1.2. Nothing here sets a field back to its default, so a field keeps its last value if its
    /// tiers stop counting as bought.
    /// </summary>
    public void UpdateDeriumBonuses()
    {
        if (sdb.DeriumShopList[1].BOUGHT) //DoubleClick
        {
            derium_doubleClick = true;
        }
        if (sdb.DeriumShopList[2].BOUGHT) //Slime hunter
        {
            derium_slimeHunter = true;
        }
        if (sdb.DeriumShopList[3].BOUGHT) //GOLDEN LOCK
        {
            derium_goldenLock = true;
        }
        //energi pin
        if (sdb.DeriumShopList[4].BOUGHT)
        {
            energyBU = 1.05;
        }
        if (sdb.DeriumShopList[5].BOUGHT)
        {
            energyBU = 1.1;
        }
        if (sdb.DeriumShopList[6].BOUGHT)
        {
            energyBU = 1.2;
        }
        if (sdb.DeriumShopList[7].BOUGHT)
        {
            energyBU = 1.35;
        }
        if (sdb.DeriumShopList[8].BOUGHT)
        {
            energyBU = 1.6;
        }
        if (sdb.DeriumShopList[9].BOUGHT)
        {
            energyBU = 2;
        }
        if (sdb.DeriumShopList[10].BOUGHT)
        {
            energyBU = 3;
        }

        // chikara
        if (sdb.DeriumShopList[11].BOUGHT)
        {
            chikaraBU = 1.2;
        }
        if (sdb.DeriumShopList[12].BOUGHT)
        {
            chikaraBU = 1.4;
        }
        if (sdb.DeriumShopList[13].BOUGHT)
        {
            chikaraBU = 1.6;
        }
        if (sdb.DeriumShopList[14].BOUGHT)
        {
            chikaraBU = 1.8;
        }
        if (sdb.DeriumShopList[15].BOUGHT)
        {
            chikaraBU = 2;
        }
        if (sdb.DeriumShopList[16].BOUGHT)
        {
            chikaraBU = 3;
        }

        //POWER
        if (sdb.DeriumShopList[17].BOUGHT)
        {
            specialBU = 1.1;
        }
        if (sdb.DeriumShopList[18].BOUGHT)
        {
            specialBU = 1.2;
        }
        if (sdb.DeriumShopList[19].BOUGHT)
        {
            specialBU = 1.4;
        }
        if (sdb.DeriumShopList[20].BOUGHT)
        {
            specialBU = 1.6;
        }
        if (sdb.DeriumShopList[21].BOUGHT)
        {
            specialBU = 1.8;
        }
        if (sdb.DeriumShopList[22].BOUGHT)
        {
            specialBU = 2;
        }
        if (sdb.DeriumShopList[23].BOUGHT)
        {
            specialBU = 3;
        }

        //MATERIALS
        if (sdb.DeriumShopList[24].BOUGHT)
        {
            materialsBU = 1.1;
        }
        if (sdb.DeriumShopList[25].BOUGHT)
        {
            materialsBU = 1.2;
        }
        if (sdb.DeriumShopList[26].BOUGHT)
        {
            materialsBU = 1.35;
        }
        if (sdb.DeriumShopList[27].BOUGHT)
        {
            materialsBU = 1.5;
        }
        if (sdb.DeriumShopList[28].BOUGHT)
        {
            materialsBU = 1.75;
        }
        if (sdb.DeriumShopList[29].BOUGHT)
        {
            materialsBU = 2;
        }
        if (sdb.DeriumShopList[30].BOUGHT)
        {
            materialsBU = 3;
        }

        // Two ancient tiers: 1 for item 31, 2 for item 32.
        if (sdb.DeriumShopList[31].BOUGHT)
        {
            ancient = 1f;
        }
        if (sdb.DeriumShopList[32].BOUGHT)
        {
            ancient = 2f;
        }

        //CELLS
        if (sdb.DeriumShopList[33].BOUGHT)
        {
            cellsBU = 1.1;
        }
        if (sdb.DeriumShopList[34].BOUGHT)
        {
            cellsBU = 1.2;
        }
        if (sdb.DeriumShopList[35].BOUGHT)
        {
            cellsBU = 1.3;
        }
        if (sdb.DeriumShopList[36].BOUGHT)
        {
            cellsBU = 1.45;
        }
        if (sdb.DeriumShopList[37].BOUGHT)
        {
            cellsBU = 1.6;
        }
        if (sdb.DeriumShopList[38].BOUGHT)
        {
            cellsBU = 1.8;
        }
        if (sdb.DeriumShopList[39].BOUGHT)
        {
            cellsBU = 2;
        }
        if (sdb.DeriumShopList[40].BOUGHT)
        {
            cellsBU = 3;
        }

        //CRYBLOOD
        if (sdb.DeriumShopList[41].BOUGHT)
        {
            crysbloodBU = 1.1;
        }
        if (sdb.DeriumShopList[42].BOUGHT)
        {
            crysbloodBU = 1.2;
        }
        if (sdb.DeriumShopList[43].BOUGHT)
        {
            crysbloodBU = 1.3;
        }
        if (sdb.DeriumShopList[44].BOUGHT)
        {
            crysbloodBU = 1.4;
        }
        if (sdb.DeriumShopList[45].BOUGHT)
        {
            crysbloodBU = 1.5;
        }
        if (sdb.DeriumShopList[46].BOUGHT)
        {
            crysbloodBU = 1.6;
        }
        if (sdb.DeriumShopList[47].BOUGHT)
        {
            crysbloodBU = 1.7;
        }
        if (sdb.DeriumShopList[48].BOUGHT)
        {
            crysbloodBU = 1.8;
        }
        if (sdb.DeriumShopList[49].BOUGHT)
        {
            crysbloodBU = 1.9;
        }
        if (sdb.DeriumShopList[50].BOUGHT)
        {
            crysbloodBU = 2;
        }
        if (sdb.DeriumShopList[51].BOUGHT)
        {
            crysbloodBU = 3;
        }

        //TIME MACHINE
        if (sdb.DeriumShopList[56].BOUGHT)
        {
            timemachine = 0.1f;
        }
        if (sdb.DeriumShopList[57].BOUGHT)
        {
            timemachine = 0.2f;
        }
        if (sdb.DeriumShopList[58].BOUGHT)
        {
            timemachine = 0.3f;
        }
        if (sdb.DeriumShopList[59].BOUGHT)
        {
            timemachine = 0.4f;
        }
        if (sdb.DeriumShopList[60].BOUGHT)
        {
            timemachine = 0.5f;
        }

        //GRINDER UP
        if (sdb.DeriumShopList[71].BOUGHT)
        {
            grindUP = 3;
        }
        else if (sdb.DeriumShopList[70].BOUGHT)
        {
            grindUP = 2;
        }
        else if (sdb.DeriumShopList[69].BOUGHT)
        {
            grindUP = 1.9;
        }
        else if (sdb.DeriumShopList[68].BOUGHT)
        {
            grindUP = 1.8;
        }
        else if (sdb.DeriumShopList[67].BOUGHT)
        {
            grindUP = 1.7;
        }
        else if (sdb.DeriumShopList[66].BOUGHT)
        {
            grindUP = 1.6;
        }
        else if (sdb.DeriumShopList[65].BOUGHT)
        {
            grindUP = 1.5;
        }
        else if (sdb.DeriumShopList[64].BOUGHT)
        {
            grindUP = 1.4;
        }
        else if (sdb.DeriumShopList[63].BOUGHT)
        {
            grindUP = 1.3;
        }
        else if (sdb.DeriumShopList[62].BOUGHT)
        {
            grindUP = 1.2;
        }
        else if (sdb.DeriumShopList[61].BOUGHT)
        {
            grindUP = 1.1;
        }

        //DERIUM DROPS
        if (sdb.DeriumShopList[76].BOUGHT)
        {
            deriumBag = 50;
        }
        else if (sdb.DeriumShopList[75].BOUGHT)
        {
            deriumBag = 30;
        }
        else if (sdb.DeriumShopList[74].BOUGHT)
        {
            deriumBag = 20;
        }
        else if (sdb.DeriumShopList[73].BOUGHT)
        {
            deriumBag = 10;
        }
        else if (sdb.DeriumShopList[72].BOUGHT)
        {
            deriumBag = 5;
        }

        // EVENT FUSIONS
        if (sdb.DeriumShopList[80].BOUGHT && sdb.OwnedFormationsList[18].LEVEL == 0) //MAGNA
        {
            sdb.OwnedFormationsList[18].LEVEL = 1;
            fLogic.SpawnFormations();
        }
        if (sdb.DeriumShopList[81].BOUGHT && sdb.OwnedFormationsList[19].LEVEL == 0) //MECH
        {
            sdb.OwnedFormationsList[19].LEVEL = 1;
            fLogic.SpawnFormations();
        }
        if (sdb.DeriumShopList[82].BOUGHT && sdb.OwnedFormationsList[20].LEVEL == 0) //DAZZOLA
        {
            sdb.OwnedFormationsList[20].LEVEL = 1;
            fLogic.SpawnFormations();
        }

        // Runs on every call, even when no flag changed.
        spawn.UpdateMaxPins();
    }

}
