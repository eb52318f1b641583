/*
 * Manages the player's formations: it builds one UI card per owned formation, levels formations up
 * with formation points, and works out the bonuses the selected formation gives. It also places
 * pins into the formation's slots and takes them back out. The selected formation is held in
 * formationID, and the bonus getters and getFormationDamage read it. Each owned formation's LISTA
 * is a space-separated string of pin IDs, one per slot, with "0" marking an empty slot.
 * ColocarPins fills the slots from LISTA, and SacarPin writes "0" back into LISTA when a pin is
 * removed. Switching formation runs VaciarFormacion first, then BuildEmptyFormation, so the old
 * formation is emptied before formationID changes.
 */
using System;


using UnityEngine;
using UnityEngine.UI;

using TMPro;

using PlayFab;
using PlayFab.ClientModels;


using UnityEngine.EventSystems;

public class FormationsLogic : MonoBehaviour
{
    /// <summary>
    /// Sibling components fetched once in Awake from the object named "Scripts"; every method below
    /// uses them without null checks.
    /// </summary>
    Main main;
    StaticDataBase sdb;
    SpawnBalls spawn;
    Levels l;
    ButtonsFunctions b;
    DPSmaths dps;
    Utilities u;
    PlayFabConnect p;
    Season s;
    BigNumbers bn;
    AchievementManager ach;
    FormationPresets pres;

    /// <summary>
    /// Each card here is named by its bare formation ID, and several methods parse that name back
    /// into an index of sdb.OwnedFormationsList, so the name must stay exactly the ID.
    /// </summary>
    public GameObject formationsContainer;
    /// <summary>
    /// One slot per IMAGELIST entry of the selected formation; child order is the slot index that
    /// LISTA positions and PinInformation.MIX_POS refer to.
    /// </summary>
    public GameObject pinsFormationContainer;
    public GameObject formPrefab;
    public GameObject formTipo;
    public GameObject emptyPinPrefab;

    /// <summary>
    /// Indexed by type number: position i of a TIPOSLIST and every IMAGELIST value both pick a
    /// sprite here, so it needs an entry for every type those strings contain.
    /// </summary>
    public Sprite[] TiposImg;
    /// <summary>
    /// Both rarity arrays are indexed 0 to 3 in the order Normal, Rare, Epic, Unique by the switch
    /// in SpawnFormations.
    /// </summary>
    public Sprite[] CalidadFormation;
    public Sprite[] CalidadFormation2;

    /// <summary>
    /// Indexed directly by formation ID.
    /// </summary>
    public Sprite[] formImages;

    public TMP_Text formationName;
    public TMP_Text formationInfo;
    public TMP_Text formBonusText;

    /// <summary>
    /// Selected formation; in this file it is assigned only in BuildEmptyFormation, which also
    /// copies it to SELECTED_FORMATION.
    /// </summary>
    public int formationID;

    public CanvasGroup newFormationCG;
    /// <summary>
    /// Set true after a successful level-up; nothing in this file sets it back.
    /// </summary>
    public bool leveadoForm;

   

    /// <summary>
    /// Extra cooldown reduction in seconds from formation 13, 0 for any other formation.
    /// </summary>
    public double turtleFormBonus;
    /// <summary>
    /// Whole extra kills per enemy from formation 0, 0 otherwise.
    /// </summary>
    public double extraKills;
    /// <summary>
    /// Drop-chance multiplier where 1 means no bonus; it starts at 1 so it stays neutral until
    /// GetFarmFormBonus first runs.
    /// </summary>
    public double farmFormBonus = 1;


    public Text fMultiText;

    public CanvasGroup formTTCG;

    string bonusString;


    private void Awake()
    {
        // If no object named "Scripts" exists, SCRIPTS is null and the next line throws.
        GameObject SCRIPTS = GameObject.Find("Scripts");
        main = SCRIPTS.GetComponent<Main>();
        sdb = SCRIPTS.GetComponent<StaticDataBase>();
        spawn = SCRIPTS.GetComponent<SpawnBalls>();
        l = SCRIPTS.GetComponent<Levels>();
        b = SCRIPTS.GetComponent<ButtonsFunctions>();
        dps = SCRIPTS.GetComponent<DPSmaths>();
        u = SCRIPTS.GetComponent<Utilities>();
        p = SCRIPTS.GetComponent<PlayFabConnect>();
        s = SCRIPTS.GetComponent<Season>();
        bn = SCRIPTS.GetComponent<BigNumbers>();
        ach = SCRIPTS.GetComponent<AchievementManager>();

        pres = SCRIPTS.GetComponent<FormationPresets>();
    }

    private void Start()
    {
        // The new-formation panel starts hidden (alpha 0 through u.ChangeCG).
        HideNewFormation();
    }

