/*
 * Shows two resolution buttons only when the display reports a mode at least 1200 pixels tall.
 * Each button switches to a fixed windowed size.
 */
using UnityEngine;

public class ResolutionManager : MonoBehaviour
{
    private Main m;
    public Resolution[] resolutions;
    public GameObject resB1;
    public GameObject resB2;

    private void Awake()
    {
        GameObject sc = GameObject.Find("Scripts");
        m = sc.GetComponent<Main>();
    }

    private void Start()
    {
        resolutions = Screen.resolutions;
        if (CheckRes())
            ShowButtons();
        else
            HideButtons();
    }

    public void Res960()
    {
        // The false argument keeps the game windowed.
        Screen.SetResolution(960, 600, false);
    }

    public void Res1920()
    {
        Screen.SetResolution(1920, 1200, false);
    }

    /// <summary>
    /// Returns true at the first tall enough mode; for example, heights 1080 then 1440 return true
    /// at the second.
    /// </summary>
    private bool CheckRes()
    {
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (resolutions[i].height >= 1200)
                return true;
        }

        return false;
    }

    private void ShowButtons()
    {
        resB1.SetActive(true);
        resB2.SetActive(true);
    }

    private void HideButtons()
    {
        resB1.SetActive(false);
        resB2.SetActive(false);
    }
}
