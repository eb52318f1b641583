/*
 * Keeps three per-bag filters of ten on/off pin categories and applies the chosen one to the pins
 * under spawn.container, then re-sorts them. selectedBag picks what is shown: 0 to 2 apply that
 * bag's filter, 100 shows every pin and 101 hides every pin. checkingBagID names the bag being
 * edited in the options panel. ToggleFilterOption flips a flag and marks the edit.
 * ShowFilterOptions(false) stores all filters into GameDataList[0].FILTER and reapplies the filter
 * only if the edited bag is the one in use. LoadFilter reads that string back into FilterList.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FilterBag : MonoBehaviour
{
    
    private Main m;
    private SpawnBalls spawn;
    private StaticDataBase sdb;
    private Season season;
    private ButtonsFunctions but;
    /// <summary>
    /// The member order fixes the integer IDs 0 to 9 used by ToggleFilterOption and the slots of
    /// filterOptionsImgs, so reordering it remaps the option buttons.
    /// </summary>
    enum Tipo {attack, support, passive, particles, swords, bubbles, leaves, wish, core, alchemy}
    
    /// <summary>
    /// Starts at 100, the show-all mode, which Awake highlights through bagsImgs[0].
    /// </summary>
    private int selectedBag = 100;

    /// <summary>
    /// Exactly three entries are added in Awake, one per bag; indices 0 to 2 are the only valid bag
    /// numbers for selectedBag and checkingBagID.
    /// </summary>
    public List<FilterData> FilterList = new List<FilterData>();
    
    public GameObject filterOptionsGO;
    /// <summary>
    /// Slot 0 is shown for a flag that is not 1, slot 1 for a flag equal to 1.
    /// </summary>
    public Sprite[] activadoSprite;
    public Image[] filterOptionsImgs;
    /// <summary>
    /// Defaults to 0, so the options images show bag 0 until UpdateOptionsBag is called.
    /// </summary>
    private int checkingBagID;

    public Image[] bagsImgs;
    /// <summary>
    /// Set by every ToggleFilterOption call and cleared only when closing the panel reapplies the
    /// filter, so it stays true after editing a bag that is not selected.
    /// </summary>
    private bool cambiado;

    public FilterData tempFilter;
    
    

    void Awake()
    {
        GameObject Scripts = GameObject.Find("Scripts");
        m = Scripts.GetComponent<Main>();
        spawn = Scripts.GetComponent<SpawnBalls>();
        sdb = Scripts.GetComponent<StaticDataBase>();
        season = Scripts.GetComponent<Season>();
        but = Scripts.GetComponent<ButtonsFunctions>();

        // Every bag starts with all ten flags on, so each shows every category until LoadFilter or
        // a toggle changes it.
        FilterList.Add(new FilterData(1,1,1,1,1,1,1,1,1,1));        
        FilterList.Add(new FilterData(1,1,1,1,1,1,1,1,1,1));
        FilterList.Add(new FilterData(1,1,1,1,1,1,1,1,1,1));
        UpdateSelectedBagColor();

    }

    /// <summary>
    /// Builds one line per enabled category in Tipo order, each ending with a newline; if bag 0 has
    /// only ATTACK and CORE on, the result is "Attack\nCore\n", and a bag with all flags off gives
    /// an empty string. ID must be 0 to 2.
    /// </summary>
    public string GetFiltersText(int ID)
    {
        string Output = "";
        if (FilterList[ID].ATTACK == 1)     { Output += "Attack\n"; }           
        if (FilterList[ID].SUPPORT == 1)    { Output += "Support\n"; }          
        if (FilterList[ID].PASSIVE == 1)    { Output += "Passive\n"; }          
        if (FilterList[ID].PARTICLES == 1)  { Output += "Particles\n"; }        
        if (FilterList[ID].SWORDS == 1)     { Output += "Sword\n"; }             
        if (FilterList[ID].BUBBLES == 1)    { Output += "Bubbles\n"; }           
        if (FilterList[ID].LEAVES == 1)     { Output += "Leaf\n"; }               
        if (FilterList[ID].WISH == 1)       { Output += "Wish\n"; }                 
        if (FilterList[ID].CORE == 1)       { Output += "Core\n"; }                 
        if (FilterList[ID].ALCHEMY == 1)    { Output += "Alchemy\n"; }
        return Output;
    }
    
    /// <summary>
    /// Any bagID below 100 goes to UpdateVisiblePins, which indexes FilterList with it, so only 0
    /// to 2 work there. Values above 101 change no pin and leave every bag image white, since no
    /// case of UpdateSelectedBagColor matches.
    /// </summary>
    public void UpdateSelectedBag(int bagID)
    {
        selectedBag = bagID;
        if (selectedBag < 100) { UpdateVisiblePins(); }
            else if (selectedBag == 100) { ShowAllPins(true); }
            else if (selectedBag == 101) { ShowAllPins(false); }
        UpdateSelectedBagColor();
    }
    
    /// <summary>
    /// Only switches which bag the options panel edits and repaints its ten images; pin visibility
    /// is untouched until the panel closes.
    /// </summary>
    public void UpdateOptionsBag(int bagID)
    {
        checkingBagID = bagID;
        UpdateActivatedColors();
    }

    /// <summary>
    /// Hides the options panel at startup; this also writes the current FilterList into
    /// GameDataList[0].FILTER, so whatever the list holds at that moment replaces the stored
    /// string.
    /// </summary>
    void Start()
    {
        ShowFilterOptions(false);
        UpdateActivatedColors();
    }

    public void ShowFilterOptions(bool b)
    {
        filterOptionsGO.SetActive(b);
        // Closing saves all three filters at once, whether or not anything changed.
        if (!b)
        {
            m.GameDataList[0].FILTER = GetSaveFilterString();
            // Pins are only refreshed when the edited bag is the bag in use; edits to another bag
            // take effect when that bag is next selected.
            if (cambiado && selectedBag == checkingBagID)
            {
                UpdateVisiblePins();
                cambiado = false;
            }
        }
    }

    
    
    /// <summary>
    /// ID follows Tipo, so 0 flips ATTACK and 9 flips ALCHEMY for checkingBagID. A flag of 1
    /// becomes 0 and any other value becomes 1. An ID outside 0 to 9 matches no case, yet the
    /// images are still repainted and the edit is still marked.
    /// </summary>
    public void ToggleFilterOption(int ID)
    {
        switch (ID)
        {
            case  (int)Tipo.attack:  
                // Every case repeats this flip on its own field of the bag being edited; adding a
                // category needs a Tipo member, a case here, an image in UpdateActivatedColors, a
                // save digit, a LoadFilter parse and a block in UpdateVisiblePins.
                FilterList[checkingBagID].ATTACK = FilterList[checkingBagID].ATTACK == 1  ? 0 : 1;
                break;
            case (int)Tipo.support:  
                FilterList[checkingBagID].SUPPORT = FilterList[checkingBagID].SUPPORT == 1  ? 0 : 1;
                break;
            case (int)Tipo.passive:  
                FilterList[checkingBagID].PASSIVE = FilterList[checkingBagID].PASSIVE == 1  ? 0 : 1;
                break;
            case (int)Tipo.particles: 
                FilterList[checkingBagID].PARTICLES = FilterList[checkingBagID].PARTICLES == 1  ? 0 : 1;
                break;
            case (int)Tipo.swords:  
                FilterList[checkingBagID].SWORDS = FilterList[checkingBagID].SWORDS == 1  ? 0 : 1;
                break;
            case (int)Tipo.bubbles:  
                FilterList[checkingBagID].BUBBLES = FilterList[checkingBagID].BUBBLES == 1  ? 0 : 1;
                break;
            case (int)Tipo.leaves:  
                FilterList[checkingBagID].LEAVES = FilterList[checkingBagID].LEAVES == 1  ? 0 : 1;
                break;
            case (int)Tipo.wish:  
                FilterList[checkingBagID].WISH = FilterList[checkingBagID].WISH == 1  ? 0 : 1;
                break;
            case (int)Tipo.core:  
                FilterList[checkingBagID].CORE = FilterList[checkingBagID].CORE == 1  ? 0 : 1;
                break;
            case (int)Tipo.alchemy:  
                FilterList[checkingBagID].ALCHEMY = FilterList[checkingBagID].ALCHEMY == 1  ? 0 : 1;
                break;
        }
        
        UpdateActivatedColors();
        // Marks the edit so that ShowFilterOptions(false) knows to reapply the filter.
        cambiado = true;
    }

    /// <summary>
    /// Sets one option image directly from a value v; the image slot ID follows Tipo.
    /// </summary>
    public void UpdateFilterColor(int ID, int v)
    {
        filterOptionsImgs[ID].sprite = v == 1 ? activadoSprite[1] : activadoSprite[0];
    }
    
    void UpdateFilterOptionImages(Image img, int v)
    {
        img.sprite = v == 1 ? activadoSprite[1] : activadoSprite[0];
    }
    
    /// <summary>
    /// Repaints all ten option images from checkingBagID's filter, reading activadoSprite[1] for
    /// flags equal to 1 and activadoSprite[0] otherwise.
    /// </summary>
    void UpdateActivatedColors()
    {
        filterOptionsImgs[(int)Tipo.attack].sprite = FilterList[checkingBagID].ATTACK == 1  ? activadoSprite[1] : activadoSprite[0];
        filterOptionsImgs[(int)Tipo.support].sprite = FilterList[checkingBagID].SUPPORT == 1  ? activadoSprite[1] : activadoSprite[0];
        filterOptionsImgs[(int)Tipo.passive].sprite = FilterList[checkingBagID].PASSIVE == 1  ? activadoSprite[1] : activadoSprite[0];
        filterOptionsImgs[(int)Tipo.particles].sprite = FilterList[checkingBagID].PARTICLES == 1  ? activadoSprite[1] : activadoSprite[0];
        filterOptionsImgs[(int)Tipo.swords].sprite = FilterList[checkingBagID].SWORDS == 1  ? activadoSprite[1] : activadoSprite[0];
        filterOptionsImgs[(int)Tipo.bubbles].sprite = FilterList[checkingBagID].BUBBLES == 1  ? activadoSprite[1] : activadoSprite[0];
        filterOptionsImgs[(int)Tipo.leaves].sprite = FilterList[checkingBagID].LEAVES == 1  ? activadoSprite[1] : activadoSprite[0];
        filterOptionsImgs[(int)Tipo.wish].sprite = FilterList[checkingBagID].WISH == 1  ? activadoSprite[1] : activadoSprite[0];
        filterOptionsImgs[(int)Tipo.core].sprite = FilterList[checkingBagID].CORE == 1  ? activadoSprite[1] : activadoSprite[0];
        filterOptionsImgs[(int)Tipo.alchemy].sprite = FilterList[checkingBagID].ALCHEMY == 1  ? activadoSprite[1] : activadoSprite[0];
    }

    /// <summary>
    /// Writes "$" then the ten flags in Tipo order for each bag, so the default three bags give
    /// "$1111111111$1111111111$1111111111" and a bag with only ATTACK off gives "$0111111111". The
    /// string "$" comes first, so each + is string concatenation; if an int led the expression, the
    /// leading flags would be summed as numbers.
    /// </summary>
    string GetSaveFilterString()
    {
        string outputString = "";
        foreach (FilterData fd in FilterList)
        {
            outputString += "$" + fd.ATTACK 
                               + fd.SUPPORT 
                               + fd.PASSIVE 
                               + fd.PARTICLES
                               + fd.SWORDS 
                               + fd.BUBBLES 
                               + fd.LEAVES 
                               + fd.WISH 
                               + fd.CORE 
                               + fd.ALCHEMY;
        }
        return outputString;
    }

    /// <summary>
    /// Each segment after a '$' fills the bag with the same index from its first ten characters,
    /// each a single digit. An empty string yields no segments and changes nothing. Fewer than
    /// three segments leave later bags as they were, while a fourth segment, a segment shorter than
    /// ten or a non-digit character throws. The flags are only stored: no option image or pin is
    /// refreshed here.
    /// </summary>
    public void LoadFilter()
    {
        string[] s = m.GameDataList[0].FILTER.Split('$');
        // Split returns an empty first element for a string starting with '$', which this skip
        // removes; for example "$1111111111$0000000000" becomes two segments, for bags 0 and 1.
        s = s.Skip(1).ToArray();
        for (int i = 0; i < s.Length; i++)
        {
            // Character k of the segment feeds the k-th flag in Tipo order; int.Parse of a single
            // digit gives 0 to 9, and any digit other than 1 later counts as off.
            char[] f = s[i].ToCharArray();
            FilterList[i].ATTACK = int.Parse(f[0].ToString());
            FilterList[i].SUPPORT = int.Parse(f[1].ToString());
            FilterList[i].PASSIVE = int.Parse(f[2].ToString());
            FilterList[i].PARTICLES = int.Parse(f[3].ToString());
            FilterList[i].SWORDS = int.Parse(f[4].ToString());
            FilterList[i].BUBBLES = int.Parse(f[5].ToString());
            FilterList[i].LEAVES = int.Parse(f[6].ToString());
            FilterList[i].WISH = int.Parse(f[7].ToString());
            FilterList[i].CORE = int.Parse(f[8].ToString());
            FilterList[i].ALCHEMY = int.Parse(f[9].ToString());
        }
    }

    /// <summary>
    /// Sets every child of spawn.container active when b is true and inactive when false, ignoring
    /// all bag filters, then sorts.
    /// </summary>
    void ShowAllPins(bool b)
    {
        
        if (b)
        {
            foreach (Transform t in spawn.container.transform)
            {
                t.gameObject.SetActive(true);
            }
        }
        else
        {
            foreach (Transform t in spawn.container.transform)
            {
                t.gameObject.SetActive(false);
            }
        }
        
        FilterSort();
    }

    /// <summary>
    /// Walks the pins once per category in Tipo order, showing matching pins when the flag is 1 and
    /// hiding them otherwise. A pin in several categories ends with the state of the last one that
    /// matches: with ATTACK 1 and SWORDS 0, a pin with IS_DMGER set and SET_NAME "Sword Set" is
    /// shown and then hidden. A pin matching no category keeps its previous state, such as hidden
    /// after mode 101. Every child needs a PinInformation component, or GetComponent returns null
    /// and the check throws.
    /// </summary>
    void UpdateVisiblePins()
    {
        if (FilterList[selectedBag].ATTACK == 1)
        {
            foreach (Transform t in spawn.container.transform)
            {
                if (t.GetComponent<PinInformation>().IS_DMGER)
                {
                    t.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            foreach (Transform t in spawn.container.transform)
            {
                if (t.GetComponent<PinInformation>().IS_DMGER)
                {
                    t.gameObject.SetActive(false);
                }
            }
        }                       
        // SUPPORT and PASSIVE follow the same pattern with IS_SUP and IS_PASSIVE; the categories
        // below test SET_NAME by exact string, so a pin whose set name differs matches none of
        // them.
        if (FilterList[selectedBag].SUPPORT == 1)                   
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().IS_SUP)       
                {                                                       
                    t.gameObject.SetActive(true);                       
                }                                                       
            }                                                           
        }                                                               
        else                                                            
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().IS_SUP)      
                {                                                       
                    t.gameObject.SetActive(false);                      
                }                                                       
            }                                                           
        }                                                               
        if (FilterList[selectedBag].PASSIVE == 1)                   
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().IS_PASSIVE)        
                {                                                       
                    t.gameObject.SetActive(true);                       
                }                                                       
            }                                                           
        }                                                               
        else                                                            
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().IS_PASSIVE)    
                {                                                       
                    t.gameObject.SetActive(false);                      
                }                                                       
            }                                                           
        }                                                               
        if (FilterList[selectedBag].PARTICLES == 1)                 
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().SET_NAME == "Particles Set")
                {                                                       
                    t.gameObject.SetActive(true);                       
                }                                                       
            }                                                           
        }                                                               
        else                                                            
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().SET_NAME == "Particles Set")
                {                                                       
                    t.gameObject.SetActive(false);                      
                }                                                       
            }                                                           
        }                                                               
        if (FilterList[selectedBag].SWORDS == 1)                    
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().SET_NAME == "Sword Set")   
                {                                                       
                    t.gameObject.SetActive(true);                       
                }                                                       
            }                                                           
        }                                                               
        else                                                            
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().SET_NAME == "Sword Set")
                {                                                       
                    t.gameObject.SetActive(false);                      
                }                                                       
            }                                                           
        }                                                               
        if (FilterList[selectedBag].BUBBLES == 1)                 
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().SET_NAME == "Bubbles Set")   
                {                                                       
                    t.gameObject.SetActive(true);                       
                }                                                       
            }                                                           
        }                                                               
        else                                                            
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().SET_NAME == "Bubbles Set")
                {                                                       
                    t.gameObject.SetActive(false);                      
                }                                                       
            }                                                           
        }                                                               
        // Covers both "Leaf Set" and "Leaf Alchemy Set"; tier-10 "Leaf Set" pins are also matched
        // by ALCHEMY below, which runs later and so decides their state.
        if (FilterList[selectedBag].LEAVES == 1)                    
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().SET_NAME == "Leaf Set" || t.GetComponent<PinInformation>().SET_NAME == "Leaf Alchemy Set")
                {                                                       
                    t.gameObject.SetActive(true);                       
                }                                                       
            }                                                           
        }                                                               
        else                                                            
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().SET_NAME == "Leaf Set" || t.GetComponent<PinInformation>().SET_NAME == "Leaf Alchemy Set")
                {                                                       
                    t.gameObject.SetActive(false);                      
                }                                                       
            }                                                           
        }                                                               
        if (FilterList[selectedBag].WISH == 1)                      
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().SET_NAME == "Wish Set")     
                {                                                       
                    t.gameObject.SetActive(true);                       
                }                                                       
            }                                                           
        }                                                               
        else                                                            
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().SET_NAME == "Wish Set")  
                {                                                       
                    t.gameObject.SetActive(false);                      
                }                                                       
            }                                                           
        }                                                               
        // CORE also covers "Former Set" pins.
        if (FilterList[selectedBag].CORE == 1)                      
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().SET_NAME == "Core Set" || t.GetComponent<PinInformation>().SET_NAME == "Former Set")   
                {                                                       
                    t.gameObject.SetActive(true);                       
                }                                                       
            }                                                           
        }                                                               
        else                                                            
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().SET_NAME == "Core Set" || t.GetComponent<PinInformation>().SET_NAME == "Former Set")
                {                                                       
                    t.gameObject.SetActive(false);                      
                }                                                       
            }                                                           
        }                                                               
        // Matches "Alchemy Set", "Healing Set" and any "Leaf Set" pin whose PinsList entry at
        // PIN_ID has TIER 10; PIN_ID must be a valid index into sdb.PinsList.
        if (FilterList[selectedBag].ALCHEMY == 1)                   
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().SET_NAME == "Alchemy Set" || t.GetComponent<PinInformation>().SET_NAME == "Healing Set" || (t.GetComponent<PinInformation>().SET_NAME == "Leaf Set" && sdb.PinsList[t.GetComponent<PinInformation>().PIN_ID].TIER == 10))
                {                                                       
                    t.gameObject.SetActive(true);                       
                }                                                       
            }                                                           
        }                                                               
        else                                                            
        {                                                               
            foreach (Transform t in spawn.container.transform)          
            {                                                           
                if (t.GetComponent<PinInformation>().SET_NAME == "Alchemy Set" || t.GetComponent<PinInformation>().SET_NAME == "Healing Set" || (t.GetComponent<PinInformation>().SET_NAME == "Leaf Set" && sdb.PinsList[t.GetComponent<PinInformation>().PIN_ID].TIER == 10))
                {                                                       
                    t.gameObject.SetActive(false);                      
                }                                                       
            }                                                           
        }

        FilterSort();
    }

    /// <summary>
    /// OrdenarPinsDes runs only when season.GetSeason(93) returns true and AUTODES is set; both
    /// other branches call OrdenarPinsAs, so AUTOAS does not change the outcome.
    /// </summary>
    void FilterSort()
    {
        if (season.GetSeason(93))
        {
            if (m.GameDataList[0].AUTODES)
            {
                but.OrdenarPinsDes();
            }
            else if (m.GameDataList[0].AUTOAS)
            {
                but.OrdenarPinsAs();
            }else but.OrdenarPinsAs();
        }
        else but.OrdenarPinsAs();
    }

    /// <summary>
    /// Resets all bag images to white and tints one green: bags 0, 1 and 2 use images 2, 3 and 4,
    /// mode 100 uses image 0 and mode 101 uses image 1, so bagsImgs needs at least five entries.
    /// Any other selectedBag leaves all images white.
    /// </summary>
    void UpdateSelectedBagColor()
    {
        for (int i = 0; i < bagsImgs.Length; i++)
        {
            bagsImgs[i].color = new Color32(255,255,255,255);
        }
        switch (selectedBag)
        {
            
            case 0: bagsImgs[2].color = new Color32(80,255,80,255);
            break;
            case 1: bagsImgs[3].color = new Color32(80,255,80,255);
            break;
            case 2: bagsImgs[4].color = new Color32(80,255,80,255);
            break;
            case 100: bagsImgs[0].color = new Color32(80,255,80,255);
            break;
            case 101: bagsImgs[1].color = new Color32(80,255,80,255);
            break;
        }
    } 
}

/// <summary>
/// Ten category flags for one bag, each 1 to show pins of that category and 0 to hide them; the
/// constructor takes them in Tipo order, which is also their order in the save string.
/// </summary>
[System.Serializable]
public class FilterData
{
    public int ATTACK { get; set; }
    public int SUPPORT { get; set; }
    public int PASSIVE { get; set; }
    public int PARTICLES { get; set; }
    public int SWORDS { get; set; }
    public int BUBBLES { get; set; }
    public int LEAVES { get; set; }
    public int WISH { get; set; }
    public int CORE { get; set; }
    public int ALCHEMY { get; set; }

    public FilterData(int _ATTACK, int _SUPPORT, int _PASSIVE, int _PARTICLES, int _SWORDS, int _BUBBLES, int _LEAVES, int _WISH, int _CORE, int _ALCHEMY)
    {
        ATTACK = _ATTACK;
        SUPPORT = _SUPPORT;
        PASSIVE = _PASSIVE;
        PARTICLES = _PARTICLES;
        SWORDS = _SWORDS;
        BUBBLES = _BUBBLES;
        LEAVES = _LEAVES;
        WISH = _WISH;
        CORE = _CORE;
        ALCHEMY = _ALCHEMY;
    }
}
