/*
 * Builds the achievement list UI from the static achievement data. CreateLogrosList first empties
 * the container, then adds one row for each entry with ID above zero. Each row shows the entry's
 * name and description, a progress bar and text comparing the total kill count with the entry's
 * VALUE, a colour picked by fill band, and a rarity sprite and label. The references are fetched
 * in Awake, so Awake must run before CreateLogrosList is called.
 */
using UnityEngine;
using UnityEngine.UI;
public class LogrosLogic : MonoBehaviour
{
    #region Referencias y objetos
    Main m;
    StaticDataBase sdb;
    CraftLogic cLogic;
    SpawnBalls spawn;
    SaveLoad sl;
    BigNumbers bn;
    PlayFabConnect play;
    Chests ch;
    FormationsLogic fLogic;
    Utilities u;
    #endregion

    public GameObject _achContainer;
    public GameObject achPrefab;
    public Sprite[] logroDifImg;

    void Awake()
    {
        // Every reference comes from components on the object named "Scripts".
        GameObject d = GameObject.Find("Scripts");
        m = d.GetComponent<Main>();
        sdb = d.GetComponent<StaticDataBase>();
        cLogic = d.GetComponent<CraftLogic>();
        spawn = d.GetComponent<SpawnBalls>();
        sl = d.GetComponent<SaveLoad>();
        bn = d.GetComponent<BigNumbers>();
        play = d.GetComponent<PlayFabConnect>();
        ch = d.GetComponent<Chests>();
        fLogic = d.GetComponent<FormationsLogic>();
        u = d.GetComponent<Utilities>();
    }

    public void CreateLogrosList()
    {
        //Limpiamos el container para que no se dupliquen!
        foreach (Transform h in _achContainer.transform)
        {
            // Destroy is deferred to the end of the frame, so the old rows are still children of
            // the container until then.
            Destroy(h.gameObject);
        }

        //Vamos a instanciar todos los logros
        foreach (LogrosData l in sdb.LogrosDataList)
        {
            // Entries with ID 0 or below get no row.
            if (l.ID > 0)
            {
                GameObject row;
                row = Instantiate(achPrefab, _achContainer.transform);

                row.transform.Find("nombreTitle/nombre").GetComponent<Text>().text = l.NAME;
                row.transform.Find("desc").GetComponent<Text>().text = l.DESC;
                double valor = m.GameDataList[0].TOTAL_KILLS;
                // The kills-to-target ratio is capped at 1. For example, 300 kills against a VALUE
                // of 1000 gives a fill of 0.3.
                float fill = (float)(m.GameDataList[0].TOTAL_KILLS / l.VALUE)>1 ? 1 : (float)(valor / l.VALUE);
                row.transform.Find("bar").GetComponent<Image>().fillAmount = fill;

                Color32 barColor;
                // The bands are checked from the top down, and the first one met wins. A fill of
                // 0.3 fails 0.8, 0.6 and 0.4, so it gets the orange (255,150,0) colour.
                if(fill>=0.8)
                {
                    barColor = new Color32(0, 255, 0, 255);
                }
                else if(fill >=0.6)
                {
                    barColor = new Color32(150, 255, 0, 255);
                }
                else if(fill>=0.4)
                {
                    barColor = new Color32(255, 255, 0, 255);
                }
                else if(fill >= 0.2)
                {
                    barColor = new Color32(255, 150, 0, 255);
                }
                else
                {
                    barColor = new Color32(255, 0, 0, 255);
                }
                row.transform.Find("bar").GetComponent<Image>().color = barColor;

                // The percentage is capped at 100. For example, 1500 kills against a VALUE of 1000
                // gives 150, which is shown as 100.
                double p = (valor / l.VALUE)*100 >100 ? 100 : (valor / l.VALUE)*100;

                // Any nonzero COMPELTED value replaces the count with the completed text.
                if(l.COMPELTED==0)
                {
                    row.transform.Find("bar/progress").GetComponent<Text>().text = bn.DoubleNoDec(valor) + " (" + bn.Double2dec(p) + "%)";
                }
                else
                {
                    row.transform.Find("bar/progress").GetComponent<Text>().text = "COMPLETED";
                }

                // RARITY indexes logroDifImg directly, so the array needs an entry for every
                // rarity value used.
                row.GetComponent<Image>().sprite = logroDifImg[l.RARITY];

                string dif = "";
                // Any rarity outside 1 to 5 leaves the label empty.
                switch (l.RARITY)
                {
                    case 1:
                        dif = "E";
                        break;
                    case 2:
                        dif = "N";
                        break;
                    case 3:
                        dif = "H";
                        break;
                    case 4:
                        dif = "SH";
                        break;
                    case 5:
                        dif = "EX";
                        break;
                }

                row.transform.Find("dif").GetComponent<Text>().text = dif;
            }
        }
    }
}
