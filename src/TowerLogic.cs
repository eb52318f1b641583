/*
 * Runs a tower feature: rolling random floors into a single temporary slot, moving them into a
 * limited number of owned floor slots, drawing those floors in several UI lists, starting fights
 * against them, unlocking the tower, and buying extra slots with key fragments gained by
 * dismantling pins. A roll starts in RollTorreCheck, which checks the rules and hands the cost to
 * the PlayFab component; RollFloor then builds one FloorData into TempFloorList, and
 * UpdateTempSlot draws it. ReplaceFloor moves that entry into FloorList and rebuilds the views.
 * State is shared through the first GameDataList entry (FLOOR_LVL, PISOS, KF, seeds) and the
 * sibling components found in Awake. UpdateTempList must fill the mod pools before any RollFloor
 * call.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TowerLogic : MonoBehaviour
{
    /// <summary>
    /// References to sibling components, all taken in Awake from the same "Scripts" object; every
    /// method below assumes they are set.
    /// </summary>
    private BigNumbers bn;
    private Utilities u;
    private StaticDataBase sdb;
    private Main m;
    private SpawnBalls spawn;
    private Season s;
    private Levels l;
    private ButtonsFunctions butt;
    private PlayFabConnect p;
    private DeriumShop der;
    private FormationsLogic fLogic;
    private SaveLoad sl;
    private MapLogic mLogic;
    private AchievementManager ach;
    private Trophies trop;

    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    public int FLOORS_UNLOCKED;

    /// <summary>
    /// Floors the player owns; its length is compared with GameDataList[0].PISOS to work out how
    /// many empty slots to draw.
    /// </summary>
    public List<FloorData> FloorList = new List<FloorData>();
    /// <summary>
    /// Holds at most the one rolled floor waiting in the temp slot: rolling is refused while the
    /// temp slot is shown, and index 0 is the only entry read.
    /// </summary>
    public List<FloorData> TempFloorList = new List<FloorData>();

    /// <summary>
    /// Mod pools filled by UpdateTempList with the entries whose UNLOCK is at most the current
    /// FLOOR_LVL; RollFloor draws drop IDs from them.
    /// </summary>
    public List<ModsData> ModsMatsTempList = new List<ModsData>();
    public List<ModsData> ModsSpecial1TempList = new List<ModsData>();
    public List<ModsData> ModsSpecial2TempList = new List<ModsData>();
    public List<ModsData> ModsSpecial3TempList = new List<ModsData>();

    //Estadisticas
    private readonly double BASE_HP = 10000000;
    /// <summary>
    /// HP grows by 15.5% per quality level, on top of the linear q * 2 factor in RollFloor.
    /// </summary>
    private readonly double INC_HP = 1.155;
    private readonly double BASE_DMG = 50;
    /// <summary>
    /// Damage grows by 10 percentage points per quality level above 1.
    /// </summary>
    private readonly double INC_DMG = 10;
    /// <summary>
    /// Cooldown between rolls, checked against lastRollTime in RollTorreCheck and used as the
    /// divisor of the fill bars in Update.
    /// </summary>
    private int rollCD = 5; //seconds
    /// <summary>
    /// Set when the object is created, so the first roll is also refused until rollCD seconds have
    /// passed since then.
    /// </summary>
    private DateTime lastRollTime = DateTime.Now;
    /// <summary>
    /// False from the end of RollFloor until the fill bars reach full in Update.
    /// </summary>
    [HideInInspector] 
    public bool rollLoaded = true;
    /// <summary>
    /// Every reference is fetched from the object named "Scripts", so that object and each
    /// component must exist before this Awake runs; otherwise later calls fail on null references.
    /// </summary>
    private void Awake()
    {
        GameObject go = GameObject.Find("Scripts");
        bn = go.GetComponent<BigNumbers>();
        u = go.GetComponent<Utilities>();
        sdb = go.GetComponent<StaticDataBase>();
        m = go.GetComponent<Main>();
        spawn = go.GetComponent<SpawnBalls>();
        s = go.GetComponent<Season>();
        l = go.GetComponent<Levels>();
        butt = go.GetComponent<ButtonsFunctions>();
        p = go.GetComponent<PlayFabConnect>();
        der = go.GetComponent<DeriumShop>();
        fLogic = go.GetComponent<FormationsLogic>();
        sl = go.GetComponent<SaveLoad>();
        mLogic = go.GetComponent<MapLogic>();
        ach = go.GetComponent<AchievementManager>();
        trop = go.GetComponent<Trophies>();


        // Seeds FloorList with one starting floor, so the owned list and the floor container are
        // never empty at first draw.
        FloorList.Add(new FloorData(1, 1, 0, 138600000, 0, 87.5, 3, 1.5, 0, 6, 0, 1, 1, 0, 0, 0, 0));
    }

    /// <summary>
    /// Builds the drop list text once, then hides the roll window, the drop list and the buy-slot
    /// menu so they open only through their toggle methods.
    /// </summary>
    private void Start() {
        
        GetDropsList();
        
        rollFloorGO.SetActive(false);
        
        dropListGO.SetActive(false);
        buySlotMenu.SetActive(false);
        
        
        
    }

    /// <summary>
    /// Set when a roll request is sent; while it is true, further clicks in RollTorreCheck do
    /// nothing.
    /// </summary>
    [HideInInspector]
    public bool buscandoTorre = false;
    public GameObject buscandoTorreGO;
    /// <summary>
    /// Records whether the request being sent is a special roll.
    /// </summary>
    public bool rollingSpecial = false;
    public Image normalRollFill, specialRollFill;

    /// <summary>
    /// Checks three gates in order before sending a roll: special rolls need FLOOR_LVL of at least
    /// 3 (FLOOR_LVL + 1 &lt; 4 rejects 0, 1 and 2), the temp slot must be empty, and rollCD seconds
    /// must have passed since the last roll. Only then does it show the searching indicator and
    /// pass the cost (200 normal, 1000 special) to p.TowerRoll.
    /// </summary>
    public void RollTorreCheck(bool isSpecialRoll) {

        if (isSpecialRoll && m.GameDataList[0].FLOOR_LVL + 1 < 4) {
            m.ShowNotification("You need q3 to use Special Expeditions.", false);
            return;
        }
        // An active tempSlotFondo means TempFloorList still holds a floor; a new roll would
        // otherwise stack behind it.
        if (!tempSlotFondo.gameObject.activeInHierarchy) {
            // For example, with the last roll at 12:00:00 and rollCD 5, any click before 12:00:05
            // gets the cooldown notice.
            if (DateTime.Now >= lastRollTime.AddSeconds(rollCD)) {
                if (!buscandoTorre) {
                    buscandoTorreGO.SetActive(true);
                    buscandoTorre = true;
                    int cost = 200;

                    rollingSpecial = isSpecialRoll ? true : false;

                    if (isSpecialRoll) {
                        cost = 1000;
                    }
                    p.TowerRoll(cost);
                }
            }
            else
            {
                m.ShowNotification("There are 5 seconds cooldown between expeditions.", false);
            }

        }
        else
        {
            m.ShowNotification("First replace or Discard the Temp Slot Floor.", false);
        }
    }

    /// <summary>
    /// Animates both cooldown bars only while the roll window is open and a cooldown is running.
    /// </summary>
    private void Update()
    {
        if (rollFloorGO.activeInHierarchy)
        {
            if (!rollLoaded) {
                // Elapsed seconds over rollCD: 2.5 s after a roll gives 0.5. Unity clamps
                // fillAmount to 1, so the check below trips once rollCD seconds have passed.
                var progress = (float)(DateTime.Now.Subtract(lastRollTime).TotalSeconds) / rollCD;
                normalRollFill.fillAmount = progress;
                specialRollFill.fillAmount = progress;
                if (normalRollFill.fillAmount >= 1) {
                    rollLoaded = true;
                }
            }
        }
    }

    /// <summary>
    /// Builds one random floor. Quality comes from GetFloorLevel; four independent GetModTier draws
    /// (each 0 to 5, higher meaning easier) pick the HP, damage, speed and target modifiers; their
    /// sum gives the floor tier. Drops come from the unlocked mod pools, with extra slots for
    /// better floor tiers. The floor is queued in the temp slot, shown, saved, and the cooldown
    /// restarts.
    /// </summary>
    public void RollFloor(bool isSpecialRoll) {

        int q = GetFloorLevel(isSpecialRoll);


        //MODS - Resolucion de Hp en la variedad
        int m1 = GetModTier();
        // Example with q = 3, HP tier 5 (multiplier 1) and trophy bonus 1: 3 * 2 * 10,000,000 *
        // 1.155^3 (about 1.5408) gives about 92,447,933 HP.
        double hp = q * 2 * BASE_HP * Math.Pow(INC_HP, q) * GetHPmod(m1) * trop.bonusExtraTowerStats;

        //Mods - Resolucion de Dano en la variedad
        int m2 = GetModTier();
        // Example with q = 3, damage tier 5 and bonus 1: 50 * (100 + 10 * 2) / 100 = 60 damage; a
        // tier 0 draw multiplies that by 1.75, giving 105.
        double dmg = BASE_DMG * ((100 + INC_DMG * (q - 1)) / 100) * GetDMGmod(m2) * trop.bonusExtraTowerStats;

        //Mods - Resolucion de velocidad en la variedad
        int m3 = GetModTier();
        float speed = GetMobSpeed(m3) * trop.bonusExtraTowerStatsSpeed;

        //Mods - Resolucion de objetivos en la variedad
        int m4 = GetModTier();
        int target = GetMobTargets(m4);

        // With this achievement every rolled floor loses 10% HP and damage and its speed value
        // rises by 10%, after all other multipliers.
        if (ach.achievements["WORTHY TOWER"].Unlocked) {
            hp *= 0.9;
            dmg *= 0.9;

            speed *= 1.1f;
        }

        //FINAL CHK
        int total = m1 + m2 + m3 + m4;
        // The four tiers sum to between 0 and 20; GetFloorTier folds that into a floor tier of 0
        // to 5, which also decides the extra drop slots below.
        int floorTier = GetFloorTier(total);


        int mat = 0;
        int mod2 = 0;
        int mod3 = 0;
        int mod4 = 0;

        if (!isSpecialRoll) {
            // Unity's int Random.Range excludes its upper bound and here starts at 1, so index 0
            // of each pool is never drawn; each pool needs at least two entries, which means
            // UpdateTempList must have run with enough mods unlocked.
            mat = ModsMatsTempList[UnityEngine.Random.Range(1, ModsMatsTempList.Count)].ID;
            mod2 = ModsSpecial1TempList[UnityEngine.Random.Range(1, ModsSpecial1TempList.Count)].ID;
            // Normal rolls get a second special drop only when the floor tier is 4 or 5, and never
            // a third.
            mod3 = floorTier >= 4 ? ModsSpecial2TempList[UnityEngine.Random.Range(1, ModsSpecial2TempList.Count)].ID : 0;
            mod4 = 0;



            m.GameDataList[0].NORMAL_EXP++;
        }
        else if (isSpecialRoll) {
            mat = ModsMatsTempList[UnityEngine.Random.Range(1, ModsMatsTempList.Count)].ID;
            mod2 = ModsSpecial1TempList[UnityEngine.Random.Range(1, ModsSpecial1TempList.Count)].ID;
            mod3 = ModsSpecial2TempList[UnityEngine.Random.Range(1, ModsSpecial2TempList.Count)].ID;
            // Special rolls always get the second special drop and get the third only when the
            // floor tier is 4 or 5.
            mod4 = floorTier >= 4 ? ModsSpecial3TempList[UnityEngine.Random.Range(1, ModsSpecial3TempList.Count)].ID : 0;


            m.GameDataList[0].SPECIAL_EXP++;
        }
        // A drop chance is drawn only for slots that hold a mod; empty slots keep 0. The float
        // Random.Range includes both ends, so the ranges are 0.1 to 0.14 and 0.1 to 0.2.
        float mod3chance = 0;
        float mod4chance = 0;
        if (mod3 != 0) {
            mod3chance = UnityEngine.Random.Range(0.1f, 0.14f);
        }
        if (mod4 != 0) {
            mod4chance = UnityEngine.Random.Range(0.1f, 0.2f);
        }

        // The mob image is drawn from index 1 up; the int bound is exclusive, so the last index is
        // left out too.
        int imgIndex = UnityEngine.Random.Range(1, l.mobImg.Length - 1);


        // Appends to the temp list; the temp slot shows only index 0, and RollTorreCheck blocks
        // further rolls while it is filled.
        TempFloorList.Add(new FloorData(imgIndex, q, m1, hp, m2, dmg, m3, speed, m4, target, 0, mat, mod2, mod3, mod4, mod3chance, mod4chance));
        ExpeditionAnimationExecute(floorTier);
        m.ShowNotification("NOICE!", true);
        UpdateTempSlot(false);
        sl.SaveTower();

        // Restarts the cooldown that both RollTorreCheck and the fill bars in Update measure from
        // this moment.
        rollLoaded = false;
        lastRollTime = DateTime.Now;
    }

    /// <summary>
    /// Shows the temp slot when a rolled floor is waiting and hides it otherwise; called when the
    /// roll window opens.
    /// </summary>
    public void InitUpdateTempSlot()
    {
        if (TempFloorList.Count == 0)
        {
            UpdateTempSlot(true);

            return;
        }
        
         
       
           
           
            UpdateTempSlot(false);

            return;
       
    }

    public Image tempSlotFondo, tempSlotTier;
    public Text tempSlotText, tempSlotTextTier, tempSlotChikara;
    public Button tempSlotButton;
    public GameObject _tempSlotsMatsContainer;
    public GameObject _rollEffectContainer, rollEffectPrefab;

    /// <summary>
    /// Points at the floor currently drawn in the temp slot; reassigned on every non-empty update.
    /// </summary>
    private FloorData f;
    /// <summary>
    /// Draws TempFloorList[0] into the temp slot, or hides every temp slot element when isEmpty is
    /// true. It also toggles the Replace button on each owned floor, so replacing is possible only
    /// while a rolled floor waits; callers must pass true only when the list is empty, since false
    /// reads index 0.
    /// </summary>
    private void UpdateTempSlot(bool isEmpty)
    {
        if (!isEmpty)
        {
            f = TempFloorList[0];
            //slot0
            tempSlotFondo.gameObject.SetActive(true);
            tempSlotTier.gameObject.SetActive(true);
            tempSlotText.gameObject.SetActive(true);
            tempSlotTextTier.gameObject.SetActive(true);
            tempSlotButton.gameObject.SetActive(true);
            _tempSlotsMatsContainer.gameObject.SetActive(true);

            tempSlotChikara.gameObject.SetActive(true);
            // Removes the drop icons of the previous temp floor before new ones are created, so
            // icons do not pile up across rolls.
            foreach (Transform child in _tempSlotsMatsContainer.transform)
            {
                Destroy(child.gameObject);
            }

            // The three event flags each raise the shown drop chances; all three active give 1.5 *
            // 1.25 * 1.5 = 2.8125.
            double bonus_purp = p.eventDrop ? 1.5 : 1;
            double bonus_blue = p.luckBoBRdy ? 1.25 : 1;
            double bonus_red = p.godBoBRdy ? 1.5 : 1;
            double finalMod = bonus_purp * bonus_blue * bonus_red * der.specialBU * s.magnet * spawn.scannerMult * spawn.libraMulti * fLogic.farmFormBonus * trop.bonusExtra777;
            // Material drop chance in percent: 0.1 base, or 0.28125 with all three event bonuses.
            // Trophy 44 raises anything below 1 to exactly 1.
            double finalQ = 0.1 * bonus_purp * bonus_blue * bonus_red;
            if (trop.CheckBonus(44) && finalQ < 1) {
                finalQ = 1;
            }

            // Both values are truncated to int before adding, and the sum is added to every
            // special drop amount shown.
            int ancientBonus = (int)der.ancient + (int)s.replicate;

            int total = TempFloorList[0].HP_TIER + f.DMG_TIER + f.SPEED_TIER + f.TARGET_TIER;
            int floorTier = GetFloorTier(total);


            tempSlotTier.sprite = tierSprites[floorTier];
            tempSlotFondo.color = GetTowerFondoColor(floorTier);
            // Chikara is (floorTier * quality) squared plus flat extras, times three multipliers,
            // floored. Example: tier 3, q4, no extras and multipliers 1 gives (3 * 4)^2 = 144.
            tempSlotChikara.text = bn.DoubleNoDec(Math.Floor((Math.Pow(floorTier * f.QUALITY, 2) + spawn.BnLExtra + spawn.form2extraChikara) * der.chikaraBU * s.towerExtraChikara * trop.bonusExtraChikara)) + " Chikara";
            tempSlotTextTier.text = GetStars(floorTier, true) + "\nq" + f.QUALITY;
            // Each stat line is padded into a 6-character stars column and a 15-character value
            // column so the four lines line up.
            tempSlotText.text = string.Format("{0,-6}{1,-15}\n", GetStars(f.HP_TIER, false), "HP:" + bn.DoubleNoDec(f.HP));
            tempSlotText.text +=  string.Format("{0,-6}{1,-15}\n", GetStars(f.DMG_TIER, false), "DMG:" + f.DMG);
            tempSlotText.text += string.Format("{0,-6}{1,-15}\n", GetStars(f.SPEED_TIER, false), "SPD:" + bn.Double2dec(f.SPEED) + "s");
            tempSlotText.text +=  string.Format("{0,-6}{1,-15}", GetStars(f.TARGET_TIER, false), "TGT:" + f.TARGET);
            //drops
            GameObject mat = Instantiate(FloorMatPrefab2, _tempSlotsMatsContainer.transform);
            mat.GetComponent<Image>().sprite = towerMats[sdb.ModsDataListMats[f.DROP1].IMG];
            // Material amount is the mod's base CANTIDAD scaled by the achievement percentage, the
            // floor quality and three bonus multipliers. Example: CANTIDAD 10, floorqMats 20, q5
            // and other factors 1 gives 10 * 1.2 * 5 = 60.
            mat.GetComponentInChildren<Text>().text = bn.DoubleNoDec(sdb.ModsDataListMats[f.DROP1].CANTIDAD * (ach.floorqMats / 100d + 1) * f.QUALITY * der.materialsBU * spawn.spoilMulti * trop.bonusToweMatDropAm) + "/" + finalQ + "%";
            GameObject t1 = Instantiate(FloorMatPrefab2, _tempSlotsMatsContainer.transform);
            t1.GetComponent<Image>().sprite = tower1[sdb.ModsDataListT1[f.DROP2].IMG];
            // The first special drop always shows a fixed 0.1% base chance times finalMod; the
            // second and third use the chance stored with the floor.
            t1.GetComponentInChildren<Text>().text = sdb.ModsDataListT1[f.DROP2].CANTIDAD + ancientBonus + "/" + bn.Double3dec(0.1 * finalMod) + "%";
            if (f.DROP3 > 0) {
                GameObject t2 = Instantiate(FloorMatPrefab2, _tempSlotsMatsContainer.transform);
                t2.GetComponent<Image>().sprite = tower2[sdb.ModsDataListT2[f.DROP3].IMG];
                t2.GetComponentInChildren<Text>().text = sdb.ModsDataListT2[f.DROP3].CANTIDAD + ancientBonus + "/" + bn.Double3dec(f.DROP3_CHANCE * finalMod) + "%";
            }
            if (f.DROP4 > 0) {
                GameObject t3 = Instantiate(FloorMatPrefab2, _tempSlotsMatsContainer.transform);
                t3.GetComponent<Image>().sprite = tower3[sdb.ModsDataListT3[f.DROP4].IMG];
                t3.GetComponentInChildren<Text>().text = sdb.ModsDataListT3[f.DROP4].CANTIDAD + ancientBonus + "/" + bn.Double3dec(f.DROP4_CHANCE * finalMod) + "%";
            }

            //show replace
            foreach (Transform child in _ownedFloorListContainer.transform) {
                child.transform.Find("Replace").gameObject.SetActive(true);
            }
        }
        else
        {
            tempSlotFondo.gameObject.SetActive(false);
            tempSlotTier.gameObject.SetActive(false);
            tempSlotText.gameObject.SetActive(false);
            tempSlotButton.gameObject.SetActive(false);
            tempSlotChikara.gameObject.SetActive(false);
            tempSlotTextTier.gameObject.SetActive(false);
            _tempSlotsMatsContainer.gameObject.SetActive(false);
            foreach (Transform child in _ownedFloorListContainer.transform) {
                child.transform.Find("Replace").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Discards the waiting floor only while s.confirmDismantle is true; otherwise it just tells
    /// the player to hold the confirm key.
    /// </summary>
    public void DiscardTempSlotFloor() {
        if (s.confirmDismantle)
        {
            u.ChangeCG(m.toolTip, 0, false, false);
            // A fresh empty list is assigned before the slot is hidden, so UpdateTempSlot(true)
            // and the next RollTorreCheck both see the slot as empty.
            TempFloorList = new List<FloorData>();
            UpdateTempSlot(true);
        }
        else {
            m.ShowNotification("C + Click to confirm!", false);
        }
    }

    /// <summary>
    /// Moves the waiting floor into the owned floors, needing the same confirm flag as discard. For
    /// a filled slot, index is its position in FloorList and that floor is removed first; for an
    /// empty slot the index is ignored and the new floor is appended. Both floor lists are rebuilt
    /// and the temp slot is hidden afterwards.
    /// </summary>
    private void ReplaceFloor(bool isEmpty, int index) {
        if (s.confirmDismantle) {
            if (!isEmpty)
            {
                if (fightingFloor) {
                    // The floor being fought is matched by value (HP, damage, drops and drop
                    // chances), not by reference; on a match the level leaves to map 1 before the
                    // floor is removed.
                    if (fightingFloorData.HP == FloorList[index].HP &&
                  fightingFloorData.DMG == FloorList[index].DMG &&
                  fightingFloorData.DROP1 == FloorList[index].DROP1 &&
                  fightingFloorData.DROP2 == FloorList[index].DROP2 &&
                  fightingFloorData.DROP3 == FloorList[index].DROP3 &&
                  fightingFloorData.DROP3_CHANCE == FloorList[index].DROP3_CHANCE &&
                  fightingFloorData.DROP4 == FloorList[index].DROP4 &&
                  fightingFloorData.DROP4_CHANCE == FloorList[index].DROP4_CHANCE) {
                        l.ChangeToNewMap(1);
                    }
                }

                FloorList.RemoveAt(index);

            }
            // Appended at the end, so a replaced floor does not keep its old position in the list.
            FloorList.Add(TempFloorList[0]);

            TempFloorList = new List<FloorData>();
            m.ShowNotification("Floor added successfully!", true);
            u.ChangeCG(m.toolTip, 0, false, false);

            CreateFloorList();
            CreateOwnedFloorList();
            UpdateTempSlot(true);

        }
        else {
            m.ShowNotification("C + Click to confirm!", false);
        }
    }

    
    /// <summary>
    /// Draws the quality of a new floor. The maximum is FLOOR_LVL + 1, exclusive in Unity's int
    /// Random.Range, so the highest result before bonuses is FLOOR_LVL. Special rolls start at half
    /// the maximum once it reaches 4. Example: FLOOR_LVL 9 gives max 10; a special roll gets min 5
    /// and draws 5 to 9, a normal roll draws 1 to 9.
    /// </summary>
    public int GetFloorLevel(bool isSpecialRoll)
    {
        int FLOOR_MIN = 1;
        int FLOOR_MAX = (int) m.GameDataList[0].FLOOR_LVL + 1;
        int extrQ = 0;

        if (isSpecialRoll) {
            FLOOR_MIN = FLOOR_MAX < 4 ? 1 : Mathf.FloorToInt(FLOOR_MAX / 2f);
        }
        // The achievement minimum is added after the special minimum, then clamped; when min
        // equals max Unity returns min, so the result is FLOOR_MAX, one above FLOOR_LVL.
        FLOOR_MIN += ach.floorminq;
        if (FLOOR_MIN > FLOOR_MAX) {
            FLOOR_MIN = FLOOR_MAX;
        }

        // IsExtraQ only runs when season 219 is active, because && skips it otherwise, so its
        // chance roll and notice happen only then.
        if (s.GetSeason(219) && IsExtraQ())
        {
            extrQ += 1 + s.towerGPR;
        }

        if (trop.CheckBonus(41)) {
            extrQ += 1;
        }


        //final
        return UnityEngine.Random.Range(FLOOR_MIN, FLOOR_MAX) + extrQ;
    }

    /// <summary>
    /// Rolls a 0 to 100 float against s.towerExtraQ as a percent chance. On success it shows a
    /// notice naming the highest active season among IDs 223 down to 219 and returns true.
    /// </summary>
    private bool IsExtraQ() {
        if (UnityEngine.Random.Range(0f, 100f) <= s.towerExtraQ) {
            string season = "";
            // The checks run from the highest ID down, so the first active one wins the name; if
            // none is active the name is empty.
            if (s.GetSeason(223)) {
                season = sdb.PrestigeDataList[223].NAME;
            }
            else if (s.GetSeason(222)) {
                season = sdb.PrestigeDataList[222].NAME;
            }
            else if (s.GetSeason(221)) {
                season = sdb.PrestigeDataList[221].NAME;
            }
            else if (s.GetSeason(220)) {
                season = sdb.PrestigeDataList[220].NAME;
            }
            else if (s.GetSeason(219)) {
                season = sdb.PrestigeDataList[219].NAME;
            }

            m.ShowNotification(season + "! You found a Floor with Quality +" + (1 + s.towerGPR) + "!", true);
            return true;
        }
        return false;
    }

    public GameObject _ownedFloorListContainer;
    public GameObject ownedFloorPrefab, ownedFloorPrefabEmpty;
    public GameObject FloorMatPrefab2;

    /// <summary>
    /// Rebuilds the owned floor list in the roll window: one card per entry in FloorList, then one
    /// empty card for each unbought slot. Replace buttons are hidden unless a floor waits in the
    /// temp slot.
    /// </summary>
    private void CreateOwnedFloorList() {

        //clear
        foreach (Transform child in _ownedFloorListContainer.transform) {
            Destroy(child.gameObject);
        }
        double bonus_purp = p.eventDrop ? 1.5 : 1;
        double bonus_blue = p.luckBoBRdy ? 1.25 : 1;
        double bonus_red = p.godBoBRdy ? 1.5 : 1;
        double finalMod = bonus_purp * bonus_blue * bonus_red * der.specialBU * s.magnet * spawn.scannerMult * spawn.libraMulti * fLogic.farmFormBonus * trop.bonusExtra777;
        double finalQ = 0.1 * bonus_purp * bonus_blue * bonus_red;
        if (trop.CheckBonus(44) && finalQ < 1) {
            finalQ = 1;
        }

        int ancientBonus = (int)der.ancient + (int)s.replicate;

        foreach (FloorData f in FloorList)
        {
            GameObject go = Instantiate(ownedFloorPrefab, _ownedFloorListContainer.transform);
            int tierSum = f.HP_TIER + f.DMG_TIER + f.SPEED_TIER + f.TARGET_TIER;
            int floorTier = GetFloorTier(tierSum);
            
            go.transform.Find("tier").GetComponent<Image>().sprite = tierSprites[floorTier];
            go.transform.Find("fondo").GetComponent<Image>().color = GetTowerFondoColor(floorTier);
            // The index is read when the button is clicked, not when it is built, so it matches
            // the card's position in the container, which matches FloorList while floor cards come
            // first.
            go.transform.Find("Replace").GetComponent<Button>().onClick.AddListener(() => ReplaceFloor(false, go.transform.GetSiblingIndex()));
            go.transform.Find("chikara").GetComponent<Text>().text = bn.DoubleNoDec(Math.Floor((Math.Pow(floorTier * f.QUALITY, 2) + spawn.BnLExtra + spawn.form2extraChikara) * der.chikaraBU * s.towerExtraChikara * trop.bonusExtraChikara)) + " Chikara";
            // The Replace button stays visible only while the temp slot is shown, which matches
            // what UpdateTempSlot sets.
            if (!tempSlotFondo.gameObject.activeInHierarchy) {
                go.transform.Find("Replace").GetComponent<Button>().gameObject.SetActive(false);
            }
            go.transform.Find("tierInfo").GetComponent<Text>().text = GetStars(floorTier, true) + "\nq" + f.QUALITY;
            Text text = go.transform.Find("info").GetComponent<Text>();
            text.text = string.Format("{0,-6}{1,-15}\n", GetStars(f.HP_TIER, false), "HP:" + bn.DoubleNoDec(f.HP));
            text.text += string.Format("{0,-6}{1,-15}\n", GetStars(f.DMG_TIER, false), "DMG:" + f.DMG);
            text.text += string.Format("{0,-6}{1,-15}\n", GetStars(f.SPEED_TIER, false), "SPD:" + bn.Double2dec(f.SPEED) + "s");
            text.text += string.Format("{0,-6}{1,-15}", GetStars(f.TARGET_TIER, false), "TGT:" + f.TARGET);

            //drops
            GameObject drops = go.transform.Find("drops").gameObject;
            GameObject mat = Instantiate(FloorMatPrefab2, drops.transform);
            mat.GetComponent<Image>().sprite = towerMats[sdb.ModsDataListMats[f.DROP1].IMG];
            mat.GetComponentInChildren<Text>().text = bn.DoubleNoDec(sdb.ModsDataListMats[f.DROP1].CANTIDAD * (ach.floorqMats / 100d + 1) * f.QUALITY * der.materialsBU * spawn.spoilMulti * trop.bonusToweMatDropAm) + "/" + finalQ + "%";
            GameObject t1 = Instantiate(FloorMatPrefab2, drops.transform);
            t1.GetComponentInChildren<Text>().text = sdb.ModsDataListT1[f.DROP2].CANTIDAD + ancientBonus + "/" + bn.Double3dec(0.1 * finalMod) + "%";
            t1.GetComponent<Image>().sprite = tower1[sdb.ModsDataListT1[f.DROP2].IMG];
            if (f.DROP3 > 0)
            {
                GameObject t2 = Instantiate(FloorMatPrefab2, drops.transform);
                t2.GetComponent<Image>().sprite = tower2[sdb.ModsDataListT2[f.DROP3].IMG];
                t2.GetComponentInChildren<Text>().text = sdb.ModsDataListT2[f.DROP3].CANTIDAD + ancientBonus + "/" + bn.Double3dec(f.DROP3_CHANCE * finalMod) + "%";
            }
            
            if (f.DROP4 > 0)
            {
                GameObject t3 = Instantiate(FloorMatPrefab2, drops.transform);
                t3.GetComponent<Image>().sprite = tower3[sdb.ModsDataListT3[f.DROP4].IMG];
                t3.GetComponentInChildren<Text>().text = sdb.ModsDataListT3[f.DROP4].CANTIDAD + ancientBonus + "/" + bn.Double3dec(f.DROP4_CHANCE * finalMod) + "%";
            }
        }

        // PISOS is the number of bought slots; the difference is drawn as empty cards. If
        // FloorList is longer than PISOS the count is negative and the loop draws none.
        int EMPTY_FLOORS = (int)m.GameDataList[0].PISOS - FloorList.Count();
        for (int i = 0; i < EMPTY_FLOORS; i++) {
            GameObject go = Instantiate(ownedFloorPrefabEmpty, _ownedFloorListContainer.transform);
            go.name = "EmptyFloor";


            if (!tempSlotFondo.gameObject.activeInHierarchy) {
                go.transform.Find("Replace").GetComponent<Button>().gameObject.SetActive(false);
            }

            // Empty cards come after all floor cards, and ReplaceFloor ignores the index when
            // isEmpty is true, so any empty card simply appends the waiting floor.
            go.transform.Find("Replace").GetComponent<Button>().onClick.AddListener(() => ReplaceFloor(true, go.transform.GetSiblingIndex()));
        }

    }
    public GameObject rollFloorGO;
    public Text FloorQMax;
    /// <summary>
    /// Toggles the roll window. Closing it also clears the star animation objects; opening it
    /// writes the quality range text and rebuilds the owned list and temp slot.
    /// </summary>
    public void ShowRollFloorWindo() {
        if (rollFloorGO.activeInHierarchy) {
            rollFloorGO.SetActive(false);
            if (animationStarsContainer.transform.childCount > 0) {
                foreach (Transform child in animationStarsContainer.transform) {
                    Destroy(child.gameObject);
                }
            }
        }
        else if (!rollFloorGO.activeInHierarchy) {
            // The displayed maximum is FLOOR_LVL, matching the highest draw in GetFloorLevel
            // before extra quality.
            int maxq = (int)m.GameDataList[0].FLOOR_LVL;
            // Normal minimum is 1 plus the achievement bonus, capped at the maximum, as
            // GetFloorLevel does.
            int minq = 1 + ach.floorminq > maxq ? maxq : 1 + ach.floorminq;
            rollFloorGO.SetActive(true);
            FloorQMax.text = "Maximum Quality: q" + maxq;
            if (ach.floorminq > 0) {
                FloorQMax.text += "\nMinimum Extra Quality: +q" + ach.floorminq;
            }
            // The special minimum shown always uses floor(maxq / 2) plus the bonus and is not
            // capped, while GetFloorLevel uses 1 below quality 4 and caps the value.
            FloorQMax.text += "\nMinimum Quality: (N)q" + minq + " (S)q" + (Mathf.FloorToInt(maxq / 2f) + ach.floorminq);
            if (s.GetSeason(219)) {
                FloorQMax.text += "\nExtra Quality Chance: " + s.towerExtraQ + "%\nExtra Quality Amount: +q" + (1 + s.towerGPR);
            }
            if (trop.CheckBonus(41)) {
                FloorQMax.text += " +q1(Golden Sextant)";
            }

            CreateOwnedFloorList();
            InitUpdateTempSlot();
        }
        
    }


    /// <summary>
    /// Maps the draw to a tier where a higher value means an easier floor. The default range 1..6
    /// gives tiers 5..0. Trophy 55 drops value 6, so tier 0 never appears. Trophy 56 adds value 0,
    /// which gives tier 5 a second chance.
    /// </summary>
    private int GetModTier() {
        int min = 1;
        int max = 7;
        if (trop.CheckBonus(55)) {
            max = 6;
        }
        if (trop.CheckBonus(56)) {
            min = 0;
        }
        // With both trophies the draw covers 0 to 5, so case 0 and case 1 both give tier 5 and
        // tier 5 becomes twice as likely as each other tier.
        int t = UnityEngine.Random.Range(min, max);
        switch (t) {
            case 0:
                return 5;
            case 1:
                return 5;
            case 2:
                return 4;
            case 3:
                return 3;
            case 4:
                return 2;
            case 5:
                return 1;
            case 6:
                return 0;
            default:
                return 5;
        }
    }

    /// <summary>
    /// HP multiplier for a mod tier: tier 0 (hardest) multiplies HP by 6, tier 5 by 1; anything
    /// outside 0 to 5 gets 5.
    /// </summary>
    private int GetHPmod(int tier) {
        switch (tier) {
            case 0:
                return 6; //Impossible
            case 1:
                return 5; //Hells Embrace
            case 2:
                return 4;
            case 3:
                return 3;
            case 4:
                return 2;
            case 5:
                return 1; //Calm Spirit
            default:
                return 5;
        }
    }

    /// <summary>
    /// Damage multiplier for a mod tier, from 1.75 at tier 0 down to 1 at tier 5; other values get
    /// 1.5.
    /// </summary>
    private double GetDMGmod(int tier) {
        switch (tier) {
            case 0:
                return 1.75; //Impossible
            case 1:
                return 1.5; //Hells Embrace
            case 2:
                return 1.35;
            case 3:
                return 1.22;
            case 4:
                return 1.1;
            case 5:
                return 1f; //Calm Spirit
            default:
                return 1.5;
        }
    }

    /// <summary>
    /// Draws a speed value from the range for the tier, both ends included, and rounds it to two
    /// decimals: for example 1.2345 becomes 1.23. Tier 0 gives 0.2 to 0.4, tier 5 gives 2.6 to 5;
    /// other values get 0.1 to 0.5. The value becomes l.duration when the floor is fought.
    /// </summary>
    private float GetMobSpeed(int tier) {
        float low = 0.1f;
        float high = 5f;
        switch (tier) {
            case 0:
                low = 0.2f; //Impossible
                high = 0.4f;
                break;
            case 1:
                low = 0.5f; //Hells Embrace
                high = 0.8f;
                break;
            case 2:
                low = 0.8f;
                high = 1.1f;
                break;
            case 3:
                low = 1.2f;
                high = 1.5f;
                break;
            case 4:
                low = 1.6f;
                high = 2.5f;
                break;
            case 5:
                low = 2.6f;
                high = 5f;  //Pasturize
                break;
            default:
                low = 0.1f;
                high = 0.5f;
                break;
        }
        return Mathf.Round(UnityEngine.Random.Range(low, high) * 100f) / 100f;
    }


    /// <summary>
    /// Target count for a mod tier, 6 at tier 0 down to 1 at tier 5; other values get 5.
    /// </summary>
    private int GetMobTargets(int tier)
    {
        switch (tier)
        {
            case 0:
                return 6; //Impossible
            case 1:
                return 5;
            case 2:
                return 4;
            case 3:
                return 3;
            case 4:
                return 2;
            case 5:
                return 1; //A Measly task
            default:
                return 5;
        }
    }

    private string GetMaterialStr(int ID)
    {
        return sdb.ModsDataListMats[ID].NOMBRE;
    }

    

    /// <summary>
    /// Joins the names of up to three special mods with no separator, lowercasing the second and
    /// third; an ID of 0 is skipped, so a floor with only the first mod shows just that name.
    /// </summary>
    public string GetNameAfixes(int s1, int s2, int s3) {
        string temp = "";
        if (s1 != 0)
        {
            temp += sdb.ModsDataListT1[s1].NOMBRE;
        }
        if (s2 != 0)
        {
            temp += sdb.ModsDataListT2[s2].NOMBRE.ToLower();
        }
        if (s3 != 0)
        {
            temp += sdb.ModsDataListT3[s3].NOMBRE.ToLower();
        }
        return temp;
    }

    /// <summary>
    /// Adjective for a tier sum from 0 to 20, where a higher sum gives a better word; values
    /// outside that range give an empty string.
    /// </summary>
    private string GetNameQ(int Q) {
        switch (Q) {
            case 0:
                return "Hellish";
            case 1:
                return "Wretched";
            case 2:
                return "Ruined";
            case 3:
                return "Miserable";
            case 4:
                return "Shabby";
            case 5:
                return "Damaged";
            case 6:
                return "Worn";
            case 7:
                return "Old";
            case 8:
                return "Dirty";
            case 9:
                return "Unremarkable";
            case 10:
                return "Livable";
            case 11:
                return "Cozy";
            case 12:
                return "Lively";
            case 13:
                return "Beautiful";
            case 14:
                return "Upscale";
            case 15:
                return "Rich";
            case 16:
                return "Luxurious";
            case 17:
                return "Ornate";
            case 18:
                return "Magnificent";
            case 19:
                return "Royal";
            case 20:
                return "Heavenly";
            default:
                return "";
        }
    }

    /// <summary>
    /// Star string for a 0 to 5 tier; with col true it is wrapped in a colour tag, which needs rich
    /// text enabled on the target Text. Values outside 0 to 5 always return the grey coloured form,
    /// whatever col is.
    /// </summary>
    private string GetStars(int Q, bool col) {
        switch (Q)
        {
            case 0:
                if (col)
                {
                    return "<color=#757575>☆☆☆☆☆</color>";
                }
                return "☆☆☆☆☆";
            case 1:
                if (col)
                {
                    return "<color=#1C85CF>★☆☆☆☆</color>";
                }
                return "★☆☆☆☆";
            case 2:
                if (col)
                {
                    return "<color=#8C1CCF>★★☆☆☆</color>";
                }
                return "★★☆☆☆";
            case 3:
                if (col)
                {
                    return "<color=#599D17>★★★☆☆</color>";
                }
                return "★★★☆☆";
            case 4:
                if (col)
                {
                    return "<color=#A08B04>★★★★☆</color>";
                }
                return "★★★★☆";
            case 5:
                if (col)
                {
                    return "<color=#CF1C24>★★★★★</color>";
                }
                return "★★★★★";
            default:
                return "<color=#757575>☆☆☆☆☆</color>";
        }
    }

    /// <summary>
    /// Index tables for sprites: tierSprites and towerEstado are indexed by floor tier 0 to 5,
    /// towerBioma by material drop ID, and the three tower arrays by each mod's IMG value.
    /// </summary>
    public Sprite[] tierSprites, towerMats, tower1, tower2, tower3, mobImg, towerEstado, towerBioma;

    public Sprite[] nubes;
    public GameObject FloorMatPrefab, PisoPrefab, _floorContainer;
    public GameObject emptyFloorPrefab;

    public ChangeGradient changeGradientScript;

    

    /// <summary>
    /// Rebuilds the main floor column: one card per owned floor, then empty slots, with the
    /// "buySlot" child kept and moved last. Each card's info panel starts hidden and its fight
    /// button starts inactive.
    /// </summary>
    public void CreateFloorList() {

        //clear
        foreach (Transform child in _floorContainer.transform) {
            // The buy slot child is kept in place, and the container must have a child with that
            // exact name, or the Find near the end returns null.
            if (child.name != "buySlot") {
                Destroy(child.gameObject);
            }

            
        }

        double bonus_purp = p.eventDrop ? 1.5 : 1;
        double bonus_blue = p.luckBoBRdy ? 1.25 : 1;
        double bonus_red = p.godBoBRdy ? 1.5 : 1;
        double finalMod = bonus_purp * bonus_blue * bonus_red * der.specialBU * s.magnet * spawn.scannerMult * spawn.libraMulti * fLogic.farmFormBonus * trop.bonusExtra777;
        double finalQ = 0.1 * bonus_purp * bonus_blue * bonus_red;
        if (trop.CheckBonus(44) && finalQ < 1) {
            finalQ = 1;
        }

        int ancientBonus = (int)der.ancient + (int)s.replicate;

        foreach (FloorData f in FloorList)
        {
            GameObject go = Instantiate(PisoPrefab, _floorContainer.transform);

            int tierSum = f.HP_TIER + f.DMG_TIER + f.SPEED_TIER + f.TARGET_TIER;
            int floorTier = GetFloorTier(tierSum);

            // The biome sprite is looked up by the material drop ID itself, so towerBioma needs an
            // entry for every material ID that can be rolled.
            go.transform.Find("bioma").GetComponent<Image>().sprite = towerBioma[f.DROP1];

            go.transform.Find("infoPanel/tier").GetComponent<Image>().sprite = tierSprites[floorTier];
            // Example name: with first mod name "Gob", no other mods, tier sum 13 and material
            // name "Stone" at q4, the label is "Gob's Beautiful Stone q4".
            go.transform.Find("infoPanel/nombre").GetComponent<Text>().text = GetNameAfixes(f.DROP2, f.DROP3, f.DROP4) + "'s " + GetNameQ(tierSum) + " " + sdb.ModsDataListMats[f.DROP1].NOMBRE + " q" + f.QUALITY;
            go.transform.Find("infoPanel").GetComponent<Image>().color = GetTowerFondoColor(floorTier);

            go.transform.Find("infoPanel/MobImg").GetComponent<Image>().sprite = l.mobImg[f.MOB_IMG];
            go.transform.Find("infoPanel/chikara").GetComponent<Text>().text = bn.DoubleNoDec(Math.Floor((Math.Pow(floorTier * f.QUALITY, 2) + spawn.BnLExtra + spawn.form2extraChikara) * der.chikaraBU * s.towerExtraChikara * trop.bonusExtraChikara)) + " Chikara";

            go.transform.Find("infoPanel/starsT").GetComponent<Text>().text = GetStars(floorTier, true);

            go.transform.Find("estado").GetComponent<Image>().sprite = towerEstado[floorTier];

            //fightbutton
            Button button = go.transform.Find("showInfo/FightButton").GetComponent<Button>();
            // The lambda captures this loop's floor, so each button fights its own card's floor
            // even after the list changes.
            button.onClick.AddListener(() => FightFloor(f));
            button.gameObject.SetActive(false);

            Text text = go.transform.Find("infoPanel/TextInfo").GetComponent<Text>();
            text.text = string.Format("{0,-8}{1,-15}\n", GetStars(f.HP_TIER, false), "HP: " + bn.DoubleNoDec(f.HP));
            text.text += string.Format("{0,-8}{1,-15}\n", GetStars(f.DMG_TIER, false), "DMG: " + f.DMG);
            text.text += string.Format("{0,-8}{1,-15}\n", GetStars(f.SPEED_TIER, false), "SPD: " + bn.Double2dec(f.SPEED) + "s");
            text.text += string.Format("{0,-8}{1,-15}\n", GetStars(f.TARGET_TIER, false), "TGT: " + f.TARGET);

            //drops
            GameObject drops = go.transform.Find("infoPanel/drops").gameObject;
            GameObject mat = Instantiate(FloorMatPrefab, drops.transform);
            mat.GetComponent<Image>().sprite = towerMats[sdb.ModsDataListMats[f.DROP1].IMG];
            mat.GetComponentInChildren<Text>().text = bn.DoubleNoDec(sdb.ModsDataListMats[f.DROP1].CANTIDAD * (ach.floorqMats / 100d + 1) * f.QUALITY * der.materialsBU * spawn.spoilMulti * trop.bonusToweMatDropAm) + "/" + finalQ + "%";
            GameObject t1 = Instantiate(FloorMatPrefab, drops.transform);
            t1.GetComponentInChildren<Text>().text = sdb.ModsDataListT1[f.DROP2].CANTIDAD + ancientBonus + "/" + bn.Double3dec(0.1 * finalMod) + "%";
            t1.GetComponent<Image>().sprite = tower1[sdb.ModsDataListT1[f.DROP2].IMG];
            if (f.DROP3 > 0)
            {
                GameObject t2 = Instantiate(FloorMatPrefab, drops.transform);
                t2.GetComponent<Image>().sprite = tower2[sdb.ModsDataListT2[f.DROP3].IMG];
                t2.GetComponentInChildren<Text>().text = sdb.ModsDataListT2[f.DROP3].CANTIDAD + ancientBonus + "/" + bn.Double3dec(f.DROP3_CHANCE * finalMod) + "%";
            }
            
            if (f.DROP4 > 0)
            {
                GameObject t3 = Instantiate(FloorMatPrefab, drops.transform);
                t3.GetComponent<Image>().sprite = tower3[sdb.ModsDataListT3[f.DROP4].IMG];
                t3.GetComponentInChildren<Text>().text = sdb.ModsDataListT3[f.DROP4].CANTIDAD + ancientBonus + "/" + bn.Double3dec(f.DROP4_CHANCE * finalMod) + "%";
            }

            go.transform.Find("infoPanel").gameObject.SetActive(false);
        }



        int EMPTY_FLOORS = (int)m.GameDataList[0].PISOS - FloorList.Count();
        for (int i = 0; i < EMPTY_FLOORS; i++) {
            //emptyFloorPrefab
            GameObject go = Instantiate(emptyFloorPrefab, _floorContainer.transform);
            go.name = "EmptyFloor";

        }

        _floorContainer.transform.Find("buySlot").transform.SetAsLastSibling();

        // Invoke looks the method up by name after one second, so renaming InvokedGradient breaks
        // the call without a compile error.
        Invoke("InvokedGradient", 1);
    }

    void InvokedGradient() {
        changeGradientScript.Cambiar();
    }

    /// <summary>
    /// Starts a fight against an owned floor unless a leader fight is running. The floor is stored
    /// in fightingFloorData so ReplaceFloor can detect that it is being replaced; rest ends, map
    /// navigation is hidden, mob spawning restarts, and the floor's speed becomes the level
    /// duration.
    /// </summary>
    private void FightFloor(FloorData f) {
        if (!l.fightingBoss) {
            fightingFloorData = f;

            fightingFloor = true;
            l.resting = false;
            l.CheckRestFire();
            l.nextB.SetActive(false);
            l.prevB.SetActive(false);
            m.invocando = true;
            m.InvokedMobSpawn(m.spawnTime);
            l.duration = (float)fightingFloorData.SPEED;
            l.totalTime = 0;
            butt.CerrarMenus();
            mLogic.ShowCurrentLocation();
        }
        else {
            m.ShowNotification("You are fighting a Leader!", false);
        }
    }

    public bool fightingFloor = false;
    public FloorData fightingFloorData;
    /// <summary>
    /// Floor tier of any floor, using the same sum-and-fold rule as the views.
    /// </summary>
    public int GetTotalTier(FloorData f) {
        int tierSum = f.HP_TIER + f.DMG_TIER + f.SPEED_TIER + f.TARGET_TIER;
        return GetFloorTier(tierSum);
    }

    /// <summary>
    /// Background colour per floor tier 0 to 5; anything else gets a neutral grey.
    /// </summary>
    private Color32 GetTowerFondoColor(int t) {
        switch (t) {
            case 0:
                return new Color32(230, 230, 230, 255);
            case 1:
                return new Color32(200, 240, 255, 255);
            case 2:
                return new Color32(225, 200, 255, 255);
            case 3:
                return new Color32(215, 255, 215, 255);
            case 4:
                return new Color32(255, 255, 200, 255);
            case 5:
                return new Color32(255, 180, 180, 255);
            default:
                return new Color32(200, 200, 200, 255);
        }
    }

    /// <summary>
    /// Folds a tier sum of 0 to 20 into a floor tier: 0 to 2 give 0, 3 to 6 give 1, 7 to 10 give 2,
    /// 11 to 14 give 3, 15 to 18 give 4, 19 and 20 give 5. For example a sum of 13 gives tier 3.
    /// Values outside 0 to 20 give 1.
    /// </summary>
    public int GetFloorTier(int t) {
        switch (t) {
            case 0:
                return 0;
            case 1:
                return 0;
            case 2:
                return 0;
            case 3:
                return 1;
            case 4:
                return 1;
            case 5:
                return 1;
            case 6:
                return 1;
            case 7:
                return 2;
            case 8:
                return 2;
            case 9:
                return 2;
            case 10:
                return 2;
            case 11:
                return 3;
            case 12:
                return 3;
            case 13:
                return 3;
            case 14:
                return 3;
            case 15:
                return 4;
            case 16:
                return 4;
            case 17:
                return 4;
            case 18:
                return 4;
            case 19:
                return 5;
            case 20:
                return 5;
            default:
                return 1;
        }
    }

    /// <summary>
    /// Refills all four mod pools from the static tables, keeping mods whose UNLOCK is at most
    /// FLOOR_LVL. New lists are built each call, so callers holding the old lists keep stale
    /// copies.
    /// </summary>
    public void UpdateTempList() {
        double tempLimit = m.GameDataList[0].FLOOR_LVL;

        ModsMatsTempList = new List<ModsData>();
        ModsSpecial1TempList = new List<ModsData>();
        ModsSpecial2TempList = new List<ModsData>();
        ModsSpecial3TempList = new List<ModsData>();
        foreach (ModsData mod in sdb.ModsDataListMats) {
            if (mod.UNLOCK <= tempLimit) {
                ModsMatsTempList.Add(mod);
            }
        }

        foreach (ModsData mod in sdb.ModsDataListT1) {
            if (mod.UNLOCK <= tempLimit) {
                ModsSpecial1TempList.Add(mod);
            }
        }

        foreach (ModsData mod in sdb.ModsDataListT2)
        {
            if (mod.UNLOCK <= tempLimit)
            {
                ModsSpecial2TempList.Add(mod);
            }
        }

        foreach (ModsData mod in sdb.ModsDataListT3)
        {
            if (mod.UNLOCK <= tempLimit)
            {
                ModsSpecial3TempList.Add(mod);
            }
        }
    }

    public GameObject towerBlockGO;

    public List<GameObject> TowerDismantleSortList = new List<GameObject>();
    /// <summary>
    /// Opens the tower by spending pin 144. It needs at least one of that pin, the confirm flag,
    /// and a still locked tower; an already unlocked tower makes it do nothing. The placed pin
    /// object named "Pin_144" is removed, the tower gets its first slot (PISOS = 1), the Steam
    /// achievement is set, the blocker is hidden and everything is saved.
    /// </summary>
    public void UnlockTower() {

        if (sdb.NewPins[144].AM > 0)
        {
            if (s.confirmDismantle)
            {
                if (!m.GameDataList[0].TOWER_UNLOCKED)
                {
                    bool removed = false;
                    // The stored count alone is not enough: a matching object must also exist in
                    // the pin container, otherwise the error popup is shown and nothing changes.
                    foreach (Transform child in spawn.container.transform)
                    {
                        if (child.name == "Pin_144")
                        {
                            m.GameDataList[0].TOWER_UNLOCKED = true;
                            Steamworks.SteamUserStats.SetAchievement("tower");
                            m.GameDataList[0].PISOS = 1;
                            m.OwnedList.Remove(child.gameObject);
                            sdb.NewPins[144].AM--;
                            Destroy(child.gameObject);
                            CheckinTowerUnlocked();
                            spawn.GetPinsOcupados();
                            removed = true;

                            // Progress is updated and all data saved before the loop breaks, so
                            // only one key is spent even if several match.
                            ach.UpdateProgress(false, "towerf");
                            sl.SaveAll();
                            break;
                        }
                    }

                    if (!removed)
                    {
                        m.ShowPopUp("Error. Key not found.");
                    }

                }
            }
            else
            {
                m.ShowNotification("C + Click again to open it!", false);
            }
        }
        else
        {
            m.ShowNotification("You dont have the Key", false);
        }
    }

    /// <summary>
    /// Hides the tower blocker exactly when the tower is unlocked; called after unlocking and
    /// usable after loading.
    /// </summary>
    public void CheckinTowerUnlocked()
    {
        if(m.GameDataList[0].TOWER_UNLOCKED)
        {
            towerBlockGO.SetActive(false);
        }
        else
        {
            towerBlockGO.SetActive(true);
        }
    }

    public Text matTxt, spec1Txt, spec2Txt, spec3Txt;

    /// <summary>
    /// Rebuilds the four drop tables as text, grouped by unlock quality 0 to 19. Mods with ID 0 or
    /// an unlock quality of 20 or more are never listed. Entries at or below the current FLOOR_LVL
    /// are shown in green with amount and item; higher ones are shown in red with question marks.
    /// </summary>
    public void GetDropsList()
    {
        matTxt.text = "MATERIALS\n-------------------------\n";
        spec1Txt.text = "TIER 1 (0.1% chance)\n-------------------------\n";
        spec2Txt.text = "TIER 2 (0.1% to 0.14% chance)\n-------------------------\n";
        spec3Txt.text = "TIER 3 (0.1% to 0.2% chance)\n-------------------------\n";

        double q = m.GameDataList[0].FLOOR_LVL;

        // The outer loop runs over quality so entries are sorted by unlock level, then by their
        // order in the table.
        for (int i = 0; i < 20; i++)
        {
            foreach (ModsData mod in sdb.ModsDataListMats)
            {
                if (mod.ID >  0 && mod.UNLOCK == i)
                {
                    if (i <= q)
                    {
                        matTxt.text += string.Format("<color=#006100>{0,-5}{1,-9}{2,-15}</color>\n", "q" + i, "x" + bn.DoubleNoDec(mod.CANTIDAD), mod.ITEM);
                    }
                    else {
                        matTxt.text += string.Format("<color=#AE0000>{0,-5}{1,-9}{2,-15}</color>\n", "q" + i, "????", "??????????");
                    }
                }
            }
        }

        for (int i = 0; i < 20; i++)
        {
            foreach (ModsData mod in sdb.ModsDataListT1)
            {
                if (mod.ID > 0 && mod.UNLOCK == i)
                {
                    if (i <= q)
                    {
                        spec1Txt.text += string.Format("<color=#006100>{0,-5}{1,-5}{2,-15}</color>\n", "q" + i, "x" + mod.CANTIDAD.ToString(), mod.ITEM);
                    }
                    else
                    {
                        spec1Txt.text += string.Format("<color=#AE0000>{0,-5}{1,-5}{2,-15}</color>\n", "q" + i, "????", "??????????");
                    }
                }
            }
        }

        for (int i = 0; i < 20; i++)
        {
            foreach (ModsData mod in sdb.ModsDataListT2)
            {
                if (mod.ID > 0 && mod.UNLOCK == i)
                {
                    if (i <= q)
                    {
                        spec2Txt.text += string.Format("<color=#006100>{0,-5}{1,-5}{2,-15}</color>\n", "q" + i, "x" + mod.CANTIDAD.ToString(), mod.ITEM);
                    }
                    else
                    {
                        spec2Txt.text += string.Format("<color=#AE0000>{0,-5}{1,-5}{2,-15}</color>\n", "q" + i, "????", "??????????");
                    }
                }
            }
        }

        for (int i = 0; i < 20; i++)
        {
            foreach (ModsData mod in sdb.ModsDataListT3)
            {
                if (mod.ID > 0 && mod.UNLOCK == i)
                {
                    if (i <= q)
                    {
                        spec3Txt.text += string.Format("<color=#006100>{0,-5}{1,-5}{2,-15}</color>\n", "q" + i, "x" + mod.CANTIDAD.ToString(), mod.ITEM);
                    }
                    else
                    {
                        spec3Txt.text += string.Format("<color=#AE0000>{0,-5}{1,-5}{2,-15}</color>\n", "q" + i, "????", "??????????");
                    }
                }
            }
        }
    }

    public GameObject dropListGO;
    /// <summary>
    /// Toggles the drop list, rebuilding its text on each open so newly reached qualities are
    /// revealed.
    /// </summary>
    public void ShowDropsList()
    {
        if(dropListGO.activeInHierarchy)
        {
            dropListGO.SetActive(false);
        }
        else if(!dropListGO.activeInHierarchy)
        {
            GetDropsList();
            dropListGO.SetActive(true);
        }
    }

    /// <summary>
    /// A FLOOR_SEED of 0 means no seed yet: a new one from 1 to 99,999,999 is drawn and its step
    /// reset. RandomContinuous is then set up with the stored seed either way.
    /// </summary>
    public void GenerateFloorSeed()
    {
        if (m.GameDataList[0].FLOOR_SEED == 0)
        {
            m.GameDataList[0].FLOOR_SEED = UnityEngine.Random.Range(1, 100000000);
            m.GameDataList[0].FLOOR_SEED_STEP = 0;
        }
        RandomContinuous.Init((int)m.GameDataList[0].FLOOR_SEED); 
    }

    /// <summary>
    /// Draws from one of two persistent streams: "alchemy" uses RANDOM_SEED and RANDOM_STEP,
    /// "tower" uses FLOOR_SEED and FLOOR_SEED_STEP. The stream's step is increased after each draw,
    /// so the next call passes a new step; any other seed string passes 0 for both and advances
    /// nothing.
    /// </summary>
    public int GetRandomInt(string seed, int min, int max)
    {
        int n = 0;
        int step = 0;
        if (seed == "alchemy")
        {
            n = (int)m.GameDataList[0].RANDOM_SEED;
            step = (int)m.GameDataList[0].RANDOM_STEP;
        }
        else if (seed == "tower")
        {
            n = (int)m.GameDataList[0].FLOOR_SEED;
            step = (int)m.GameDataList[0].FLOOR_SEED_STEP;
        }


        var value = RandomContinuous.SeedInt(n, step, min, max);


        if (seed == "alchemy")
        {
            m.GameDataList[0].RANDOM_STEP++;
        }
        else if (seed == "tower")
        {
            m.GameDataList[0].FLOOR_SEED_STEP++;
        }

        return value;

    }

    /// <summary>
    /// Float version of GetRandomInt with the same stream choice and step increase.
    /// </summary>
    public float GetRandomFloat(string seed, float min, float max)
    {
        int n = 0;
        int step = 0;
        if (seed == "alchemy")
        {
            n = (int)m.GameDataList[0].RANDOM_SEED;
            step = (int)m.GameDataList[0].RANDOM_STEP;
        }
        else if(seed == "tower")
        {
            n = (int)m.GameDataList[0].FLOOR_SEED;
            step = (int)m.GameDataList[0].FLOOR_SEED_STEP;
        }

        float value = RandomContinuous.SeedFloat(n, step, min, max);

        if (seed == "alchemy")
        {
            m.GameDataList[0].RANDOM_STEP++;
        }
        else if (seed == "tower")
        {
            m.GameDataList[0].FLOOR_SEED_STEP++;
        }
        return value;
    }

    public GameObject buySlotMenu, buySlotSelected;

    /// <summary>
    /// Opens the buy-slot menu and refreshes the list of pins that can be dismantled.
    /// </summary>
    public void ShowBuySlot() {
        buySlotMenu.SetActive(true);

        CreateTowerDismantelPinsList();
    }

    public void HideBuySlot() {
        buySlotMenu.SetActive(false);
    }

    public void ShowBuySlotSelected() {
        buySlotSelected.SetActive(true);
    }

    public void HideBuySlotSelected() {
        buySlotSelected.SetActive(false);
    }

    public GameObject TowerDismantleContainer;
    public GameObject towerDismantlePinprefab;
    /// <summary>
    /// Lists each placed pin whose ID is one of six key pins as a button worth a fixed number of
    /// key fragments, 5 for pin 32 up to 350 for pin 242. Trophy 60 adds 10%, rounded down: 13
    /// becomes 14. The buttons are named by pin ID and then ordered by that number.
    /// </summary>
    public void CreateTowerDismantelPinsList()
    {
        foreach (Transform child in TowerDismantleContainer.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in spawn.container.transform)
        {
            int pinID = child.GetComponent<PinInformation>().PIN_ID;
            if (new int[] { 32, 144, 178, 240, 241, 242 }.Contains(pinID))
            {

                int kf = 0;
                switch (pinID) {
                    case 32:
                        kf = 5;
                        break;
                    case 144:
                        kf = 13;
                        break;
                    case 178:
                        kf = 30;
                        break;
                    case 240:
                        kf = 65;
                        break;
                    case 241:
                        kf = 150;
                        break;
                    case 242:
                        kf = 350;
                        break;
                }
                if (trop.CheckBonus(60)) {
                    kf = Mathf.FloorToInt(kf * 1.1f);
                }

                GameObject go = Instantiate(towerDismantlePinprefab, TowerDismantleContainer.transform);
                go.name = pinID + "";
                go.transform.Find("Image").GetComponent<Image>().sprite = spawn.PinsImages[pinID];
                go.transform.Find("Image/Text").GetComponent<Text>().text = "x" + kf + " KF";
                // pinID, go and kf are declared inside the loop body, so each button keeps its own
                // values.
                go.GetComponent<Button>().onClick.AddListener(() => RomperSlotPin(pinID, go, kf));
            }
        }

        TowerDismantleSortList = new List<GameObject>();
        foreach (Transform child in TowerDismantleContainer.transform)
        {
            TowerDismantleSortList.Add(child.gameObject);
        }
        // Names are parsed as numbers so pin 32 sorts before 144; a plain string sort would put
        // "144" first.
        TowerDismantleSortList = TowerDismantleSortList.OrderBy(go => Int32.Parse(go.name)).ToList();
        for (int i = 0; i < TowerDismantleSortList.Count; i++)
        {
            TowerDismantleSortList[i].transform.SetSiblingIndex(i);
        }
    }

    /// <summary>
    /// Dismantles one placed pin with the given ID when the confirm flag is set: the first matching
    /// object is removed from the owned list and destroyed together with its list button, the
    /// stored count drops by one and am key fragments are added.
    /// </summary>
    private void RomperSlotPin(int id, GameObject pin, int am)
    {
        if (s.confirmDismantle)
        {
            foreach (Transform child in spawn.container.transform)
            {
                if (child.GetComponent<PinInformation>().PIN_ID == id)
                {
                    m.OwnedList.Remove(child.gameObject);
                    Destroy(child.gameObject);
                    Destroy(pin.gameObject);
                    sdb.NewPins[id].AM--;
                    m.GameDataList[0].KF += am;
                    UpdateKFtext();
                    break;
                }
            }
        }
        else
        {
            m.ShowNotification("Hold C + Click to dismantle", false);
        }
    }

    public Text KFtext;

    /// <summary>
    /// Shows owned slots, key fragments and the price of the next slot.
    /// </summary>
    public void UpdateKFtext()
    {
        KFtext.text = string.Format("{0,-15}{1,-9}\n", "Floor Slots: ", m.GameDataList[0].PISOS);
        KFtext.text += string.Format("{0,-15}{1,-9}\n", "Key Fragments: ", m.GameDataList[0].KF);
        KFtext.text += string.Format("{0,-15}{1,-9}\n", "Next Cost:", bn.DoubleNoDec(GetFloorCost()) + " KF");
    }

    /// <summary>
    /// Slot price doubles with each slot owned: 30 * 2^(PISOS - 1), so 1 slot gives 30, 2 give 60,
    /// 4 give 240.
    /// </summary>
    private int GetFloorCost()
    {
        return (int)(30 * Mathf.Pow(2, m.GameDataList[0].PISOS - 1));
    }

    /// <summary>
    /// Buys one slot when enough key fragments are held. The floor column is rebuilt so the new
    /// empty slot appears; otherwise the missing amount is shown.
    /// </summary>
    public void BuyTowerSlot()
    {
        int cost = GetFloorCost();
        if (m.GameDataList[0].KF >= cost)
        {
            m.GameDataList[0].KF -= cost;
            m.GameDataList[0].PISOS++;
            CreateFloorList();
            UpdateKFtext();
            m.ShowNotification("Congratulations! Now get a Floor.", true);

            ach.UpdateProgress(false, "towerf");
            HideBuySlot();
        }
        else
        {
            m.ShowNotification("You need " + (cost - m.GameDataList[0].KF) + " more Key Fragments" , false);
        }
    }

    
    //Tower hidden drop Calcular
    public Scrollbar qSB, tSB;
    public Text HiddenDropResultText;
    public Text qText, tText;
    /// <summary>
    /// Preview calculator for the hidden drop chance. A scrollbar value of 0 to 1 times 49,
    /// rounded, plus 1 gives quality 1 to 50; the tier scrollbar times 5 gives 0 to 5. The result
    /// is 0.01% * (1 + Q / 10) * (1 + T / 10); for Q 50 and T 5 that is 0.01 * 6 * 1.5 = 0.09%.
    /// </summary>
    public void CalculateHiddenDrop() 
    {
        int q = 49;
        int t = 5;

        int Q = Mathf.RoundToInt(qSB.value / (1f / q)) + 1;
        int T = Mathf.RoundToInt(tSB.value / (1f / t));

        qText.text = "QUALITY " + Q;
        tText.text = "TIER " + T;

        HiddenDropResultText.text = bn.Double3dec(0.01 * (Q / 10d + 1) * (T / 10d + 1)) + "%";

    }

    //Animation Expedition
    public GameObject[] expeditionAnimationStars;
    public GameObject animationStarsContainer;
    /// <summary>
    /// Keeps the last count, so a tier outside 0 to 5 repeats the previous animation size.
    /// </summary>
    private int numeroEstrellas = 10;
    /// <summary>
    /// Spawns star objects for a roll: none for tier 0, rising to 100 for tier 5. Each star is a
    /// random one of the first eight prefabs placed at a random local point within ±190 by ±60 in
    /// the container; ShowRollFloorWindo destroys them when the window closes.
    /// </summary>
    public void ExpeditionAnimationExecute(int tier)
    {
        switch (tier)
        {
            case 0:
                numeroEstrellas = 0;
                break;

            case 1:
                numeroEstrellas = 5;
                break;

            case 2:
                numeroEstrellas = 10;
                break;

            case 3:
                numeroEstrellas = 20;
                break;

            case 4:
                numeroEstrellas = 40;
                break;

            case 5:
                numeroEstrellas = 100;
                break;
        }

        for (int i = 0; i < numeroEstrellas; i++)
        {
            

            // The upper bound 8 is exclusive, so expeditionAnimationStars needs at least eight
            // entries.
            int index = UnityEngine.Random.Range(0, 8);

            var star = Instantiate(expeditionAnimationStars[index], animationStarsContainer.transform);


            float x = UnityEngine.Random.Range(-190f, 190f);
            float y = UnityEngine.Random.Range(-60f, 60f);

        

            star.transform.localPosition = new Vector2(x,y);
        }
    }
}
