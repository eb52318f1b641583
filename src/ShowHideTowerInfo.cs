/*
 * Shows infoGO and fightBut while the pointer hovers over this UI element and hides both on exit,
 * so both fields need assigned objects.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShowHideTowerInfo : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject infoGO;
    public GameObject fightBut;

    public void OnPointerEnter(PointerEventData eventData)
    {
        infoGO.SetActive(true);
        fightBut.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        infoGO.SetActive(false);
        fightBut.SetActive(false);
    }
}
