/*
 * Shows or hides the tutorial block this component sits on by matching its GameObject's name
 * against fixed cases and testing progress counters read from the Main and StaticDataBase
 * components on the "Scripts" object. TutorialManager.UpdateBlocks calls CheckVisible on each
 * block in its TutorialBlocksGO array.
 */
using UnityEngine;

public class TutorialBlockID : MonoBehaviour
{
	private Main m;
	private StaticDataBase sdb;

	/// <summary>
	/// Both components are cached here, so CheckVisible must not run before Awake.
	/// </summary>
	private void Awake()
	{
		GameObject scripts = GameObject.Find("Scripts");
		m = scripts.GetComponent<Main>();
		sdb = scripts.GetComponent<StaticDataBase>();
	}

	public void CheckVisible()
	{
		// Hiding first makes hidden the default: a name that matches no case, or a case whose
		// condition fails, leaves the block inactive.
		ShowPanel(false);
		// Only the GameObject's name selects the case, so renaming a block object in the scene
		// changes which rule applies to it.
		switch (gameObject.name)
		{
		case "Welcome":
		case "Pins":
		case "First":
		case "Fusing":
			ShowPanel(true);
			break;
		case "Formations":
			if (sdb.CraftsDataSaveList[3].TIMES_COMPLETED_TOTAL > 0)
			{
				ShowPanel(true);
			}
			break;
		case "Slots":
			if (sdb.CraftsDataSaveList[3].TIMES_COMPLETED_TOTAL > 0)
			{
				ShowPanel(true);
			}
			break;
		case "Craft":
			// Either condition is enough: for example, MATADOS 4 in entry 2 with SEASONNUM 1 still
			// shows the block, because the season test passes.
			if (sdb.KillsList[2].MATADOS >= 10.0 || m.GameDataList[0].SEASONNUM > 0)
			{
				ShowPanel(true);
			}
			break;
		case "Derium":
			if (sdb.KillsList[3].MATADOS >= 15.0 || m.GameDataList[0].SEASONNUM > 0)
			{
				ShowPanel(true);
			}
			break;
		case "Lab":
			if (sdb.CraftsDataSaveList[5].TIMES_COMPLETED_TOTAL > 0)
			{
				ShowPanel(true);
			}
			break;
		case "Cells":
			if (sdb.CraftsDataSaveList[5].TIMES_COMPLETED_TOTAL > 0)
			{
				ShowPanel(true);
			}
			break;
		case "Tuning":
			if (sdb.CraftsDataSaveList[60].TIMES_COMPLETED_TOTAL > 0)
			{
				ShowPanel(true);
			}
			break;
		case "Leaders":
			if (sdb.CraftsDataSaveList[10].TIMES_COMPLETED_TOTAL > 0)
			{
				ShowPanel(true);
			}
			break;
		case "Alchemy":
			if (sdb.OwnedPinsStatsList[199].OWNED > 0)
			{
				ShowPanel(true);
			}
			break;
		case "Season":
			if (sdb.KillsList[5].MATADOS >= 1.0 || m.GameDataList[0].SEASONNUM > 0)
			{
				ShowPanel(true);
			}
			break;
		case "Tower":
			if (sdb.NewPins[216].AM > 0)
			{
				ShowPanel(true);
			}
			break;
		case "BlackMarket":
			if (sdb.CraftsDataSaveList[50].TIMES_COMPLETED_TOTAL > 0)
			{
				ShowPanel(true);
			}
			break;
		// Welcome, Pins, First, Fusing, Achievements and Discord show without any condition.
		case "Achievements":
			ShowPanel(true);
			break;
		case "Boost":
			if (sdb.CraftsDataSaveList[58].TIMES_COMPLETED_TOTAL > 0)
			{
				ShowPanel(true);
			}
			break;
		case "Discord":
			ShowPanel(true);
			break;
		case "Support":
			if (sdb.KillsList[3].MATADOS >= 15.0 || m.GameDataList[0].SEASONNUM > 0)
			{
				ShowPanel(true);
			}
			break;
		}
	}

	private void ShowPanel(bool b)
	{
		gameObject.SetActive(b);
	}
}
