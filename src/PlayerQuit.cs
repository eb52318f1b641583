/*
 * Intercepts quitting so the player can confirm, and saves before exiting. WantsToQuit is
 * registered on Application.wantsToQuit only while the component is enabled, and returning false
 * cancels a quit. ConfirmYes sets quitConfirmation so that its own Application.Quit call passes
 * through.
 */
using UnityEngine;

public class PlayerQuit : MonoBehaviour
{
    private AchievementManager ach;
    private SaveLoad sl;
    private PlayFabConnect p;
    private ButtonsFunctions but;
    public GameObject confirmGO;
    public bool quitConfirmation = false;


    private void Awake()
    {
        GameObject scripts = GameObject.Find("Scripts");
        sl = scripts.GetComponent<SaveLoad>();
        ach = scripts.GetComponent<AchievementManager>();
        p = scripts.GetComponent<PlayFabConnect>();
        but = scripts.GetComponent<ButtonsFunctions>();
    }

    private void OnEnable()
    {
        Application.wantsToQuit += WantsToQuit;
    }
    private void OnDisable()
    {
        Application.wantsToQuit -= WantsToQuit;
    }

    private void Start()
    {
        confirmGO.SetActive(false);
    }
    /// <summary>
    /// When hardreseted is set or cargaTodo is false, the panel is skipped. The flag is still set
    /// and false is still returned, so this first attempt is cancelled and the next quit request
    /// succeeds.
    /// </summary>
    private bool WantsToQuit()
    {
        if (quitConfirmation)
            return true;

        if (!but.hardreseted && p.cargaTodo)
            confirmGO.SetActive(true);
        else
            quitConfirmation = true;

        return false;
    }

    public void ConfirmYes()
    {
        quitConfirmation = true;
        // Saving happens only when loadingCG is fully transparent; otherwise the game quits
        // without saving.
        if (p.loadingCG.alpha == 0)
            sl.SaveAll();
        Application.Quit();
    }
    /// <summary>
    /// Grants the MISSCLICK? achievement only on its first unlock, then hides the panel and re-arms
    /// the confirmation.
    /// </summary>
    public void ConfirmNo()
    {
        //achievements
        if (!ach.BOOL_ACH["MISSCLICK?"])
        {
            ach.EarnAchievement("MISSCLICK?", true);
            ach.BOOL_ACH["MISSCLICK?"] = true;
            ach.BuildBoolAchString();
        }

        quitConfirmation = false;
        confirmGO.SetActive(false);
    }
}
