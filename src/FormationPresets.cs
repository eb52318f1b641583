/*
 * Keeps four named layout slots, each holding a formation id and a space-separated string of pin
 * ids, and connects them to the formation builder, the pin spawner and the static database on the
 * "Scripts" object. Saving copies the current formation id and that owned formation's LISTA string
 * into a slot. Loading empties the formation, rebuilds its empty slots, then polls every 0.1
 * seconds until the slot count matches before placing each stored pin. A preview panel shows a
 * slot's pin images, load buttons appear only for slots with pins, and all slots can be joined
 * into one string.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FormationPresets : MonoBehaviour
{
    /// <summary>
    /// Found in Awake on the object named "Scripts", so that object must exist before any other
    /// method here runs.
    /// </summary>
    private FormationsLogic fLogic;
    private StaticDataBase sdb;
    private SpawnBalls spawn;
    private Main m;
    public GridFit gFit;
    public List<PresetData> PresetList = new List<PresetData>();
    public GameObject FormationOptionsGO;
    public GameObject previewGO;
    public TMP_Text previewName;
    public GameObject[] previewPins;
    public GameObject[] loadButtons;
    public TMP_InputField[] PresetInputs;
    /// <summary>
    /// Holds the slot index between LoadPreset and the delayed ColocarAfterLoad, because Invoke
    /// cannot pass arguments.
    /// </summary>
    private int loadingID;

    private void Awake()
    {
        GameObject container = GameObject.Find("Scripts");
        fLogic = container.GetComponent<FormationsLogic>();
        sdb = container.GetComponent<StaticDataBase>();
        spawn = container.GetComponent<SpawnBalls>();
        m = container.GetComponent<Main>();

        // An empty PINS string marks an unused slot: its load button stays hidden and ShowPreview
        // does nothing for it.
        PresetList.Add(new PresetData("LAYOUT1", 0, ""));
        PresetList.Add(new PresetData("LAYOUT2", 0, ""));
        PresetList.Add(new PresetData("LAYOUT3", 0, ""));
        PresetList.Add(new PresetData("LAYOUT4", 0, ""));
    }

    private void Start()
    {
        ShowFormationOptions(false);
        HidePreview();
        // PresetInputs is read in step with PresetList, so there must be no more input fields than
        // the four slots.
        for (int i = 0; i < PresetInputs.Length; i++)
        {
            PresetInputs[i].text = PresetList[i].NOM;
        }
    }

    private void ShowFormationOptions(bool t)
    {
        if (t == true)
        {
            FormationOptionsGO.SetActive(true);
        }
        else
        {
            FormationOptionsGO.SetActive(false);
        }
    }

    public void ToggleShowOptions()
    {
        FormationOptionsGO.SetActive(!FormationOptionsGO.activeInHierarchy);
        // The load buttons are refreshed each time the panel is toggled, whether it opens or
        // closes.
        CheckLoadVisible();
    }

    public void ShowPreset()
    {
        FormationOptionsGO.SetActive(true);
        CheckLoadVisible();
    }

    public void HidePreset()
    {
        FormationOptionsGO.SetActive(false);
    }

    public void SavePreset(int id)
    {
        // The slot's name comes from the input field with the same index as the slot.
        PresetList[id].NOM = PresetInputs[id].text;
        PresetList[id].FORM_ID = fLogic.formationID;
        PresetList[id].PINS = sdb.OwnedFormationsList[fLogic.formationID].LISTA;
        CheckLoadVisible();
    }

    public void LoadPreset(int id)
    {
        loadingID = id;
        fLogic.VaciarFormacion();
        fLogic.BuildEmptyFormation(PresetList[id].FORM_ID,true);

        // Pins are placed later because the empty slots built on the line above must exist first;
        // ColocarAfterLoad reschedules itself until they do.
        Invoke("ColocarAfterLoad", 0.1f);
        HidePreset();
    }

    public void ColocarAfterLoad()
    {
        // Waits until the container's child count equals the formation's PINS count; while they
        // differ it tries again every 0.1 seconds with no limit.
        if (sdb.OwnedFormationsList[PresetList[loadingID].FORM_ID].PINS == fLogic.pinsFormationContainer.transform.childCount)
        {
            // The j-th stored id goes into the j-th slot child. For "5 7", pin 5 takes the TYPE of
            // child 0 and pin 7 the TYPE of child 1.
            string[] loadedPins = PresetList[loadingID].PINS.Split(' ');
            for (int j = 0; j < loadedPins.Length; j++)
            {
                int loadedPinID = int.Parse(loadedPins[j]);

                // Only the first spawned pin with a matching PIN_ID is used; an id with no match
                // is skipped and its slot stays empty.
                foreach (Transform pin in spawn.container.transform)
                {
                    if (pin.GetComponent<PinInformation>().PIN_ID == loadedPinID)
                    {
                        pin.gameObject.SetActive(true);
                        pin.GetComponent<Draggable>().ColocarSeleccion(fLogic.pinsFormationContainer.transform.GetChild(j).GetComponent<EmptyPinFormation>().TYPE, 99);
                        break;
                    }
                }
            }
        }
        else
        {
            Invoke("ColocarAfterLoad", 0.1f);
        }
    }

    public void ShowPreview(int i)
    {
        if(PresetList[i].PINS != "")
        {
            previewGO.SetActive(true);
            previewName.text = sdb.FormationsList[PresetList[i].FORM_ID].NOMBRE;
            
            // Every preview pin is hidden first, so pins left from a longer layout shown earlier
            // do not remain visible.
            foreach(GameObject pin in previewPins)
            {
                pin.SetActive(false);
            }
            
            string[] loadedPins = PresetList[i].PINS.Split(' ');
            for (int j = 0; j < loadedPins.Length; j++)
            {
                previewPins[j].SetActive(true);
                // The stored id indexes sdb.PinsList, and that entry's IMG indexes the spawner's
                // sprite array.
                previewPins[j].GetComponent<Image>().sprite = spawn.PinsImages[sdb.PinsList[int.Parse(loadedPins[j])].IMG];
            }

            // The grid is refitted after the number of active preview pins changes.
            gFit.FixGrid();
        }
    }

    public void HidePreview()
    {
        previewGO.SetActive(false);
    }

    /// <summary>
    /// Uses the same placement as ColocarAfterLoad but does not check the slot count, so the
    /// formation's slots must already be built.
    /// </summary>
    private void ColocarLayout(string pins)
    {
        string[] loadedPins = pins.Split(' ');
        for (int j = 0; j < loadedPins.Length; j++)
        {
            int loadedPinID = int.Parse(loadedPins[j]);

            foreach (Transform pin in spawn.container.transform)
            {
                if (pin.GetComponent<PinInformation>().PIN_ID == loadedPinID)
                {
                    pin.gameObject.SetActive(true);
                    pin.GetComponent<Draggable>().ColocarSeleccion(fLogic.pinsFormationContainer.transform.GetChild(j).GetComponent<EmptyPinFormation>().TYPE, 99);
                    break;
                }
            }
        }
    }

    public void InitPreset()
    {
        // Loops over PresetList.Count, so there must be at least as many input fields as slots.
        for (int i = 0; i < PresetList.Count; i++)
        {
            PresetInputs[i].text = PresetList[i].NOM;
        }
    }

    public string GetLayoutsString()
    {
        string PresetListString = "?";
        for(int i = 0; i< PresetList.Count; i++)
        {
            // Format is "?" followed by "!NOM$FORM_ID$PINS" per layout. For example, two layouts
            // give "?!A$2$5 7!B$0$". The name is saved without "?", "!" and "$", the markers.
            PresetListString = PresetListString + "!" + string.Concat(PresetList[i].NOM.Split('?', '!', '$')) + "$" + PresetList[i].FORM_ID.ToString() + "$" + PresetList[i].PINS;
        }
        return PresetListString;
    }

    public void CheckLoadVisible()
    {
        // Each button shows or hides according to whether the slot at the same index has pins.
        for (int i = 0; i < loadButtons.Length; i++)
        {
            if (PresetList[i].PINS != "")
            {
                loadButtons[i].SetActive(true);
            }
            else
            {
                loadButtons[i].SetActive(false);
            }
        }
    }
}
