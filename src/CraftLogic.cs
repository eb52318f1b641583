using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Crafting: the recipe panel, starting a craft, its timer and its completion (chest 300 + ID).
/// FINISH_TIME is server time in Unix seconds, like LAST_SAVE.
/// </summary>
public class CraftLogic : MonoBehaviour
{
    private Main m;
    private StaticDataBase sdb;
    private BigNumbers bn;
    private Chests ch;
    private Levels l;
    private SaveLoad sl;
    private PlayFabConnect p;
    private Trophies trop;
    private ButtonsFunctions butt;

    /// <summary>
    /// On/off sprites of the option toggles: [0] off, [1] on. EventSkin re-skins them.
    /// </summary>
    public Sprite[] activatedImg;
    public Image showCompletedCraft;
    public CanvasGroup newCraftCG;

    public GameObject craftPrefab;
    public GameObject _craftContainer;
    public Text slotsLeftText;
    /// <summary>
    /// Chance in % that a completed craft is critical and gives its chest twice.
    /// </summary>
    public float critChance = 5f;

    [HideInInspector] public bool hideRewardGO;
    [HideInInspector] public bool showDoubleCraft;
    [HideInInspector] public bool yaUpdated;
    /// <summary>
    /// True once CreateCraftList has run after the load; until then no craft is checked or started.
    /// </summary>
    [HideInInspector] public bool checkCready;
    [HideInInspector] public int criticalID;
    /// <summary>
    /// Crafts running at the same time.
    /// </summary>
    [HideInInspector] public int craftSim;

    GameObject chestPanelGO;
    List<GameObject> craftsGO = new List<GameObject>();
    // Server time at the last sync and the game time it was taken at.
    double serverTime;
    float serverSync;

    private void Awake()
    {
        GameObject scripts = GameObject.Find("Scripts");
        m = scripts.GetComponent<Main>();
        sdb = scripts.GetComponent<StaticDataBase>();
        bn = scripts.GetComponent<BigNumbers>();
        ch = scripts.GetComponent<Chests>();
        l = scripts.GetComponent<Levels>();
        sl = scripts.GetComponent<SaveLoad>();
        p = scripts.GetComponent<PlayFabConnect>();
        trop = scripts.GetComponent<Trophies>();
        butt = scripts.GetComponent<ButtonsFunctions>();

        // Same object Chests keeps; Chests.Start deactivates it, so it is found here.
        chestPanelGO = GameObject.Find("ChestPanel");
    }

    private void Start()
    {
        StartCoroutine(CraftTimer());
    }

