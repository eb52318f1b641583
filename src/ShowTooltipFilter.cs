/*
 * On hover, writes Texto, a blank line, then the text FilterBag gives for ID into Main's static
 * tooltip, and clears it on exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShowTooltipFilter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Main main;
    private Utilities u;
    private FilterBag filt;

    public string Texto;
    public int ID;

    private void Awake()
    {
        // All components come from the object named Scripts, which must exist when Awake runs.
        GameObject scripts = GameObject.Find("Scripts");
        main = scripts.GetComponent<Main>();
        u = scripts.GetComponent<Utilities>();
        filt = scripts.GetComponent<FilterBag>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        main.staticTooltip.text = Texto + "\n\n" + filt.GetFiltersText(ID);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        main.staticTooltip.text = "";
    }
}
