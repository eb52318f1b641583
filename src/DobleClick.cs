/*
 * Turns a double tap on a pin into an action, but only while der.derium_doubleClick is set. A
 * second tap counts if it comes within 0.5 s of the first and at least 2 s after the last accepted
 * double tap. A pin outside a formation is fused: ExecuteFuse needs another pin with the same
 * PIN_ID, spawns a result, updates counters and destroys both pins. A pin in a formation is taken
 * out instead, but only once shop entry 93 is bought.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class DobleClick : MonoBehaviour, IPointerDownHandler
{  
	Main m;
	StaticDataBase sdb;
	SpawnBalls spawn;
	Season season;
	DeriumShop der;
	AchievementManager ach;
	FormationsLogic fLogic;
	TowerLogic tow;

	PinInformation info;
	
	/// <summary>
	/// clicked counts taps in the current pair, clicktime records the first tap, and fusetime
	/// records the last accepted double tap.
	/// </summary>
	float clicked = 0;
	float clicktime = 0;
	float clickdelay = 0.5f;

	float fusetime;
	float doubledelay = 2f;
	
	void Awake()
	{
		GameObject s = GameObject.Find("Scripts");
		m = s.GetComponent<Main>();
		sdb = s.GetComponent<StaticDataBase>();
		spawn = s.GetComponent<SpawnBalls>();
		season = s.GetComponent<Season>();
		der = s.GetComponent<DeriumShop>();
		ach = s.GetComponent<AchievementManager>();
		fLogic = s.GetComponent<FormationsLogic>();
		tow = s.GetComponent<TowerLogic>();
		info = GetComponent<PinInformation>();
	}

	public void OnPointerDown(PointerEventData data)
	{
		if(der.derium_doubleClick)
        {
			clicked++;
			if (clicked == 1)
			{
				clicktime = Time.time;
				return;
			}

			if (clicked == 2)
			{
				// Example: taps at 10.0 and 10.3 with the last fuse at 7.5 pass, since 0.3 ≤ 0.5
				// and 2.5 ≥ 2. A second tap at 10.7 would instead become the first tap of a new
				// pair.
				if (Time.time - clicktime <= clickdelay && Time.time - fusetime >= doubledelay)
                {
					if(!info.IS_IN_FORMATION)
                    {
						ExecuteFuse();
                    }
					else
                    {
						if(sdb.DeriumShopList[93].BOUGHT)
                        {
							// Acción cuando está en formación
							fLogic.SacarPin(this.gameObject, info);
						}  
					}
					// The pair resets and fusetime updates even when entry 93 is not bought and
					// nothing happened.
					clicked = 0;
					clicktime = 0;
					fusetime = Time.time;
					return;
				}
				clicked = 1;
				clicktime = Time.time;
			}
		}
	}

	void ExecuteFuse()
    {
		int id = info.PIN_ID;
		// Besides repeating the formation check, this also rejects pins whose RESULTADO is not
		// positive.
		if (info.IS_IN_FORMATION || info.RESULTADO <= 0) return;

		bool found = false;
		int count = 0;

		// Counting stops at two matches. The removal loop below treats this pin as one of them by
		// skipping its own sibling index.
		foreach (Transform child in spawn.container.transform)
		{
			if (child.GetComponent<PinInformation>().PIN_ID == id)
			{
				count++;
				if (count == 2)
				{
					found = true;
					break;
				}
			}
		}
		if(found)
        {
			// PIN_ID 140 fuses only after TACTICAL COMMANDER IV is unlocked. Returning here leaves
			// the counters and pins unchanged.
			if(info.PIN_ID == 140 && ach.achievements["TACTICAL COMMANDER IV"].Unlocked == false)
				return;

			sdb.NewPins[id].AM -= 2;
			m.GameDataList[0].TOTAL_FUSE++;
			m.GameDataList[0].PRES_FUSE += 1;
			m.GameDataList[0].PRES_FUSE1 += 1;

			// With CRIT on, a Particles Set pin, season 18 and TIER ≤ maxCritTier, a roll at or
			// under highTierChance (out of 100) spawns RESULTADO + 1. For example, a chance of 25
			// gives about one roll in four.
			if(m.GameDataList[0].CRIT && info.SET_NAME == "Particles Set" && season.GetSeason(18) && sdb.PinsList[info.PIN_ID].TIER <= season.maxCritTier)
            {
				if(Random.Range(0, 100f) <= season.highTierChance)
				{
					spawn.SpawnBall(info.RESULTADO +1, 0, false, false, false, false, 0, true);
					if (m.GameDataList[0].SHOW_FX)
						Instantiate(spawn.spnCrit, spawn.effectsContainer.transform).transform.position = transform.position;
				}
                else
                {
					spawn.SpawnBall(info.RESULTADO, 0, false, false, false, false, 0, true);
                }
            }
			else if (info.PIN_ID == 235)
			{
				// The int overload of Random.Range excludes its upper bound, so this picks 1 or 2
				// with even odds.
				if (Random.Range(1, 3) == 1)
				{
					spawn.SpawnBall(179, 0, false, false, false, false, 0, true);
				}
				else
				{
					spawn.SpawnBall(189, 0, false, false, false, false, 0, true);
				}
			}
            else if (new []{188, 198, 24}.Contains(info.PIN_ID))
            {
				// Values 1 to 9 each map to a fixed pin id. Any other value returned spawns
				// nothing, yet the two pins are still consumed.
				switch (tow.GetRandomInt("alchemy", 1, 9))
				{
					case 1:
						spawn.SpawnBall(25, 0, false, false, false, false, 0, true);
						break;
					case 2:
						spawn.SpawnBall(27, 0, false, false, false, false, 0, true);
						break;
					case 3:
						spawn.SpawnBall(33, 0, false, false, false, false, 0, true);
						break;
					case 4:
						spawn.SpawnBall(40, 0, false, false, false, false, 0, true);
						break;
					case 5:
						spawn.SpawnBall(47, 0, false, false, false, false, 0, true);
						break;
					case 6:
						spawn.SpawnBall(166, 0, false, false, false, false, 0, true);
						break;
					case 7:
						spawn.SpawnBall(57, 0, false, false, false, false, 0, true);
						break;
					case 8:
						spawn.SpawnBall(228, 0, false, false, false, false, 0, true);
						break;
					case 9:
						spawn.SpawnBall(236, 0, false, false, false, false, 0, true);
						break;
				}
			}
			else
            {
                spawn.SpawnBall(info.RESULTADO, 0, false, false, false, false, 0, true);
            }

			sdb.OwnedPinsStatsList[id].MIXED += 2;

			// Only the first other pin with the same id is destroyed. Both pins leave OwnedList
			// before GetPinsOcupados runs, and Destroy takes effect at the end of the frame.
			int pos = transform.GetSiblingIndex();
			foreach (Transform child in spawn.container.transform)
			{
				if (child.GetSiblingIndex() != pos && child.GetComponent<PinInformation>().PIN_ID == id)
				{
					m.OwnedList.Remove(child.gameObject);
					Destroy(child.gameObject);
					break;
				}
			}
			
			m.OwnedList.Remove(gameObject);
			spawn.GetPinsOcupados();
			Destroy(gameObject);
		}
    }
}
