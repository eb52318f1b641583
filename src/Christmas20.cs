/*
 * Runs an idle-game event. Six hitters are levelled by spending the DAMAGE balance, and a
 * coroutine ticking every 0.1 s turns their rates into DAMAGE and HITS. 91 bonuses bought with
 * HITS feed the multipliers that CalculateMultis folds into the rates UpdateDPS computes. The
 * running total DAMAGET unlocks 35 milestone rows whose claims grant pins or REPLICATIONS in
 * order, and a separate 100-cell board lets one cell be revealed per roll for a tiered reward. All
 * state lives in cDataList[0], cUpgList and cBonusesList, and every UI row is found by child
 * index, which must equal the matching list index. Awake builds the tables, Start begins ticking
 * and builds the milestone rows, and SetChSaveString restores the state and then schedules
 * InitLoadChristmas, which instantiates the hitter and bonus rows that later methods read;
 * GetChSaveString writes the same fields back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.SceneManagement;

public class Christmas20 : MonoBehaviour
{
	private BigNumbers bn;
	private SaveLoad sl;
	private SpawnBalls spawn;
	private Main m;
	private Levels l;
	private StaticDataBase sdb;
	private PlayFabConnect p;
	
	public Text dpsText;
	public Text dmgTxt;
	public Text dmgTxtT;
	public Text upgradesText;
	public Text rewardTxt;
	public Text claimedTxt;
	public Text rewardTxt2;
	public GameObject dpsPrefab;
	public GameObject dpsContainer;
	public GameObject bonusPrefab;
	public GameObject bonusContainer;
	public GameObject christmas20GO;
	public GameObject milestonesContainer;
	public GameObject milestonesPrefab;
	public GameObject rewardGO;
	public Sprite[] dpsImg;
	public Sprite[] upgImg;
	public Sprite[] rewardsImg;
	public Image rewardImg;

	/// <summary>
	/// Per-second production rates, recomputed only by UpdateDPS; the tick coroutine adds a tenth
	/// of each every 0.1 s, and AddTiempo multiplies them by a number of seconds.
	/// </summary>
	private double DPS;
	private double HITS;
	private Coroutine hitCO;
	private bool hasToSave;

	/// <summary>
	/// Holds exactly one entry (added in Awake), and every method reads index 0. DAMAGE and HITS
	/// are the spendable balances, while DAMAGET and HITST are running totals: in this class
	/// purchases subtract only from DAMAGE and HITS. CLAIMED is how many milestone rewards have
	/// been taken.
	/// </summary>
	public List<CData> cDataList = new List<CData>();
	/// <summary>
	/// Six hitters whose ID equals their list index; AMOUNT -1 means locked and 0 or more is the
	/// level.
	/// </summary>
	public List<CUpg> cUpgList = new List<CUpg>();
	/// <summary>
	/// Each bonus's ID equals its list index and its row's child index in bonusContainer; BOUGHT is
	/// 0 or 1.
	/// </summary>
	public List<CBonuses> cBonusesList = new List<CBonuses>();
	/// <summary>
	/// Ascending thresholds that are compared against DAMAGET, never against the spendable DAMAGE.
	/// </summary>
	public List<double> milestonesList = new List<double>();
	/// <summary>
	/// Rebuilt on each CalculateMultis call as the number of bought bonuses with REQID 7.
	/// </summary>
	public double extraHits;
	/// <summary>
	/// Index of the next milestone UpdateStats watches for. UpdateVirtualClaimed resets it to
	/// CLAIMED, and it then advances by one each time DAMAGET passes the next threshold, so it can
	/// run ahead of CLAIMED.
	/// </summary>
	private int virtualClaimed;
	
	public GameObject minigameGO;
	public GameObject minigameContainer;
	public Sprite[] minisprite;
	/// <summary>
	/// Reward codes by tier, from miniList0 (most common) to miniList5 (rarest). A code below 1000
	/// is a pin index, and a code of 1000 or more is a non-pin reward that GiveRwrd handles and
	/// that minisprite[code - 1000] pictures.
	/// </summary>
	public List<int> miniList0 = new List<int>();
	public List<int> miniList1 = new List<int>();
	public List<int> miniList2 = new List<int>();
	public List<int> miniList3 = new List<int>();
	public List<int> miniList4 = new List<int>();
	public List<int> miniList5 = new List<int>();
	/// <summary>
	/// Set when code 250 is won and saved in the event string; it decides which code cell 0 gets on
	/// the next board.
	/// </summary>
	public bool salidoSnow;
	/// <summary>
	/// Counts the shuffle passes Barajar has made; it returns to 0 after the fifth.
	/// </summary>
	private int barajadoVeces;
	/// <summary>
	/// Set by TryMinigame and cleared by RevealMini or CreateBoard; while it is set, another roll
	/// is refused and HideMinigame leaves the panel open.
	/// </summary>
	public bool rollingMini;
	/// <summary>
	/// Set by TryCreateBoard and cleared by CreateBoard, so repeated presses before the board
	/// exists are refused.
	/// </summary>
	public bool creatingBoard;
	/// <summary>
	/// Set by RollMiniExe and cleared by the first successful RevealMini, so each roll allows
	/// exactly one reveal.
	/// </summary>
	public bool puedeJugar;

	public GameObject connectingGO;
	public GameObject playgameGO;
	public GameObject shuffleGO;
	public GameObject boardGO;
	public Text tierTxt;
	public Text playTxt;
	public GameObject tierlistGO;

	private void Awake()
	{
		// The scene must contain a GameObject named Scripts, or the first GetComponent call
		// throws. All seven components are fetched from that one object.
		GameObject scripts = GameObject.Find("Scripts");
		bn = scripts.GetComponent<BigNumbers>();
		sl = scripts.GetComponent<SaveLoad>();
		spawn = scripts.GetComponent<SpawnBalls>();
		m = scripts.GetComponent<Main>();
		l = scripts.GetComponent<Levels>();
		sdb = scripts.GetComponent<StaticDataBase>();
		p = scripts.GetComponent<PlayFabConnect>();
		
		// Starts zeroed; SetChSaveString overwrites these fields when a save string is loaded.
		cDataList.Add(new CData(0, 0, 0, 0, 0));

		// The third argument matches the starting AMOUNT that ResetEvent restores: 0 for the first
		// hitter and -1 for the rest. The order of these entries fixes the row order and the order
		// of the six level fields in the save string.
		cUpgList.Add(new CUpg(0, "Snowman Arm", 0, 1, 1, 15, 1.15, 1, 0, 1));
		cUpgList.Add(new CUpg(1, "Holly Branch", -1, 30, 3, 100, 1.155, 1, 0, 1));
		cUpgList.Add(new CUpg(2, "Woodystick", -1, 40, .5, 1100, 1.16, 1, 0, 1));
		cUpgList.Add(new CUpg(3, "Candy Cane", -1, 470, 1, 12000, 1.165, 1, 0, 1));
		cUpgList.Add(new CUpg(4, "Lights Whip", -1, 260, .1, 130000, 1.17, 1, 0, 1));
		cUpgList.Add(new CUpg(5, "Christmas Tree", -1, 28000, 2, 1400000, 1.175, 1, 0, 1));

		// 35 thresholds. The literal 35 in UpdateStats and HideRewardGO, and AddChristmasItem's
		// cases 0 to 35, must stay in step with this count.
		milestonesList.AddMany(5000, 15000, 50000, 150000, 300000, 600000, 1000000, 5000000, 15000000, 50000000,
			150000000, 300000000, 600000000, 1000000000, 5000000000, 15000000000, 50000000000, 150000000000, 300000000000,
			600000000000, 1000000000000, 5000000000000, 15000000000000, 50000000000000, 150000000000000, 300000000000000,
			600000000000000, 1000000000000000, 5000000000000000, 15000000000000000, 50000000000000000, 150000000000000000,
			300000000000000000, 600000000000000000, 1000000000000000000);

		// IDs run from 0 to 90 without gaps, so each ID equals its index. The fifth argument takes
		// values 1 to 5 and the seventh values 0 to 7, the same ranges CalculateMultis and
		// CheckBonuses switch on for TYPE and REQID. Adding a bonus also lengthens the save string
		// by one digit.
		cBonusesList.Add(new CBonuses(0, "Arm Power I", "Snowman Arm Power x2", 0, 1, 400, 0, 10, 2));
		cBonusesList.Add(new CBonuses(1, "Arm Power II", "Snowman Arm Power x4", 0, 1, 1500, 0, 25, 4));
		cBonusesList.Add(new CBonuses(2, "Arm Power III", "Snowman Arm Power x4", 0, 1, 3000, 0, 50, 4));
		cBonusesList.Add(new CBonuses(3, "Arm Power IV", "Snowman Arm Power x4", 0, 1, 10000, 0, 75, 8));
		cBonusesList.Add(new CBonuses(4, "Arm Power V", "Snowman Arm Power x4", 0, 1, 20000, 0, 100, 8));
		cBonusesList.Add(new CBonuses(5, "Arm Power VI", "Snowman Arm Power x4", 0, 1, 40000, 0, 125, 4));
		cBonusesList.Add(new CBonuses(6, "Arm Power VII", "Snowman Arm Power x4", 0, 1, 70000, 0, 150, 4));
		cBonusesList.Add(new CBonuses(7, "Arm Power VIII", "Snowman Arm Power x8", 0, 1, 100000, 0, 175, 8));
		cBonusesList.Add(new CBonuses(8, "Arm Power IX", "Snowman Arm Power x8", 0, 1, 150000, 0, 200, 8));
		cBonusesList.Add(new CBonuses(9, "Arm Power X", "Snowman Arm Power x8", 0, 1, 300000, 0, 250, 8));
		cBonusesList.Add(new CBonuses(10, "Arm Power XI", "Snowman Arm Power x16", 0, 1, 500000, 0, 300, 16));

		cBonusesList.Add(new CBonuses(11, "Arm Speed I", "Snowman Arm hits 0.1s faster", 0, 2, 5000, 0, 25, .1));
		cBonusesList.Add(new CBonuses(12, "Arm Speed II", "Snowman Arm hits 0.15s faster", 0, 2, 25000, 0, 75, .15));
		cBonusesList.Add(new CBonuses(13, "Arm Speed III", "Snowman Arm hits 0.2s faster", 0, 2, 80000, 0, 150, .2));

		cBonusesList.Add(new CBonuses(14, "Arm Synergy", "Snowman Arm +1% dmg for each hitter level", 0, 3, 25000, 0, 100, 1));

		cBonusesList.Add(new CBonuses(15, "Branch Power I", "Holly Branch Power x2", 0, 1, 500, 1, 10, 2));
		cBonusesList.Add(new CBonuses(16, "Branch Power II", "Holly Branch Power x4", 0, 1, 1800, 1, 25, 4));
		cBonusesList.Add(new CBonuses(17, "Branch Power III", "Holly Branch Power x4", 0, 1, 6000, 1, 50, 4));
		cBonusesList.Add(new CBonuses(18, "Branch Power IV", "Holly Branch Power x4", 0, 1, 13000, 1, 75, 4));
		cBonusesList.Add(new CBonuses(19, "Branch Power V", "Holly Branch Power x4", 0, 1, 25000, 1, 100, 4));
		cBonusesList.Add(new CBonuses(20, "Branch Power VI", "Holly Branch Power x8", 0, 1, 50000, 1, 125, 8));
		cBonusesList.Add(new CBonuses(21, "Branch Power VII", "Holly Branch Power x8", 0, 1, 80000, 1, 150, 8));
		cBonusesList.Add(new CBonuses(22, "Branch Power VIII", "Holly Branch Power x8", 0, 1, 120000, 1, 175, 8));
		cBonusesList.Add(new CBonuses(23, "Branch Power IX", "Holly Branch Power x8", 0, 1, 170000, 1, 200, 8));
		cBonusesList.Add(new CBonuses(24, "Branch Power X", "Holly Branch Power x16", 0, 1, 400000, 1, 250, 16));

		cBonusesList.Add(new CBonuses(25, "Branch Speed I", "Holly Branch hits 0.2s faster", 0, 2, 6000, 1, 25, .2));
		cBonusesList.Add(new CBonuses(26, "Branch Speed II", "Holly Branch hits 0.3s faster", 0, 2, 30000, 1, 75, .3));
		cBonusesList.Add(new CBonuses(27, "Branch Speed III", "Holly Branch hits 0.5s faster", 0, 2, 100000, 1, 150, .5));

		cBonusesList.Add(new CBonuses(28, "Branch Synergy", "Holly Branch +0.7% dmg for each hitter level", 0, 3, 30000, 1, 100, .7));

		cBonusesList.Add(new CBonuses(29, "Woodystick Power I", "Woodystick Power x2", 0, 1, 600, 2, 10, 2));
		cBonusesList.Add(new CBonuses(30, "Woodystick Power II", "Woodystick Power x4", 0, 1, 2000, 2, 25, 4));
		cBonusesList.Add(new CBonuses(31, "Woodystick Power III", "Woodystick Power x4", 0, 1, 6000, 2, 50, 4));
		cBonusesList.Add(new CBonuses(32, "Woodystick Power IV", "Woodystick Power x4", 0, 1, 15000, 2, 75, 4));
		cBonusesList.Add(new CBonuses(33, "Woodystick Power V", "Woodystick Power x4", 0, 1, 30000, 2, 100, 4));
		cBonusesList.Add(new CBonuses(34, "Woodystick VI", "Woodystick Power x8", 0, 1, 60000, 2, 125, 8));
		cBonusesList.Add(new CBonuses(35, "Woodystick Power VII", "Woodystick Power x8", 0, 1, 90000, 2, 150, 8));
		cBonusesList.Add(new CBonuses(36, "Woodystick VIII", "Woodystick Power x8", 0, 1, 150000, 2, 175, 8));
		cBonusesList.Add(new CBonuses(37, "Woodystick Power IX", "Woodystick Power x8", 0, 1, 180000, 2, 200, 8));
		cBonusesList.Add(new CBonuses(38, "Woodystick X", "Woodystick Power x8", 0, 1, 500000, 2, 250, 8));

		cBonusesList.Add(new CBonuses(39, "Woodystick Speed I", "Woodystick hits 0.05s faster", 0, 2, 7000, 2, 25, .05));
		cBonusesList.Add(new CBonuses(40, "Woodystick Speed II", "Woodystick hits 0.05s faster", 0, 2, 35000, 2, 75, .05));
		cBonusesList.Add(new CBonuses(41, "Woodystick Speed III", "Woodystick hits 0.1s faster", 0, 2, 120000, 2, 150, .1));

		cBonusesList.Add(new CBonuses(42, "Woodystick Synergy", "Woodystick Hits x2", 0, 4, 35000, 2, 100, 2));

		cBonusesList.Add(new CBonuses(43, "Candy Power I", "Candy Cane Power x2", 0, 1, 700, 3, 10, 2));
		cBonusesList.Add(new CBonuses(44, "Candy Power II", "Candy Cane Power x4", 0, 1, 2200, 3, 25, 4));
		cBonusesList.Add(new CBonuses(45, "Candy Power III", "Candy Cane Power x4", 0, 1, 7000, 3, 50, 4));
		cBonusesList.Add(new CBonuses(46, "Candy Power IV", "Candy Cane Power x4", 0, 1, 17000, 3, 75, 4));
		cBonusesList.Add(new CBonuses(47, "Candy Power V", "Candy Cane Power x4", 0, 1, 35000, 3, 100, 4));
		cBonusesList.Add(new CBonuses(48, "Candy Power VI", "Candy Cane Power x4", 0, 1, 70000, 3, 125, 4));
		cBonusesList.Add(new CBonuses(49, "Candy Power VII", "Candy Cane Power x8", 0, 1, 100000, 3, 150, 8));
		cBonusesList.Add(new CBonuses(50, "Candy Power VIII", "Candy Cane Power x8", 0, 1, 170000, 3, 175, 8));
		cBonusesList.Add(new CBonuses(51, "Candy Power IX", "Candy Cane Power x8", 0, 1, 200000, 3, 200, 8));
		cBonusesList.Add(new CBonuses(52, "Candy Power X", "Candy Cane Power x8", 0, 1, 600000, 3, 250, 8));

		cBonusesList.Add(new CBonuses(53, "Candy Speed I", "Candy Cane hits 0.1s faster", 0, 2, 8000, 3, 25, .1));
		cBonusesList.Add(new CBonuses(54, "Candy Speed II", "Candy Cane hits 0.15s faster", 0, 2, 40000, 3, 75, .15));
		cBonusesList.Add(new CBonuses(55, "Candy Speed III", "Candy Cane hits 0.2s faster", 0, 2, 140000, 3, 150, .2));

		cBonusesList.Add(new CBonuses(56, "Candy Synergy", "Candy Cane +0.5% dmg for each hitter level", 0, 3, 40000, 3, 100, .5));

		cBonusesList.Add(new CBonuses(57, "Whip Power I", "Lights Whip Power x2", 0, 1, 800, 4, 10, 2));
		cBonusesList.Add(new CBonuses(58, "Whip Power II", "Lights Whip Power x2", 0, 1, 2500, 4, 25, 2));
		cBonusesList.Add(new CBonuses(59, "Whip Power III", "Lights Whip Power x2", 0, 1, 8000, 4, 50, 8));
		cBonusesList.Add(new CBonuses(60, "Whip Power IV", "Lights Whip Power x4", 0, 1, 20000, 4, 75, 4));
		cBonusesList.Add(new CBonuses(61, "Whip Power V", "Lights Whip Power x4", 0, 1, 40000, 4, 100, 4));
		cBonusesList.Add(new CBonuses(62, "Whip Power VI", "Lights Whip Power x8", 0, 1, 80000, 4, 125, 8));
		cBonusesList.Add(new CBonuses(63, "Whip Power VII", "Lights Whip Power x4", 0, 1, 120000, 4, 150, 4));
		cBonusesList.Add(new CBonuses(64, "Whip Power VIII", "Lights Whip Power x8", 0, 1, 200000, 4, 175, 8));
		cBonusesList.Add(new CBonuses(65, "Whip Power IX", "Lights Whip Power x8", 0, 1, 300000, 4, 200, 8));

		cBonusesList.Add(new CBonuses(66, "Whip Speed I", "Lights Whip hits 0.01s faster", 0, 2, 9000, 4, 25, .01));
		cBonusesList.Add(new CBonuses(67, "Whip Speed II", "Lights Whip hits 0.02s faster", 0, 2, 45000, 4, 75, .02));
		cBonusesList.Add(new CBonuses(68, "Whip Speed III", "Lights Whip hits 0.03s faster", 0, 2, 160000, 4, 150, .03));

		cBonusesList.Add(new CBonuses(69, "Whip Synergy", "Lights Whip Hits x2", 0, 4, 45000, 4, 100, 2));

		cBonusesList.Add(new CBonuses(70, "Tree Power I", "Christmas Tree Power x2", 0, 1, 1000, 5, 10, 2));
		cBonusesList.Add(new CBonuses(71, "Tree Power II", "Christmas Tree Power x2", 0, 1, 3000, 5, 25, 2));
		cBonusesList.Add(new CBonuses(72, "Tree Power III", "Christmas Tree Power x2", 0, 1, 10000, 5, 50, 2));
		cBonusesList.Add(new CBonuses(73, "Tree Power IV", "Christmas Tree Power x2", 0, 1, 25000, 5, 75, 2));
		cBonusesList.Add(new CBonuses(74, "Tree Power V", "Christmas Tree Power x4", 0, 1, 50000, 5, 100, 4));
		cBonusesList.Add(new CBonuses(75, "Tree Power VI", "Christmas Tree Power x8", 0, 1, 100000, 5, 125, 8));
		cBonusesList.Add(new CBonuses(76, "Tree Power VII", "Christmas Tree Power x16", 0, 1, 150000, 5, 150, 16));
		cBonusesList.Add(new CBonuses(77, "Tree Power VIII", "Christmas Tree Power x8", 0, 1, 250000, 5, 175, 8));
		cBonusesList.Add(new CBonuses(78, "Tree Power IX", "Christmas Tree Power x8", 0, 1, 400000, 5, 200, 8));

		cBonusesList.Add(new CBonuses(79, "Tree Speed I", "Christmas Tree hits 0.2s faster", 0, 2, 10000, 5, 25, .2));
		cBonusesList.Add(new CBonuses(80, "Tree Speed II", "Christmas Tree hits 0.3s faster", 0, 2, 50000, 5, 75, .3));
		cBonusesList.Add(new CBonuses(81, "Tree Speed III", "Christmas Tree hits 0.4s faster", 0, 2, 200000, 5, 150, .4));

		cBonusesList.Add(new CBonuses(82, "Tree Synergy", "Christmas Tree +0.3% dmg for each hitter level", 0, 3, 50000, 5, 100, .3));

		// TYPE 5 bonuses act on no single hitter: REQID 6 multiplies every hitter's damage, REQID
		// 7 adds one extraHits, and CheckBonuses shows them only once all six hitters reach REQAM.
		cBonusesList.Add(new CBonuses(83, "Woah", "Doubles the power of all hitters.", 0, 5, 5000, 6, 1, 2));
		cBonusesList.Add(new CBonuses(84, "Woaah", "Pins hits count as 1 extra hit", 0, 5, 20000, 7, 10, 1));
		cBonusesList.Add(new CBonuses(85, "Woaaah", "Doubles the power of all hitters.", 0, 5, 50000, 6, 25, 2));
		cBonusesList.Add(new CBonuses(86, "Woaaaah", "Pins hits count as 1 extra hit", 0, 5, 100000, 7, 50, 1));
		cBonusesList.Add(new CBonuses(87, "Woaaaaah", "Triples the power of all hitters.", 0, 5, 200000, 6, 75, 3));
		cBonusesList.Add(new CBonuses(88, "Woaaaaaah", "Pins hits count as 1 extra hit", 0, 5, 400000, 7, 100, 1));
		cBonusesList.Add(new CBonuses(89, "Woaaaaaaah", "Triples the power of all hitters.", 0, 5, 600000, 6, 125, 3));
		cBonusesList.Add(new CBonuses(90, "Woaaaaaaaah", "Triples the power of all hitters.", 0, 5, 1000000, 6, 150, 3));

		//MINIGAME LISTS
		miniList0.Add(1);
		miniList0.Add(2);
		miniList0.Add(3);
		miniList0.Add(4);
		miniList0.Add(5);
		miniList0.Add(6);
		miniList0.Add(7);
		miniList0.Add(8);
		miniList0.Add(109);
		miniList0.Add(110);
		miniList0.Add(200);

		miniList1.Add(9);
		miniList1.Add(10);
		miniList1.Add(11);
		miniList1.Add(1001);
		miniList1.Add(111);
		miniList1.Add(112);
		miniList1.Add(135);
		miniList1.Add(202);

		miniList2.Add(12);
		miniList2.Add(13);
		miniList2.Add(99);
		miniList2.Add(104);
		miniList2.Add(1002);
		miniList2.Add(113);
		miniList2.Add(114);
		miniList2.Add(218);
		miniList2.Add(148);
		miniList2.Add(141);
		miniList2.Add(136);
		miniList2.Add(204);
		miniList2.Add(1004);

		miniList3.Add(14);
		miniList3.Add(15);
		miniList3.Add(101);
		miniList3.Add(106);
		miniList3.Add(115);
		miniList3.Add(219);
		miniList3.Add(149);
		miniList3.Add(142);
		miniList3.Add(137);
		miniList3.Add(179);
		miniList3.Add(189);
		miniList3.Add(206);
		miniList3.Add(1005);
		
		miniList4.Add(16);
		miniList4.Add(17);
		miniList4.Add(103);
		miniList4.Add(108);
		miniList4.Add(1003);
		miniList4.Add(116);
		miniList4.Add(234);
		miniList4.Add(221);
		miniList4.Add(151);
		miniList4.Add(143);
		miniList4.Add(138);
		miniList4.Add(180);
		miniList4.Add(190);
		miniList4.Add(207);
		miniList4.Add(1006);

		miniList5.Add(57);
		miniList5.Add(123);
		miniList5.Add(125);
		miniList5.Add(117);
		miniList5.Add(118);
		miniList5.Add(235);
		miniList5.Add(228);
		miniList5.Add(223);
		miniList5.Add(153);
		miniList5.Add(32);
		miniList5.Add(139);
		miniList5.Add(18);
		miniList5.Add(19);
		miniList5.Add(181);
		miniList5.Add(191);
		miniList5.Add(208);
		miniList5.Add(1007);
	}

	public void HitCagatio()
	{
		// A manual hit adds 1 to both balances and both totals, and then lets UpdateStats check
		// the next milestone.
		cDataList[0].DAMAGE += 1;
		cDataList[0].HITS += 1;
		cDataList[0].DAMAGET += 1;
		cDataList[0].HITST += 1;
		UpdateStats();
	}

	void Start()
	{
		// The tick coroutine starts before any data is loaded, so it adds nothing until UpdateDPS
		// has set DPS and HITS. The milestone rows are built from whatever cDataList[0] holds at
		// this moment.
		hitCO = StartCoroutine(HitCagatioCR());
		HideC20();
		HideRewardGO();
		HideMinigame();
		TierListHide();
		rewardTxt2.text = "";
		playTxt.text = "";
		InitializaMilestones();
		playgameGO.OcultarGO();
		shuffleGO.OcultarGO();
		connectingGO.OcultarGO();
	}

	public void UpdateVirtualClaimed()
	{
		virtualClaimed = cDataList[0].CLAIMED;
	}

	public void InitializaMilestones()
	{
		// One row per threshold, in list order, so a row's sibling index is its milestone index.
		// Every button calls ClaimReward with no argument because a claim always takes the reward
		// at index CLAIMED.
		foreach (double target in milestonesList)
		{
			GameObject _milestone = Instantiate(milestonesPrefab, milestonesContainer.transform);
			_milestone.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(delegate
			{
				ClaimReward();
			});
		}

		UpdateMilestonesText();
	}

	public void UpdateMilestonesText()
	{
		// Both passes below colour each row: one colour for unreached, one for claimed, and one
		// for reached but unclaimed. Only the row at index CLAIMED gets an active claim button, so
		// claims go strictly in order.
		double total = cDataList[0].DAMAGET;
		double done = cDataList[0].CLAIMED;

		foreach (Transform milestone in milestonesContainer.transform)
		{
			int id = milestone.GetSiblingIndex();
			Text _text = milestone.GetComponent<Text>();
			milestone.GetChild(0).gameObject.SetActive(false);

			// In this first pass an unreached threshold wins over the claimed test.
			if (total < milestonesList[id])
			{
				_text.text = "<color=#FF7E7E>" + bn.Double2dec(milestonesList[id]) + "</color>";
			}
			else if (id < done)
			{
				_text.text = "<color=#7EFF7E>" + bn.Double2dec(milestonesList[id]) + "</color>";
			}
			else
			{
				_text.text = "<color=#E5FF7E>" + bn.Double2dec(milestonesList[id]) + "</color>";

				if (id == done)
				{
					milestone.GetChild(0).gameObject.SetActive(true);
				}
			}
		}


		// In this second pass the claimed test comes first, and its colours are the ones left on
		// screen. If the row count differs from the threshold count, it instantiates a row per
		// iteration instead of reusing one.
		for (int i = 0; i < milestonesList.Count; i++)
		{
			Text _text; GameObject claimbutton;
			if (milestonesContainer.transform.childCount != milestonesList.Count)
			{
				GameObject _milestone = Instantiate(milestonesPrefab, milestonesContainer.transform);
				_text = _milestone.GetComponent<Text>();
				claimbutton = _milestone.transform.GetChild(0).gameObject;
				claimbutton.GetComponent<Button>().onClick.AddListener(delegate
				{
					ClaimReward();
				});
			}
			else
			{
				_text = milestonesContainer.transform.GetChild(i).GetComponent<Text>();
				claimbutton = milestonesContainer.transform.GetChild(i).transform.GetChild(0).gameObject;
			}
			
			claimbutton.SetActive(false);
			// Example: DAMAGET 60000 and CLAIMED 1 make row 0 claimed and rows 1 (15000) and 2
			// (50000) reached, with only row 1's button active; row 3 (150000) is unreached.
			if (i < done)
			{
				_text.text = "<color=#7EFF7E>" + bn.Double2dec(milestonesList[i]) + "</color>";
				claimbutton.SetActive(false);
			}
			else if (total < milestonesList[i])
			{
				_text.text = "<color=#FF7E7E>" + bn.Double2dec(milestonesList[i]) + "</color>";
			}
			else
			{
				_text.text = "<color=#E5FF7E>" + bn.Double2dec(milestonesList[i]) + "</color>";
				if (done == i)
				{
					claimbutton.SetActive(true);
				}
				else
				{
					claimbutton.SetActive(false);
				}
			}
		}
	}

	public void ClaimReward()
	{
		// The reward is granted for the current CLAIMED before the increment, so the first claim
		// gives case 0. virtualClaimed is then resynced and the rows and counter are redrawn.
		AddChristmasItem(cDataList[0].CLAIMED);
		cDataList[0].CLAIMED++;
		UpdateVirtualClaimed();
		UpdateMilestonesText();
		UpdateClaimedRewardsText();
	}

	private void UpdateClaimedRewardsText()
	{
		// Shows CLAIMED over the 35 thresholds, for example "Poop Goals 3 / 35".
		claimedTxt.text = "Poop Goals " + cDataList[0].CLAIMED + " / " + milestonesList.Count();
	}

	private void AddChristmasItem(int id)
	{
		// rewardsImg needs an entry for every id passed, 0 to 35. Each case either spawns one pin
		// through spawn.SpawnBall with the same flag arguments, or adds to
		// m.GameDataList[0].REPLICATIONS and then redraws that total through l. An id with no case
		// still sets the sprite and opens the panel.
		rewardImg.sprite = rewardsImg[id];
		switch (id)
		{
			case 0:
				rewardTxt.text = "You got a Hot Dirk Pin";
				spawn.SpawnBall(99, 0, false, false, true, false, 0, true);
				break;
			case 1:
				rewardTxt.text = "You got an E2XV Pin";
				spawn.SpawnBall(110, 0, false, false, true, false, 0, true);
				break;
			case 2:
				rewardTxt.text = "You got a Iota Pin";
				spawn.SpawnBall(9, 0, false, false, true, false, 0, true);
				break;
			case 3:
				rewardTxt.text = "You got a Bubbles Pin";
				spawn.SpawnBall(104, 0, false, false, true, false, 0, true);
				break;
			case 4:
				rewardTxt.text = "You got a Forming Pin";
				spawn.SpawnBall(135, 0, false, false, true, false, 0, true);
				break;
			case 5:
				rewardTxt.text = "You got 100 RCAP";
				m.GameDataList[0].REPLICATIONS = m.GameDataList[0].REPLICATIONS + 100;
				l.UpdateReplicationText();
				break;
			case 6:
				rewardTxt.text = "You got a Bright Debris Pin";
				spawn.SpawnBall(143, 0, false, false, true, false, 0, true);
				break;
			case 7:
				rewardTxt.text = "You got a ReF Pin";
				spawn.SpawnBall(204, 0, false, false, true, false, 0, true);
				break;
			case 8:
				rewardTxt.text = "You got an ECL Pin";
				spawn.SpawnBall(112, 0, false, false, true, false, 0, true);
				break;
			case 9:
				rewardTxt.text = "You got a Leaf Pin";
				spawn.SpawnBall(148, 0, false, false, true, false, 0, true);
				break;
			case 10:
				rewardTxt.text = "You got a Spark Pin";
				spawn.SpawnBall(33, 0, false, false, true, false, 0, true);
				break;
			case 11:
				rewardTxt.text = "You got a Lambda Pin";
				spawn.SpawnBall(11, 0, false, false, true, false, 0, true);
				break;
			case 12:
				rewardTxt.text = "You got a Libra E Pin";
				spawn.SpawnBall(180, 0, false, false, true, false, 0, true);
				break;
			case 13:
				rewardTxt.text = "You got a Melted Snowman Pin";
				spawn.SpawnBall(250, 0, false, false, true, false, 0, true);
				break;
			case 14:
				rewardTxt.text = "You got a Spoil E Pin";
				spawn.SpawnBall(190, 0, false, false, true, false, 0, true);
				break;
			case 15:
				rewardTxt.text = "You got a Pre-Alpha AI Pin";
				spawn.SpawnBall(228, 0, false, false, true, false, 0, true);
				break;
			case 16:
				rewardTxt.text = "You got an E2MD Pin";
				spawn.SpawnBall(115, 0, false, false, true, false, 0, true);
				break;
			case 17:
				rewardTxt.text = "You got a Spike Leaf Pin";
				spawn.SpawnBall(149, 0, false, false, true, false, 0, true);
				break;
			case 18:
				rewardTxt.text = "You got a P-Square Pin";
				spawn.SpawnBall(57, 0, false, false, true, false, 0, true);
				break;
			case 19:
				rewardTxt.text = "You got 200 RCAP";
				m.GameDataList[0].REPLICATIONS = m.GameDataList[0].REPLICATIONS + 200;
				l.UpdateReplicationText();
				break;
			case 20:
				rewardTxt.text = "You got a Royal Potion Pin";
				spawn.SpawnBall(134, 0, false, false, true, false, 0, true);
				break;
			case 21:
				rewardTxt.text = "You got a Wish I Pin";
				spawn.SpawnBall(218, 0, false, false, true, false, 0, true);
				break;
			case 22:
				rewardTxt.text = "You got a Rotten Banana Pin";
				spawn.SpawnBall(25, 0, false, false, true, false, 0, true);
				break;
			case 23:
				rewardTxt.text = "You got an Ignited Sword Pin";
				spawn.SpawnBall(102, 0, false, false, true, false, 0, true);
				break;
			case 24:
				rewardTxt.text = "You got a Forming S Pin";
				spawn.SpawnBall(138, 0, false, false, true, false, 0, true);
				break;
			case 25:
				rewardTxt.text = "You got a Star Bubble Pin";
				spawn.SpawnBall(107, 0, false, false, true, false, 0, true);
				break;
			case 26:
				rewardTxt.text = "You got a Spark Pin";
				spawn.SpawnBall(33, 0, false, false, true, false, 0, true);
				break;
			case 27:
				rewardTxt.text = "You got an E-X-V Pin";
				spawn.SpawnBall(117, 0, false, false, true, false, 0, true);
				break;
			case 28:
				rewardTxt.text = "You got a Critical I Pin";
				spawn.SpawnBall(47, 0, false, false, true, false, 0, true);
				break;
			case 29:
				rewardTxt.text = "You got a Bright Debris Pin";
				spawn.SpawnBall(143, 0, false, false, true, false, 0, true);
				break;
			case 30:
				rewardTxt.text = "You got an A-Ray Pin";
				spawn.SpawnBall(166, 0, false, false, true, false, 0, true);
				break;
			case 31:
				rewardTxt.text = "You got 300 RCAP";
				m.GameDataList[0].REPLICATIONS = m.GameDataList[0].REPLICATIONS + 300;
				l.UpdateReplicationText();
				break;
			case 32:
				rewardTxt.text = "You got a Pre-Alpha AI Pin";
				spawn.SpawnBall(228, 0, false, false, true, false, 0, true);
				break;
			case 33:
				rewardTxt.text = "You got a Sonic I  Pin";
				spawn.SpawnBall(40, 0, false, false, true, false, 0, true);
				break;
			case 34:
				rewardTxt.text = "You got a Melted Snowman Pin";
				spawn.SpawnBall(250, 0, false, false, true, false, 0, true);
				break;
			case 35:
				rewardTxt.text = "You got a X-Mas 2020 Pin";
				spawn.SpawnBall(253, 0, false, false, true, false, 0, true);
				break;
		}
		
		// Every call opens the reward panel, whatever the id; HideRewardGO closes it.
		rewardGO.SetActive(true);
		hasToSave = true;
	}

	public void HideRewardGO()
	{
		rewardGO.SetActive(false);
		// After all 35 claims, while sdb.NewPins[253].AM is 0, closing the panel grants reward 35
		// (pin 253) and reopens it. CLAIMED stays at 35, so this happens on each hide until that
		// count changes.
		if (cDataList[0].CLAIMED == 35 && sdb.NewPins[253].AM == 0)
		{
			AddChristmasItem(cDataList[0].CLAIMED);
			UpdateVirtualClaimed();
			UpdateMilestonesText();
			UpdateClaimedRewardsText();
		}
	}

	private void UpdateDPS()
	{
		// Rates are rebuilt from zero after the multipliers are refreshed. Example with assumed
		// values: STR 1, DMGMULTI 2, AMOUNT 10, SPD 1 and SPEEDMULTI 0.1 give 1*2*10/0.9 ≈ 22.2
		// pps.
		DPS = 0;
		HITS = 0;
		CalculateMultis();

		foreach (CUpg upg in cUpgList)
		{
			if (upg.AMOUNT > 0)
			{
				DPS += (upg.STR * upg.DMGMULTI * upg.AMOUNT) / (upg.SPD - upg.SPEEDMULTI);
				// The hit rate does not scale with AMOUNT: a hitter contributes HITSMULTI hits per
				// interval of SPD - SPEEDMULTI seconds at any level, so the example above adds
				// 1/0.9 ≈ 1.11 hps.
				HITS += 1 / (upg.SPD - upg.SPEEDMULTI) * upg.HITSMULTI;
			}
		}
	}

	private void CalculateMultis()
	{
		// Every multiplier is reset to neutral before the bonuses are applied again; without this,
		// each call would compound the previous products.
		extraHits = 0;
		//HITTER 0
		cUpgList[0].DMGMULTI = 1;
		cUpgList[0].SPEEDMULTI = 0;
		cUpgList[0].HITSMULTI = 1;
		//HITTER 1
		cUpgList[1].DMGMULTI = 1;
		cUpgList[1].SPEEDMULTI = 0;
		cUpgList[1].HITSMULTI = 1;
		//HITTER 2
		cUpgList[2].DMGMULTI = 1;
		cUpgList[2].SPEEDMULTI = 0;
		cUpgList[2].HITSMULTI = 1;
		//HITTER 3
		cUpgList[3].DMGMULTI = 1;
		cUpgList[3].SPEEDMULTI = 0;
		cUpgList[3].HITSMULTI = 1;
		//HITTER 4
		cUpgList[4].DMGMULTI = 1;
		cUpgList[4].SPEEDMULTI = 0;
		cUpgList[4].HITSMULTI = 1;
		//HITTER 5
		cUpgList[5].DMGMULTI = 1;
		cUpgList[5].SPEEDMULTI = 0;
		cUpgList[5].HITSMULTI = 1;
		//TOTAL
		double levels = 0;

		// Total hitter levels for the synergy bonuses; locked hitters (-1) and level-0 hitters add
		// nothing.
		foreach (CUpg upg in cUpgList)
		{
			if (upg.AMOUNT > 0)
			{
				levels += upg.AMOUNT;
			}
		}

		//CHECK BONUSES
		for (int i = 0; i < cBonusesList.Count; i++)
		{
			// Every bonus is visited whether bought or not. The IfBought helpers return the
			// neutral value for unbought ones, so the products and sums come out unchanged.
			int id = cBonusesList[i].REQID;
			if (id < 6)
			{
				int type = cBonusesList[i].TYPE;
				switch (type)
				{
					case 1:
						cUpgList[id].DMGMULTI *= IfBoughtGetDmg(i);
						break;
					case 2:
						cUpgList[id].SPEEDMULTI += IfBoughtGetSpd(i);
						break;
					case 3:
						// Example: Arm Synergy (VALOR 1) with 120 total levels multiplies Snowman
						// Arm damage by 1*120/100 + 1 = 2.2.
						cUpgList[id].DMGMULTI *= IfBoughtGetDmg2(i, levels);
						break;
					case 4:
						cUpgList[id].HITSMULTI *= IfBoughtGetHits(i);
						break;
				}
			}
			else if (id == 6)
			{
				// A global damage bonus multiplies all six hitters, so Woah and Woaaah together
				// give 2*2 = 4 times on top of the per-hitter products.
				for (int j = 0; j < cUpgList.Count; j++)
				{
					cUpgList[j].DMGMULTI *= IfBoughtGetDmg(i);
				}
			}
			else if(id == 7)
			{
				if (cBonusesList[i].BOUGHT == 1)
				{
					extraHits += 1;
				}
			}
		}
	}

	/// <summary>
	/// Damage factor of a power or global bonus: VALOR once bought, 1 otherwise.
	/// </summary>
	private double IfBoughtGetDmg(int id)
	{
		if (cBonusesList[id].BOUGHT == 1)
		{
			return cBonusesList[id].VALOR;
		}
		else
		{
			return 1;
		}
	}

	/// <summary>
	/// Speed bonuses are added, not multiplied, so 0 is the neutral value. Buying all three Arm
	/// Speed bonuses gives SPEEDMULTI 0.1+0.15+0.2 = 0.45.
	/// </summary>
	private double IfBoughtGetSpd(int id)
	{
		if (cBonusesList[id].BOUGHT == 1)
		{
			return cBonusesList[id].VALOR;
		}
		else
		{
			return 0;
		}
	}

	private double IfBoughtGetDmg2(int id, double levels)
	{
		if (cBonusesList[id].BOUGHT == 1)
		{
			// Percentage per total level plus one; for example VALOR 0.7 at 200 levels gives
			// 0.7*200/100 + 1 = 2.4.
			return ((cBonusesList[id].VALOR * levels) / 100) + 1;
		}
		else
		{
			return 1;
		}
	}

	private double IfBoughtGetHits(int id)
	{
		if (cBonusesList[id].BOUGHT == 1)
		{
			return cBonusesList[id].VALOR;
		}
		else
		{
			return 1;
		}
	}

	private void UpdateDPStext()
	{
		// Shows total pps and hps as computed by the last UpdateDPS.
		dpsText.text = "HITTERS | " + bn.Double2dec(DPS) + " pps | " + bn.Double2dec(HITS) + " hps";
	}

	private void UpdateUpgradesBoughtText()
	{
		double total = GetBoughtUpgrades();
		// Example: 30 of the 91 bonuses bought shows 30 / 91 and about 32.97%.
		double max = cBonusesList.Count;
		upgradesText.text = "UPGRADES | " + bn.DoubleNoDec(total) + " / " + bn.DoubleNoDec(max) + " | " + bn.Double2dec((total / max) * 100) + "%";
	}

	private double GetBoughtUpgrades()
	{
		double x = 0;
		foreach (CBonuses upg in cBonusesList)
		{
			if (upg.BOUGHT == 1)
			{
				x += 1;
			}
		}
		return x;
	}

	/// <summary>
	/// Ticks every 0.1 s for as long as this component runs; each tick credits a tenth of the
	/// per-second rates, so ten ticks add one full second of DPS and HITS.
	/// </summary>
	IEnumerator HitCagatioCR()
	{
		int e = 0;
		int ee = 0;
		while (true)
		{
			cDataList[0].DAMAGE += DPS/10;	
			cDataList[0].HITS += HITS/10;
			cDataList[0].DAMAGET += DPS/10;
			cDataList[0].HITST += HITS/10;
			UpdateStats();

			e++;
			ee++;
			// The affordability colours are refreshed on every ninth tick (about 0.9 s) instead of
			// on every tick.
			if (e == 9)
			{
				UpdateBuyable();
				UpdateBuyableBonus();
				e = 0;
			}

			yield return new WaitForSeconds(.1f);
		}
	}

	private void UpdateStats()
	{
		// Redraws both balances and both totals.
		dmgTxt.text = bn.DoubleNoDec(cDataList[0].DAMAGE) + " Poops" + "\n" + 
		              bn.DoubleNoDec(cDataList[0].HITS) + " Hits";
		dmgTxtT.text = "Total Poops: " + bn.DoubleNoDec(cDataList[0].DAMAGET) + "\n" +
		               "Total Hits: " + bn.DoubleNoDec(cDataList[0].HITST);

		// At most one threshold is passed per call. After a big jump, such as from AddTiempo, the
		// remaining milestones catch up one per tick. The bound of 35 stops the index from running
		// past the list.
		if (virtualClaimed < 35)
		{
			if (cDataList[0].DAMAGET >= milestonesList[virtualClaimed])
			{
				virtualClaimed++;
				UpdateMilestonesText();
			}
		}
	}

	private void CreateDPS()
	{
		//recorremos upgrades
		foreach (CUpg upg in cUpgList)
		{
			//creamos gameobject en el container con el prefab
			GameObject _dps = Instantiate(dpsPrefab, dpsContainer.transform);
			//la renombramos con la id, asi sabemos de que upg es
			_dps.name = upg.ID.ToString();
			//edit name, image
			_dps.transform.GetChild(0).GetComponent<Text>().text = upg.NAME;
			// Row layout used throughout: child 0 is the name, 1 the stats text, 2 the icon, 3 the
			// buy button with its EventTrigger, and 4 the tooltip. dpsImg is indexed by ID, so it
			// needs six sprites.
			_dps.transform.GetChild(2).GetComponent<Image>().sprite = dpsImg[upg.ID];

			//aniadimos on Click event del boton en el prefab, si se pulsa levelupea
			_dps.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(delegate { LevelUpDPS(upg.ID); });

			//PARA LOS TOOLTIPS
			EventTrigger trigger = _dps.transform.GetChild(3).GetComponent<EventTrigger>();

			// Hovering the buy button shows the next level's cost, and leaving it hides the cost;
			// each lambda captures its own hitter's ID.
			EventTrigger.Entry enter = new EventTrigger.Entry();
			enter.eventID = EventTriggerType.PointerEnter;
			enter.callback.AddListener((data) => { ShowTT(upg.ID, false); });
			trigger.triggers.Add(enter);

			EventTrigger.Entry exit = new EventTrigger.Entry();
			exit.eventID = EventTriggerType.PointerExit;
			exit.callback.AddListener((data) => { HideTTd(upg.ID); });
			trigger.triggers.Add(exit);

			// Sets each row's text and visibility as soon as it exists, using the DPS that
			// InitLoadChristmas computed first.
			UpdatePrefabsInfo(upg.ID, _dps);
		}
	}

	public void ShowTT(int id, bool isBonus)
	{
		GameObject tt;
		if (!isBonus)
		{ 
			// For a hitter, the tooltip shows the cost of its next level in poops from GetCostUpg;
			// for a bonus, it shows the fixed COST in hits.
			tt = dpsContainer.transform.GetChild(id).transform.GetChild(4).gameObject;
			tt.transform.GetChild(0).GetComponent<Text>().text = bn.Double2dec(GetCostUpg(cUpgList[id])) + " poops";
		}
		else
		{
			tt = bonusContainer.transform.GetChild(id).transform.GetChild(4).gameObject;
			tt.transform.GetChild(0).GetComponent<Text>().text = bn.Double2dec(cBonusesList[id].COST) + " hits";
		}

		tt.SetActive(tt);
	}

	public void HideTTd(int id)
	{
		dpsContainer.transform.GetChild(id).transform.GetChild(4).gameObject.SetActive(false);
	}
	
	public void HideTTb(int id)
	{
		bonusContainer.transform.GetChild(id).transform.GetChild(4).gameObject.SetActive(false);
	}

	private void CreateBonuses()
	{
		foreach (CBonuses upg in cBonusesList)
		{
			// Bonus rows use the same child layout as hitter rows, with child 1 holding the
			// description. Every bonus gets a row, and CheckBonuses then hides those not yet on
			// offer.
			GameObject _dps = Instantiate(bonusPrefab, bonusContainer.transform);
			_dps.transform.GetChild(0).GetComponent<Text>().text = upg.NAME;
			_dps.transform.GetChild(1).GetComponent<Text>().text = upg.DESCRIPTION;
			// The icon is chosen by REQID, which runs from 0 to 7, so upgImg needs eight sprites.
			_dps.transform.GetChild(2).GetComponent<Image>().sprite = upgImg[upg.REQID];

			//aniadimos on Click event del boton en el prefab, 
			_dps.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(delegate { LevelUpBonus(upg.ID); });

			EventTrigger trigger = _dps.transform.GetChild(3).GetComponent<EventTrigger>();

			EventTrigger.Entry enter = new EventTrigger.Entry();
			enter.eventID = EventTriggerType.PointerEnter;
			enter.callback.AddListener((data) => { ShowTT(upg.ID, true); });
			trigger.triggers.Add(enter);

			EventTrigger.Entry exit = new EventTrigger.Entry();
			exit.eventID = EventTriggerType.PointerExit;
			exit.callback.AddListener((data) => { HideTTb(upg.ID); });
			trigger.triggers.Add(exit);
		}

		// Visibility and affordability are set right after creation, so bought or unmet bonuses
		// never show.
		CheckBonuses();
	}

	private void CheckBonuses()
	{
		//si el container es mayor que null
		if (bonusContainer.transform.childCount > 0)
		{
			// This runs only once bonus rows exist; it is also called before CreateBonuses, for
			// example on reaching a threshold level.
			foreach (CBonuses upg in cBonusesList)
			{
				GameObject _bonus = bonusContainer.transform.GetChild(upg.ID).gameObject;
				// A per-hitter bonus shows while unbought and once its hitter reaches REQAM;
				// buying it hides the row.
				if (upg.TYPE < 5)
				{
					if(upg.BOUGHT == 0 && cUpgList[upg.REQID].AMOUNT >= upg.REQAM)
					{
						_bonus.SetActive(true);
					}
					else
					{
						_bonus.SetActive(false);
					}
				}
				else
				{
					// A global bonus needs every hitter at REQAM; a locked hitter at -1 keeps it
					// hidden. For example, Woaah (REQAM 10) shows only when all six are at level
					// 10 or above.
					if(upg.BOUGHT == 0 && cUpgList[0].AMOUNT >= upg.REQAM
					                   && cUpgList[1].AMOUNT >= upg.REQAM
					                   && cUpgList[2].AMOUNT >= upg.REQAM
					                   && cUpgList[3].AMOUNT >= upg.REQAM
					                   && cUpgList[4].AMOUNT >= upg.REQAM
					                   && cUpgList[5].AMOUNT >= upg.REQAM)
					{
						_bonus.SetActive(true);
					}
					else
					{
						_bonus.SetActive(false);
					}
				}
			}
		}

		UpdateBuyableBonus();
	}

	private void UpdatePrefabsInfo(int id, GameObject dps)
	{
		CUpg upg = cUpgList[id];
		// A row with level 0 or more gets fresh text and is shown.
		if (upg.AMOUNT >= 0)
		{
			UpdateSingleInfo(id, upg);
			dps.gameObject.SetActive(true);
		}
		else
		{
			// A locked row is shown only once the previous hitter reaches level 5; id - 1 is
			// reached only for locked rows, and hitter 0 starts at 0.
			if (cUpgList[id - 1].AMOUNT < 5)
			{
				dps.gameObject.SetActive(false);
			}
			else
			{
				dps.gameObject.SetActive(true);
			}
		}
	}

	private void UpdateSingleInfo(int id, CUpg upg)
	{
		//DPS que genera el upgrade = str multiplicado por los multiplicadores, y por la cantidad,
		//todo eso dividido por la velocidad menos multiplicadores que tambien se suman
		double dps = ((upg.STR * upg.DMGMULTI) / (upg.SPD - upg.SPEEDMULTI)) * upg.AMOUNT;
		dpsContainer.transform.GetChild(id).GetChild(0).GetComponent<Text>().text = "Lv." + bn.DoubleNoDec(upg.AMOUNT) + " " + upg.NAME;
		// This row's share of the total rate, so UpdateDPS must run first. With 22.2 pps out of a
		// DPS of 50 the row shows 44.4%. The dps > 0 test keeps a 0/0 off level-0 rows.
		double procentage = dps > 0 ? (dps / DPS) * 100 : 0;
		dpsContainer.transform.GetChild(id).GetChild(1).GetComponent<Text>().text = "Pow " + bn.DoubleNoDec(upg.STR * upg.DMGMULTI) + " | Spd " + bn.Double2dec(upg.SPD - upg.SPEEDMULTI) + "s" + "\n" + bn.Double2dec(dps) + " pps (" + bn.Double2dec(procentage) + "%)";
	}

	private void UpdateBuyable()
	{
		foreach (Transform upg in dpsContainer.transform)
		{
			// The sibling index is used as the cUpgList index, which holds because CreateDPS adds
			// rows in list order.
			int id = upg.GetSiblingIndex();
			CUpg upgInArray = cUpgList[id];
			if (upgInArray.AMOUNT >= 0)
			{
				double costInUpg = GetCostUpg(upgInArray);
				if (cDataList[0].DAMAGE >= costInUpg)
				{
					// The button colour shows whether DAMAGE covers the next level's cost; locked
					// rows are skipped.
					upg.GetChild(3).GetComponent<Image>().color = new Color32(0, 200, 50, 255);
				}
				else
				{
					upg.GetChild(3).GetComponent<Image>().color = new Color32(255, 0, 0, 255);
				}
			}
		}
	}

	private void UpdateBuyableBonus()
	{
		foreach (Transform upg in bonusContainer.transform)
		{
			// Only visible bonus rows are coloured, and bonuses are paid from HITS rather than
			// DAMAGE. The tooltip cost text is refreshed here as well.
			if (upg.gameObject.activeInHierarchy)
			{
				int id = upg.GetSiblingIndex();
				CBonuses upgInArray = cBonusesList[id];
				Text costText = upg.transform.GetChild(4).transform.GetChild(0).GetComponent<Text>();
				double costInUpg = upgInArray.COST;
				if (cDataList[0].HITS >= costInUpg)
				{
					upg.GetChild(3).GetComponent<Image>().color = new Color32(0, 200, 50, 255);
				}
				else
				{
					upg.GetChild(3).GetComponent<Image>().color = new Color32(255, 0, 0, 255);
				}
				//texto del bonus
				costText.text = bn.Double2dec(costInUpg) + " hits";
			}
		}
	}

	private double GetCostUpg(CUpg upg)
	{
		// The cost grows geometrically with level and is rounded down. For example, a base of 15
		// with factor 1.15 at level 10 gives floor(15*4.0456) = 60.
		return Math.Floor(upg.COST * Math.Pow(upg.FACTOR, upg.AMOUNT));
	}

	private void LevelUpDPS(int id)
	{
		CUpg upg = cUpgList[id];
		if (upg.AMOUNT >= 0)
		{
			// Locked hitters cannot be bought, and a level is bought only when DAMAGE covers its
			// cost.
			double costInUpg = GetCostUpg(upg);
			if (cDataList[0].DAMAGE >= costInUpg)
			{
				cDataList[0].DAMAGE -= costInUpg;
				// When a hitter reaches level 5, the next one (ids 0 to 4) is set from -1 to 0,
				// which unlocks its row.
				upg.AMOUNT++;

				// These levels are the REQAM values the bonus table uses, so bonus visibility can
				// change only at them; adding a bonus with a new REQAM needs its value added here.
				if (new double [] {1,10,25,50,75,100,125,150,175,200,250,300}.Contains(upg.AMOUNT))
				{
					CheckBonuses();
				}

				//si el upgrade que hemos mejorado es 5 
				if (upg.AMOUNT == 5 && id < 5)
				{
					//ponemos el siguiente a 0 
					cUpgList[id+1].AMOUNT = 0;
				}

				// UpdateDPS runs before the rows are redrawn, so each row's percentage uses the
				// new total. The tooltip is shown again with the next level's price.
				UpdateBuyable();
				UpdateStats();
				UpdateDPS();
				UpdateDPStext();
				foreach (CUpg upgrade in cUpgList)
				{
					UpdatePrefabsInfo(upgrade.ID, dpsContainer.transform.GetChild(upgrade.ID).gameObject);
				}
				ShowTT(upg.ID, false);
			}
		}
	}

	private void LevelUpBonus(int id)
	{
		// There is no BOUGHT check here because a bought bonus's row is hidden. BOUGHT is set
		// before UpdateDPS so the new multiplier counts, and CheckBonuses then hides the row.
		CBonuses upg = cBonusesList[id];
		double costInUpg = upg.COST;
		if (cDataList[0].HITS >= costInUpg)
		{
			cDataList[0].HITS -= costInUpg;
			upg.BOUGHT = 1;
			UpdateBuyableBonus();
			UpdateStats();
			UpdateDPS();
			CheckBonuses();
			foreach (CUpg upgrade in cUpgList)
			{
				UpdatePrefabsInfo(upgrade.ID, dpsContainer.transform.GetChild(upgrade.ID).gameObject);
			}
			ShowTT(upg.ID, true);
			UpdateDPStext();
			UpdateUpgradesBoughtText();
		}
	}

	public void ShowC20()
	{
		christmas20GO.SetActive(true);
	}

	public void HideC20()
	{
		christmas20GO.SetActive(false);

		if (hasToSave)
		{
			hasToSave = false;
		}
	}

	private void AddTiempo(double t)
	{
		// t is in seconds and is credited to both balances and both totals. For example, 300 s at
		// 50 pps and 2 hps adds 15000 poops and 600 hits; UpdateStats then advances at most one
		// milestone.
		cDataList[0].DAMAGE += t * DPS;
		cDataList[0].DAMAGET += t * DPS;
		cDataList[0].HITS += t * HITS;
		cDataList[0].HITST += t * HITS;
		m.ShowNotification("+" + bn.DoubleNoDec(t * DPS) + " poops | +" + bn.DoubleNoDec(t * HITS) + " hits", true, false);
		UpdateStats();
	}

	public void ShowMinigame()
	{
		minigameGO.SetActive(true);
	}

	public void HideMinigame()
	{
		// The panel stays open while a roll is pending.
		if (!rollingMini)
		{
			minigameGO.SetActive(false);
		}
	}

	public void CreateBoard()//called by code
	{
		playgameGO.OcultarGO();
		// Tier sizes by cell index: cell 0 is one fixed code, 1 to 3 draw from miniList5, 4 to 9
		// from miniList4, 10 to 19 from miniList3, 20 to 34 from miniList2, 35 to 54 from
		// miniList1 and 55 to 99 from miniList0. That gives 1, 3, 6, 10, 15, 20 and 45 cells, the
		// percentages TierListCreate prints.
		for (int i = 0; i < 100; i++)
		{
			Transform mg = minigameContainer.transform.GetChild(i);
			// The cell's listener from an earlier board is dropped before this board adds its own.
			mg.GetComponent<Button>().onClick.RemoveAllListeners();
			
			// Each cell's reward code is stored as its GameObject name, which RevealMini and
			// RevealMiniAll parse back with int.Parse. Cell 0 holds 250 until that code has been
			// won, and 249 afterwards.
			if (i == 0)
			{
				if (!salidoSnow)
				{
					mg.gameObject.name = "250";
					mg.GetComponent<Button>().onClick.AddListener(delegate
					{
						RevealMini(mg);
					});
				}
				else
				{
					mg.gameObject.name = "249";//MELTED SNOWMAN
					mg.GetComponent<Button>().onClick.AddListener(delegate
					{
						RevealMini(mg);
					});
				}
			}
			else if (i < 4)
			{
				int index = UnityEngine.Random.Range(0, miniList5.Count());
				mg.gameObject.name = miniList5[index].ToString();
				mg.GetComponent<Button>().onClick.AddListener(delegate
				{
					RevealMini(mg);
				});
			}
			else if (i < 10)
			{
				int index = UnityEngine.Random.Range(0, miniList4.Count());
				//RENOMBRAR GO DEL MINIGAME CON EL NOMBRE DEl sprite
				mg.gameObject.name = miniList4[index].ToString();
				mg.GetComponent<Button>().onClick.AddListener(delegate
				{
					RevealMini(mg);
				});
			}

			else if (i < 20)
			{
				int index = UnityEngine.Random.Range(0, miniList3.Count());
				mg.gameObject.name = miniList3[index].ToString();
				mg.GetComponent<Button>().onClick.AddListener(delegate
				{
					RevealMini(mg);
				});
			}

			else if (i < 35)
			{
				int index = UnityEngine.Random.Range(0, miniList2.Count());
				mg.gameObject.name = miniList2[index].ToString();
				mg.GetComponent<Button>().onClick.AddListener(delegate
				{
					RevealMini(mg);
				});
			}

			else if (i < 55)
			{
				int index = UnityEngine.Random.Range(0, miniList1.Count());
				mg.gameObject.name = miniList1[index].ToString();
				mg.GetComponent<Button>().onClick.AddListener(delegate
				{
					RevealMini(mg);
				});
			}
			else
			{
				int index = UnityEngine.Random.Range(0, miniList0.Count());
				mg.gameObject.name = miniList0[index].ToString();
				mg.GetComponent<Button>().onClick.AddListener(delegate
				{
					RevealMini(mg);
				});
			}
			// Every cell is first reset to minisprite[0] with no outline, and RevealMiniAll then
			// turns every cell face up so the board can be seen before shuffling.
			mg.GetComponent<Image>().sprite = minisprite[0];
			mg.GetComponent<Outline>().enabled = false;
		}
		
		// Creating a board clears both request flags and offers the shuffle step.
		rollingMini = false;
		creatingBoard = false;
		shuffleGO.MostrarGO();
		rewardTxt2.text = "";
		playTxt.text = "";
		RevealMiniAll();
	}

	public void Barajar()
	{
		foreach (Transform mg in minigameContainer.transform)
		{
			// Each cell moves to a random position among the 100. Because the code travels in the
			// GameObject's name, the tiers end up mixed across the grid.
			mg.SetSiblingIndex(UnityEngine.Random.Range(0, 100));
		}
		barajadoVeces++;
		
		// Barajar calls itself until five passes are done, then turns every cell face down and
		// offers the play step.
		if (barajadoVeces == 5)
		{
			foreach (Transform mg in minigameContainer.transform)
			{
				mg.GetComponent<Image>().sprite = minisprite[0];
			}
			playTxt.text = "PLAY\n100 DERIUM";
			playTxt.text = "";
			shuffleGO.OcultarGO();
			playgameGO.MostrarGO();
			barajadoVeces = 0;
		}
		else
		{
			Barajar();
		}
	}

	public void TryMinigame()
	{
		// A roll is started only when none is pending and no reveal is unused; the request goes
		// through p.CrisRoll.
		if (!rollingMini && !puedeJugar)
		{
			connectingGO.MostrarGO();
			rollingMini = true;
			p.CrisRoll(75);
		}
		else
		{
			m.ShowNotification("Chill!", false, false);
		}
	}

	public void TryCreateBoard()
	{
		// Guarded by creatingBoard; the request goes through p.CrisBoard.
		if (!creatingBoard)
		{
			connectingGO.MostrarGO();
			creatingBoard = true;
			p.CrisBoard(50);
		}
		else
		{
			m.ShowNotification("Chill!", false, false);
		}
	}

	private int GetTriesUsed()
	{
		int x = 0;
		foreach (Transform mg in minigameContainer.transform)
		{
			// Face-up cells count as used tries. A cell is treated as face down only while its
			// sprite is named unknownMaterial, so minisprite[0] must carry that name.
			if (mg.GetComponent<Image>().sprite.name != "unknownMaterial")
			{
				x++;
			}
		}
		
		// A board allows 10 reveals; at 10 used, the play control is not offered again.
		if (10 - x <= 0)
		{
			playgameGO.OcultarGO();
		}

		return x;
	}

	public void RollMiniExe()
	{
		// Grants one reveal and hides the play and board controls until a cell is chosen.
		playgameGO.OcultarGO();
		boardGO.OcultarGO();
		puedeJugar = true;
		UpdateTriesLeft();
	}
	
	private void UpdateTriesLeft()
	{
		// For example, 7 revealed cells show "3 more tries on this board".
		playTxt.text = "< Reveal a Reward!\n" + (10 - GetTriesUsed()) + " more tries on this board\nGood Luck!";
	}
	
	private void RevealMini(Transform t)
	{
		// A click counts only while a reveal is unused and the cell is still face down, so the
		// same cell cannot pay out twice.
		if (puedeJugar && t.GetComponent<Image>().sprite.name == "unknownMaterial")
		{
			puedeJugar = false;
			// Codes below 1000 index spawn.PinsImages and sdb.PinsList, and larger codes index
			// minisprite at code - 1000.
			int mat = int.Parse(t.gameObject.name);
			if (mat < 1000)
			{
				t.GetComponent<Image>().sprite = spawn.PinsImages[mat];
				rewardTxt2.text = "Gratz for that " + sdb.PinsList[mat].NAME + " Pin!";
			}
			else
			{
				t.GetComponent<Image>().sprite = minisprite[mat - 1000];
			}
			t.GetComponent<Outline>().enabled = true;
			playgameGO.MostrarGO();
			boardGO.MostrarGO();
			// Each reveal adds 5 to REPLICATIONS on top of the cell's own reward and clears the
			// pending roll.
			m.GameDataList[0].REPLICATIONS += 5;
			rollingMini = false;
			l.UpdateReplicationText();
			UpdateTriesLeft();
			//checkear si ya salio snow
			GiveRwrd(mat); //lo hago asi para poder retornar y parar la ejecucion en cada reward
		}
	}

	private void RevealMiniAll()
	{
		foreach (Transform mg in minigameContainer.transform)
		{
			// Shows every cell's face without changing puedeJugar or any tries.
			int mat = int.Parse(mg.gameObject.name);
			if (mat < 1000)
			{
				mg.GetComponent<Image>().sprite = spawn.PinsImages[mat];
			}
			else
			{
				mg.GetComponent<Image>().sprite = minisprite[mat - 1000];
			}
		}
	}

	private void GiveRwrd(int rw)
	{
		if (rw < 1000)
		{
			// A pin code spawns that pin; winning 250 sets salidoSnow, so later boards put 249 in
			// cell 0.
			spawn.SpawnBall(rw, 0, false, false, true, false, 0, true);
			if (rw == 250)
			{
				salidoSnow = true;
			}
		}
		else
		{
			//RECOMPENSAS NO PINS
			switch (rw)
			{
				// Codes 1001 to 1003 add 10, 50 or 100 to REPLICATIONS, and codes 1004 to 1007
				// credit 300, 1800, 3600 or 18000 seconds of production through AddTiempo. Any
				// other code of 1000 or more gives nothing.
				case 1001:
					rewardTxt2.text = "You got 10 RCAP";
					m.GameDataList[0].REPLICATIONS += 10;
					l.UpdateReplicationText();
					break;
				case 1002:
					rewardTxt2.text = "You got 50 RCAP";
					m.GameDataList[0].REPLICATIONS += 50;
					l.UpdateReplicationText();
					break;
				case 1003:
					rewardTxt2.text = "You got 100 RCAP";
					m.GameDataList[0].REPLICATIONS += 100;
					l.UpdateReplicationText();
					break;
				case 1004:
					rewardTxt2.text = "Event warp 5 minute";
					AddTiempo(300);
					break;
				case 1005:
					rewardTxt2.text = "Event warp 30 minutes";
					AddTiempo(1800);
					break;
				case 1006:
					rewardTxt2.text = "Event warp 1 hour";
					AddTiempo(3600);
					break;
				case 1007:
					rewardTxt2.text = "Event warp 5 hours";
					AddTiempo(18000);
					break;
			}
		}
		rw = 0;
	}

	public void TierListShow()
	{
		// Toggles the panel; the list text is built only on the first show, while tierTxt is still
		// empty.
		if (tierlistGO.activeInHierarchy)
		{
			TierListHide();
		}
		else
		{
			if (tierTxt.text == "")
			{
				TierListCreate();
			}
			tierlistGO.SetActive(true);
		}
	}

	public void TierListHide()
	{
		tierlistGO.SetActive(false);
	}

	public void TierListCreate()
	{
		// Sections follow the board layout from rarest to most common; the S+ lines are fixed
		// text, not read from a list.
		tierTxt.text = "\n-- S+ Tier 1% --\n";
		tierTxt.text += "Melted Snowman\n" + "Forming Sx3+\n";
			
		tierTxt.text += "\n-- S Tier 3% --\n";
		foreach (int mini in miniList5)
		{
			tierTxt.text += GetRwName(mini) + "\n";
		}
			
		tierTxt.text += "\n-- A Tier 6% --\n";
		foreach (int mini in miniList4)
		{
			tierTxt.text += GetRwName(mini) + "\n";
		}
			
		tierTxt.text += "\n-- B Tier 10% --\n";
		foreach (int mini in miniList3)
		{
			tierTxt.text += GetRwName(mini) + "\n";
		}
			
		tierTxt.text += "\n-- C Tier 15% --\n";
		foreach (int mini in miniList2)
		{
			tierTxt.text += GetRwName(mini) + "\n";
		}
			
		tierTxt.text += "\n-- D Tier 20% --\n";
		foreach (int mini in miniList1)
		{
			tierTxt.text += GetRwName(mini) + "\n";
		}
			
		tierTxt.text += "\n-- E Tier 45% --\n";
		foreach (int mini in miniList0)
		{
			tierTxt.text += GetRwName(mini) + "\n";
		}
	}

	private string GetRwName(int i)
	{
		// Pin codes take their name from sdb.PinsList; an unknown code of 1000 or more yields an
		// empty line.
		if (i < 1000)
		{
			return sdb.PinsList[i].NAME;
		}
		else
		{
			switch (i)
			{
				case 1001:
					return "10RCAP";
				case 1002:
					return "50RCAP";
				case 1003:
					return "100RCAP";
				case 1004:
					return "Warp 5 minutes";
				case 1005:
					return "Warp 30 minutes";
				case 1006:
					return "Warp 1 hour";
				case 1007:
					return "Warp 5 hours";
				default:
					return "";
			}
		}
	}

	public string GetChSaveString()
	{
		// Format: "&" + DAMAGE/DAMAGET/HITS/HITST/CLAIMED/salidoSnow, then "&" + the six hitter
		// levels separated by "/", then "&" + one BOUGHT digit per bonus in list order. For
		// example, "&120/300/40/90/2/…&10/5/0/-1/-1/-1&1000…" with 91 digits at the end.
		string x = "";
		//[] = &
		//datas = /
		///////CDATA
		////&77.55/112.4/1234/12334/23/TRUE
		//cdata
		CData cdat = cDataList[0];
		// The doubles are written with the current culture. The loader turns commas into dots and
		// parses with the invariant culture, so a decimal comma still reads back.
		x += "&" + cdat.DAMAGE + "/" + cdat.DAMAGET + "/" + cdat.HITS + "/" + cdat.HITST + "/" + cdat.CLAIMED + "/" + Utilities.BoolToString(salidoSnow);

		//&cupgs
		x += "&" + cUpgList[0].AMOUNT + "/" + cUpgList[1].AMOUNT + "/" + cUpgList[2].AMOUNT + "/" + cUpgList[3].AMOUNT + "/" + cUpgList[4].AMOUNT + "/" + cUpgList[5].AMOUNT;
		
		x += "&";

		//FOREACH cbonus
		foreach (CBonuses upg in cBonusesList)
		{
			// Each bonus adds one character, 0 or 1, so the position in the string is the bonus
			// ID.
			x += upg.BOUGHT;
		}
		
		return x;
	}

	public void SetChSaveString(string s)
	{
		//si el string comienza con "&" (con el primer caracter da true)
		if (s[0].ToString() == "&")
		{
			//separar por "&"
			string[] data = s.Split('&');
			//eliminar posicion 0 en el array porque es null
			data = data.Skip(1).ToArray();
			//data ahora es =
			//data[0] = cdata
			//data[1] = CUPGS
			//data[2] = CBONUSES

			//guardar cData en el cDataList[0]
			//ya que ahora solo hay 1 unico cData
			string[] savedData = data[0].Split('/');
			// Parsing must follow the write order exactly; a field in the wrong place or a
			// non-numeric field throws.
			cDataList[0].DAMAGE = double.Parse(savedData[0].Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
			cDataList[0].DAMAGET = double.Parse(savedData[1].Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
			cDataList[0].HITS = double.Parse(savedData[2].Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
			cDataList[0].HITST = double.Parse(savedData[3].Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
			// CLAIMED is written as an integer and read with int.Parse, unlike the double fields.
			cDataList[0].CLAIMED = int.Parse(savedData[4]);
			salidoSnow = Utilities.StringToBool(savedData[5]);

			string[] savedUpgs = data[1].Split('/');
			cUpgList[0].AMOUNT = double.Parse(savedUpgs[0].Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
			cUpgList[1].AMOUNT = double.Parse(savedUpgs[1].Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
			cUpgList[2].AMOUNT = double.Parse(savedUpgs[2].Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
			cUpgList[3].AMOUNT = double.Parse(savedUpgs[3].Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
			cUpgList[4].AMOUNT = double.Parse(savedUpgs[4].Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
			cUpgList[5].AMOUNT = double.Parse(savedUpgs[5].Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);

			// One digit per bonus by index; a shorter digit string leaves the remaining bonuses as
			// they were.
			char[] savedBonus = data[2].ToCharArray();
			//foreachupg x char, ponemos poi el char
			for (int i = 0; i < savedBonus.Length; i++)
			{
				cBonusesList[i].BOUGHT = int.Parse(savedBonus[i].ToString());
			}
		}
		
		// A string that does not start with "&" loads nothing, but the rows are still built. The
		// name passed to Invoke must match the method, which runs one second later.
		Invoke("InitLoadChristmas", 1);
	}

	private void InitLoadChristmas()
	{
		// Rates are computed before the rows are created so the row percentages are correct. This
		// is where the hitter and bonus rows are instantiated; every later lookup by child index
		// depends on it.
		UpdateDPS();
		UpdateDPStext();
		CreateDPS();
		CreateBonuses();
		UpdateVirtualClaimed();
		UpdateUpgradesBoughtText();
		UpdateClaimedRewardsText();
	}

	public void ResetEvent()
	{
		// Restores the starting levels (first hitter 0, the rest locked at -1) and zeroes the
		// balances, totals, claims and bonuses. Only data is changed here; no rate or UI method is
		// called.
		cUpgList[0].AMOUNT = 0;
		cUpgList[1].AMOUNT = -1;
		cUpgList[2].AMOUNT = -1;
		cUpgList[3].AMOUNT = -1;
		cUpgList[4].AMOUNT = -1;
		cUpgList[5].AMOUNT = -1;
		cDataList[0].DAMAGE = 0;
		cDataList[0].DAMAGET = 0;
		cDataList[0].HITS = 0;
		cDataList[0].HITST = 0;
		cDataList[0].CLAIMED = 0;
		salidoSnow = false;
		
		foreach (CBonuses b in cBonusesList)
		{
			b.BOUGHT = 0;
		}
	}
}
