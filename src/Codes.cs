/*
 * Redeems codes typed into an input field. GetCodes fills ActiveCodes from a comma-separated list
 * of "code reward" pairs. RedeemCode checks the typed text against ActiveCodes and UsedCodes, and
 * AddReward turns the reward number into a chest plus the coupon achievements. Each redeem attempt
 * starts a five-second cooldown, and CheckCodePositive shows or hides the redeem panel based on
 * the field's text and that cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class Codes : MonoBehaviour
{
	PlayFabConnect p;
	Main m;
	SaveLoad sl;
	SpawnBalls spawn;
	Chests ch;
	Utilities u;
	AchievementManager ach;

	public Dictionary<string, int> UsedCodes = new Dictionary<string, int>();
	public Dictionary<string, int> ActiveCodes = new Dictionary<string, int>();

	private Coroutine redeemCO;
	private bool _isRedeemCD;

	private float duration;
	private float totalTime;

	public CanvasGroup redeemCG;
	public InputField iFieldCode;

	private string codeInput = "";

	void Awake()
	{
		GameObject s = GameObject.Find("Scripts");
		m = s.GetComponent<Main>();
		p = s.GetComponent<PlayFabConnect>();
		sl = s.GetComponent<SaveLoad>();
		spawn = s.GetComponent<SpawnBalls>();
		ch = s.GetComponent<Chests>();
		u = s.GetComponent<Utilities>();
		ach = s.GetComponent<AchievementManager>();
	}

	void Start()
	{
		CheckCodePositive();
	}

	/// <summary>
	/// Replaces ActiveCodes entirely. For "ABC 3,XYZ 5" it holds ABC→3 and XYZ→5. Each entry needs
	/// a space before its number; a repeated code makes Add throw, and a non-numeric reward makes
	/// int.Parse throw.
	/// </summary>
	public void GetCodes(string valor)
	{
		ActiveCodes = new Dictionary<string, int>();
		List<string> activecodes = new List<string>(valor.Split(','));
		foreach(string s in activecodes)
		{
			string[] ss = s.Split(' ');
			string cod = ss[0];					// Codigo
			int rew = int.Parse(ss[1]);			// Recompensa
			ActiveCodes.Add(cod, rew);
		}
	}

	/// <summary>
	/// The cooldown starts before the lookup, so unknown and already-used codes also lock redeeming
	/// for five seconds.
	/// </summary>
	public void RedeemCode()
	{
		if (!_isRedeemCD)
		{
			StartRedeemCO();
			codeInput = iFieldCode.text;
			if (ActiveCodes.ContainsKey(codeInput))
			{
				if (UsedCodes.ContainsKey(codeInput))
				{
					m.ShowNotification("You already used this code.", false, false);
					return;
				}
				// The code is recorded as used before the reward is granted.
				UsedCodes.Add(codeInput, ActiveCodes[codeInput]);
				AddReward(ActiveCodes[codeInput]);
			}
			else
			{
				m.ShowNotification("This code does not exist or already expired.", false, false);
			}
		}
		else
		{
			m.ShowNotification("We need to rest some seconds!", false, false);
		}
	}

	public void AddReward(int i)
	{
		// Reward numbers 1 to 7 each spawn one chest. Any other number spawns nothing, but the
		// achievement steps below still run.
		switch(i)
		{
			case 1:
				ch.SpawnChest(1001, 9, 9, "What-is-this?", "You got a P-Square Pin!");
				break;
			case 2:
				ch.SpawnChest(1002, 9, 33, "I am so excited!", "You got an ECL Pin!!!");
				break;
			case 3:
				ch.SpawnChest(1003, 9, 7, "Open it, open it,\nOPEN IT!", "You got 1,000 Crysblood!!!");
				break;
			case 4:
				ch.SpawnChest(1004, 9, 164, "Open it, open it,\nOPEN IT!", "You got 500 Grass!!!");
				break;
			case 5:
				ch.SpawnChest(1005, 9, 165, "Open it, open it,\nOPEN IT!", "You got 100 Wood!!!");
				break;
			case 6:
				ch.SpawnChest(1006, 9, 70, "Whooooot?!", "You got an EM Pin!!!");
				break;
			case 7:
				ch.SpawnChest(1007, 9, 153, "Whooooot?!", "You got 100 RCap!!!");
				break;
		}
		// The local COUPONER achievement is granted only the first time. The Steam achievement
		// call runs on every redemption.
		if(!ach.BOOL_ACH["COUPONER"])
        {
			ach.EarnAchievement("COUPONER", true);
			ach.BOOL_ACH["COUPONER"] = true;
			ach.BuildBoolAchString();
        }
		SteamUserStats.SetAchievement("coupon");
	}

	public void StartRedeemCO()
	{
		_isRedeemCD = true;
		redeemCO = StartCoroutine(RedeemCD());
	}

	/// <summary>
	/// Adds up frame time from 0. Once the total reaches 5 seconds, it clears the cooldown flag and
	/// refreshes the panel.
	/// </summary>
	IEnumerator RedeemCD()
	{
		_isRedeemCD = true;
		duration = 5;
		totalTime = 0;
		CheckCodePositive();

		while (totalTime <= duration)
		{
			totalTime += Time.deltaTime;

			if (totalTime >= duration)
			{
				_isRedeemCD = false;
				CheckCodePositive();
				StopCoroutine(redeemCO);
			}
			yield return null;
		}
	}

	public void CheckCodePositive()
	{
		// The panel gets alpha 1 with both flags true only when the field has text and no cooldown
		// is running. In every other case it gets alpha 0 with both flags false.
		if (iFieldCode.text.Length > 0)
        {
			if (!_isRedeemCD)
            {
				u.ChangeCG(redeemCG, 1.0f, true, true);
			}
			else
            {
				u.ChangeCG(redeemCG, 0f, false, false);
			}
		}
        else
        {
			u.ChangeCG(redeemCG, 0f, false, false);
		}
	}
}
