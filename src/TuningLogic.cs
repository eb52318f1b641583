/*
 * Runs the pin tuning screen: it lists the owned pins, shows the selected pin's level and the rank
 * of each of its stats, and lets the player lock stats and spend Crysblood (MaterialsList[12]) to
 * reroll the others within random tier ranges. A click on a pin calls UpdateTuningPinStats, which
 * sets selectedPinID and tunedPinID; later rolls write into the TunedSaveDataList entry at
 * tunedPinID. TryRoll checks the lock guard and the funds, then ExecuteRoll runs RollPinStats once
 * per multimode step. It then refreshes the global bonus text and S-rank counts and arms a delayed
 * save. blockList is shared by the lock icons, the cost formula and the roll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using Random = UnityEngine.Random;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.UI.Extensions;

public class TuningLogic : MonoBehaviour {
	#region Referencias
	/// <summary>
	/// All references in this region are filled in Awake from components on the GameObject named
	/// "Scripts".
	/// </summary>
	Main main;
	SpawnBalls spawn;
	Levels levels;
	Utilities u;
	StaticDataBase sdb;
	Chests ch;
	FormationsLogic fLogic;
	MapLogic mLogic;
	CraftLogic craft;
	PlayFabConnect play;
	SaveLoad sl;
	BigNumbers bn;
	CollecionLogic cLogic;
	DeriumShop der;
	AchievementManager ach;
	Trophies trop;
	#endregion

	#region Vars
	/// <summary>
	/// Rebuilt by CrearTuningListaPins with every button under _pinsTuningContainer, then used to
	/// reorder those buttons by ORDEN.
	/// </summary>
	public List<GameObject> tunSortList = new List<GameObject>();
	/// <summary>
	/// One lock flag per entry of TuningStatsDataList, indexed like the stats (0 damage … 10 free
	/// mix) and like the children of _lockContainer; true means locked.
	/// </summary>
	List<bool> blockList = new List<bool>();
	/// <summary>
	/// Index into PinsList of the shown pin; GetStatsN and the exp lookups match it against LIST_ID
	/// in TunedSaveDataList.
	/// </summary>
	public int selectedPinID = 1;
	[HideInInspector]
	string SelectedName = "";
	[Header("Prefabs y GOS para tunear pins")]
	public GameObject pinTuningPrefab;
	public GameObject _pinsTuningContainer;
	public GameObject rollBut;
	public CanvasGroup rollButtonCG, notLockedCG;
	public Sprite[] StarImg;

	/// <summary>
	/// True only during the synchronous body of TryRoll; UpdateTuningPinStats does nothing while it
	/// is set.
	/// </summary>
	public bool procesandoRoll = false;
	private bool multi10 = false, multi20 = false;
	/// <summary>
	/// multimode is 1, 10 or 20 and is how many times ExecuteRoll calls RollPinStats; costeRoll
	/// starts at 100, the cost for zero locks at multimode 1, and CalcularCoste recomputes it.
	/// </summary>
	private int multimode = 1, costeRoll = 100;
	public GameObject multi10GO, multi20GO;
	public Image multi10img, multi20img;
	public Sprite[] activado;

	[Header("GUARDADOS CONSTANTES")]
	private float tSaveD = 2f; //Cada cuanto tiempo sin subirse tunin se guarda
	/// <summary>
	/// Seconds since the last roll while a save is pending; SaveTuningCR saves once it passes
	/// tSaveD, and ExecuteRoll resets it so a burst of rolls gives one save.
	/// </summary>
	private float tSaveT = 0;
	private bool saveTuningBool = false;
	[HideInInspector]
	public Coroutine SaveTCR;

	[Header("Tuning Pin stats")]
	public Text nombreText; //Nombre del pin tuneado en texto de arriba
	public Text infoText; //Texto de descripción de stat
	public Image pinBigImage; //imagen grande del pin tuneado
	public Image[] tierStars;
	/// <summary>
	/// Index into TunedSaveDataList (not a pin ID), found by pin name in UpdateTuningPinStats;
	/// SetTuningSaveData and the locked-stat comparison read and write this entry.
	/// </summary>
	int tunedPinID; //La id del save data del pin en cuestión
	private double exp; //La exp del pin tuneado
	/// <summary>
	/// Curve parameter of the selected pin's level formula, cached by UpdateTuningPinStats and
	/// reused by UpdateSelectedTuningPinLevel.
	/// </summary>
	private double factor;
	public GameObject _starsContainer, _lockContainer;

	public Sprite[] lockImg;
	public Text costeTxt, globalBonusesTxt;
	bool usingDerium = false;
	public GameObject usingCrysGO, usingDeriumGO;
	public Text crysAmText;

	#region Rank bonus
	public Text globalRankTxt;
	/// <summary>
	/// Counts of stats at tier 5, 6 and 7 over all tuned pins, filled by GetGLobalRankS and read by
	/// getRankMulti.
	/// </summary>
	public double sRanks, sPlusRanks, sPlusPlusRanks;

	#endregion

	#region Global bonuses
	/// <summary>
	/// Multipliers of the form 1 + percent / 100 set by UpdateAllGlobals; a summed global damage of
	/// 12.5 gives 1.125.
	/// </summary>
	public double UPDATED_GCHARGE = 1d;
	public double UPDATED_GRECOVERY_AMOUNT = 1d;
	public double UPDATED_GHP = 1d;
	#endregion

	#region tuning effect
	public Image tuningEffectButtonImg;
	private bool showTuningEffect = true;
	public UIPolygon p, p2;
	#endregion

	#region Tuning effect graph
	public Text[] tunTexts;
	public Text pinScore;
	#endregion

	#endregion

	void Awake () {
		GameObject a = GameObject.Find ("Scripts");

		main = a.GetComponent<Main>();
		spawn = a.GetComponent<SpawnBalls> ();
		levels = a.GetComponent<Levels> ();
		u = a.GetComponent<Utilities> ();
		sdb = a.GetComponent<StaticDataBase> ();
		ch = a.GetComponent<Chests> ();
		fLogic = a.GetComponent<FormationsLogic> ();
		mLogic = a.GetComponent<MapLogic> ();
		craft = a.GetComponent<CraftLogic> ();
		play = a.GetComponent<PlayFabConnect> ();
		sl = a.GetComponent<SaveLoad> ();
		bn = a.GetComponent<BigNumbers>();
		cLogic = a.GetComponent<CollecionLogic> ();
		der = a.GetComponent<DeriumShop> ();
		ach = a.GetComponent<AchievementManager> ();
		trop = a.GetComponent<Trophies> ();

		//Preenchemos la lista de bool y ocultamos los locks iniciales
		for(int i = 0; i < sdb.TuningStatsDataList.Count; i++) {
			// Assumes _lockContainer has at least as many children as there are tuning stats,
			// since child i is the lock icon of stat i.
			blockList.Add (false);
			_lockContainer.transform.GetChild (i).gameObject.SetActive (false);
		}
	}

	void Start() {
		// The roll button stays hidden until UpdateTuningPinStats shows it for a selected pin.
		rollBut.SetActive (false);
	}

	void CheckLockedOK() {
		// First resets the button size and hides the warning; the loop then shrinks the button and
		// shows notLockedCG if any visible star with a high-tier sprite (names starYellow,
		// starRed, starRainbow) has no lock shown at the same sibling index. It stops at the first
		// such star.
		rollBut.transform.localScale = new Vector3 (1f, 1f, 1f);
		u.ChangeCG(notLockedCG, 0f, false, false);
		foreach(Transform t in _starsContainer.transform) {
			if (t.GetComponent<Image> ().sprite.name == "starYellow" || t.GetComponent<Image> ().sprite.name == "starRed" || t.GetComponent<Image> ().sprite.name == "starRainbow") {
				if (!_lockContainer.transform.GetChild (t.GetSiblingIndex ()).gameObject.activeInHierarchy && t.gameObject.activeInHierarchy) {
					rollBut.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
					u.ChangeCG(notLockedCG, 1f, false, false);
					return;
				}
			}
		}
	}

	public void TryRoll() {
		// costeRoll is 100 * (locks + 1) * multimode, so with 3 stats and multimode 1 locking all
		// three gives 400, which is not below 3 * 100 + 100 = 400, and the roll is refused; two
		// locks give 300 and pass. The golden lock skips this check.
		if (costeRoll < GetStatsN(selectedPinID) * 100 * multimode + 100 || der.derium_goldenLock) {
			if(!procesandoRoll) {
				u.ChangeCG(rollButtonCG, 0.5f, false, false);
				procesandoRoll = true;
				// The Crysblood is taken before ExecuteRoll runs; if there is too little, only a
				// notification is shown and nothing is rolled.
				if (sdb.MaterialsList[12].CANTIDAD >= costeRoll) {
					sdb.MaterialsList[12].CANTIDAD -= costeRoll;
					UpdateCrysAmout();
					ExecuteRoll();
				} else {
					main.ShowNotification("Not enough Crysblood.", false, false);
				}
				// The roll finishes synchronously, so the flag clears at once; the button's
				// CanvasGroup stays faded and blocked for half a second until
				// InvokedRollButtonVisible restores it.
				procesandoRoll = false;
				Invoke("InvokedRollButtonVisible", 0.5f);
			}
			// Runs even when the roll was refused; with the same pin, isNewPin is false, so the
			// locks are kept.
			UpdateTuningPinStats (selectedPinID);
		} else {
			main.ShowPopUp ("You have locked all the stats. What are you trying to do????");
		}
	}

	public void MultiButtonsVisible() {
		// The x10 button needs "STATS PROFICIENCY IV" and the x20 button needs "STATS PROFICIENCY
		// V"; both also need the golden lock and at least one locked stat.
		if (ach.achievements ["STATS PROFICIENCY IV"].Unlocked && der.derium_goldenLock && GetBlockedStats() > 0) {
			multi10GO.SetActive (true);
		} else {
			multi10GO.SetActive (false);
		}

		if (ach.achievements ["STATS PROFICIENCY V"].Unlocked && der.derium_goldenLock && GetBlockedStats() > 0) {
			multi20GO.SetActive (true);
		} else {
			multi20GO.SetActive (false);
		}
	}

	public void ChangeMultimode10() {
		// Turning x10 on turns x20 off and the reverse; CalcularCoste can then force multimode
		// back to 1 if the golden lock or a lock is missing.
		multi20 = false;
		if (multi10) {
			multi10 = false;
			multi10img.sprite = activado [0];
			multimode = 1;
		} else {
			multi10 = true;
			multi10img.sprite = activado [1];
			multi20img.sprite = activado [0];
			multimode = 10;
		}
		CalcularCoste ();
	}

	public void ChangeMultimode20() {
		multi10 = false;
		if (multi20) {
			multi20 = false;
			multi20img.sprite = activado [0];
			multimode = 1;
		} else {
			multi20 = true;
			multi20img.sprite = activado [1];
			multi10img.sprite = activado [0];
			multimode = 20;
		}
		CalcularCoste ();
	}

	/// <summary>
	/// Ejecuta la tirada en si, aleatoria
	/// </summary>
	public void ExecuteRoll() {
		// Each pass is a full roll: unlocked stats end with the value of the last pass, while
		// locked stats under the golden lock keep the best value seen, so x10 gives locked stats
		// ten chances to improve.
		for(int i = 0; i < multimode; i++) {
			RollPinStats (selectedPinID);
		}

		UpdateGlobalInfo ();
		saveTuningBool = true;
		GetGLobalRankS();
		// The save coroutine is started once and then keeps running; later rolls only reset its
		// timer, so the save happens tSaveD seconds after the last roll.
		if(SaveTCR == null) {
			SaveTCR = StartCoroutine(SaveTuningCR());
		} else {
			tSaveT = 0;
		}
	}

	/// <summary>
	/// N° de stats que tendría un pin a partir de la exp del pinTuningSaveData
	/// </summary>
	/// <returns>The stats.</returns>
	/// <param name="id">Identifier.</param>
	int GetStatsN(int id) {
		// Defaults of exp 0 and factor 500 apply when no entry has this LIST_ID, giving level 1
		// and one stat.
		double exp = 0;
		double factor = 500;
		foreach(PinsTunedSaveData p in sdb.TunedSaveDataList) {
			if(p.LIST_ID == id) {
				exp = p.EXP;
				factor = p.FACTOR;
				break;
			}
		}
		// Inverse of exp = factor * (L - 1) * L; with factor 500 and exp 45000, sqrt(250000 +
		// 90000000) = 9500, (9500 - 500) / 1000 + 1 = level 10.
		int level = (int) Math.Floor((Math.Sqrt(Math.Pow (factor, 2) + factor * 4 * exp) - factor) / (factor*2) + 1);

		// One stat per ten levels plus one: level 10 gives 2 stats, level 100 and above gives 11,
		// the cap.
		int stats = Mathf.FloorToInt (level / 10f) + 1;

		if(stats > 11) {
			stats = 11;
		}

		return stats;
	}

	/// <summary>
	/// Pasa las probabilidades a stats, busca rangos y lleva el click es el metodo para darle valores aleatorios a los pins del jugador
	/// </summary>
	/// <param name="id">Identifier.</param>
	void RollPinStats(int id) {
		// Only the first GetStatsN stats are rolled, capped at the number of defined stats.
		int i = GetStatsN (id);

		if (i > sdb.TuningStatsDataList.Count) {
			i = sdb.TuningStatsDataList.Count;
		}

		// Fraction of each tier range cut from the bottom; the draw is from a + (b - a) * min to
		// b, so a = 10, b = 20 with min 0.3 draws from 13 to 20.
		double min = 0;

		if (ach.achievements ["PERFECT TUNING XI"].Unlocked) {
			min = 0.5;
		} else if(ach.achievements ["PERFECT TUNING IX"].Unlocked) {
			min = 0.3;
		} else if(ach.achievements ["PERFECT TUNING VII"].Unlocked) {
			min = 0.2;
		} else if (ach.achievements ["PERFECT TUNING V"].Unlocked) {
			min = 0.1;
		}
			
		for(int j = 0; j < i; j++) {
			// Unlocked stats are always overwritten; the else branch rolls locked stats the same
			// way but only with the golden lock and only keeps an improvement.
			if(!blockList [j]) {
				int m = j;
				float chance = 0;
				double a = 0;
				double b = 0;

				// Trophy 9 raises the lower end of the roll to 45, which skips tier 1; trophy 24
				// adds one point per locked flag in the whole blockList.
				float perfect = trop.CheckBonus (9) ? 45f : 0;
				float blocksMinus = 0f;

				if (trop.CheckBonus (24)) {
					foreach(bool bl in blockList) {
						if(bl) {
							blocksMinus++;
						}
					}
				}

				// Tier bands of chance: below 45 is tier 1, 45–70 tier 2, above 70 to 85 tier 3,
				// above 85 to 95 tier 4, above 95 to 99 tier 5, above 99 tier 6; a chance of 88
				// uses MIN4 and MAX4.
				chance = UnityEngine.Random.Range (perfect, 100) + ach.tuneDice + blocksMinus;

				if(chance < 45) {
					a = sdb.TuningStatsDataList [m].MIN1;
					b = sdb.TuningStatsDataList [m].MAX1;
				} else if(chance >= 45 && chance <= 70) {
					a = sdb.TuningStatsDataList [m].MIN2;
					b = sdb.TuningStatsDataList [m].MAX2;
				} else if(chance > 70 && chance <= 85) {
					a = sdb.TuningStatsDataList [m].MIN3;
					b = sdb.TuningStatsDataList [m].MAX3;
				} else if(chance > 85 && chance <= 95) {
					a = sdb.TuningStatsDataList [m].MIN4;
					b = sdb.TuningStatsDataList [m].MAX4;
				} else if(chance > 95 && chance <= 99) {
					a = sdb.TuningStatsDataList [m].MIN5;
					b = sdb.TuningStatsDataList [m].MAX5;
				} else if(chance > 99) {
					// With "PERFECT TUNING VIII" a top roll has a further 10% chance to use the
					// tier 7 range instead of tier 6.
					if(ach.achievements ["PERFECT TUNING VIII"].Unlocked) {
						if (UnityEngine.Random.Range (0f, 100f) <= 10f) {
							a = sdb.TuningStatsDataList [m].MIN7;
							b = sdb.TuningStatsDataList [m].MAX7;
						} else {
							a = sdb.TuningStatsDataList [m].MIN6;
							b = sdb.TuningStatsDataList [m].MAX6;
						}
					} else {
						a = sdb.TuningStatsDataList [m].MIN6;
						b = sdb.TuningStatsDataList [m].MAX6;
					}
				}

				// Truncated, not rounded, to two decimals: 17.489 becomes 17.48.
				var value = (Math.Floor ((DRandom.Range (a + (b - a) * min, b)) * 100f)) / 100f;

				SetTuningSaveData (m, value);
			} else {

				//Bloqueado
				if (der.derium_goldenLock) {
					// Same tier selection as for unlocked stats; the switch below reads the stored
					// value with the same index-to-field mapping as SetTuningSaveData.
					int m = j;
					float chance = 0;
					double a = 0;
					double b = 0;

					float perfect = trop.CheckBonus (9) ? 45f : 0;
					float blocksMinus = 0f;

					if (trop.CheckBonus (24)) {
						foreach(bool bl in blockList) {
							if(bl) {
								blocksMinus++;
							}
						}
					}

					chance = UnityEngine.Random.Range (perfect, 100) + ach.tuneDice + blocksMinus;

					if(chance < 45) {
						a = sdb.TuningStatsDataList [m].MIN1;
						b = sdb.TuningStatsDataList [m].MAX1;
					} else if(chance >= 45 && chance <= 70) {
						a = sdb.TuningStatsDataList [m].MIN2;
						b = sdb.TuningStatsDataList [m].MAX2;
					} else if(chance > 70 && chance <= 85) {
						a = sdb.TuningStatsDataList [m].MIN3;
						b = sdb.TuningStatsDataList [m].MAX3;
					} else if(chance > 85 && chance <= 95) {
						a = sdb.TuningStatsDataList [m].MIN4;
						b = sdb.TuningStatsDataList [m].MAX4;
					} else if(chance > 95 && chance <= 99) {
						a = sdb.TuningStatsDataList [m].MIN5;
						b = sdb.TuningStatsDataList [m].MAX5;
					} else if(chance > 99) {
						if(ach.achievements ["PERFECT TUNING VIII"].Unlocked) {
							if (UnityEngine.Random.Range (0f, 100f) <= 10f) {
								a = sdb.TuningStatsDataList [m].MIN7;
								b = sdb.TuningStatsDataList [m].MAX7;
							} else {
								a = sdb.TuningStatsDataList [m].MIN6;
								b = sdb.TuningStatsDataList [m].MAX6;
							}
						} else {
							a = sdb.TuningStatsDataList [m].MIN6;
							b = sdb.TuningStatsDataList [m].MAX6;
						}
					}

					var value = (Math.Floor ((DRandom.Range (a + (b - a) * min, b)) * 100f)) / 100f;

					double antiguo = 0;
					switch(m) {
					case 0:
						antiguo = sdb.TunedSaveDataList [tunedPinID].DAMAGE;
						break;
					case 1:
						antiguo = sdb.TunedSaveDataList [tunedPinID].CRIT_CHANCE;
						break;
					case 2:
						antiguo = sdb.TunedSaveDataList [tunedPinID].CRI_DAMAGE;
						break;
					case 3:
						antiguo = sdb.TunedSaveDataList [tunedPinID].PIN_LEECH;
						break;
					case 4:
						antiguo = sdb.TunedSaveDataList [tunedPinID].EXTRA_HIT;
						break;
					case 5:
						antiguo = sdb.TunedSaveDataList [tunedPinID].MAX_HEAL;
						break;
					case 6:
						antiguo = sdb.TunedSaveDataList [tunedPinID].HEAL_SPEED;
						break;
					case 7:
						antiguo = sdb.TunedSaveDataList [tunedPinID].GLOBAL_DAMAGE;
						break;
					case 8:
						antiguo = sdb.TunedSaveDataList [tunedPinID].GLOBAL_HEAL_SPEED;
						break;
					case 9:
						antiguo = sdb.TunedSaveDataList [tunedPinID].GLOBAL_MAX_HEAL;
						break;
					case 10:
						antiguo = sdb.TunedSaveDataList [tunedPinID].FREE_MIX;
						break;
					}

					// A locked stat only changes when the new value is strictly greater, so a
					// golden-lock roll never lowers it.
					if (value > antiguo) {
						SetTuningSaveData (m, value);
					}
				}
			}
		}

		// Counted once per RollPinStats call, so a x20 roll adds 20 rolls and 20 times the tune
		// gain.
		main.GameDataList [0].TOTAL_ROLLS++;
		main.GameDataList[0].PRES_TUNE += 1 + ach.achExtraTune1 + trop.bonusExtraTune;
		main.GameDataList[0].PRES_TUNE1 += 1 + ach.achExtraTune1 + trop.bonusExtraTune;
	}

	public IEnumerator SaveTuningCR() {
		// Runs every frame; while a save is pending it adds frame time, and once that passes
		// tSaveD it saves materials (the spent Crysblood) and tuning together, then clears the
		// flag.
		while (true) {
			if (tSaveT <= tSaveD && saveTuningBool) {
				tSaveT += Time.deltaTime;
			} else if (saveTuningBool) {
				string[] s = new string[2] { "NewMats", "NewTuning" };
				sl.SaveCosas (s);
				saveTuningBool = false;
				tSaveT = 0;
			}
			yield return null;
		}
	}


	/// <summary>
	/// Setea los datos del tuning del pin menos el nombre y la exp
	/// </summary>
	/// <param name="bono">Bono a cambiar.</param>
	/// <param name="valor">Valor que se le da.</param>
	void SetTuningSaveData (int bono, double valor) {
		// Maps stat index 0–10 to the field of the entry at tunedPinID, in the same order as
		// TuningStatsDataList, tierStars and tunTexts; any other index changes nothing.
		int id = tunedPinID;

		switch (bono) {
		case 0:
			sdb.TunedSaveDataList [id].DAMAGE = valor;
			break;
		case 1:
			sdb.TunedSaveDataList [id].CRIT_CHANCE = valor;
			break;
		case 2:
			sdb.TunedSaveDataList [id].CRI_DAMAGE = valor;
			break;
		case 3:
			sdb.TunedSaveDataList [id].PIN_LEECH = valor;
			break;
		case 4:
			sdb.TunedSaveDataList [id].EXTRA_HIT = valor;
			break;
		case 5:
			sdb.TunedSaveDataList [id].MAX_HEAL = valor;
			break;
		case 6:
			sdb.TunedSaveDataList [id].HEAL_SPEED = valor;
			break;
		case 7:
			sdb.TunedSaveDataList [id].GLOBAL_DAMAGE = valor;
			break;
		case 8:
			sdb.TunedSaveDataList [id].GLOBAL_HEAL_SPEED = valor;
			break;
		case 9:
			sdb.TunedSaveDataList [id].GLOBAL_MAX_HEAL = valor;
			break;
		case 10:
			sdb.TunedSaveDataList [id].FREE_MIX = valor;
			break;
		}
	}


	#region Menu Functions

		/// <summary>
		/// Clears and rebuilds the pin buttons: owned pins of TYPE 1, without BoBnLove while the
		/// "valentines" event runs and without IDs 243–246, then sorted by ORDEN.
		/// </summary>
		public void CrearTuningListaPins() {

			foreach(Transform t in _pinsTuningContainer.transform.Cast<Transform>().ToList()) {
				// Detaching before Destroy removes the child from the container right away, since
				// Destroy only takes effect at frame end, so the enumeration below sees only the
				// new buttons.
				t.SetParent (null);
				Destroy (t.gameObject);
			}

			foreach(PinsData pin in sdb.PinsList) {
				if (pin.TYPE == 1 && sdb.OwnedPinsStatsList [pin.ID].OWNED > 0) {
					if(pin.NAME != "BoBnLove" || (pin.NAME == "BoBnLove" && play.runningEvent != "valentines")) {
						if (!new int[4] { 243, 244, 245, 246 }.Contains (pin.ID)) {
							//Instanciamos el botón del pin
							GameObject p = Instantiate (pinTuningPrefab, _pinsTuningContainer.transform);
							// The button name holds the pin ID; the sort below parses it back to
							// look up ORDEN.
							p.name = pin.ID.ToString ();
							p.GetComponentInChildren<Image> ().sprite = spawn.PinsImages [pin.IMG];
							p.GetComponentInChildren<Text> ().text = pin.NAME;
							p.GetComponent<Button> ().onClick.AddListener (() => { UpdateTuningPinStats (pin.ID); });
						}
					}
				}
			}

			tunSortList.Clear ();
			foreach(Transform t in _pinsTuningContainer.transform) {
				tunSortList.Add (t.gameObject);
			}

			// Moving each button to last place in ascending ORDEN leaves the hierarchy in that
			// order.
			var sortList = tunSortList.OrderBy (go => sdb.PinsList[int.Parse(go.name)].ORDEN).ToList();
			sortList.ForEach (go => {
				go.transform.SetAsLastSibling();
			});
		}

		/// <summary>
		/// Son tontas pero sirven
		/// </summary>
		public void UpdateSelectedPintext() {
			// Redraws the screen for the current pin; the ID is unchanged, so the locks survive.
			UpdateTuningPinStats (selectedPinID);
		}

		double GetSelectedExp() {
			// Returns 0 when no save entry has the selected LIST_ID.
			double exp = 0;
			foreach(PinsTunedSaveData p in sdb.TunedSaveDataList) {
				if(p.LIST_ID == selectedPinID) {
					exp = p.EXP;
					break;
				}
			}

			return exp;
		}

		public void UpdateSelectedTuningPinLevel() {
			// Same level formula as GetStatsN, using the factor cached by the last
			// UpdateTuningPinStats.
			nombreText.text = "Lv." + bn.miles((int)Math.Floor((Math.Sqrt(Math.Pow (factor, 2) + factor * 4 * GetSelectedExp()) - factor) / (factor*2) + 1)) + " " + SelectedName;
		}

		public void UpdateTuningPinStats(int id) {
			bool isNewPin = false;
			// Compared before selectedPinID is overwritten below, so only a real change of pin
			// clears the locks.
			if (id != selectedPinID) {
				isNewPin = true;
			}
			if (!procesandoRoll) {
				rollBut.SetActive (true);
				//el pin para obtener la ID
				PinsData pin = sdb.PinsList [id];
				//Imagen del pin
				pinBigImage.sprite = spawn.PinsImages [pin.IMG];
				selectedPinID = id;

				PinsTunedSaveData pinStatValues = null;
				foreach (PinsTunedSaveData p in sdb.TunedSaveDataList) {
					// The save entry and tunedPinID are found by name, while exp below is found by
					// LIST_ID; both must point to the same entry for the level and stats to agree.
					if (p.NOMBRE == pin.NAME) {
						pinStatValues = p;
						tunedPinID = sdb.TunedSaveDataList.IndexOf (p);
						break;
					}
				}

				exp = 0;

				foreach (PinsTunedSaveData p in sdb.TunedSaveDataList) {
					if (p.LIST_ID == selectedPinID) {
						exp = p.EXP;
						break;
					}
				}

				factor = pinStatValues.FACTOR;

				SelectedName = pin.NAME;
				string lv = "Lv." + bn.miles((int)Math.Floor((Math.Sqrt(Math.Pow (factor, 2) + factor * 4 * exp) - factor) / (factor*2) + 1));
				nombreText.text = lv + " " + pin.NAME;

				//DAÑO
				tierStars [0].sprite = StarImg[GetTier (0, pinStatValues.DAMAGE)];

				//CRIT
				tierStars [1].sprite = StarImg[GetTier (1, pinStatValues.CRIT_CHANCE)];

				//CRIT DMG
				tierStars [2].sprite = StarImg[GetTier (2, pinStatValues.CRI_DAMAGE)];

				//LEECH
				tierStars [3].sprite = StarImg[GetTier (3, pinStatValues.PIN_LEECH)];

				//EXTRATOQUE
				tierStars [4].sprite = StarImg[GetTier (4, pinStatValues.EXTRA_HIT)];

				//HEALTH
				tierStars [5].sprite = StarImg[GetTier (5, pinStatValues.MAX_HEAL)];

				//RECOVERY
				tierStars[6].sprite = StarImg[GetTier (6, pinStatValues.HEAL_SPEED)];

				//GLOBALDMG
				tierStars [7].sprite = StarImg[GetTier (7, pinStatValues.GLOBAL_DAMAGE)];

				//GLOBALRECOVERY
				tierStars [8].sprite = StarImg[GetTier (8, pinStatValues.GLOBAL_HEAL_SPEED)];

				//GLOBALHEALTH
				tierStars [9].sprite = StarImg[GetTier (9, pinStatValues.GLOBAL_MAX_HEAL)];

				//FREEMIX
				tierStars [10].sprite = StarImg[GetTier (10, pinStatValues.FREE_MIX)];

				//Updateamos los GOS
				if(isNewPin) { //Solo si es un pin nuevo
					// Locks belong to the pin being viewed, so switching pins unlocks every stat.
					ResetBlocks(); //Ponemos los locks a falso...
				}
				//Solo para los pins seleccionamos lo hacemos siempre

				HideStars ();
				// Order matters: stars are shown first, the cost then reflects the locks, and
				// CheckLockedOK reads the star sprites and lock visibility just set.
				CalcularCoste ();
				CheckLockedOK ();

				UpdateGraph (pinStatValues);
			}
		}

		int GetTier(int id, double value) {

			// Exactly 0 means untuned; each tier is a half-open range [MIN, MAX) checked from tier
			// 1 up, anything at or above MIN7 is tier 7, and a value in a gap between ranges also
			// returns 0. The result indexes StarImg.
			if (value == 0) {
				return 0;
			} else if (value >= sdb.TuningStatsDataList [id].MIN1 && value < sdb.TuningStatsDataList [id].MAX1) {
				return 1;
			} else if (value >= sdb.TuningStatsDataList [id].MIN2 && value < sdb.TuningStatsDataList [id].MAX2) {
				return 2;
			} else if (value >= sdb.TuningStatsDataList [id].MIN3 && value < sdb.TuningStatsDataList [id].MAX3) {
				return 3;
			} else if (value >= sdb.TuningStatsDataList [id].MIN4 && value < sdb.TuningStatsDataList [id].MAX4) {
				return 4;
			} else if (value >= sdb.TuningStatsDataList [id].MIN5 && value < sdb.TuningStatsDataList [id].MAX5) {
				return 5;
			} else if (value >= sdb.TuningStatsDataList [id].MIN6 && value < sdb.TuningStatsDataList [id].MAX6) {
				return 6;
			} else if (value >= sdb.TuningStatsDataList [id].MIN7) {
				return 7;
			}

			return 0;
		}

		string ValueToTier(int value) {
			// Maps tiers 0–7 to rank labels E, D, C, B, A, S, S+ and a multicolored S++ as
			// rich-text color tags; other values give an empty string.
			if (value == 0) {
				return "<color=#808080>Rank E</color>";
			} else if (value == 1) {
				return "<color=#808080>Rank D</color>";
			} else if (value == 2) {
				return "<color=#3BA62D>Rank C</color>";
			} else if (value == 3) {
				return "<color=#37B7CB>Rank B</color>";
			} else if (value == 4) {
				return "<color=#C63FBE>Rank A</color>";
			} else if (value == 5) {
				return "<color=#D96500>Rank S</color>";
			} else if (value == 6) {
				return "<color=#B01817>Rank S+</color>";
			} else if (value == 7) {
				return "<color=#FF504F>R</color><color=#E56A00>A</color><color=#A6AE00>N</color><color=#3BA62D>K </color><color=#14C3D9>S</color><color=#7E7FFF>+</color><color=#D17EFF>+</color>";
			}

			return "";
		}

		string ValueToTierNoRank(int value) {
			// Leaves the color tag open so TunText can put the stat name in the same color and
			// close it; tier 7 closes its letters and opens a gray tag for that name instead.
			if (value == 0) {
				return "<color=#808080>E";
			} else if (value == 1) {
				return "<color=#808080>D";
			} else if (value == 2) {
				return "<color=#3BA62D>C";
			} else if (value == 3) {
				return "<color=#37B7CB>B";
			} else if (value == 4) {
				return "<color=#C63FBE>A";
			} else if (value == 5) {
				return "<color=#D96500>S";
			} else if (value == 6) {
				return "<color=#B01817>S+";
			} else if (value == 7) {
				return "<color=#FF504F>R</color><color=#E56A00>A</color><color=#A6AE00>N</color><color=#3BA62D>K </color><color=#14C3D9>S</color><color=#7E7FFF>+</color><color=#D17EFF>+</color><color=#636363>";
			}

			return "";
		}

		/// <summary>
		/// Prevenimos exploits permitiendo hacer otra tirada solo medio segundo después de la última
		/// </summary>
		void InvokedRollButtonVisible() {
			// Restores full alpha and interaction on the roll button after TryRoll faded it.
			u.ChangeCG (rollButtonCG, 1f, true, true);
		}

		void HideStars() {
			// Shows the first GetStatsN stars and hides the rest, e.g. 2 stats show children 0 and
			// 1.
			int j = sdb.TuningStatsDataList.Count;
			int l = GetStatsN (selectedPinID);

			for(int k = 0; k < j; k++) {
				if (k <= l - 1) {
					_starsContainer.transform.GetChild (k).gameObject.SetActive (true);
				} else {
					_starsContainer.transform.GetChild (k).gameObject.SetActive (false);
				}
			}
		}

		void ResetBlocks() {
			// Hides every lock icon, then clears each flag and its matching icon.
			foreach(Transform t in _lockContainer.transform) {
				t.gameObject.SetActive (false);
			}
			for(int i = 0; i < blockList.Count; i++) {
				blockList [i] = false;
				_lockContainer.transform.GetChild (i).gameObject.SetActive (false);
			}
		}

		public void BlockStat(int i) {
			// Toggles one lock, then the cost and the high-tier warning are recomputed.
			blockList [i] = !blockList [i];
			CheckLockVis (i);
			CalcularCoste ();
			CheckLockedOK ();
		}

		public void BlockStatAll() {
			// Locks only the stats this pin has; flags past GetStatsN keep their state.
			for (int i = 0; i < GetStatsN (selectedPinID); i++) {
				blockList [i] = true;
				CheckLockVis (i);
			}
			CalcularCoste ();
			CheckLockedOK ();
		}

		void CheckLockVis(int i) {
			// Lock icon i mirrors blockList[i].
			if (blockList [i]) {
				_lockContainer.transform.GetChild (i).gameObject.SetActive (true);
			} else {
				_lockContainer.transform.GetChild (i).gameObject.SetActive (false);
			}
		}

		public void UpdateLockersImg() {
			Sprite s;

			// The golden-lock sprite is shown on all lock icons when the golden lock is owned.
			if (der.derium_goldenLock) {
				s = lockImg [1];
			} else {
				s = lockImg [0];
			}

			foreach(Transform t in _lockContainer.transform) {
				t.GetComponent<Image> ().sprite = s;
			}
		}

		int GetBlockedStats() {
			// Counts every true flag in blockList, including flags past the pin's stat count.
			int a = 0;
			foreach (bool b in blockList) {
				if (b) {
					a++;
				}
			}
			return a;
		}

		void CalcularCoste() {
			// Without the golden lock or without any lock, the multi buttons are hidden and
			// multimode is reset to 1 before the cost is computed.
			int locks = GetBlockedStats ();

			if (locks > 0 && der.derium_goldenLock) {
				MultiButtonsVisible ();
			} else {
				multi10GO.SetActive (false);
				multi20GO.SetActive (false);
				multi10 = false;
				multi20 = false;
				multi10img.sprite = activado [0];
				multi20img.sprite = activado [0];
				multimode = 1;
			}

			// 100 per lock plus one, times multimode: 2 locks at x10 cost 100 * 3 * 10 = 3000.
			costeRoll = 100 * (locks + 1) * multimode;
			costeTxt.text = bn.DoubleNoDec(costeRoll) + " Crysblood\n(" + locks.ToString () + " Locks)";


		}

		public void UpdateGlobalInfo() {
			// Shows the three global sums as percentages, then asks the spawner to refresh pin
			// stats and updates the tuning achievements.
			globalBonusesTxt.text = "Global Discharge\nAll Pins will charge <color=#7EFF7E>" + bn.Double2dec(GetGlobalDamage ()) + "%</color> more energy" + "\n\nGlobal Revitalia\nAll Pins will recover <color=#7EFF7E>" + bn.Double2dec(GetGlobalRecovery ()) + "%</color> more HP" + "\n\nGlobal Alloy\nAll Pins will have <color=#7EFF7E>" + bn.Double2dec(GetGlobalHP()) + "%</color> more HP";
			spawn.UpdatePinsStats ();
			ach.UpdateProgress (false, "tunedpins");
			ach.UpdateProgress (false, "totaltunes");
		}

		public void UpdateAllGlobals() {
			// Converts the summed percentages into multipliers, e.g. 8 percent becomes 1.08.
			UPDATED_GCHARGE = 1f + (GetGlobalDamage () / 100f);
			UPDATED_GRECOVERY_AMOUNT = 1f + (GetGlobalRecovery () / 100f);
			UPDATED_GHP = 1f + (GetGlobalHP () / 100f);
		}

		public double GetGlobalDamage() {
			// Sums GLOBAL_DAMAGE over every tuned pin, not only the selected one; the two methods
			// below do the same for their fields.
			double b = 0;
			foreach(PinsTunedSaveData p in sdb.TunedSaveDataList) {
				b += p.GLOBAL_DAMAGE;
			}
			return b;
		}

		public double GetGlobalRecovery() {
			double b = 0;
			foreach(PinsTunedSaveData p in sdb.TunedSaveDataList) {
				b += p.GLOBAL_HEAL_SPEED;
			}
			return b;
		}

		public double GetGlobalHP() {
			double b = 0;
			foreach(PinsTunedSaveData p in sdb.TunedSaveDataList) {
				b += p.GLOBAL_MAX_HEAL;
			}
			return b;
		}

		public void SwitchSelectedCoin () {
			// Toggles which currency indicator is shown and recomputes the cost.
			usingDerium = !usingDerium;
			UpdateSelectedImg ();
		}

		void UpdateSelectedImg() {
			if (usingDerium) {
				usingCrysGO.SetActive (false);
				usingDeriumGO.SetActive (true);
			} else {
				usingCrysGO.SetActive (true);
				usingDeriumGO.SetActive (false);
			}
			CalcularCoste ();
		}

		public void UpdateCrysAmout() {
			// Shows the Crysblood amount and asks Levels to refresh material 12.
			crysAmText.text = bn.Double2dec (sdb.MaterialsList [12].CANTIDAD);
			levels.UpdateUnMat (12);
		}

		public void UpdateGlobalRankBonus() {
			globalRankTxt.text = "";
		}

		public void GetGLobalRankS() {
			// Counts are reset first because GetR only adds to them.
			sRanks = 0; sPlusRanks = 0; sPlusPlusRanks = 0;

			// Counts over all 11 stats of every tuned pin; the charge bonus is 0.2% per S, 0.5%
			// per S+ and 1% per S++, so 3 S and 2 S+ give 1.6%.
			foreach(PinsTunedSaveData p in sdb.TunedSaveDataList) {
				GetR (0, p.DAMAGE);
				GetR (1, p.CRIT_CHANCE);
				GetR (2, p.CRI_DAMAGE);
				GetR (3, p.PIN_LEECH);
				GetR (4, p.EXTRA_HIT);
				GetR (5, p.MAX_HEAL);
				GetR (6, p.HEAL_SPEED);
				GetR (7, p.GLOBAL_DAMAGE);
				GetR (8, p.GLOBAL_HEAL_SPEED);
				GetR (9, p.GLOBAL_MAX_HEAL);
				GetR (10, p.FREE_MIX);
			}

			// The S++ count and its bonus are shown once "PERFECT TUNING VIII" is unlocked or an
			// S++ exists.
			if (ach.achievements ["PERFECT TUNING VIII"].Unlocked || sPlusPlusRanks > 0) {
				globalRankTxt.text = "S Ranks: " + sRanks.ToString () + " | S+ Ranks: " + sPlusRanks.ToString () + " | S++ Ranks: " + sPlusPlusRanks.ToString () + "\nAll Pins charge <color=#7EFF7E>+" + bn.Double2dec (sRanks * 0.2 + sPlusRanks * 0.5 + sPlusPlusRanks) + "%</color>";
			} else {
				globalRankTxt.text = sRanks.ToString () + " S Ranks | " + sPlusRanks.ToString () + " S+ Ranks" + "\nAll Pins charge bonus <color=#7EFF7E>" + bn.Double2dec (sRanks * 0.2 + sPlusRanks * 0.5) + "%</color>";
			}

			ach.UpdateProgress (false, "srank");
		}

		void GetR(int id, double v) {
			// Tiers 5, 6 and 7 count as S, S+ and S++; lower tiers add nothing.
			var t = GetTier (id, v);

			if (t == 5) {
				sRanks++;
			} else if (t == 6) {
				sPlusRanks++;
			} else if (t == 7) {
				sPlusPlusRanks++;
			}
		}

		public double getRankMulti() {
			// Uses the counts from the last GetGLobalRankS; 3 S and 2 S+ give 1.016.
			return 1f + ((sRanks * 0.2 + sPlusRanks * 0.5 + sPlusPlusRanks) / 100);
		}

		#region TuningEffect
		public void ToggleTuningEffect() {
			// The button is dimmed to alpha 100 when the effect is off.
			showTuningEffect = !showTuningEffect;
			tuningEffectButtonImg.color = showTuningEffect ? new Color32(255, 255, 255, 255) : new Color32(255, 255, 255, 100);
		}
		#endregion

		#region Graph
		void UpdateGraph(PinsTunedSaveData t) {
			// Disabling and re-enabling the UI polygons marks them dirty, so they are redrawn with
			// the new vertex distances.
			p.enabled = false;
			p2.enabled = false;

			// Stat 0 maps to vertex 0 and stat k to vertex 11 − k, so the stats run around the
			// polygon in reverse.
			ChangeGraph(t.DAMAGE, 0, 0);
			ChangeGraph(t.CRIT_CHANCE, 1, 10);
			ChangeGraph(t.CRI_DAMAGE, 2, 9);
			ChangeGraph(t.PIN_LEECH, 3, 8);
			ChangeGraph(t.EXTRA_HIT, 4, 7);
			ChangeGraph(t.MAX_HEAL, 5, 6);
			ChangeGraph(t.HEAL_SPEED, 6, 5);
			ChangeGraph(t.GLOBAL_DAMAGE, 7, 4);
			ChangeGraph(t.GLOBAL_HEAL_SPEED, 8, 3);
			ChangeGraph(t.GLOBAL_MAX_HEAL, 9, 2);
			ChangeGraph(t.FREE_MIX, 10, 1);

			p.enabled = true;
			p2.enabled = true;

			//textos

			TunText(0, t.DAMAGE);
			// Each stat line gets its rank letter, name and value; stat 6 is shown scaled.
			TunText(1, t.CRIT_CHANCE);
			TunText(2, t.CRI_DAMAGE);
			TunText(3, t.PIN_LEECH);
			TunText(4, t.EXTRA_HIT);
			TunText(5, t.MAX_HEAL);
			TunText(6, t.HEAL_SPEED);
			TunText(7, t.GLOBAL_DAMAGE);
			TunText(8, t.GLOBAL_HEAL_SPEED);
			TunText(9, t.GLOBAL_MAX_HEAL);
			TunText(10, t.FREE_MIX);



			// Average of each stat divided by its MAX7 over all 11 stats, as a percentage; all
			// stats at half of MAX7 show 50.00%.
			pinScore.text = (((float)t.DAMAGE / (float)sdb.TuningStatsDataList[0].MAX7 + (float)t.CRIT_CHANCE / (float)sdb.TuningStatsDataList[1].MAX7 + (float)t.CRI_DAMAGE / (float)sdb.TuningStatsDataList[2].MAX7 + (float)t.PIN_LEECH / (float)sdb.TuningStatsDataList[3].MAX7 + (float)t.EXTRA_HIT / (float)sdb.TuningStatsDataList[4].MAX7 + (float)t.MAX_HEAL / (float)sdb.TuningStatsDataList[5].MAX7 + (float)t.HEAL_SPEED / (float)sdb.TuningStatsDataList[6].MAX7 + (float)t.GLOBAL_DAMAGE / (float)sdb.TuningStatsDataList[7].MAX7 + (float)t.GLOBAL_HEAL_SPEED / (float)sdb.TuningStatsDataList[8].MAX7 + (float)t.GLOBAL_MAX_HEAL / (float)sdb.TuningStatsDataList[9].MAX7 + (float)t.FREE_MIX / (float)sdb.TuningStatsDataList[10].MAX7) / 11f * 100f).ToString("F2") + "%";		
		}

		void ChangeGraph(double v, int i, int j) {
			// Below tier 7 the inner polygon uses a log scale, 0.01 + ln(v + 1) / ln(MAX7 + 1) *
			// 0.9: with MAX7 = 99 and v = 9 that is 0.01 + 0.5 * 0.9 = 0.46. At tier 7 it is full
			// and the outer polygon shows v / MAX7.
			if (v < sdb.TuningStatsDataList [i].MIN7) {
				p.VerticesDistances[j] = 0.01f + (Mathf.Log (((float)v) + 1) / Mathf.Log (((float)sdb.TuningStatsDataList [i].MAX7 + 1))) * 0.9f;

				// The outer polygon keeps a small 0.05 base once "PERFECT TUNING VIII" is
				// unlocked, otherwise it collapses to 0.
				if (ach.achievements ["PERFECT TUNING VIII"].Unlocked) {
					p2.VerticesDistances [j] = 0.05f;
				} else {
					p2.VerticesDistances [j] = 0f;
				}
			} else {
				p.VerticesDistances [j] = 1f;
				p2.VerticesDistances[j] = (float)v / (float)sdb.TuningStatsDataList [i].MAX7;
			}
		}

		void TunText(int i, double v) {
			// A value of 0 or less shows the stat name and "NOT TUNED YET"; stat 6 is shown times
			// 40, so 0.5 reads as +20%.
			if (v > 0) {
				if (i != 6) {
					tunTexts [i].text = ValueToTierNoRank (GetTier (i, v)) + " | " + sdb.TuningStatsDataList [i].NAME + "</color>\n+" + v.ToString () + "%" + sdb.TuningStatsDataList [i].INFO;
				} else {
					tunTexts [i].text = ValueToTierNoRank (GetTier (i, v)) + " | " + sdb.TuningStatsDataList [i].NAME + "</color>\n+" + (v * 40).ToString () + "%" + sdb.TuningStatsDataList [i].INFO;
				}
			} else {
				tunTexts [i].text = sdb.TuningStatsDataList [i].NAME + "\nNOT TUNED YET";
			}
		}
		#endregion



	#endregion
}
