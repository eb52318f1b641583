/*
 * Drives the map screen: switching the map being fought, filling the map panel with a title, an
 * image and material icons, revealing map zones, and toggling location objects. Change_Map makes
 * the switch through Levels, then Update_Current_Map_Data recomputes the map's mob ID bounds and
 * calls ShowCurrentLocation. ShowFondo rebuilds the panel by hiding every material icon and then
 * enabling a fixed set for the chosen map. All collaborators are fetched in Awake from the object
 * named "Scripts", so methods that use them need Awake to have run first.
 */
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MapLogic : MonoBehaviour
{
    Main m;
    StaticDataBase sdb;
    CraftLogic cLogic;
    SpawnBalls spawn;
    SaveLoad sl;
    BigNumbers bn;
    PlayFabConnect play;
    Chests ch;
    FormationsLogic fLogic;
    Utilities u;
    ButtonsFunctions b;
    Levels l;
    TowerLogic t;

    /// <summary>
    /// Bounds of mob IDs for the current map, copied from MapDataList by Update_Current_Map_Data.
    /// </summary>
    public int MAP_MIN_ID, MAP_MAX_ID;

    public GameObject[] MapButtons;

    /// <summary>
    /// Indexed directly by map number in ShowCurrentLocation; slots may be null, and
    /// HideAllLocations skips those.
    /// </summary>
    public GameObject[] Locations;

    public CanvasGroup newMapCG;

    public GameObject fondoPanelGO;
    public TMP_Text fondoTitle;
    public Image fondoImg;
    /// <summary>
    /// Upper cap on the mapIDs Change_Map accepts, checked before the unlock test; the default is
    /// 12 and the inspector can override it.
    /// </summary>
    public int maxMapActive = 12;

    /// <summary>
    /// Icon slots for each rarity; AddMat indexes them with the 1-based material number minus one.
    /// </summary>
    public GameObject[] commonMats, uncMats, rareMats;


    private void Awake()
    {
        GameObject scripts = GameObject.Find("Scripts");
        m = scripts.GetComponent<Main>();
        sdb = scripts.GetComponent<StaticDataBase>();
        cLogic = scripts.GetComponent<CraftLogic>();
        spawn = scripts.GetComponent<SpawnBalls>();
        sl = scripts.GetComponent<SaveLoad>();
        bn = scripts.GetComponent<BigNumbers>();
        play = scripts.GetComponent<PlayFabConnect>();
        ch = scripts.GetComponent<Chests>();
        fLogic = scripts.GetComponent<FormationsLogic>();
        u = scripts.GetComponent<Utilities>();
        b = scripts.GetComponent<ButtonsFunctions>();
        l = scripts.GetComponent<Levels>();
        t = scripts.GetComponent<TowerLogic>();
    }

    void Start()
    {
        // The panel starts on map 1; ShowFondo ignores this if m.GetMaxMap() is below 1.
        HideNewMap();
        ShowFondo(1);
    }

    public void ShowFondo(int i)
    {
        // Maps above m.GetMaxMap() are ignored, and the panel keeps whatever it last showed.
        if (m.GetMaxMap() >= i)
        {
            fondoTitle.text = sdb.MapDataList[i].NOMBRE;
            fondoImg.sprite = l.mapsFondos[i];
            
            GetMats(i);

        }
    }

    /// <summary>
    /// Totals MATADOS over every KillsList entry whose mob, looked up by the entry's ID in
    /// MobsList, belongs to map i.
    /// </summary>
    private double GetKills(int i)
    {
        double k = 0;
        foreach (MobsKills tmp in sdb.KillsList)
        {
            if (sdb.MobsList[tmp.ID].MAP == i)
            {
                k += tmp.MATADOS;
            }
        }

        return k;
    }

    /// <summary>
    /// Hiding every icon first keeps icons from the previous map from staying lit. Each case then
    /// enables a list of (rarity, material) pairs; map 3, for example, shows common 2 and 3,
    /// uncommon 1, and rare 4 and 5. A map number with no case leaves all icons hidden.
    /// </summary>
    private void GetMats(int i)
    {
        HideAllMats();
        switch (i)
        {
            case 1:
                AddMat(1, 1);
                AddMat(2, 2);
                AddMat(3, 3);
                break;
            case 2:
                AddMat(1, 1);
                AddMat(1, 2);
                AddMat(2, 3);
                AddMat(3, 4);
                break;
            case 3:
                AddMat(1, 2);
                AddMat(1, 3);
                AddMat(2, 1);
                AddMat(3, 4);
                AddMat(3, 5);
                break;
            case 4:
                AddMat(1, 1);
                AddMat(1, 2);
                AddMat(1, 3);
                AddMat(2, 4);
                AddMat(3, 5);
                AddMat(3, 6);
                break;
            case 5:
                AddMat(1, 1);
                AddMat(1, 2);
                AddMat(1, 3);
                AddMat(1, 4);
                AddMat(1, 5);
                AddMat(2, 6);
                AddMat(3, 7);
                break;
            case 6:
                AddMat(1, 1);
                AddMat(1, 2);
                AddMat(1, 3);
                AddMat(1, 4);
                AddMat(1, 5);
                AddMat(2, 6);
                AddMat(3, 8);
                break;
            case 7:
                AddMat(1, 1);
                AddMat(1, 2);
                AddMat(1, 3);
                AddMat(1, 4);
                AddMat(1, 5);
                AddMat(1, 6);
                AddMat(2, 7);
                AddMat(3, 8);
                break;
            case 8:
                AddMat(1, 1);
                AddMat(1, 3);
                AddMat(2, 7);
                AddMat(3, 8);
                break;
            case 9:
                AddMat(1, 1);
                AddMat(1, 2);
                AddMat(1, 3);
                AddMat(1, 4);
                AddMat(1, 5);
                AddMat(1, 6);
                AddMat(2, 7);
                AddMat(3, 8);
                break;
            case 10:
                AddMat(1, 6);
                AddMat(1, 7);
                AddMat(1, 8);
                AddMat(3, 9);
                AddMat(3, 10);
                break;
            case 11:
                AddMat(1, 1);
                AddMat(1, 2);
                AddMat(1, 3);
                AddMat(1, 4);
                AddMat(1, 5);
                AddMat(1, 6);
                AddMat(1, 7);
                AddMat(1, 8);
                AddMat(3, 9);
                AddMat(3, 10);
                break;
            case 12:
                AddMat(1, 1);
                AddMat(1, 2);
                AddMat(1, 3);
                AddMat(1, 4);
                AddMat(1, 5);
                AddMat(1, 6);
                AddMat(1, 7);
                AddMat(1, 8);
                AddMat(1, 9);
                AddMat(1, 10);
                break;
        }
    }

    private void AddMat(int rarity, int mat)
    {
        // Rarities 1, 2 and 3 select the common, uncommon and rare arrays; any other rarity does
        // nothing. AddMat(3, 4) enables rareMats[3].
        switch (rarity)
        {
            case 1:
                commonMats[mat - 1].SetActive(true);
                break;
            case 2:
                uncMats[mat - 1].SetActive(true);
                break;
            case 3:
                rareMats[mat - 1].SetActive(true);
                break;
        }
    }

    private void HideAllMats()
    {
        foreach (GameObject m in commonMats)
        {
            m.SetActive(false);
        }

        foreach (GameObject m in uncMats)
        {
            m.SetActive(false);
        }

        foreach (GameObject m in rareMats)
        {
            m.SetActive(false);
        }
    }

    public void HideFondo()
    {

    }


    public void Change_Map(int mapID)
    {

        if (mapID <= maxMapActive)
        {
            // && binds tighter than ||, so this allows a switch to a different map unlocked up to
            // m.GetMaxMap(), or re-entry to the current map while t.fightingFloor is set. With
            // current map 2 and max 5, mapID 4 switches; mapID 2 switches only during a floor
            // fight.
            if (mapID != m.GetMap() && mapID <= m.GetMaxMap() || mapID == m.GetMap() && t.fightingFloor)
            {
                // ChangeToNewMap receives the ID of the first mob in MobsList whose MAP matches.
                // If no mob matches, no change call is made, but the data refresh below still
                // runs.
                foreach (MobsData md in sdb.MobsList)
                {
                    if (md.MAP == mapID)
                    {
                        l.ChangeToNewMap(md.ID);
                        break;
                    }
                }

                Update_Current_Map_Data();
                b.CerrarMenus();
            }
        }

        // This runs whether or not a switch happened, so H_MAP can only rise, up to the current
        // map.
        if (m.GameDataList[0].H_MAP < m.GetMap())
        {
            m.GameDataList[0].H_MAP = m.GetMap();
        }
    }

    public void Update_Current_Map_Data()
    {
        // The map comes from the mob currently being fought, not from an argument, so call this
        // after the fought mob has changed.
        int i = sdb.MobsList[m.GetFightingMobID()].MAP;
        MAP_MIN_ID = sdb.MapDataList[i].MIN_ID;
        MAP_MAX_ID = sdb.MapDataList[i].MAX_ID;

        ShowCurrentLocation();
    }

    public void Enable_Map_Zones()
    {
        if (b.mapGO.activeInHierarchy)
        {
            // Starts from the map of the highest mob reached. If that mob has at least one kill,
            // and the next mob exists and sits on a higher map, one more map is counted. Example:
            // the max mob is on map 3 with one kill and the next mob is on map 4, so map becomes
            // 4.
            int map = sdb.MobsList[m.GetMaxMob()].MAP;
            if (sdb.KillsList[m.GetMaxMob()].MATADOS >= 1 && (m.GetMaxMob() + 1) < sdb.MobsList.Count && sdb.MobsList[m.GetMaxMob() + 1].MAP > map)
            {
                map++;
            }

            // Clears the first map children of nieblas in order, so child i stands for map i+1;
            // the path is looked up again on every pass.
            for (int i = 0; i < map; i++)
            {
                CanvasGroup cg = GameObject.Find("Map/MapPanel/MapImg/nieblas").transform.GetChild(i).GetComponent<CanvasGroup>();
                u.ChangeCG(cg, 0, false, false);
            }
        }
    }


    public void HideNewMap()
    {
        u.ChangeCG(newMapCG, 0, false, false);
    }

    private void HideAllLocations()
    {
        for (int i = 0; i < Locations.Length; i++)
        {
            if (Locations[i] != null)
            {
                Locations[i].SetActive(false);
            }
        }
    }

    public void ShowCurrentLocation()
    {
        HideAllLocations();
        // During a floor fight every location stays hidden; otherwise only the slot whose index
        // equals m.GetMap() is shown.
        if (!t.fightingFloor)
        {
            int location = m.GetMap();
            Locations[location].SetActive(true);

        }

    }
}
