/*
 * Lists owned recyclable pins that are not in a formation. Recycling one removes it from the owned
 * lists and the scene, and adds its PIN_VALUE to GameDataList[0].TEMP_SP. Each row's button calls
 * ExecuteSacrifice. When confirmation is on, that first call only opens a panel whose yes button
 * calls ExecuteSacrifice again with the bypass flag. After each recycle the list and text are
 * refreshed, and a timer coroutine is started or restarted through totalTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SacrificeLogic : MonoBehaviour
{
    private Main m;
    private StaticDataBase sdb;
    private SpawnBalls spawn;
    private BigNumbers bn;

    private Utilities u;
    private SaveLoad sl;
    [HideInInspector]
    public GameObject _sacrificeContainer;
    private GameObject sacrificePrefab;
    public Text confirmationTxt;
    public Text sacrificeTxt;
    public CanvasGroup confirmCG;
    /// <summary>
    /// Off by default; SwitchSacrificeConfirmation toggles it and its indicator sprite.
    /// </summary>
    private bool needConfirmation = false;
    public Image confirmSwitchImg;
    public Sprite[] activatedImg;
    public Button siButton;

    public string SACRIFICE_CURRENCY_NAME = "";

    private readonly float sacrificeSaveDelay = 3f; //cada cuanto guarda el temporal de la sacrificio
    /// <summary>
    /// Elapsed seconds of the running timer coroutine; ExecuteSacrifice treats 0 as "no timer
    /// running".
    /// </summary>
    private float totalTime = 0f;
    float duration;
    Coroutine co;
    private void Awake()
    {
        GameObject sc = GameObject.Find("Scripts");
        m = sc.GetComponent<Main>();
        sdb = sc.GetComponent<StaticDataBase>();
        spawn = sc.GetComponent<SpawnBalls>();
        bn = sc.GetComponent<BigNumbers>();
        u = sc.GetComponent<Utilities>();
        sl = sc.GetComponent<SaveLoad>();
        sacrificePrefab = Resources.Load("SacrificePrefab") as GameObject;
        _sacrificeContainer = GameObject.Find("Recycle/SacrificePanel/MaskPanel/SacrificeList");
    }
    void Start()
    {
        HideConfirmationCG();
        // The currency name comes from index 12 of MatsDataList, while UpdateSacrificeText reads
        // the amount from index 12 of MaterialsList.
        SACRIFICE_CURRENCY_NAME = sdb.MatsDataList[12].NOMBRE;
    }

    public void HideConfirmationCG()
    {
        u.ChangeCG(confirmCG, 0, false, false);
    }
    public void UpdateConfirmText(int id)
    {
        confirmationTxt.text = "The " + sdb.PinsList[id].NAME +  " Pin will be recycled for " + sdb.PinsList[id].PIN_VALUE.ToString() + " " + SACRIFICE_CURRENCY_NAME + ". Are you sure?";
    }

    /// <summary>
    /// Rebuilds the list from scratch. Destroy takes effect at the end of the frame, so old rows
    /// remain children while the new ones are added.
    /// </summary>
    public void BuildSacrificeList()
    {
        foreach (Transform child in _sacrificeContainer.transform)
            Destroy(child.gameObject); //borrar lista antes de refrescar            
  
        int ownedCount = m.OwnedPinsList.Count;
        for (int i = 0; i < ownedCount; i++)
        {
            if (!m.OwnedPinsList[i].inFormation)
            {
                if (sdb.PinsList[m.OwnedPinsList[i].ID].RECYCLABLE)
                {
                    // The copy gives each row's lambda its own id; capturing a shared variable
                    // would make every button use the same value.
                    int id = m.OwnedPinsList[i].ID; //hay q definir la id en un temporal, o pincha siempre en el mismo
                    GameObject sacrifice = Instantiate(sacrificePrefab, _sacrificeContainer.transform);

                    //bind
                    sacrifice.transform.Find("Nombre").GetComponent<Text>().text = sdb.PinsList[id].NAME;
                    sacrifice.transform.Find("PinImg").GetComponent<Image>().sprite = spawn.PinsImages[sdb.PinsList[id].IMG];
                    sacrifice.transform.Find("DeriumAm").GetComponent<Text>().text = bn.DoubleNoDec(sdb.PinsList[id].PIN_VALUE);

                    //button
                    sacrifice.GetComponent<Button>().onClick.AddListener(() => ExecuteSacrifice(id, false));
                }
            }
        }
    }

    /// <summary>
    /// With ask true, only the panel changes and nothing is removed. Clearing the yes button's
    /// listeners first means it recycles only the most recently chosen pin.
    /// </summary>
    public void ExecuteSacrifice(int id, bool bypassConfirmation)
    {
        bool ask = needConfirmation;
        if (bypassConfirmation == true)
        {
            ask = false;
        }

        if (ask)
        {
            u.ChangeCG(confirmCG, 1, true, true);
            UpdateConfirmText(id);
            siButton.onClick.RemoveAllListeners();
            siButton.onClick.AddListener(() => ExecuteSacrifice(id, true));
        }
        else
        {
            // Walks backwards and stops after the first match, so one copy is recycled per call.
            // For example, owned IDs [3,5,3] with id 3 and neither copy in formation removes index
            // 2.
            for (int i = m.OwnedPinsList.Count - 1; i >= 0; i--) //antes q foreach. o da error por tamaño de listas
            {
                if (m.OwnedPinsList[i].ID == id && m.OwnedPinsList[i].inFormation == false)
                {
                    m.OwnedPinsList.RemoveAt(i);
                m.GameDataList[0].TEMP_SP += sdb.PinsList[id].PIN_VALUE;
                    sdb.OwnedPinsStatsList[id].RECYCLED++;
                    sdb.NewPins[id].AM--;

                    // Removes only the first matching GameObject. The break also matters because
                    // changing OwnedList during the foreach would throw.
                    foreach (GameObject p in m.OwnedList)
                    {
                        if (p.GetComponent<PinInformation>().PIN_ID == id && !p.GetComponent<PinInformation>().IS_IN_FORMATION)
                        {
                            m.OwnedList.Remove(p);
                            break;
                        }
                    }

                    // Matches scene objects by the name "Pin_" + id and destroys only the first
                    // one found.
                    foreach (Transform pin in spawn.container.transform) //recorre solo los del spawn container. reverse? no, q da problemas, se va a salir del loop
                    {
                        if (pin.name == "Pin_" + id.ToString())
                        {
                            Destroy(pin.gameObject);
                            break;
                        }

                    }
                    BuildSacrificeList();
                    HideConfirmationCG();
                    UpdateSacrificeText();
                    spawn.GetPinsOcupados();
                    // A second recycle within the window resets totalTime to 0, restarting the
                    // running coroutine's 3-second count instead of starting another coroutine.
                    if (totalTime == 0)
                        StartSacrificeTimer();
                    else
                        totalTime = 0;
                    break; 
                }
            }
        }

    }
    public void SwitchSacrificeConfirmation()
    {
        needConfirmation = !needConfirmation;
        if (needConfirmation)
            confirmSwitchImg.sprite = activatedImg[1];
        else
            confirmSwitchImg.sprite = activatedImg[0];
    }


    public void UpdateSacrificeText()
    {
        sacrificeTxt.text = m.GameDataList[0].TEMP_SP.ToString() + " stored " + SACRIFICE_CURRENCY_NAME + "\n" + 
            sdb.MaterialsList[12].CANTIDAD.ToString() + " active " + SACRIFICE_CURRENCY_NAME;
    }

    public void StartSacrificeTimer()
    {
        co = StartCoroutine(SaveSacrifice(sacrificeSaveDelay));
    }

    private IEnumerator SaveSacrifice(float time)
    {

        duration = time;
        totalTime = 0f;

        // Adds frame time until duration is reached, then zeroes totalTime and stops, so the next
        // recycle starts a fresh timer.
        while (totalTime <= duration)
        {
            totalTime = totalTime + Time.deltaTime;
            if (totalTime >= duration)
            {
                StopCoroutine(co);
                totalTime = 0;
            }
            yield return null;
        }

    }

    void Update()
    {

    }
}
