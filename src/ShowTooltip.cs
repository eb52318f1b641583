/*
 * Shows hover text in tooltip areas on the Main component of the object named Scripts: the static
 * line when ShowHere is false, otherwise the floating tooltip, and only if SHOW_TOOLTIPS in
 * GameDataList[0] is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class ShowTooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Main main;
    private Utilities u;

    public string Texto;
    public string Texto2;

    public bool ShowHere;

    private void Awake()
    {
        // GameObject.Find returns null if no active object named Scripts exists, and the next
        // lines would then throw.
        GameObject scripts = GameObject.Find("Scripts");
        main = scripts.GetComponent<Main>();
        u = scripts.GetComponent<Utilities>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!ShowHere)
        {
            main.staticTooltip.text = Texto + " " + Texto2;
        }
        else if (main.GameDataList[0].SHOW_TOOLTIPS)
        {
            u.ChangeCG(main.toolTip, 0.9f, false, false);
            main.toolTipTxt.text = Texto;
            main.toolTipTxt.text = main.toolTipTxt.text + "\n" + Texto2;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!ShowHere)
        {
            main.staticTooltip.text = "";
        }
        else
        {
            u.ChangeCG(main.toolTip, 0f, false, false);
        }
    }
}