    /// <summary>
    /// Rebuilds the card list from sdb.OwnedFormationsList: for each owned formation it fills the
    /// name, bonus text, image and type badges, wires the buttons, tints the selected card and
    /// applies the rarity sprites.
    /// </summary>
    public void SpawnFormations()
    {
        foreach (Transform child in formationsContainer.transform)
        {
            // Unity defers Destroy to the end of the frame, so the old cards are still children
            // while the rest of this method runs.
            GameObject.Destroy(child.gameObject);
        }
        // Index and ID are assumed equal: form.ID indexes FormationsList and formImages here, and
        // the card name is later used as an index into OwnedFormationsList.
        foreach (FormationsOwned form in sdb.OwnedFormationsList)
        {
            // LEVEL is stored one above the shown level: 0 means not owned and 1 means owned at
            // Lv.0, which is why every displayed level below is LEVEL - 1.
            if (form.LEVEL > 0)
            {
                GameObject NEWform = Instantiate(formPrefab, formationsContainer.transform);
                NEWform.name = form.ID.ToString();

                Text nameText = NEWform.transform.Find("Nombre").GetComponent<Text>();
                UpdateFormationLevel(form.ID, nameText);

                Text infoText = NEWform.transform.Find("Info").GetComponent<Text>();
                infoText.text = UpdateFormationBonus(form.ID, "#005C00");

                Button selector;
                selector = NEWform.transform.Find("Seleccionar").GetComponent<Button>();
                // Order matters: VaciarFormacion removes pins using the still-current formationID
                // to clear the old formation's LISTA and slots, and only then does
                // BuildEmptyFormation switch formationID.
                selector.onClick.AddListener(() => VaciarFormacion());
                // Since C# 5 the foreach variable is fresh on each iteration, so each card's
                // lambdas capture their own form.ID.
                selector.onClick.AddListener(() => BuildEmptyFormation(form.ID));

                Button lvlup;
                lvlup = NEWform.transform.Find("lvlup").GetComponent<Button>();
                lvlup.onClick.AddListener(() => SubirLvl(form.ID, nameText, infoText));

                Transform tipos;
                tipos = NEWform.transform.Find("Panel");

                Image formImg = NEWform.transform.Find("formImg").GetComponent<Image>();
                formImg.sprite = formImages[form.ID];

                // TIPOSLIST holds one count per type. "2 0 1" gives an "x2" badge with TiposImg[0]
                // and an "x1" badge with TiposImg[2], and zero counts make no badge. int.Parse
                // throws on any non-numeric entry.
                string[] tipos2 = sdb.FormationsList[form.ID].TIPOSLIST.Split(' ');
                for (int i = 0; i < tipos2.Length; i++)
                {
                    if (int.Parse(tipos2[i]) > 0)
                    {
                        GameObject NEWform2 = Instantiate(formTipo, tipos);
                        NEWform2.transform.GetChild(0).transform.GetComponent<Text>().text = "x" + tipos2[i];
                        NEWform2.GetComponent<Image>().sprite = TiposImg[i];
                    }
                }

                // Same tint-and-hide rule as CheckFormationInUseColor: the selected card cannot be
                // selected again.
                if (formationID == form.ID)
                {
                    NEWform.GetComponent<Image>().color = new Color32(160, 255, 70, 255);
                    selector.gameObject.SetActive(false);
                }
                else
                {
                    NEWform.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    selector.gameObject.SetActive(true);
                }
                Image calidad = NEWform.transform.Find("Calidad").GetComponent<Image>();
                Image calidad2 = NEWform.transform.Find("Calidad2").GetComponent<Image>();
                Image FormBackground = NEWform.GetComponent<Image>();
                // Any rarity string other than these four leaves the prefab's own sprites in
                // place.
                switch (sdb.FormationsList[form.ID].RAREZA)
                {
                    case "Normal":
                        FormBackground.sprite = CalidadFormation2[0];
                        calidad.sprite = CalidadFormation[0];
                        calidad2.sprite = CalidadFormation[0];
                        break;
                    case "Rare":
                        FormBackground.sprite = CalidadFormation2[1];
                        calidad.sprite = CalidadFormation[1];
                        calidad2.sprite = CalidadFormation[1];
                        break;
                    case "Epic":
                        FormBackground.sprite = CalidadFormation2[2];
                        calidad.sprite = CalidadFormation[2];
                        calidad2.sprite = CalidadFormation[2];
                        break;
                    case "Unique":
                        FormBackground.sprite = CalidadFormation2[3];
                        calidad.sprite = CalidadFormation[3];
                        calidad2.sprite = CalidadFormation[3];
                        break;
                }
            }
        }
        UpdateFormationsLevelUpActive();
    }


