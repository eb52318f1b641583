using UnityEngine;
using UnityEngine.UI;

/*  SCRIPT FOR QUIT CONFIRMATION PROMPT */

public class QuitConfirmation : MonoBehaviour
{
    private SaveLoad sl;
    private AchievementManager ach;
    private PlayFabConnect p;

    public CanvasGroup confirmQuitCanvasGroup; // canvas grp for pop up panel

    // ASSIGN THAT SHIT

    private void Awake()
    {
        GameObject scripts;
        scripts = GameObject.Find("Scripts");
        // All three lookups assume a GameObject named Scripts exists with these components; if it
        // is absent, Find returns null and this line throws.
        sl = scripts.GetComponent<SaveLoad>();
        ach = scripts.GetComponent<AchievementManager>();
        p = scripts.GetComponent<PlayFabConnect>();
        // Panel starts hidden, so the prompt only appears after ShowQuit.
        HideConfirmPanel(true);
    }

    // PLAYER SELECTS NO, EXIT THE PANEL (THIS IS ATTACHED TO THE BUTTON)

    public void DoConfirmQuitNo() // this function is called when player selects no to quitting
    {
        // Indexing the dictionary throws if the key was never added, so AchievementManager must
        // already hold this entry.
        if(!ach.BOOL_ACH["MISSCLICK?"])
        {
            ach.EarnAchievement("MISSCLICK?", true);
            // Flag is set before rebuilding the string so the rebuilt string records this
            // achievement as earned.
            ach.BOOL_ACH["MISSCLICK?"] = true;
            ach.BuildBoolAchString();
        }

        HideConfirmPanel(true);
    }

    // THEY CONFIRM, QUIT AND SAVE (ATTACHED TO OTHER BUTTON)

    public void DoConfirmQuitYes() // this function is called when player selects yes to quitting
    {
        // Saving is skipped while the loading overlay is visible, which avoids writing half-loaded
        // data; quitting goes ahead either way.
        if (p.loadingCG.alpha == 0)
        {
            sl.SaveAll();
        }
        Application.Quit();
    }

    // SHOW THE PANEL

    public void ShowQuit() // this function is called when the back key is pressed
    {
        HideConfirmPanel(false);
    }

    // SHOW IT IF THE APPLICATION QUITS (FOR SOME REASON)
    private void OnApplicationQuit() // this is also for when accidentally quitting
    {
        // Shows the panel during shutdown; the application is already quitting, so the prompt
        // cannot stop it.
        ShowQuit();
    }

    // HIDE IT (PRIVATE) CANT BE CALLED IN UNITY

    private void HideConfirmPanel(bool hide) // this shows or hides the confirm quit panel
    {
        if (hide == true) // hide the panel
        {
            // Alpha alone only makes it invisible; turning off interactable and blocksRaycasts
            // also stops the hidden panel from catching taps.
            confirmQuitCanvasGroup.alpha = 0f;
            confirmQuitCanvasGroup.interactable = false;
            confirmQuitCanvasGroup.blocksRaycasts = false;
        }
        else // show the panel
        {
            confirmQuitCanvasGroup.alpha = 1f;
            confirmQuitCanvasGroup.interactable = true;
            confirmQuitCanvasGroup.blocksRaycasts = true;
        }
    }

}