    /// <summary>
    /// Load-time: builds one entry per recipe, counts the running crafts and unlocks recipes. Call
    /// it once the saved data is loaded (also for a new game). Crafts that finished while the game
    /// was closed complete on the next tick.
    /// </summary>
    public async void CreateCraftList()
    {
        await SyncServerTime();

        foreach (Transform child in _craftContainer.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        craftsGO = new List<GameObject>();

        foreach (CraftsData c in sdb.CraftsDataList.OrderBy(x => x.ORDEN))
        {
            if (c.ID > 0)
            {
                GameObject g = Instantiate(craftPrefab, _craftContainer.transform);
                g.name = c.ID.ToString();
                g.transform.Find("Nombre").GetComponent<Text>().text = c.NAME;
                g.transform.Find("Img").GetComponent<Image>().sprite = ch.rewImages[c.IMG];
                int id = c.ID;
                g.transform.Find("Start").GetComponent<Button>().onClick.AddListener(() => StartCraft(id));
                craftsGO.Add(g);
            }
        }

        craftSim = 0;
        foreach (CraftsDataSave c in sdb.CraftsDataSaveList)
        {
            if (c.IS_CRAFTING)
            {
                craftSim++;
            }
        }

        checkCready = true;
        UpdateCraftsUnlocked();
        UpdateCraftingSlotsLeftText();
    }

    async System.Threading.Tasks.Task SyncServerTime()
    {
        var t = await PlayFabStaticStuff.GetServerTime();
        serverTime = t;
        serverSync = Time.time;
    }

    double GetNow()
    {
        return serverTime + (Time.time - serverSync);
    }

    /// <summary>
    /// Unlocks the recipes whose MAP_REQ the player has reached. A recipe named as another's
    /// NEXT_CRAFT also waits until that one has been completed once.
    /// </summary>
    public void UpdateCraftsUnlocked()
    {
        bool nuevo = false;
        foreach (CraftsData c in sdb.CraftsDataList)
        {
            if (c.ID > 0 && !sdb.CraftsDataSaveList[c.ID].UNLOCKED && c.MAP_REQ <= m.GetMaxMap())
            {
                bool prevDone = true;
                foreach (CraftsData prev in sdb.CraftsDataList)
                {
                    if (prev.ID > 0 && prev.NEXT_CRAFT == c.ID && sdb.CraftsDataSaveList[prev.ID].TIMES_COMPLETED_TOTAL == 0)
                    {
                        prevDone = false;
                    }
                }

                if (prevDone)
                {
                    sdb.CraftsDataSaveList[c.ID].UNLOCKED = true;
                    nuevo = true;
                }
            }
        }

        if (nuevo)
        {
            newCraftCG.alpha = 1f;
        }
        UpdateCraftEntries();
    }

    /// <summary>
    /// One slot with the Craft I pin (71), one more with the paid extra slot.
    /// </summary>
    public int GetCraftSlots()
    {
        int slots = 0;
        if (sdb.NewPins[71].AM > 0)
        {
            slots++;
        }
        if (p.extraCraftRdy)
        {
            slots++;
        }
        return slots;
    }

    public void UpdateCraftingSlotsLeftText()
    {
        slotsLeftText.text = "Slots left: " + (GetCraftSlots() - craftSim) + " / " + GetCraftSlots();
    }

    int[] GetMatIDs(CraftsData c)
    {
        return new int[] { c.MAT_1_ID, c.MAT_2_ID, c.MAT_3_ID, c.MAT_4_ID, c.MAT_5_ID };
    }

    double[] GetMatAms(CraftsData c)
    {
        // The Unicorn Horn trophy lowers every amount (bonusCraftCost 0.8).
        return new double[] { c.MAT_1_AM * trop.bonusCraftCost, c.MAT_2_AM * trop.bonusCraftCost, c.MAT_3_AM * trop.bonusCraftCost, c.MAT_4_AM * trop.bonusCraftCost, c.MAT_5_AM * trop.bonusCraftCost };
    }

    string GetMatsText(CraftsData c)
    {
        int[] ids = GetMatIDs(c);
        double[] ams = GetMatAms(c);
        List<string> s = new List<string>();
        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i] > 0)
            {
                s.Add(sdb.MatsDataList[ids[i]].NOMBRE + " x" + bn.DoubleNoDec(ams[i]));
            }
        }
        return string.Join("\n", s);
    }

    /// <summary>
    /// Start button of a recipe entry.
    /// </summary>
    public void StartCraft(int id)
    {
        CraftsData c = sdb.CraftsDataList[id];
        CraftsDataSave cs = sdb.CraftsDataSaveList[id];

        if (!checkCready || !cs.UNLOCKED || cs.IS_CRAFTING || (!c.REPETIBLE && cs.TIMES_COMPLETED > 0))
        {
            return;
        }

        int[] ids = GetMatIDs(c);
        double[] ams = GetMatAms(c);
        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i] > 0 && sdb.MaterialsList[ids[i]].CANTIDAD < ams[i])
            {
                m.ShowNotification("Not enough " + sdb.MatsDataList[ids[i]].NOMBRE + " to craft " + c.NAME + "!", false);
                return;
            }
        }

        if (craftSim >= GetCraftSlots())
        {
            m.ShowNotification("No free crafting slot!", false);
            return;
        }

        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i] > 0)
            {
                sdb.MaterialsList[ids[i]].CANTIDAD -= ams[i];
                l.UpdateUnMat(ids[i]);
            }
        }

        cs.FINISH_TIME = GetNow() + c.CRAFT_TIME;
        cs.IS_CRAFTING = true;
        craftSim++;
        UpdateCraftingSlotsLeftText();
        UpdateCraftEntries();
        sl.SaveSome();
    }

    /// <summary>
    /// Once a second: completes the crafts whose FINISH_TIME is reached, one at a time while no
    /// other chest is on screen, and refreshes the open panel.
    /// </summary>
    IEnumerator CraftTimer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (checkCready)
            {
                if (Time.time - serverSync > 60f)
                {
                    _ = SyncServerTime();
                }

                foreach (CraftsDataSave cs in sdb.CraftsDataSaveList)
                {
                    if (cs.IS_CRAFTING && GetNow() >= cs.FINISH_TIME && !chestPanelGO.activeSelf)
                    {
                        CompleteCraft(cs.ID);
                    }
                }

                if (butt.craftCG.alpha == 1)
                {
                    newCraftCG.alpha = 0f;
                    UpdateCraftEntries();
                }
            }
        }
    }

    /// <summary>
    /// Counts the craft first (the chest cases call CheckProgressUnlocks, which reads
    /// TIMES_COMPLETED_TOTAL), then shows its chest, or claims it at once when
    /// SHOW_COMPLETED_CRAFTS is off. The chest claim saves.
    /// </summary>
    void CompleteCraft(int id)
    {
        CraftsData c = sdb.CraftsDataList[id];
        CraftsDataSave cs = sdb.CraftsDataSaveList[id];

        cs.IS_CRAFTING = false;
        cs.FINISH_TIME = 0;
        craftSim--;
        cs.TIMES_COMPLETED++;
        cs.TIMES_COMPLETED_TOTAL++;
        m.GameDataList[0].TOTAL_CRAFTS++;

        // NEXT_CRAFT waits for this one.
        if (c.NEXT_CRAFT > 0)
        {
            UpdateCraftsUnlocked();
        }

        bool critical = Utilities.RandomFloat(critChance);

        if (m.GameDataList[0].SHOW_COMPLETED_CRAFTS)
        {
            if (critical)
            {
                // Chests.CloseChest opens the same chest again.
                criticalID = id;
                showDoubleCraft = true;
            }
            ch.SpawnChest(300 + id, 0, c.IMG, "Craft completed!", c.FRASE);
        }
        else
        {
            // A critical craft is claimed twice
            for (int n = critical ? 2 : 1; n > 0; n--)
            {
                ch.autochestID = 300 + id;
                hideRewardGO = true;
                ch.ClaimChest();
            }
        }

        UpdateCraftingSlotsLeftText();
        UpdateCraftEntries();
    }

    void UpdateCraftEntries()
    {
        foreach (GameObject g in craftsGO)
        {
            int id = int.Parse(g.name);
            CraftsData c = sdb.CraftsDataList[id];
            CraftsDataSave cs = sdb.CraftsDataSaveList[id];

            g.SetActive(cs.UNLOCKED);
            if (!cs.UNLOCKED)
            {
                continue;
            }

            // Amounts follow bonusCraftCost, which the trophies change.
            g.transform.Find("Mats").GetComponent<Text>().text = GetMatsText(c);
            Text tiempo = g.transform.Find("Tiempo").GetComponent<Text>();
            GameObject start = g.transform.Find("Start").gameObject;
            if (cs.IS_CRAFTING)
            {
                tiempo.text = Utilities.TimeFormatHMS(System.Math.Max(0d, cs.FINISH_TIME - GetNow()));
                start.SetActive(false);
            }
            else if (!c.REPETIBLE && cs.TIMES_COMPLETED > 0)
            {
                tiempo.text = "Completed";
                start.SetActive(false);
            }
            else
            {
                tiempo.text = Utilities.TimeFormatHMS(c.CRAFT_TIME);
                start.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Options toggle: show the chest of a completed craft, or claim it without showing it.
    /// </summary>
    public void ToggleShowCompletedCrafts()
    {
        m.GameDataList[0].SHOW_COMPLETED_CRAFTS = !m.GameDataList[0].SHOW_COMPLETED_CRAFTS;
        ShowToggle(m.GameDataList[0].SHOW_COMPLETED_CRAFTS, showCompletedCraft);
        sl.SaveData();
    }

    /// <summary>
    /// An option toggle's image: activatedImg[1] when on and [0] when off (EventSkin sets both
    /// for the theme).
    /// </summary>
    public void ShowToggle(bool b, Image img)
    {
        img.sprite = b ? activatedImg[1] : activatedImg[0];
    }
}
