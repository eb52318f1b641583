/*
 * Runs the synthesis screen. It builds one machine per tuned-pin save entry, lets the player load
 * or unload cells into those machines, and lists dismantle rows that turn spawned pins into cells.
 * All owned cells are held in GameDataList[0].TOTAL_CELLS. The free amount is that total minus
 * every machine's CELLS, so any change to a machine's CELLS must be followed by the text refreshes
 * here. The chosen load step is kept as a string in selectedAmount and turned into a number by
 * GetCantidad, which the machines' add and remove methods read. CreateMachines also rebuilds the
 * dismantle list and re-shows owned machines.
 */
using System.Collections.Generic; //Para poder usar la Class List
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SynthLogic : MonoBehaviour
{
    private Main main;
    private StaticDataBase sdb;
    private SpawnBalls spawn;
    private BigNumbers bn;
    private SaveLoad sl;
    private PlayFabConnect p;
    private Season season;
    private Utilities u;
    private DeriumShop der;
    private Trophies trop;

    public GameObject _containerMachines;
    public GameObject _containerDismantle;
    public GameObject machinePrefab;
    public GameObject dismantlePinprefab;
    public TMP_Text cellPower;

    public GameObject breakConfirmCG;
    public Button confirmBreakButt;

    public TMP_Text soulsText, usedText, capTxt;
    /// <summary>
    /// Holds one of "1", "10", "100", "1000", "max" or "cust"; any other value makes GetCantidad
    /// fall back to 1.
    /// </summary>
    public string selectedAmount = "1";
    public TMP_InputField inputCustom;
    /// <summary>
    /// Never negative: SetCustomAmount stores the absolute value, or 0 when the input does not
    /// parse.
    /// </summary>
    public double customAmount;

    public GameObject s1GO, s10GO, s100GO, s1000GO, sMaxGO, customGO;


    public List<GameObject> machinesSortList = new List<GameObject>();
    public List<GameObject> dismantleSortList = new List<GameObject>();

    public InputField inputNextAt;

    /// <summary>
    /// Number of machines tied for the highest CELLS value, refreshed by UpdateActiveMachines and
    /// read by Active20.
    /// </summary>
    public int ACTIVE_MACHINES;

    void Awake()
    {
        // Every shared game component is looked up on the object named "Scripts", which is
        // expected to exist when Awake runs.
        var x = GameObject.Find("Scripts");
        main = x.GetComponent<Main>();
        sdb = x.GetComponent<StaticDataBase>();
        spawn = x.GetComponent<SpawnBalls>();
        bn = x.GetComponent<BigNumbers>();
        sl = x.GetComponent<SaveLoad>();
        p = x.GetComponent<PlayFabConnect>();
        season = x.GetComponent<Season>();
        u = x.GetComponent<Utilities>();
        der = x.GetComponent<DeriumShop>();
        trop = x.GetComponent<Trophies>();
    }

    void Start()
    {
        CerrarBrekConfirmation();
    }

    public void CreateMachinesInvoked()
    {
        // Delays the rebuild by one second through Unity's Invoke instead of running it at once.
        Invoke(nameof(CreateMachines), 1f);
    }

    public void UpdateCellPowerText()
    {
        // The value shown is the product of the three efficiency multipliers times 10, so with all
        // three at 1 the number formatted is 10.
        cellPower.text = bn.Double2dec(season.cellsEfi * der.cellsBU * trop.bonusCellsEffi * 10d) + "J";
    }

    public void CreateMachines()
    {
        // Children are detached before Destroy because Destroy only takes effect at the end of the
        // frame; without SetParent(null), the loops over the container below would still see the
        // old machines. ToList copies the children so detaching does not disturb the enumeration.
        foreach (Transform child in _containerMachines.transform.Cast<Transform>().ToList())
        {
            child.SetParent(null);
            Destroy(child.gameObject);
        }
        foreach (PinsTunedSaveData item in sdb.TunedSaveDataList)
        {
            // Each machine is named by its LIST_ID, and later code parses that name back into an
            // index into PinsList.
            int x = item.LIST_ID;
            GameObject mach = Instantiate(machinePrefab, _containerMachines.transform);
            mach.name = x.ToString();
            mach.transform.Find("Pin").GetComponent<Image>().sprite = spawn.PinsImages[sdb.PinsList[x].IMG];

            SynthTimer timer = mach.GetComponent<SynthTimer>();
            timer.selectedPin = x;
            // The sibling index is read before the sort below, so it reflects creation order, not
            // display order.
            timer.machineIndex = mach.transform.GetSiblingIndex();
            if (sdb.OwnedPinsStatsList[x].OWNED > 0)
            {
                // Looks for the entry whose LIST_ID matches; the break keeps the first match.
                foreach (PinsTunedSaveData item2 in sdb.TunedSaveDataList)
                {
                    if (item2.LIST_ID == x)
                    {
                        timer.pinData = item2;

                        // Sets idle visuals when there is progress; the next block overrides them
                        // whenever cells are loaded, so a loaded machine ends up animated.
                        if (timer.pinData.EXP > 0)
                        {
                            timer.aroQuieto.SetActive(true);
                            timer.aroMoviendo.SetActive(false);
                            timer.rayoMoviendo.SetActive(false);
                        }

                        if (timer.pinData.CELLS > 0)
                        {
                            // StartTimer calls UpdateAll itself, so the level and its thresholds
                            // are ready before the explicit refresh below.
                            timer.StartTimer();
                            timer.aroQuieto.SetActive(false);
                            timer.aroMoviendo.SetActive(true);
                            timer.rayoMoviendo.SetActive(true);
                        }

                        timer.UpdateAll();
                        timer.UpdateMachineCells();
                        timer.UpdateMachineLevel();
                        timer.UpdateProgressText();
                        break;
                    }
                }
            }
            else
            {
                // Machines for pins with no owned copies stay in the container but hidden, and
                // CheckMachinesVisible can re-enable them later.
                mach.SetActive(false);
            }
        }
        machinesSortList = new List<GameObject>();
        foreach (Transform child in _containerMachines.transform)
        {
            machinesSortList.Add(child.gameObject);
        }

        // Orders by the pin's ORDEN and rewrites the sibling indexes so the layout follows that
        // order; OrderBy is stable, so equal ORDEN values keep creation order.
        machinesSortList = machinesSortList.OrderBy(go => sdb.PinsList[int.Parse(go.name)].ORDEN).ToList();
        for (int i = 0; i < machinesSortList.Count; i++)
        {
            machinesSortList[i].transform.SetSiblingIndex(i);
        }
        UpdateDismantlePins();
        CheckMachinesVisible();
    }

    //Dismantle
    public void UpdateDismantlePins()
    {
        foreach (Transform child in _containerDismantle.transform.Cast<Transform>().ToList())
        {
            child.SetParent(null);
            Destroy(child.gameObject);
        }

        // Walks the spawned pins and builds a row only for recyclable pins whose ID is not 1 and
        // which are not in a formation.
        foreach (Transform pin in spawn.container.transform)
        {
            PinInformation pinInfo = pin.GetComponent<PinInformation>();
            int ID = pinInfo.PIN_ID;
            if (sdb.PinsList[ID].RECYCLABLE && ID != 1 && !pinInfo.IS_IN_FORMATION)
            {
                GameObject dis = Instantiate(dismantlePinprefab, _containerDismantle.transform);
                // The lambda captures this pin, ID and row, so each row breaks exactly its own
                // pin.
                dis.GetComponent<Button>().onClick.AddListener(() => RomperPin(pin, ID, dis, false));
                dis.name = sdb.PinsList[ID].ORDEN.ToString();
                dis.transform.Find("PinImage").GetComponent<Image>().sprite = spawn.PinsImages[sdb.PinsList[ID].IMG];
                // The dismantle value is SOULS times the dismantle trophy bonus, the same product
                // RomperPin adds.
                dis.transform.Find("Info").GetComponent<Text>().text = sdb.PinsList[ID].NAME + "\nDismantle for " + bn.DoubleNoDec(sdb.PinsList[ID].SOULS * trop.bonusExtraDismantle) + " Cells";
            }
        }
        dismantleSortList = new List<GameObject>();
        foreach (Transform child in _containerDismantle.transform)
        {
            dismantleSortList.Add(child.gameObject);
        }

        // Sorts numerically rather than as strings, so "10" comes after "9".
        dismantleSortList = dismantleSortList.OrderBy(go => int.Parse(go.name)).ToList();
        for (int i = 0; i < dismantleSortList.Count; i++)
        {
            dismantleSortList[i].transform.SetSiblingIndex(i);
        }
    }
    private void RomperPin(Transform pin, int ID, GameObject dis, bool confirmedBreak)
    {
        if (!confirmedBreak)
        {
            // The cap is 10000 × season.cellsCap × bonusCellsCap plus S_CELLS × bonusExtraCell.
            // With multipliers of 1 and S_CELLS 0 the cap is 10000. At TOTAL_CELLS 9800, a pin
            // worth 200 fits exactly, while one worth 300 opens the confirmation instead.
            if ((main.GameDataList[0].TOTAL_CELLS + sdb.PinsList[ID].SOULS * trop.bonusExtraDismantle) <= (10000d * season.cellsCap * trop.bonusCellsCap + (main.GameDataList[0].S_CELLS * trop.bonusExtraCell)))
            {
                // The pin leaves OwnedList, its RECYCLED and NewPins AM counts change and its
                // cells are added, then the row and the spawned pin are destroyed together.
                main.OwnedList.Remove(pin.gameObject);
                sdb.OwnedPinsStatsList[ID].RECYCLED += 1;
                main.GameDataList[0].TOTAL_CELLS += sdb.PinsList[ID].SOULS * trop.bonusExtraDismantle;
                UpdateSoulsText();
                Destroy(dis.gameObject);
                Destroy(pin.gameObject);

                sdb.NewPins[ID].AM -= 1;
                spawn.GetPinsOcupados();
            }
            else
            {
                // Over the cap the pin is kept, and the player decides in the panel whether to
                // break it anyway.
                ShowBrekConfirmation(pin, ID, dis);
            }
        }
        else
        {
            // The confirmed path removes the row's own pin.
            foreach (Transform pinn in spawn.container.transform)
            {
                if (pinn == pin)
                {
                    main.OwnedList.Remove(pinn.gameObject);
                    sdb.OwnedPinsStatsList[ID].RECYCLED += 1;
                    // A confirmed break sets TOTAL_CELLS to the cap instead of adding the full
                    // value, so the excess is lost; in the example above, 9800 plus 300 ends at
                    // 10000.
                    main.GameDataList[0].TOTAL_CELLS = 10000d * season.cellsCap * trop.bonusCellsCap + (main.GameDataList[0].S_CELLS * trop.bonusExtraCell);
                    UpdateSoulsText();
                    Destroy(dis.gameObject);
                    Destroy(pinn.gameObject);
                    sdb.NewPins[ID].AM -= 1;
                    CerrarBrekConfirmation();
                    spawn.GetPinsOcupados();
                    break; // Termina el bucle después de destruir el objeto
                }
            }
        }
    }

    public void CerrarBrekConfirmation()
    {
        breakConfirmCG.SetActive(false);
    }

    public void ShowBrekConfirmation(Transform pin, int ID, GameObject dis)
    {
        // Clearing earlier listeners makes the button break only the pin from the latest request.
        confirmBreakButt.onClick.RemoveAllListeners();
        confirmBreakButt.onClick.AddListener(() => RomperPin(pin, ID, dis, true));
        breakConfirmCG.SetActive(true);
    }

    //Cells

    public void UpdateAllSoulsText()
    {
        UpdateSoulsText();
        UpdateSoulsUsedText();
        UpdateSoulsCapText();
    }
    public void UpdateSoulsText()
    {
        soulsText.text = bn.miles(GetAvailableSouls());
    }

    void UpdateSoulsUsedText()
    {
        usedText.text = bn.miles(GetUsedSouls());
    }

    public void UpdateSoulsCapText()
    {
        // Uses the same cap formula as the check in RomperPin, so the two must change together.
        capTxt.text = bn.miles(10000d * season.cellsCap * trop.bonusCellsCap + (main.GameDataList[0].S_CELLS * trop.bonusExtraCell));
    }

    public double GetAvailableSouls()
    {
        double used = GetUsedSouls();

        // Example: TOTAL_CELLS 500 with machines holding 200 and 100 leaves 200 free; no lower
        // bound is applied here.
        return (main.GameDataList[0].TOTAL_CELLS - used);
    }

    double GetUsedSouls()
    {
        double used = 0;
        // Sums CELLS over every tuned entry, whether owned or not.
        foreach (PinsTunedSaveData item in sdb.TunedSaveDataList)
        {
            used += item.CELLS;
        }

        return used;
    }

    public void SelectCantidad1(string s)
    {
        selectedAmount = s;
        s1GO.SetActive(false);
        s10GO.SetActive(false);
        s100GO.SetActive(false);
        s1000GO.SetActive(false);
        sMaxGO.SetActive(false);
        // Every marker is cleared first, so exactly one is lit for a known value and none for an
        // unknown one.
        customGO.SetActive(false);

        switch (selectedAmount)
        {
            case "1":
                s1GO.SetActive(true);
                break;
            case "10":
                s10GO.SetActive(true);
                break;
            case "100":
                s100GO.SetActive(true);
                break;
            case "1000":
                s1000GO.SetActive(true);
                break;
            case "max":
                sMaxGO.SetActive(true);
                break;
            case "cust":
                customGO.SetActive(true);
                // Choosing custom reparses the input field immediately.
                SetCustomAmount();
                break;
        }
    }

    public void SetCustomAmount()
    {
        selectedAmount = "cust";
        try
        {
            // Negative input becomes positive; empty or non-numeric text throws, and the amount
            // becomes 0.
            customAmount = Math.Abs(double.Parse(inputCustom.text));
        }
        catch
        {
            customAmount = 0;
        }

        s1GO.SetActive(false);
        s10GO.SetActive(false);
        s100GO.SetActive(false);
        s1000GO.SetActive(false);
        sMaxGO.SetActive(false);
        customGO.SetActive(true);
    }

    public double GetCantidad()
    {
        switch (selectedAmount)
        {
            case "1":
                return 1d;
            case "10":
                return 10d;
            case "100":
                return 100d;
            case "1000":
                return 1000d;
            case "max":
                // "max" is evaluated at call time, so it follows the free cells as they change.
                return GetAvailableSouls();
            case "cust":
                return customAmount;
        }
        return 1d;
    }

    public void CheckMachinesVisible()
    {
        foreach (PinsTunedSaveData item in sdb.TunedSaveDataList)
        {
            int x = item.LIST_ID;
            if (sdb.OwnedPinsStatsList[x].OWNED > 0)
            {
                // Skips the entry named "BoBnLove" only while runningEvent is "valentines"; every
                // other owned entry is considered.
                if (item.NOMBRE != "BoBnLove" || (item.NOMBRE == "BoBnLove" && p.runningEvent != "valentines"))
                {
                    GameObject go = _containerMachines.transform.Find(sdb.PinsList[x].ID.ToString()).gameObject;
                    // Only hidden machines get their data reassigned, are refreshed and are shown;
                    // visible ones are left as they are.
                    if (!go.activeInHierarchy)
                    {
                        foreach (PinsTunedSaveData item2 in sdb.TunedSaveDataList)
                        {
                            if (item2.LIST_ID == x)
                            {
                                var timer = go.GetComponent<SynthTimer>();
                                timer.pinData = item2;
                                timer.selectedPin = x;

                                timer.UpdateAll();
                                timer.UpdateMachineCells();
                                timer.UpdateMachineLevel();
                                timer.UpdateProgressText();

                                go.SetActive(true);
                            }
                        }
                    }
                }
            }
        }
    }

    public int CalculateOfflineExp(double offTime)
    {
        // Returns the total levels gained across all machines; idle machines add nothing.
        int totalLevelUps = 0;
        foreach (Transform item in _containerMachines.transform)
        {
            var timer = item.GetComponent<SynthTimer>();
            // Refreshing first makes levelInicio reflect the stored EXP before the offline gain.
            timer.UpdatePinLevel();
            timer.UpdateExpTNL();
            timer.UpdateExpPREV();
            timer.UpdateMachineLevel();
            timer.UpdateProgressText();
            int levelInicio = timer.level;
            if (timer.working)
            {
                // The rate is the per-tick gain times 10 (SynthTimer ticks every 0.1 s), scaled by
                // season.offEffi, without Active20. Example: expPerCell 0.001, CELLS 100 and
                // multipliers of 1 give 1 per unit; offTime 3600 adds 3600 EXP, which moves factor
                // 500 from level 1 to 3, so 2 level-ups.
                double expCell = timer.expPerCell * timer.pinData.CELLS * season.cellsEfi * der.cellsBU * 10d * (season.offEffi) * trop.bonusCellsEffi;
                double expOff = offTime * expCell;
                timer.pinData.EXP += expOff;
                // Clamps to 0 so a negative offTime cannot push EXP below zero.
                if (timer.pinData.EXP < 0)
                {
                    timer.pinData.EXP = 0;
                }
                timer.UpdatePinLevel();
                timer.UpdateExpTNL();
                timer.UpdateExpPREV();
                timer.UpdateMachineLevel();
                timer.UpdateProgressText();
            }
            int levelFinal = timer.level;
            totalLevelUps += (levelFinal - levelInicio);
        }
        spawn.UpdatePinsStats();
        return totalLevelUps;
    }

    public void GetAllCells()
    {
        foreach (Transform item in _containerMachines.transform)
        {
            Text cellsText = item.transform.Find("cells").GetComponent<Text>();
            // Decides from the displayed cells text, so it relies on UpdateMachineCells having
            // run.
            if (cellsText.text != "0")
            {
                // Passing true removes every loaded cell regardless of the selected amount.
                item.GetComponent<SynthTimer>().QuitarCells(true);
            }
        }
    }

    public void SetNextAt()
    {
    }

    public double Active20()
    {
        // Doubles the gain when at least 20 machines share the top cell count and CheckBonus(48)
        // is true; otherwise the multiplier is 1.
        if (ACTIVE_MACHINES >= 20 && trop.CheckBonus(48))
        {
            return 2;
        }
        return 1;
    }

    public void UpdateActiveMachines()
    {
        ACTIVE_MACHINES = GetActiveMachines();
    }

    int GetActiveMachines()
    {

        // Counts entries whose CELLS equal the highest value. Example: 50, 50 and 20 give 2; when
        // every entry holds 0, maxcells stays 0 and the result is 0.
        double maxcells = 0;
        int activaciones = 0;
        foreach (PinsTunedSaveData item in sdb.TunedSaveDataList)
        {
            if (item.CELLS > maxcells)
            {
                maxcells = item.CELLS;
            }
        }

        foreach (PinsTunedSaveData item in sdb.TunedSaveDataList)
        {
            if (maxcells > 0 && item.CELLS == maxcells)
            {
                activaciones += 1;
            }
        }

        return activaciones;
    }
}
