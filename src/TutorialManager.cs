/*
 * Runs a linear tutorial whose current step is the TUTO counter in Main's first game-data entry,
 * showing that step's text and overlays. NextTutorial increments the counter and calls
 * CheckTutorial, which shows the text and runs the step's side effects through CheckOverlays.
 * Steps 5, 8, 9 and 10 set flags that block NextTutorial while they stay true. At
 * TutorialEnableButtonsState (15) the helper is hidden, and above it CheckTutorial does nothing. A
 * coroutine keeps the boca object active for a few seconds so the helper appears to talk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Keys run from 0 to 14, one per step; entries 3 and 12 are empty, and at those steps
	/// CheckOverlays spawns a chest.
	/// </summary>
	private Dictionary<int, string> ConvList = new Dictionary<int, string>();

	[HideInInspector]
	public int TutorialEnableButtonsState;

	public Text TutorialText;

	public GameObject[] TutorialBlocksGO;

	public GameObject AiguaGO;

	public GameObject tutorialBG;

	public GameObject tut4overlay;

	public GameObject tut5overlay;

	public GameObject tut6overlay;

	public GameObject tut7overlay;

	public GameObject tut10overlay;

	public bool tutorial5step;

	public bool tutorial8step;

	public bool tutorial10step;

	public bool tutorial13step;

	private Chests ch;

	private SaveLoad sl;

	private Utilities u;

	private Main m;

	private bool finishedTut;

	private Coroutine talkCo;

	public float duration = 0f;

	public float totalTime;

	public GameObject boca;

	private void Awake()
	{
		GameObject scripts = GameObject.Find("Scripts");
		ch = scripts.GetComponent<Chests>();
		sl = scripts.GetComponent<SaveLoad>();
		u = scripts.GetComponent<Utilities>();
		m = scripts.GetComponent<Main>();
		// 15 is one past the last ConvList key, so TUTO equal to 15 means the tutorial is
		// finished.
		TutorialEnableButtonsState = 15;
		ConvList.Add(0, "Welcome to Idle Pins!\n\nI am your assigned Pin Soldier. My name is Aigua and I am a Master Rank Pin Soldier!\n\nI will be guiding and assisting you in this game.\n\n\n[NEXT]");
		ConvList.Add(1, "I know that tutorials are boring and you already graduated from the soldiers academy, so let's start.\n\n\n[NEXT]");
		ConvList.Add(2, "First, I will give you some Pins.\n\n\n[NEXT]");
		ConvList.Add(3, "");
		ConvList.Add(4, "<color=cyan>Alpha Pin</color> is a Particle Set Pin, and you can use it to fight enemies.\n\n<color=cyan>The Beginning</color> is your first Formation. Add Pins into formations to fight enemies.\n\n\n[NEXT]");
		ConvList.Add(5, "Ok, drag your <color=cyan>Alpha Pin</color> into one slot.\n\nTip: Alternativelly you can click directly on the slot icons");
		ConvList.Add(6, "Easy, isn't it? Now you are charging (attacking) that mutated Lamp.\n\nOnce you overcharge it (kill) you will get some Chikara.\n\n\n[NEXT]");
		ConvList.Add(7, "Once the Chikara bar is full you can claim a new <color=cyan>Alpha Pin</color>.\n\n\n[NEXT]");
		ConvList.Add(8, "Fill the Chikara Bar (green bar) and claim your first Pin.\n\nThe green bar is the attack progress of your Pin. The red bar are the Hit Points (HP). If your Pin's HP drops to zero, they will have to recover to continue attacking.");
		ConvList.Add(9, "Perfect! You defeated enough enemies and it's time to advance to the next Zone.\n\nClick the right arrow next to the enemy name.\n\nNew zones enemies are stronger but will give you better loot and more chikara. If the new zone is too hard you can always go back.");
		ConvList.Add(10, "Equip your new Pin and fill the Chikara bar and get one or two more Alphas.\n\nOnce you have two extra Alphas fuse them by dragging one over the other.\n\nIf you want, you can use one Alpha from the formation (you can remove it by clicking the 'x' button next to it). But I would wait for a new one.");
		ConvList.Add(11, "Cool!\n\nBeta is slower but much stronger than Alpha. Each Pin has its own stats. To learn more about this I will give you a very useful Pin.\n\n\n[NEXT]");
		ConvList.Add(12, "");
		ConvList.Add(13, "This is the <color=cyan>Help Pin</color>.Click it to know more things about the game basics. I will update it every time you unlock a new feature.\n\n\n[NEXT]");
		ConvList.Add(14, "And that's it. Fast tutorial, right?\n\nFinish the 1-2 Zone to unlock the first cool feature.\n\nThe Dev and I wish you have a fun time playing our game.\n\nGood Luck!\n\n\n[FINISH]");
	}

	private void Start()
	{
		// Nothing shows until CheckTutorial runs.
		AiguaGO.SetActive(false);
		ResetOverlays();
	}

	public void CheckTutorial()
	{
		// finishedTut is set at step 14, so the first CheckTutorial after TUTO reaches 15 saves
		// once and then clears the flag, which stops the save from repeating.
		if (m.GameDataList[0].TUTO == TutorialEnableButtonsState && finishedTut)
		{
			sl.SaveSome(false);
			finishedTut = false;
		}
		if (m.GameDataList[0].TUTO > TutorialEnableButtonsState)
		{
			return;
		}
		// A talk still running from the previous step is stopped first, as in OnOpenTalk.
		if (talkCo != null)
		{
			StopCoroutine(talkCo);
		}
		StartTalkCO(4f);
		// Every TUTO from 0 to 14 has a ConvList entry; a negative TUTO would make the lookup
		// throw KeyNotFoundException.
		if (m.GameDataList[0].TUTO < TutorialEnableButtonsState)
		{
			AiguaGO.SetActive(true);
			TutorialText.text = ConvList[m.GameDataList[0].TUTO];
			CheckOverlays();
		}
		else
		{
			AiguaGO.SetActive(false);
		}
	}

	public void NextTutorial()
	{
		// While any of the four flags is true, calls here are ignored and TUTO does not advance.
		if (!tutorial5step && !tutorial8step && !tutorial10step && !tutorial13step)
		{
			m.GameDataList[0].TUTO++;
			CheckTutorial();
		}
	}

	private void CheckOverlays()
	{
		// Resetting first leaves only the current step's overlay active; the cases below then hide
		// tutorialBG and turn on the overlay that step needs.
		ResetOverlays();
		switch (m.GameDataList[0].TUTO)
		{
		case 3:
			ch.SpawnChest(3000, 0, 3, "Take this...", "You got an Alpha Pin!!!");
			break;
		case 4:
			tutorialBG.SetActive(false);
			tut4overlay.SetActive(true);
			break;
		case 5:
			tutorial5step = true;
			tutorialBG.SetActive(false);
			tut5overlay.SetActive(true);
			break;
		case 6:
			tutorialBG.SetActive(false);
			tut6overlay.SetActive(true);
			break;
		case 7:
			tutorialBG.SetActive(false);
			tut7overlay.SetActive(true);
			break;
		case 8:
			tutorial8step = true;
			tutorialBG.SetActive(false);
			break;
		case 9:
			// Flag and overlay names do not match the step number: step 9 uses tutorial10step and
			// tut10overlay, and step 10 uses tutorial13step.
			tutorial10step = true;
			tutorialBG.SetActive(false);
			tut10overlay.SetActive(true);
			break;
		case 10:
			tutorial13step = true;
			tutorialBG.SetActive(false);
			break;
		case 12:
			ch.SpawnChest(3002, 0, 55, "This will be useful", "You got a Help Pin!!!");
			break;
		case 14:
			finishedTut = true;
			// The Steamworks achievement is set when step 14 is displayed, before the player
			// finishes reading it.
			Steamworks.SteamUserStats.SetAchievement("tutorial");
			break;
		}
	}

	/// <summary>
	/// Restores the default layout: tutorialBG active and every step overlay inactive. It also
	/// passes Main's toolTip to Utilities.ChangeCG with 0 and two false flags.
	/// </summary>
	private void ResetOverlays()
	{
		u.ChangeCG(m.toolTip, 0f, false, false);
		tutorialBG.SetActive(true);
		tut4overlay.SetActive(false);
		tut5overlay.SetActive(false);
		tut6overlay.SetActive(false);
		tut7overlay.SetActive(false);
		tut10overlay.SetActive(false);
	}

	public void UpdateBlocks()
	{
		foreach (GameObject block in TutorialBlocksGO)
		{
			// Each array element must carry a TutorialBlockID component.
			block.GetComponent<TutorialBlockID>().CheckVisible();
		}
	}

	/// <summary>
	/// Stopping the previous coroutine first keeps two talk loops from toggling boca at the same
	/// time.
	/// </summary>
	public void OnOpenTalk()
	{
		if (talkCo != null)
		{
			StopCoroutine(talkCo);
		}
		MoverBoca(true);
		StartTalkCO(3f);
	}

	private void StartTalkCO(float t)
	{
		talkCo = StartCoroutine(Hablar(t));
	}

	/// <summary>
	/// Adds each frame's time into totalTime. Every frame before the duration is reached it keeps
	/// boca active, and on the frame totalTime reaches the duration it turns boca off. For example,
	/// with t = 3 at 60 fps, boca stays on for about 180 frames and is then turned off.
	/// </summary>
	private IEnumerator Hablar(float t)
	{
		duration = t;
		totalTime = 0f;
		while (totalTime <= duration)
		{
			totalTime += Time.deltaTime;
			if (totalTime >= duration)
			{
				MoverBoca(false);
				StopCoroutine(talkCo);
			}
			else
			{
				MoverBoca(true);
			}
			yield return null;
		}
	}

	private void MoverBoca(bool b)
	{
		if (b)
		{
			boca.SetActive(true);
		}
		else
		{
			boca.SetActive(false);
		}
	}
}
