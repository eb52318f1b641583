/*
 * Shows a material's name on hover, looked up by matID in StaticDataBase.MaterialsList, and shows
 * a placeholder instead for materials with CANTIDAD of zero or less. While craftCG's alpha is
 * exactly 1 the floating tooltip is used, and only if SHOW_TOOLTIPS is set; at any other alpha the
 * static line is used.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShowTooltipMat : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Main main;
    private Utilities u;
    private StaticDataBase sdb;
    private ButtonsFunctions but;

    public string matName;
    public int matID;

    private void Awake()
    {
        GameObject scripts = GameObject.Find("Scripts");
        main = scripts.GetComponent<Main>();
        u = scripts.GetComponent<Utilities>();
        sdb = scripts.GetComponent<StaticDataBase>();
        but = scripts.GetComponent<ButtonsFunctions>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // ID 13 skips the stock check and always shows the fixed label Derium on the static line.
        if (matID != 13)
        {
            if (but.craftCG.alpha == 1)
            {
                if (main.GameDataList[0].SHOW_TOOLTIPS)
                {
                    u.ChangeCG(main.toolTip, 0.9f, false, false);
                    // matID indexes MaterialsList directly, so it must be within the list's range.
                    if (sdb.MaterialsList[matID].CANTIDAD > 0)
                    {
                        main.toolTipTxt.text = "<align=center><size=16px>" + matName;
                    }
                    else
                    {
                        main.toolTipTxt.text = "?????";
                    }
                }
            }
            else
            {
                if (sdb.MaterialsList[matID].CANTIDAD > 0)
                {
                    main.staticTooltip.text = "<align=center><size=16px>" + matName;
                }
                else
                {
                    main.staticTooltip.text = "?????";
                }
            }
        }
        else
        {
            main.staticTooltip.text = "<align=center><size=16px>Derium";
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Exit only calls ChangeCG on the floating tooltip; any static line text written on enter
        // stays as it is.
        u.ChangeCG(main.toolTip, 0f, false, false);
    }
}
