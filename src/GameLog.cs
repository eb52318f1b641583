/*
 * Collects log lines for an on-screen text; Start clears the text once, and AddLog adds entries
 * and then calls UpdateLog to refresh the display.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameLog : MonoBehaviour
{

    public List<string> LogListMat = new List<string>();
    public List<string> LogListPin = new List<string>();
    public List<string> LogListFuse = new List<string>();
    public int pinsDrop;
    public int fuses;
    public TMP_Text logText;
    string ori;
    string mod;

    // Start is called before the first frame update
    void Start()
    {
        logText.text = "";
    }


    public void AddLog(string s)
    {
        // Inserting at index 0 keeps the newest entry first in the list.
        LogListPin.Insert(0, s);
        UpdateLog();
    }


    public void UpdateLog(bool isAll=false)
    {
    }

}
