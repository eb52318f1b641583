/*
 * Shows textGO while the pointer is over this material icon and hides it on exit. Each enter also
 * asks Levels to update for matID, so the text follows the hovered icon. Start hides it at first.
 */
using System.Runtime.Serialization.Formatters;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class MenuMatsBehaviour : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Levels l;
    StaticDataBase sdb;
    public GameObject textGO;
    public int matID;
    bool imageUpdated;

    private void Awake()
    {
        GameObject scripts = GameObject.Find("Scripts");
        l = scripts.GetComponent<Levels>();
        sdb = scripts.GetComponent<StaticDataBase>();
    }

    private void Start()
    {
        textGO.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        textGO.SetActive(true);
        l.UpdateUnMat(matID);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        textGO.SetActive(false);
    }
}
