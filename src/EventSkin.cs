/*
 * Swaps the sprites of a fixed set of UI images between a normal and a valentines look. Awake
 * collects sibling components from the object named "Scripts". LoadTheme then uses the level list
 * to reach the boss entries, and CraftLogic for its shared on/off sprite pair. LoadTheme acts only
 * when the requested name differs from currentTheme. It rewrites the images from one sprite array
 * by slot, then repaints each settings toggle from the saved flags in GameDataList[0], using the
 * pair it has just stored.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EventSkin : MonoBehaviour
{
    private Main main;
    private SpawnBalls spawn;
    private Levels levels;
    private Utilities u;
    private StaticDataBase sdb;
    private CraftLogic craft;
    private ButtonsFunctions but;
    private PlayFabConnect play;

    /// <summary>
    /// Starts as "normal", so a first LoadTheme("normal") call returns at once and leaves every
    /// sprite as set in the scene.
    /// </summary>
    public string currentTheme = "normal";

    public Image[] eventImg;
    public Image[] frameSmallClaro;
    public Image[] activadoImg;
    public Image[] desactivadoImg;
    public Image[] titleImg;
    public Image[] labelImg;
    public Image[] cerrarImg;
    public Image[] flechaImg;
    public Image uiN;
    public Image autofuseActivado;
    public Image autoAdvanceF;
    public Image autoAdvanceT;
    public Image bossScape;
    public Image sortBar;
    
    /// <summary>
    /// Both arrays are read by the same slot numbers 0 to 13, so each needs at least 14 entries in
    /// the same order: 0 eventImg, 1 frameSmallClaro and boss entry backgrounds, 2 desactivadoImg,
    /// 3 activadoImg, 8 titleImg and each boss Fight image, 9 labelImg, 11 cerrarImg, 12 flechaImg,
    /// 13 each boss lvlsel/Button and sortBar; 4 to 7 and 10 fill uiN, autofuseActivado,
    /// autoAdvanceF, autoAdvanceT and bossScape.
    /// </summary>
    public Sprite[] normalSprites;
    public Sprite[] valentinesSprites;
    
    /// <summary>
    /// Every reference comes from one GameObject named "Scripts"; if that object is missing, Find
    /// returns null and the next line throws, and a missing component leaves its field null until
    /// first use.
    /// </summary>
    private void Awake()
    {
        GameObject Scripts = GameObject.Find("Scripts");
        main = Scripts.GetComponent<Main>();
        spawn = Scripts.GetComponent<SpawnBalls>();
        levels = Scripts.GetComponent<Levels>();
        u = Scripts.GetComponent<Utilities>();
        sdb = Scripts.GetComponent<StaticDataBase>();
        craft = Scripts.GetComponent<CraftLogic>();
        but = Scripts.GetComponent<ButtonsFunctions>();
        play = Scripts.GetComponent<PlayFabConnect>();
        
    }

    public void InitTheme()
    {
        
    }

    /// <summary>
    /// Changes nothing when s equals currentTheme, so calling it again with the same name repaints
    /// no toggle. The name is stored before the switch, so an unknown name is also remembered, and
    /// a later call with "normal" will then run in full.
    /// </summary>
    public void LoadTheme(string s)
    {
        if (currentTheme != s)
        {
            currentTheme = s;
            switch (s)
            {
                case "normal":
                    for (int i = 0; i < eventImg.Length; i++) { 
                        eventImg[i].sprite = normalSprites[0];
                    }

                    for (int i = 0; i < frameSmallClaro.Length; i++)
                    {
                        frameSmallClaro[i].sprite = normalSprites[1];
                    }

                    for (int i = 0; i < desactivadoImg.Length; i++)
                    {
                        desactivadoImg[i].sprite = normalSprites[2];
                    }

                    for (int i = 0; i < activadoImg.Length; i++)
                    {
                        activadoImg[i].sprite = normalSprites[3];
                    }

                    for (int i = 0; i < titleImg.Length; i++)
                    {
                        titleImg[i].sprite = normalSprites[8];
                    }

                    for (int i = 0; i < labelImg.Length; i++)
                    {
                        labelImg[i].sprite = normalSprites[9];
                    }

                    for (int i = 0; i < cerrarImg.Length; i++)
                    {
                        cerrarImg[i].sprite = normalSprites[11];
                    }

                    for (int i = 0; i < flechaImg.Length; i++)
                    {
                        flechaImg[i].sprite = normalSprites[12];
                    }

                    // Each child of the boss container must carry an Image plus descendants at
                    // "lvlsel/Button" and "Fight" that have one; Transform.Find returns null
                    // otherwise and the assignment throws.
                    foreach (Transform t in levels._bossContainer.transform) {
                        t.GetComponent<Image>().sprite = normalSprites[1];
                        t.Find("lvlsel/Button").GetComponent<Image>().sprite = normalSprites[13];
                        t.Find("Fight").GetComponent<Image>().sprite = normalSprites[8];
                    }

                    uiN.sprite = normalSprites[4];
                    autofuseActivado.sprite = normalSprites[5];
                    autoAdvanceF.sprite = normalSprites[6];
                    autoAdvanceT.sprite = normalSprites[7];
                    bossScape.sprite = normalSprites[10];
                    sortBar.sprite = normalSprites[13];
                    // CraftLogic keeps the off sprite in slot 0 and the on sprite in slot 1; they
                    // are replaced here, before the toggle repaint below reads them.
                    craft.activatedImg[0] = normalSprites[2];
                    craft.activatedImg[1] = normalSprites[3];
                    break;
                
                case "valentines":
                    for (int i = 0; i < eventImg.Length; i++) { 
                        eventImg[i].sprite = valentinesSprites[0];
                    }

                    for (int i = 0; i < frameSmallClaro.Length; i++)
                    {
                        frameSmallClaro[i].sprite = valentinesSprites[1];
                    }

                    for (int i = 0; i < desactivadoImg.Length; i++)
                    {
                        desactivadoImg[i].sprite = valentinesSprites[2];
                    }

                    for (int i = 0; i < activadoImg.Length; i++)
                    {
                        activadoImg[i].sprite = valentinesSprites[3];
                    }

                    for (int i = 0; i < titleImg.Length; i++)
                    {
                        titleImg[i].sprite = valentinesSprites[8];
                    }

                    for (int i = 0; i < labelImg.Length; i++)
                    {
                        labelImg[i].sprite = valentinesSprites[9];
                    }

                    for (int i = 0; i < cerrarImg.Length; i++)
                    {
                        cerrarImg[i].sprite = valentinesSprites[11];
                    }

                    for (int i = 0; i < flechaImg.Length; i++)
                    {
                        flechaImg[i].sprite = valentinesSprites[12];
                    }
                    foreach (Transform t in levels._bossContainer.transform) {
                        t.GetComponent<Image>().sprite = valentinesSprites[1];
                        t.Find("lvlsel/Button").GetComponent<Image>().sprite = valentinesSprites[13];
                        t.Find("Fight").GetComponent<Image>().sprite = valentinesSprites[8];
                    }

                    uiN.sprite = valentinesSprites[4];
                    autofuseActivado.sprite = valentinesSprites[5];
                    autoAdvanceF.sprite = valentinesSprites[6];
                    autoAdvanceT.sprite = valentinesSprites[7];
                    bossScape.sprite = valentinesSprites[10];
                    sortBar.sprite = valentinesSprites[13];
                    craft.activatedImg[0] = valentinesSprites[2];
                    craft.activatedImg[1] = valentinesSprites[3];
                    break;

                default:
                    // For any other theme name only eventImg is changed, to the normal event
                    // sprite (slot 0). Every other image keeps its previous sprite.
                    for (int i = 0; i < eventImg.Length; i++)
                    {
                        eventImg[i].sprite = normalSprites[0];
                    }
                    break;
                
            }
            // Repaints each settings toggle from the saved flags in GameDataList[0]: true picks
            // activatedImg[1], false activatedImg[0]; after an unknown theme name the pair left by
            // the last normal or valentines load is used.
            but.namesButImg.sprite = main.GameDataList[0].SHOW_NAME ? craft.activatedImg[1] : craft.activatedImg[0];
            but.effectsButImg.sprite = main.GameDataList[0].SHOW_FX ? craft.activatedImg[1] : craft.activatedImg[0];
            but.ttButtImg.sprite = main.GameDataList[0].SHOW_TOOLTIPS ? craft.activatedImg[1] : craft.activatedImg[0];
            but.hitButtImg.sprite = main.GameDataList[0].SHOW_HITS ? craft.activatedImg[1] : craft.activatedImg[0];
            but.hsButtImg.sprite = main.GameDataList[0].SEND_HIGHSCORES ? craft.activatedImg[1] : craft.activatedImg[0];
            but.slimeButtImg.sprite = main.GameDataList[0].SS ? craft.activatedImg[1] : craft.activatedImg[0];
            but.hpBarButImg.sprite = main.GameDataList[0].SHOW_HP ? craft.activatedImg[1] : craft.activatedImg[0];
            but.cdButImg.sprite = main.GameDataList[0].SHOW_BARS ? craft.activatedImg[1] : craft.activatedImg[0];
            craft.showCompletedCraft.sprite = main.GameDataList[0].SHOW_COMPLETED_CRAFTS ? craft.activatedImg[1] : craft.activatedImg[0];
            but.autoPickAc.sprite = main.GameDataList[0].AUTO_PICK ? craft.activatedImg[1] : craft.activatedImg[0];
        }
    }
}