    /// <summary>
    /// Shows a card's level-up button only when TEMP_FP is above 0 and the formation is below the
    /// cap. The test uses stored LEVEL, so with a cap of 1000, LEVEL 1000 (Lv.999) keeps the button
    /// and LEVEL 1001 (Lv.1000) hides it.
    /// </summary>
    public void UpdateFormationsLevelUpActive()
    {
        bool isFpAvailable = main.GameDataList[0].TEMP_FP > 0;
        int maxLevel = GetLevelUpMax();

        foreach (Transform form in formationsContainer.transform)
        {
            if (sdb.OwnedFormationsList[int.Parse(form.name)].LEVEL <= maxLevel)
            {
                form.transform.Find("lvlup").GetComponent<Button>().gameObject.SetActive(isFpAvailable);
            }
            else
            {
                form.transform.Find("lvlup").GetComponent<Button>().gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Spends formation points to raise one formation's level. The step size comes from
    /// s.pulsadoCTRL or s.pulsadoSHIFT and is clamped to the room left under the cap. The card's
    /// name and info texts passed in are refreshed on success.
    /// </summary>
    private void SubirLvl(int id, Text txt, Text info)
    {
        int maxLevel = GetLevelUpMax();

        // current is the shown level, not the stored LEVEL.
        int current = sdb.OwnedFormationsList[id].LEVEL - 1;
        int maxLevelUp = maxLevel - current;

        if (current < maxLevel )
        {
            int amountUp = 1;
            // s.pulsadoCTRL is checked first, so when both flags are set the step is 10.
            if (s.pulsadoCTRL)
            {
                amountUp = 10;
            }else if (s.pulsadoSHIFT)
            {
                amountUp = 25;
            }

            // Clamp example: cap 1000 at Lv.995 with a step of 10 gives maxLevelUp 5, so amountUp
            // becomes 5.
            if(amountUp > maxLevelUp)
            {
                amountUp = maxLevelUp;
            }

           

            // No partial purchase: with 7 FP and a step of 10, nothing is bought and the
            // notification is shown instead.
            if (main.GameDataList[0].TEMP_FP >= amountUp)
            {
                sdb.OwnedFormationsList[id].LEVEL += amountUp;
                main.GameDataList[0].TEMP_FP -= amountUp;

                UpdateFormationLevel(id, txt);
                info.text = UpdateFormationBonus(id, "#005C00");

                s.UpdateTempValues();
                leveadoForm = true;

                

                ach.UpdateProgress(false, "formslvl");

                // Compares the shown level, so "forms1k" is reported from Lv.1000 upward.
                if(sdb.OwnedFormationsList[id].LEVEL - 1 >= 1000)
                {
                    ach.UpdateProgress(false, "forms1k");
                }
            }
            else
            {
                main.ShowNotification("You don't have enough Formation points (FP)", false, false);
            }
           

           
        }
        // Runs on every click, whether or not the purchase succeeded, so the buttons match the new
        // FP and level.
        UpdateFormationsLevelUpActive();
    }

    /// <summary>
    /// Cap on the shown level: 1000 by default, 1200 once the "TACTICAL COMMANDER VI" achievement
    /// is unlocked.
    /// </summary>
    private int GetLevelUpMax()
    {
        int maxLevel = 1000;
        if (ach.achievements["TACTICAL COMMANDER VI"].Unlocked)
        {
            maxLevel = 1200;
        }
        return maxLevel;
    }

    /// <summary>
    /// The card label formats the level with bn.miles. The header is updated only when id is the
    /// selected formation, and uses plain ToString.
    /// </summary>
    private void UpdateFormationLevel(int id, Text txt)
    {
        txt.text = sdb.FormationsList[id].NOMBRE + " Lv." + bn.miles(sdb.OwnedFormationsList[id].LEVEL - 1);
        if(formationID == id)
        {
            formationName.text = sdb.FormationsList[id].NOMBRE + " Lv." + (sdb.OwnedFormationsList[id].LEVEL - 1).ToString();
        }
    }



    /// <summary>
    /// Returns the formation's INFO, a newline, then one line with its current value wrapped in a
    /// rich-text color tag using colorHex. Cards pass "#005C00" and the tooltip passes "#A5FF9C".
    /// Any ID without a case, including 8, gets "No data yet". Cases 0 and 2 also change state, as
    /// noted on them.
    /// </summary>
    public string UpdateFormationBonus(int id, string colorHex)
    {
        string colorBonus = colorHex;

        string bonus = "";


        bonus =  sdb.FormationsList[id].INFO + "\n";
        switch (id)
        {
            case 0:

                
                // Example: LEVEL 601 (Lv.600) gives floor(600 / 250) = 2, shown as "+2".
                bonus += "For every 250 levels, each kill will count as 1 kill more > <color="+ colorBonus + ">+"+ (System.Math.Floor((sdb.OwnedFormationsList[id].LEVEL - 1) / 250.0)).ToString() + "</color> kills per enemy";
                // Side effect: building card 0's text also refreshes extraKills.
                GetBegFormBonus();
                break;
            case 1:
                
                
                // The text shows level * 0.03 as a percent, and getFormationDamage applies the
                // same figure divided by 100 to colors 0, 1 and 2.
                bonus += "Red / Blue / Green Pins +0.03% charge per level > <color=" + colorBonus + ">+" + bn.Double2dec( (sdb.OwnedFormationsList[id].LEVEL - 1) * 0.03) + "%</color> charge";
                break;
            case 2:

              
                // GetUnityChikara writes spawn.form2extraChikara and calls l.UpdateMobStats, so
                // building this text changes game state.
                bonus += "Extra Chikara = sum of Particles Set tiers in the formation (Tiers * level * 0.05) > <color=" + colorBonus + ">+" + bn.miles(GetUnityChikara()) + "</color> Chikara";
                break;
            case 3:
                
                
                // Example: Lv.100 shows "+6%". The flat 10% in the text is added separately in
                // getFormationDamage, which gives 1.16 for color 0.
                bonus += "Red Pins +10% Charge and +0.06% Charge per level > <color=" + colorBonus + ">+" + bn.Double2dec((sdb.OwnedFormationsList[id].LEVEL - 1) * 0.06) + "%</color> charge";
                break;
            case 4:

              
                bonus += "Blue Pins +10% Charge and +0.06% Charge per level > <color=" + colorBonus + ">+" + bn.Double2dec((sdb.OwnedFormationsList[id].LEVEL - 1) * 0.06) + "%</color> charge";
                break;
            case 5:

                
                bonus += "Green Pins +10% Charge and +0.06% Charge per level > <color=" + colorBonus + ">+" + bn.Double2dec((sdb.OwnedFormationsList[id].LEVEL - 1) * 0.06) + "%</color> charge";
                break;
            case 6:
                
                
                bonus += "Purple Pins +10% Charge and +0.06% Charge per level > <color=" + colorBonus + ">+" + bn.Double2dec((sdb.OwnedFormationsList[id].LEVEL - 1) * 0.06) + "%</color> charge";
                break;
            case 7:
                
                
                bonus += "Yellow Pins +10% Charge and +0.06% Charge per level > <color=" + colorBonus + ">+" + bn.Double2dec((sdb.OwnedFormationsList[id].LEVEL - 1) * 0.06) + "%</color> charge";
                break;
            case 9:
                // Critical Formation
                
                bonus += "Pins Critical% and Critical Charge * 1 + ( 0.001 * level ) > <color=" + colorBonus + ">+" + bn.Double2dec((sdb.OwnedFormationsList[id].LEVEL - 1) * 0.001) + "%</color> Critical% and Critical Charge";
                break;
            case 10:
                
                
                bonus += "All Pins +0.05% Charge per level > <color=" + colorBonus + ">+" + bn.Double2dec((sdb.OwnedFormationsList[id].LEVEL - 1) * 0.05) + "%</color> charge";
                break;
            case 11:

               
                bonus += "All Pins +0.07% Charge per level > <color=" + colorBonus + ">+" + bn.Double2dec((sdb.OwnedFormationsList[id].LEVEL - 1) * 0.07) + "%</color> charge";
                break;
            case 12:
                
                
                bonus += "All Pins +0.1% Charge per level > <color=" + colorBonus + ">+" + bn.Double2dec((sdb.OwnedFormationsList[id].LEVEL - 1) * 0.1) + "%</color> charge";
                break;
            case 13:

               
                // Example: Lv.200 shows 0.1s with a total of 0.6. The 0.5 base appears only in
                // this text, since GetTurtleFormBonus stores just the 0.1.
                bonus += "Increases the CD reduction 0.0005s per level > <color=" + colorBonus + ">" + bn.Double2dec((sdb.OwnedFormationsList[id].LEVEL - 1) * 0.0005) + "s</color> ( " + bn.Double2dec((sdb.OwnedFormationsList[id].LEVEL - 1) * 0.0005 + 0.5 ) + " total )";
                break;
            case 14:
                
               
                bonus += "All Pins +0.05% Charge per level > <color=" + colorBonus + ">+" + bn.Double2dec((sdb.OwnedFormationsList[id].LEVEL - 1) * 0.05) + "%</color> charge";
                break;
            case 15:

               
                // The shown chance includes a base of 10: Lv.450 gives floor(2.25) = 2, shown as
                // +12%. GetFarmFormBonus turns the same figure into 1.12.
                bonus += "For every 200 levels, special Drop Chance +1% > <color=" + colorBonus + ">+" + (System.Math.Floor((sdb.OwnedFormationsList[id].LEVEL - 1) / 200.0) + 10).ToString() + "%</color> chance";
                
                break;
            case 16:
                
                // Base 20 plus 1 per 100 levels: Lv.250 shows +22%.
                bonus += "For every 100 levels, special Drop Chance +1% > <color=" + colorBonus + ">+" + (System.Math.Floor((sdb.OwnedFormationsList[id].LEVEL - 1) / 100.0) + 20).ToString() + "%</color> chance";
                break;


            case 17:
               
                // Base 50 plus 1 per 40 levels: Lv.100 shows +52%.
                bonus += "For every 40 levels, special Drop Chance +1% > <color=" + colorBonus + ">+" + (System.Math.Floor((sdb.OwnedFormationsList[id].LEVEL - 1) / 40.0) + 50).ToString() + "%</color> chance";
                break;
            case 18:
                
               
                bonus += "All Pins +0.01% Charge per level > <color=" + colorBonus + ">+" + bn.Double2dec((sdb.OwnedFormationsList[id].LEVEL - 1) * 0.01) + "%</color> charge";
                break;
            case 19:
                
               
                bonus += "All Pins +0.02% Charge per level > <color=" + colorBonus + ">+" + bn.Double2dec((sdb.OwnedFormationsList[id].LEVEL - 1) * 0.02) + "%</color> charge";
                break;
            case 20:
                
               
                bonus += "All Pins +0.03% Charge per level > <color=" + colorBonus + ">+" + bn.Double2dec((sdb.OwnedFormationsList[id].LEVEL - 1) * 0.03) + "%</color> charge";
                break;

            default:
                bonus += "No data yet";
                break;
        }
        return bonus;
    }

    /// <summary>
    /// Multiplier for critical chance and charge. It is 1 unless formation 9 is selected and inForm
    /// is true; Lv.500 gives 1 + 0.5 = 1.5.
    /// </summary>
    public double GetFormationBonusCritical(bool inForm)
    {
        double CriticalChance = 1;
        if (formationID == 9)
        {
            if (inForm)
            {
                CriticalChance = 1 + ((sdb.OwnedFormationsList[9].LEVEL - 1) * 0.001);
            }
        }
        return CriticalChance;
    }

    /// <summary>
    /// Example: formation 13 at Lv.200 gives 0.1 seconds.
    /// </summary>
    public void GetTurtleFormBonus()
    {
        if (formationID == 13)
        {
            turtleFormBonus = ((sdb.OwnedFormationsList[13].LEVEL - 1) * 0.0005);
        }
        else
        {
            turtleFormBonus = 0;
        }
    }

    /// <summary>
    /// Math.Floor returns a double, so the division by 100 is floating point. Examples: formation
    /// 15 at Lv.450 gives 1.12, 16 at Lv.250 gives 1.22, 17 at Lv.100 gives 1.52. Any other
    /// formation gives 1.
    /// </summary>
    public void GetFarmFormBonus()
    {
        if(formationID == 15)
        {
            farmFormBonus = (System.Math.Floor((sdb.OwnedFormationsList[15].LEVEL - 1) / 200.0) + 10) /100 + 1;
        }else if (formationID == 16)
        {
            farmFormBonus = (System.Math.Floor((sdb.OwnedFormationsList[16].LEVEL - 1) / 100.0) + 20) / 100 + 1;
        }else if (formationID == 17)
        {
            farmFormBonus = (System.Math.Floor((sdb.OwnedFormationsList[17].LEVEL - 1) / 40.0) + 50) / 100 + 1;
        }
        else
        {
            farmFormBonus = 1;
        }
    }

    /// <summary>
    /// Example: Lv.600 gives floor(2.4) = 2 extra kills.
    /// </summary>
    public void GetBegFormBonus()
    {
        if (formationID == 0)
        {
            extraKills = (System.Math.Floor((sdb.OwnedFormationsList[0].LEVEL - 1)/ 250.0));
        }
        else
        {
            extraKills = 0;
        }
    }

    /// <summary>
    /// Only card 2's value depends on which pins fill the formation, so it is rebuilt after a pin
    /// leaves. It is skipped unless formation 2 is selected, which also avoids the state changes of
    /// GetUnityChikara.
    /// </summary>
    public void UpdateFormText()
    {
        if (formationID == 2)
        {
            foreach (Transform child in formationsContainer.transform)
            {
                if (child.name == "2")
                {
                    child.transform.Find("Info").GetComponent<Text>().text = UpdateFormationBonus(2, "#005C00");
                }
            }
        }
    }

    /// <summary>
    /// Matches the card by its name-as-ID, then also refreshes turtleFormBonus.
    /// </summary>
    public void UpdateSelectedFormationText()
    {
        string actualFormation = formationID.ToString();

        foreach (Transform child in formationsContainer.transform)
        {
            if (child.name == actualFormation)
            {
                child.transform.Find("Info").GetComponent<Text>().text = UpdateFormationBonus(formationID, "#005C00");
            }
        }
        GetTurtleFormBonus();
    }

    /// <summary>
    /// Sums the TIER of every "Particles Set" pin listed in formation 2's LISTA, using each entry,
    /// "0" included, as an index into sdb.PinsList. It reads formation 2's list even when another
    /// formation is selected. Example: tiers 3 + 4 + 5 = 12 at Lv.100 gives floor(12 * 100 * 0.05)
    /// = 60.
    /// </summary>
    public double GetUnityChikara()
    {
        int totalBonus = 0;
        int particleTiers = 0;
        //Form 2
        string[] lista = sdb.OwnedFormationsList[2].LISTA.Split(' ');
        for (int i = 0; i < lista.Length; i++)
        {

            int calcular = int.Parse(lista[i]);
            if (sdb.PinsList[calcular].SET == "Particles Set")
            {
                particleTiers = particleTiers + sdb.PinsList[calcular].TIER;
            }
        }
        totalBonus = (int)System.Math.Floor(particleTiers * (sdb.OwnedFormationsList[2].LEVEL - 1) * 0.05);
        // The same value is stored on spawn, then mob stats are refreshed, and it is finally
        // returned to the caller.
        spawn.form2extraChikara = totalBonus;
        l.UpdateMobStats();
        return totalBonus;
    }


    /// <summary>
    /// Replaces the slots with empty ones for formation ID, makes it the selected formation and
    /// refreshes everything that depends on that choice. Pins still placed are not touched here,
    /// which is why the card's select button runs VaciarFormacion first.
    /// </summary>
    public void BuildEmptyFormation(int ID, bool isPreset = false)
    {
        foreach (Transform child in pinsFormationContainer.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        // Each IMAGELIST value is a slot type, used both as the TiposImg index and as TYPE. INDEX
        // equals the slot's child position.
        int slotCount = sdb.FormationsList[ID].IMAGELIST.Split(' ').Length;
        string[] slotTypes = sdb.FormationsList[ID].IMAGELIST.Split(' ');
        for (int i = 0; i < slotCount; i++)
        {
            GameObject emptyPin = Instantiate(emptyPinPrefab, pinsFormationContainer.transform);
            emptyPin.name = "Slot_" + i.ToString();
            emptyPin.GetComponent<Image>().sprite = TiposImg[int.Parse(slotTypes[i])];
            EmptyPinFormation emptyScript = emptyPin.GetComponent<EmptyPinFormation>();
            emptyScript.USADO = false;
            emptyScript.TYPE = int.Parse(slotTypes[i]);
            emptyScript.INDEX = i;
            // New slots start free: USADO is false and MIX_ID is 0, the same value LISTA uses for
            // an empty slot.
            emptyScript.MIX_ID = 0;
        }
        formationName.text = sdb.FormationsList[ID].NOMBRE + " Lv." + (sdb.OwnedFormationsList[ID].LEVEL - 1).ToString();
        // formationID must be set before the calls below, since each of them reads it.
        formationID = ID;
        main.GameDataList[0].SELECTED_FORMATION = ID;

        CheckFormationInUseColor();
        UpdateSelectedFormationText();
        GetTurtleFormBonus();
        GetBegFormBonus();
        GetFarmFormBonus();
        

        dps.ResetCPS();
    }

    public void CheckFormationInUseColor()
    {

        foreach (Transform child in formationsContainer.transform)
        {
            Button selector = child.Find("Seleccionar").GetComponent<Button>();
            if (child.name == formationID.ToString())
            {
                child.GetComponent<Image>().color = new Color32(160, 255, 70, 255);
                selector.gameObject.SetActive(false);
            }
            else
            {
                child.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                selector.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Damage multiplier for a pin of the given color index. Judging by the texts of cases 3 to 7:
    /// 0 red, 1 blue, 2 green, 3 purple, 4 yellow. Percent figures are divided by 100: formation 1
    /// at Lv.100 gives 1.03. Formations with no case, such as 9, 13 or 15 to 17, give 1.
    /// </summary>
    public double getFormationDamage(int color)
    {
        switch (formationID)
        {
            case 0:
                return 1.0f;
            case 1:
                if (color == 0 || color == 1 || color == 2)
                {
                    return 1 + (sdb.OwnedFormationsList[1].LEVEL - 1) * 0.03 / 100.0;
                }
                else
                {
                    return 1.0f;
                }
            case 2:
                return 1.0f;
            case 3:
                if (color == 0)
                {
                    return 1 + 0.10 + (sdb.OwnedFormationsList[3].LEVEL - 1) * 0.06 / 100.0;
                }
                else
                {
                    return 1.0f;
                }
            case 4:
                if (color == 1)
                {
                    return 1 + 0.10 + (sdb.OwnedFormationsList[4].LEVEL - 1) * 0.06 / 100.0;
                }
                else
                {
                    return 1.0f;
                }
            case 5:
                if (color == 2)
                {
                    return 1 + 0.10 + (sdb.OwnedFormationsList[5].LEVEL - 1) * 0.06 / 100.0;
                }
                else
                {
                    return 1.0f;
                }
            case 6:
                if (color == 3)
                {
                    return 1 + 0.10 + (sdb.OwnedFormationsList[6].LEVEL - 1) * 0.06 / 100.0;
                }
                else
                {
                    return 1.0f;
                }
            case 7:
                if (color == 4)
                {
                    return 1 + 0.10 + (sdb.OwnedFormationsList[7].LEVEL - 1) * 0.06 / 100.0;
                }
                else
                {
                    return 1.0f;
                }
            case 10:
                return 1 + (sdb.OwnedFormationsList[10].LEVEL - 1) * 0.05 / 100.0;
            case 11:
                return 1 + (sdb.OwnedFormationsList[11].LEVEL - 1) * 0.07 / 100.0;
            case 12:
                return 1 + (sdb.OwnedFormationsList[12].LEVEL - 1) * 0.1 / 100.0;
            case 14:
                return 1 + (sdb.OwnedFormationsList[14].LEVEL - 1) * 0.05 / 100.0;
            case 18:
                return 1 + (sdb.OwnedFormationsList[18].LEVEL - 1) * 0.01 / 100.0;
            case 19:
                return 1 + (sdb.OwnedFormationsList[19].LEVEL - 1) * 0.02 / 100.0;
            case 20:
                return 1 + (sdb.OwnedFormationsList[20].LEVEL - 1) * 0.03 / 100.0;
        }
        return 1.0f;
    }

    /// <summary>
    /// Example: 6 owned formations give 1 + 6 / 20 = 1.3. The counter is a double so the division
    /// is not integer division.
    /// </summary>
    public double FormationsCollectionMultiplier()
    {
        double ownedFormations = 0;
        foreach (FormationsOwned form in sdb.OwnedFormationsList)
        {
            if(form.LEVEL > 0)
            {
                ownedFormations++;
            }
        }
        return 1.0 + (ownedFormations / 20.0);
    }

    public void UpdateFormationMultiplierText()
    {
        fMultiText.text = "Formations owned multiplier <color=#008E14>x" + FormationsCollectionMultiplier().ToString() + "</color>";
    }

    /// <summary>
    /// Takes one pin out of the selected formation. The pin goes back to spawn.container at a
    /// random position with its collider on, and its slot is freed. Its OwnedPinsList entry is
    /// cleared, and "0" is written into its LISTA position.
    /// </summary>
    public void SacarPin(GameObject pin, PinInformation info)
    {
        pin.transform.SetParent(spawn.container.transform);
        pin.transform.position = spawn.RandomPos();
        pin.transform.Find("Tipos").gameObject.SetActive(false);
        pin.GetComponent<CircleCollider2D>().enabled = true;
        info.IS_IN_FORMATION = false;
        // The slot is looked up through info.MIX_POS before MIX_POS is reset to 0 a few lines
        // below, so this order must stay.
        Transform emptyPin = pinsFormationContainer.transform.GetChild(info.MIX_POS);
        emptyPin.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        emptyPin.GetComponent<EmptyPinFormation>().USADO = false;
        emptyPin.GetComponent<EmptyPinFormation>().MIX_ID = 0;
        info.MIX_POS = 0;
        GameObject calaveraIcon = pin.transform.Find("Calavera").gameObject;

        if (calaveraIcon.activeInHierarchy)
        {
            calaveraIcon.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }

        int loadT = main.OwnedPinsList.Count;
        for (int i = 0; i < loadT; i++)
        {
            // Only the first entry with this ID that is marked in a formation is cleared.
            if (main.OwnedPinsList[i].ID == info.PIN_ID && main.OwnedPinsList[i].inFormation == true)
            {
                main.OwnedPinsList[i].inFormation = false;
                main.OwnedPinsList[i].formIndex = 0;
                break;
            }
        }
        // The slot's position picks the LISTA entry. For example, "12 7 0" with slot 1 emptied
        // becomes "12 0 0", and Substring drops the trailing space. LISTA needs at least as many
        // entries as there are slots.
        string[] lista = sdb.OwnedFormationsList[formationID].LISTA.Split(' ');
        int ePin = emptyPin.transform.GetSiblingIndex();
        lista[ePin] = "0";
        string listaResult = "";
        for (int i = 0; i < lista.Length; i++)
        {
            listaResult = listaResult + lista[i] + " ";
        }
        listaResult = listaResult.Substring(0, listaResult.Length - 1);

        sdb.OwnedFormationsList[formationID].LISTA = listaResult;

        // Pins with IS_SUP set skip the attack check and PinsOption.
        if (!info.IS_SUP)
        {
            pin.transform.GetComponent<BallAttack>().CheckIsInFormation();
            spawn.PinsOption(pin);
        }

        spawn.UpdatePinsStats();

        // The layout components are turned off so the pin is positioned freely in the field.
        // ColocarPins turns them back on when it slots a pin.
        pin.GetComponent<VerticalLayoutGroup>().enabled = false;
        pin.transform.Find("Fondo").GetComponent<LayoutElement>().enabled = false;
        pin.transform.Find("Tipos").GetComponent<LayoutElement>().enabled = false;
        pin.transform.Find("Tipos").GetComponent<GridLayoutGroup>().enabled = false;
        pin.transform.Find("Quitar").GetComponent<LayoutElement>().enabled = false;
        pin.transform.Find("Quitar").GetComponent<VerticalLayoutGroup>().enabled = false;

        pin.transform.Find("cdBarFondo").transform.gameObject.SetActive(true);

        pin.transform.Find("hpBarFondo").transform.gameObject.SetActive(true);

        if (info.PIN_NAME == "BoBnLove")
        {
            // Invoke finds the method by its name string, so renaming InvokedChikaraMulti stops
            // this call from running without a compile error.
            Invoke("InvokedChikaraMulti", 1.0f);
        }

        // Runs after LISTA is rewritten, so formation 2's chikara text counts the new list.
        UpdateFormText();

        dps.ResetCPS();
    }

    private void InvokedChikaraMulti()
    {
        spawn.GetBnLchikaraMulti();
    }

    public void VaciarFormacion()
    {
        // Loops backwards because SacarPin reparents each pin out of its container, which lowers
        // childCount; a forward loop would skip pins. The active, dead and support containers are
        // all emptied.
        for (int i = spawn.activeBolasContainer.transform.childCount - 1; i >= 0; i--)
        {
            Transform pin = spawn.activeBolasContainer.transform.GetChild(i);
            SacarPin(pin.gameObject, pin.GetComponent<PinInformation>());
        }
        for (int i = spawn.deadBolasContainer.transform.childCount - 1; i >= 0; i--)
        {
            Transform pin = spawn.deadBolasContainer.transform.GetChild(i);
            SacarPin(pin.gameObject, pin.GetComponent<PinInformation>());
        }
        for (int i = spawn.supBolasContainer.transform.childCount - 1; i >= 0; i--)
        {
            Transform pin = spawn.supBolasContainer.transform.GetChild(i);
            SacarPin(pin.gameObject, pin.GetComponent<PinInformation>());
        }
    }


    public void HideNewFormation()
    {
        u.ChangeCG(newFormationCG, 0, false, false);
    }

    public void ShowNewFormation()
    {
        // The panel is shown only while l.formationsButton is not active in the hierarchy.
        if (!l.formationsButton.activeInHierarchy)
        {
            u.ChangeCG(newFormationCG, 1, false, false);
        }
    }

    /// <summary>
    /// For each slot i in the selected formation's LISTA, finds the first pin in spawn.container
    /// with a matching PIN_ID that is not yet in a formation. It sorts that pin into a container by
    /// role, moves it onto slot i and marks the slot used. It then restores HP, marks loading done
    /// and refreshes pin stats.
    /// </summary>
    public void ColocarPins(bool isLoading)
    {
        string setFormation = sdb.OwnedFormationsList[formationID].LISTA;
        string[] setFormationArr = setFormation.Split(' ');

        for (int i = 0; i < setFormationArr.Length; i++)
        {
            foreach (Transform pin in spawn.container.transform)
            {
                PinInformation script = pin.GetComponent<PinInformation>();
                if (script.IS_IN_FORMATION == false && script.PIN_ID == int.Parse(setFormationArr[i]))
                {
                    script.IS_IN_FORMATION = true;
                    if (script.IS_DMGER)
                    {

                        spawn.PinsOption(pin.gameObject);

                        pin.transform.GetComponent<BallAttack>().CheckIsInFormation();
                        // The container is chosen from PIN_HP as it stands before the next step
                        // sets it to PIN_HP_MAX.
                        if (script.PIN_HP > 0)
                        {
                            pin.transform.SetParent(spawn.activeBolasContainer.transform);
                        }
                        else
                        {
                            pin.transform.SetParent(spawn.deadBolasContainer.transform);
                        }

                        script.PIN_HP = script.PIN_HP_MAX;

                        pin.transform.GetComponent<BallAttack>().UpdateHPbar();
                    }
                    else
                    {// if sublimator
                        // A pin with neither IS_DMGER nor IS_SUP keeps its parent but is still
                        // marked and moved onto the slot.
                        if (script.IS_SUP)
                        {
                            pin.transform.SetParent(spawn.supBolasContainer.transform);
                        }
                    }
                    pin.GetComponent<CircleCollider2D>().enabled = false;
                    Transform emptyPin = pinsFormationContainer.transform.GetChild(i);
                    pin.transform.position = emptyPin.transform.position;
                    script.MIX_POS = i;
                    emptyPin.GetComponent<EmptyPinFormation>().MIX_ID = script.PIN_ID;
                    emptyPin.GetComponent<EmptyPinFormation>().USADO = true;

                    // Alpha 0 hides the slot image under the pin.
                    emptyPin.GetComponent<Image>().color = new Color32(255, 255, 255, 0);

                    pin.GetComponent<VerticalLayoutGroup>().enabled = true;
                    pin.transform.Find("Fondo").GetComponent<LayoutElement>().enabled = true;
                    pin.transform.Find("Tipos").GetComponent<LayoutElement>().enabled = true;
                    pin.transform.Find("Tipos").GetComponent<GridLayoutGroup>().enabled = true;
                    pin.transform.Find("Quitar").GetComponent<LayoutElement>().enabled = true;
                    pin.transform.Find("Quitar").GetComponent<VerticalLayoutGroup>().enabled = true;

                    // The break ends the enumeration of spawn.container right after its children
                    // changed, and puts at most one pin in each slot.
                    break;
                }
            }

            // This sits inside the slot loop, so once craft 13 has been completed the sort runs
            // once per slot.
            if (sdb.CraftsDataSaveList[13].TIMES_COMPLETED_TOTAL > 0)
            {
                b.ordenActivo = true;
                b.OrdenarPinsAs();
            }
        }


        // --------- FULLHP on Active
        foreach(Transform active in spawn.activeBolasContainer.transform)
        {
            // Every active pin and every pin left in the field starts at full HP after placement.
            PinInformation script = active.GetComponent<PinInformation>();
            script.PIN_HP = script.PIN_HP_MAX;
        }
        
        foreach (Transform pin in spawn.container.transform)
        {
            PinInformation script = pin.GetComponent<PinInformation>();
            script.PIN_HP = script.PIN_HP_MAX;
        }

        // Sets main.cargadoT and hides the loading panel; isLoading adds one more sort at the end.
        main.cargadoT = true;
        u.ChangeCG(p.loadingCG, 0, false, false);

        spawn.UpdatePinsStats();

        if (isLoading)
        {
            b.OrdenarPinsAs();
        }
    }

    public void ShowFormTT()
    {
        // Only when SHOW_TOOLTIPS is on; it uses a lighter color than the cards.
        if (main.GameDataList[0].SHOW_TOOLTIPS)
        {
            main.staticTooltip.text = sdb.FormationsList[formationID].NOMBRE + " Lv." + (sdb.OwnedFormationsList[formationID].LEVEL - 1).ToString() + "\n\n" + UpdateFormationBonus(formationID, "#A5FF9C");
        }
    }

    public void HideFormTT()
    {
        // Clears the tooltip whether or not it was filled.
        main.staticTooltip.text = "";
    }

}
