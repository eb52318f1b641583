/*
 * Shows a tooltip for one prestige node. On hover it writes the node's name, description and
 * either UNLOCKED or its cost into main.infoNode, then reveals main.nodeTTCG; leaving hides it
 * again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NodeTT : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Main main;
    Utilities u;
    StaticDataBase sdb;
    BigNumbers bn;
    Trophies trop;

    public int ID;
    public PrestigeData pd;

    public Image lockedGO;

    private void Awake()
    {
        GameObject scripts = GameObject.Find("Scripts");
        main = scripts.GetComponent<Main>();
        u = scripts.GetComponent<Utilities>();
        sdb = scripts.GetComponent<StaticDataBase>();
        bn = scripts.GetComponent<BigNumbers>();
        trop = scripts.GetComponent<Trophies>();

        // Replaces any inspector value with the Image on the child named Imagen.
        lockedGO = transform.Find("Imagen").GetComponent<Image>();
    }

    void Start()
    {
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        UpdateInfoText();
        u.ChangeCG(main.nodeTTCG, 1, false, false);
    }

    public void UpdateInfoText()
    {
        main.infoNode.text = "<color=#EEB298>" + pd.NAME + "</color>\n" + pd.DESC + "\n\n";
        // ID indexes the save list while pd supplies the text, so both must refer to the same
        // node.
        if (sdb.PrestigeSaveList[ID].COMPRADO == 1)
        {
            main.infoNode.text += "UNLOCKED";
        }
        else
        {
            if (!pd.IS_SPECIAL)
            {
                // The cost is REQ_POINTS scaled by trop.bonusSeasonCost, so 100 × 0.9 prints
                // bn.miles(90); IS_SPECIAL chooses Souls over Season Points.
                main.infoNode.text += bn.miles(pd.REQ_POINTS * trop.bonusSeasonCost) + " Season Points";
            }
            else
            {
                main.infoNode.text += bn.miles(pd.REQ_POINTS * trop.bonusSeasonCost) + " Souls";
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        u.ChangeCG(main.nodeTTCG, 0, false, false);
    }
}
