using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets a pin's toggle update that pin's fusion flag in the static database.
/// </summary>
public class ToggleScript : MonoBehaviour {

    CollecionLogic cLogic;
    StaticDataBase sdb;

    void Awake()
	{
        // Requires a GameObject named "Scripts" holding both components. Otherwise Find returns
        // null and the next line throws.
        GameObject gm = GameObject.Find("Scripts");
        cLogic = gm.GetComponent<CollecionLogic>();
        sdb = gm.GetComponent<StaticDataBase>();
    }
	//Function to mark whether the pin can be used to fusion
	public void CheckPinFusable(Toggle t)
	{
        // The parent's name must be the pin's index as an integer. Any other name makes int.Parse
        // throw.
        int pinID = int.Parse(transform.parent.name);
        sdb.NewPins[pinID].FUSABLE = t.isOn;
    }

}
