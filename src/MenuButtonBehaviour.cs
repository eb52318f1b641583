/*
 * Shows a hover label for a menu button. On pointer enter it writes nom, centered at 16px, or
 * ????? while lockGO is active in the hierarchy; on exit it empties the text.
 */
using System.Runtime.Serialization.Formatters;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class MenuButtonBehaviour : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject lockGO;

    public TMP_Text textTxt;

    public string nom;


    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!lockGO.activeInHierarchy)
        {
            textTxt.text = "<align=center><size=16px>" + nom;

        }
        else
        {
            textTxt.text = "<align=center><size=16px>?????";

        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        textTxt.text = "";
    }
}
