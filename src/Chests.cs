/*
 * Runs a modal chest panel that shows a chest, reveals a reward and applies that reward to game
 * state. SpawnChest fills the panel and records chestID. ClaimChest sends that ID through one
 * large switch to ball spawns, counters, formations, materials or tutorial steps, and most
 * branches then save. CloseChest hides the panel and may open a follow-up chest at once. The class
 * caches components from a shared Scripts object in Awake and changes state those components own,
 * while two CraftLogic flags choose between a silent autochest claim and a critical craft chest
 * opened on close.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A MonoBehaviour, so Unity runs Awake and then Start. The public sprite arrays and Text fields
/// are the only references not looked up in Awake.
/// </summary>
public class Chests : MonoBehaviour
{

/// <summary>
/// Collaborator components, all taken from the Scripts object in Awake. Each switch branch calls
/// several of them, so a missing component shows up only when a branch that uses it runs, as a
/// NullReferenceException.
/// </summary>
Main m;
Utilities u;
SpawnBalls spawn;
Levels l;
StaticDataBase sdb;
FormationsLogic fLogic;
SaveLoad sl;
PlayFabConnect play;
CraftLogic craft;
ButtonsFunctions b;
ChristEvent chr;
AchievementManager ach;
Trophies trop;
TutorialManager tut;
/// <summary>
/// CanvasGroup of ChestPanel. It is passed to u.ChangeCG alongside the SetActive calls, with 0f and
/// false flags in Start and 1f and true flags in SpawnChest.
/// </summary>
CanvasGroup chestCG;
/// <summary>
/// Cached panel children. They are found by path in Awake because GameObject.Find does not return
/// inactive objects, which is why Start, not Awake, deactivates them.
/// </summary>
[HideInInspector] GameObject chestPanelGO, chestGO, rewGO, rewImgGO, boostGO;
/// <summary>
/// Filled with 21 false entries in Awake, so indexes 0 to 20 exist and each starts false. Nothing
/// else in this class reads or writes it.
/// </summary>
public List<bool> GotDailyRewardList = new List<bool>();

/// <summary>
/// ID of the chest on display. SpawnChest sets it and ClaimChest uses it to pick the reward branch;
/// it is swapped out for the length of an autochest claim.
/// </summary>
public int chestID;
/// <summary>
/// Indexed by the rewardIMG argument of SpawnChest. An index outside the array throws before
/// chestID or the texts are updated, because the sprite lines run first.
/// </summary>
public Sprite[] rewImages;
/// <summary>
/// Indexed by the chestIMG argument. CloseChest passes 0 for the tutorial follow-up and 8 for
/// critical craft chests.
/// </summary>
public Sprite[] chestImg;

/// <summary>
/// encontradoText receives the infoT argument of SpawnChest and rewardText receives foundT.
/// </summary>
public Text encontradoText, rewardText;

/// <summary>
/// Chest ID that ClaimChest runs in place of chestID when craft.hideRewardGO is true. The switch
/// reads it directly, so it must be set before that claim.
/// </summary>
public int autochestID;

/// <summary>
/// Set by claiming chest 3000 and used up by the next CloseChest, which clears it and opens chest
/// 3001, chaining the first two tutorial rewards.
/// </summary>
bool tut1item;
/// <summary>
/// Set to true when chest 59 is claimed; this class never resets it.
/// </summary>
bool endEvent;

     /// <summary>
     /// Runs before Start, while ChestPanel and its children are still active, so GameObject.Find
     /// can locate them. The Scripts object must exist, or the first GetComponent call throws a
     /// NullReferenceException.
     /// </summary>
     private void Awake()
     {
      GameObject scripts = GameObject.Find("Scripts");
m = scripts.GetComponent<Main>();
u = scripts.GetComponent<Utilities>();
l = scripts.GetComponent<Levels>();
spawn = scripts.GetComponent<SpawnBalls>();
sdb = scripts.GetComponent<StaticDataBase>();
fLogic = scripts.GetComponent<FormationsLogic>();
sl = scripts.GetComponent<SaveLoad>();
play = scripts.GetComponent<PlayFabConnect>();
craft = scripts.GetComponent<CraftLogic>();
b = scripts.GetComponent<ButtonsFunctions>();
chr = scripts.GetComponent<ChristEvent>();
ach = scripts.GetComponent<AchievementManager>();
trop = scripts.GetComponent<Trophies>();
tut = scripts.GetComponent<TutorialManager>();
     

// Paths are relative to ChestPanel. A renamed child makes Find return null, and the later
// SetActive calls on it throw.
chestPanelGO = GameObject.Find("ChestPanel");
chestGO      = GameObject.Find("ChestPanel/Chest");
rewGO        = GameObject.Find("ChestPanel/Reward");
rewImgGO     = GameObject.Find("ChestPanel/Reward/RewardImg");
// ChestPanel is searched a second time to get its CanvasGroup; chestPanelGO already holds the same
// object.
chestCG = GameObject.Find("ChestPanel").GetComponent<CanvasGroup>();

         // Add appends rather than replaces, so any entries serialized into the public list before
         // Awake stay in front of these 21.
         for(int i = 0; i < 21; i++)
         {
             GotDailyRewardList.Add(false);
         }
     }

     /// <summary>
     /// Hides the panel only after Awake has cached the references. Deactivating in Awake before
     /// the Find calls would make them return null.
     /// </summary>
     public void Start()
     {
         chestPanelGO.SetActive(false);
         chestGO.SetActive(false);
         rewGO.SetActive(false);
         u.ChangeCG(chestCG,0f,false,false);
     }

     /// <summary>
     /// Opens the panel with the chest showing and the reward hidden. It only prepares the display
     /// and chestID and grants nothing until ClaimChest runs. For example, SpawnChest(3001, 0, 19,
     /// ...) shows chestImg[0], loads rewImages[19] into the hidden reward image and makes the next
     /// claim run case 3001.
     /// </summary>
     public void SpawnChest(int cID, int chestIMG, int rewardIMG, string infoT, string foundT){
         chestPanelGO.SetActive(true);
         chestGO.SetActive(true);
         // The reward stays hidden until the claim, even if an earlier chest left it visible.
         rewGO.SetActive(false);
         u.ChangeCG(chestCG,1f,true,true);
         chestGO.GetComponent<Image>().sprite = chestImg[chestIMG];
         rewImgGO.GetComponent<Image>().sprite = rewImages[rewardIMG];
         chestID = cID;
         encontradoText.text = infoT;
         rewardText.text = foundT;
     }

     /// <summary>
     /// Hides the chest, shows or suppresses the reward view, runs the branch for the active chest
     /// ID, and then restores chestID if the autochest path was used. An ID with no matching case
     /// grants nothing, yet still hides the chest and, on the normal path, shows the reward view.
     /// </summary>
     public void ClaimChest()
     {
         // Holds the displayed chestID only while an autochest claim runs. It is copied back only
         // under the same flag check after the switch.
         int tempChestID = 0;
         chestGO.SetActive(false);
         // With hideRewardGO false the reward view appears. With it true the view stays hidden and
         // the claim uses autochestID, so a reward can be granted without being revealed and
         // without losing the chest ID on display.
         if (!craft.hideRewardGO) 
         {
             rewGO.SetActive(true);
         }
         else
         {
             tempChestID = chestID;
             chestID = autochestID;
         }
         // Each case is a fixed recipe. Several chest IDs pass the same SpawnBall argument, for
         // instance 57 in cases 100, 311, 326, 327 and 1001, so chest IDs do not map one to one to
         // balls.
         switch (chestID)
         {
             // Case 1 sets newCraftCG alpha to 1 before saving, then refreshes the crafting slots
             // text and checks progress unlocks. Cases 2 and 4 spawn and save, and case 3 spawns
             // nothing and only saves and checks unlocks.
             case 1:
                 spawn.SpawnBall(71,0);
                 craft.newCraftCG.alpha = 1f;
                 sl.SaveSome();
                 craft.UpdateCraftingSlotsLeftText();
                 l.CheckProgressUnlocks();
                 break;
             case 2:
                 spawn.SpawnBall(74,0);
                 spawn.SpawnBall(76,0);
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 3:
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 4:
                 spawn.SpawnBall(129,0);
                 sl.SaveSome();
                 break;
                 //event chests
             case 50:
                 spawn.SpawnBall(145,0);
                 sdb.ChristSaveList[0].ELFS = 1;
                 sl.SaveSome();
                 break;
             case 51:
                 spawn.SpawnBall(146,0);
                 // Sets LEVEL of entry 14 to 1, then calls ShowNewFormation and the forms
                 // achievement update, saves, and calls SpawnFormations after the save. The same
                 // five-step order repeats in cases 304, 309, 323, 330, 356, 357, 1501 to 1503 and
                 // 2000 to 2004, each with its own index.
                 sdb.OwnedFormationsList[14].LEVEL = 1;
                 fLogic.ShowNewFormation();
                 ach.UpdateProgress(false, "forms");
                 sl.SaveSome();
                 fLogic.SpawnFormations();
                 break;
             case 52:
                 spawn.SpawnBall(11,0);
                 sl.SaveSome();
                 break;
             case 53:
                 spawn.SpawnBall(58,0);
                 sl.SaveSome();
                 break;
             case 54:
                 spawn.SpawnBall(34,0);
                 sl.SaveSome();
                 break;
             case 55:
                 spawn.SpawnBall(116,0);
                 sl.SaveSome();
                 break;
             case 56:
                 spawn.SpawnBall(29,0);
                 sl.SaveSome();
                 break;
             case 57:
                 spawn.SpawnBall(123,0);
                 sl.SaveSome();
                 break;
             case 58:
                 spawn.SpawnBall(125,0);
                 sl.SaveSome();
                 break;
             case 59:
                 spawn.SpawnBall(142,0);
                 endEvent = true;
                 break;
             case 60:
                 spawn.SpawnBall(147,0);
                 sl.SaveSome();
                 break;
             // Cases 100 to 119 each spawn one ball and save, except 110, which adds 100
             // REPLICATIONS instead of spawning.
             case 100:
                 spawn.SpawnBall(57,0);
                 sl.SaveSome();
                 break;
             case 101:
                 spawn.SpawnBall(118,0);
                 sl.SaveSome();
                 break;
             case 102:
                 spawn.SpawnBall(140,0);
                 sl.SaveSome();
                 break;
             case 103:
                 spawn.SpawnBall(178,0);
                 sl.SaveSome();
                 break;
             case 104:
                 spawn.SpawnBall(184,0);
                 sl.SaveSome();
                 break;
             case 105:
                 spawn.SpawnBall(194,0);
                 sl.SaveSome();
                 break;
             case 106:
                 spawn.SpawnBall(153,0);
                 sl.SaveSome();
                 break;
             case 107:
                 spawn.SpawnBall(123,0);
                 sl.SaveSome();
                 break;
             case 108:
                 spawn.SpawnBall(125,0);
                 sl.SaveSome();
                 break;
             case 109:
                 spawn.SpawnBall(221,0);
                 sl.SaveSome();
                 break;
             case 110:
                 // Adds 100 to the first GameDataList entry; UpdateReplicationText and SaveSome
                 // both run after the change. Case 1007 repeats this and adds SaveCodes and
                 // CerrarMenus.
                 m.GameDataList[0].REPLICATIONS += 100;
                 l.UpdateReplicationText();
                 sl.SaveSome();
                 break;
             case 111:
                 spawn.SpawnBall(114,0);
                 sl.SaveSome();
                 break;
             case 112:
                 spawn.SpawnBall(135,0);
                 sl.SaveSome();
                 break;
             case 113:
                 spawn.SpawnBall(141,0);
                 sl.SaveSome();
                 break;
             case 114:
                 spawn.SpawnBall(179,0);
                 sl.SaveSome();
                 break;
             case 115:
                 spawn.SpawnBall(189,0);
                 sl.SaveSome();
                 break;
             case 116:
                 spawn.SpawnBall(99,0);
                 sl.SaveSome();
                 break;
             case 117:
                 spawn.SpawnBall(104,0);
                 sl.SaveSome();
                 break;
             case 118:
                 spawn.SpawnBall(148,0);
                 sl.SaveSome();
                 break;
             case 119:
                 spawn.SpawnBall(218,0);
                 sl.SaveSome();
                 break;
             // CloseChest opens these chests as 300 plus craft.criticalID. Cases 301, 312, 316,
             // 322, 331 and 340 to 347 add 1 + trop.bonusExtraCraft to both PRES_CRAFT and
             // PRES_CRAFT1; with bonusExtraCraft 2, case 301 raises each counter by 3.
             case 301:
                 spawn.SpawnBall(1,0);
                 m.GameDataList[0].PRES_CRAFT += 1 + trop.bonusExtraCraft;
                 m.GameDataList[0].PRES_CRAFT1 += 1 + trop.bonusExtraCraft;
                 sl.SaveSome();
                 break;
             case 302:
                 spawn.SpawnBall(75,0);
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 303:
                 spawn.SpawnBall(69,0);
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 304:
                 spawn.SpawnBall(62,0);
                 sdb.OwnedFormationsList[1].LEVEL = 1;
                 fLogic.ShowNewFormation();
                 ach.UpdateProgress(false, "forms");
                 sl.SaveSome();
                 fLogic.SpawnFormations();
                 break;
             case 305:
                 spawn.SpawnBall(119,0);
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 306:
                 spawn.SpawnBall(78,0);
                 sl.SaveSome();
                 break;
             case 307:
                 spawn.SpawnBall(70,0);
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 308:
                 spawn.SpawnBall(33,0);
                 sl.SaveSome();
                 break;
             case 309:
                 spawn.SpawnBall(63,0);
                 sdb.OwnedFormationsList[2].LEVEL = 1;
                 fLogic.ShowNewFormation();
                 ach.UpdateProgress(false, "forms");
                 sl.SaveSome();
                 fLogic.SpawnFormations();
                 break;
             case 310:
                 spawn.SpawnBall(79,0);
                 // Cases 310, 317, 318, 351, 352 and 359 call CheckActiveBosses before saving and
                 // CheckProgressUnlocks after it.
                 l.CheckActiveBosses();
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 311:
                 spawn.SpawnBall(57,0);
                 sl.SaveSome();
                 break;
             case 312:
                 spawn.SpawnBall(2,0);
                 m.GameDataList[0].PRES_CRAFT += 1 + trop.bonusExtraCraft;
                 m.GameDataList[0].PRES_CRAFT1 += 1 + trop.bonusExtraCraft;
                 sl.SaveSome();
                 break;
             case 313:
                 spawn.SpawnBall(77,0);
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 314:
                 spawn.SpawnBall(25,0);
                 sl.SaveSome();
                 break;
             case 315:
                 spawn.SpawnBall(33,0);
                 sl.SaveSome();
                 break;
             case 316:
                 spawn.SpawnBall(3,0);
                 m.GameDataList[0].PRES_CRAFT += 1 + trop.bonusExtraCraft;
                 m.GameDataList[0].PRES_CRAFT1 += 1 + trop.bonusExtraCraft;
                 sl.SaveSome();
                 break;
             case 317:
                 spawn.SpawnBall(80,0);
                 l.CheckActiveBosses();
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 318:
                 spawn.SpawnBall(81,0);
                 l.CheckActiveBosses();
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 319:
                 spawn.SpawnBall(25,0);
                 sl.SaveSome();
                 break;
             case 320:
                 spawn.SpawnBall(47,0);
                 sl.SaveSome();
                 break;
             case 321:
                 spawn.SpawnBall(33,0);
                 sl.SaveSome();
                 break;
             case 322:
                 spawn.SpawnBall(4,0);
                 m.GameDataList[0].PRES_CRAFT += 1 + trop.bonusExtraCraft;
                 m.GameDataList[0].PRES_CRAFT1 += 1 + trop.bonusExtraCraft;
                 sl.SaveSome();
                 break;
             case 323:
                 spawn.SpawnBall(120,0);
                 sdb.OwnedFormationsList[9].LEVEL = 1;
                 fLogic.ShowNewFormation();
                 ach.UpdateProgress(false, "forms");
                 sl.SaveSome();
                 fLogic.SpawnFormations();
                 break;
             case 324:
                 spawn.SpawnBall(121,0);
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 325:
                 spawn.SpawnBall(126,0);
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 326:
                 spawn.SpawnBall(57,0);
                 sl.SaveSome();
                 break;
             case 327:
                 spawn.SpawnBall(57,0);
                 sl.SaveSome();
                 break;
             case 328:
                 spawn.SpawnBall(25,0);
                 sl.SaveSome();
                 break;
             case 329:
                 spawn.SpawnBall(33,0);
                 sl.SaveSome();
                 break;
             case 330:
                 spawn.SpawnBall(128,0);
                 sdb.OwnedFormationsList[13].LEVEL = 1;
                 fLogic.ShowNewFormation();
                 ach.UpdateProgress(false, "forms");
                 sl.SaveSome();
                 fLogic.SpawnFormations();
                 break;
             case 331:
                 spawn.SpawnBall(109,0);
                 m.GameDataList[0].PRES_CRAFT += 1 + trop.bonusExtraCraft;
                 m.GameDataList[0].PRES_CRAFT1 += 1 + trop.bonusExtraCraft;
                 sl.SaveSome();
                 break;
             case 332:
                 spawn.SpawnBall(40,0);
                 sl.SaveSome();
                 break;
             case 333:
                 spawn.SpawnBall(47,0);
                 sl.SaveSome();
                 break;
             case 334:
                 spawn.SpawnBall(34,0);
                 sl.SaveSome();
                 break;
             case 335:
                 spawn.SpawnBall(59,0);
                 sl.SaveSome();
                 break;
             case 336:
                 spawn.SpawnBall(47,0);
                 sl.SaveSome();
                 break;
             case 337:
                 spawn.SpawnBall(40,0);
                 sl.SaveSome();
                 break;
             case 338:
                 spawn.SpawnBall(34,0);
                 sl.SaveSome();
                 break;
             case 339:
                 spawn.SpawnBall(141,0);
                 sl.SaveSome();
                 break;
             case 340:
                 spawn.SpawnBall(5,0);
                 m.GameDataList[0].PRES_CRAFT += 1 + trop.bonusExtraCraft;
                 m.GameDataList[0].PRES_CRAFT1 += 1 + trop.bonusExtraCraft;
                 sl.SaveSome();
                 break;
             case 341:
                 spawn.SpawnBall(6,0);
                 m.GameDataList[0].PRES_CRAFT += 1 + trop.bonusExtraCraft;
                 m.GameDataList[0].PRES_CRAFT1 += 1 + trop.bonusExtraCraft;
                 sl.SaveSome();
                 break;
             case 342:
                 spawn.SpawnBall(7,0);
                 m.GameDataList[0].PRES_CRAFT += 1 + trop.bonusExtraCraft;
                 m.GameDataList[0].PRES_CRAFT1 += 1 + trop.bonusExtraCraft;
                 sl.SaveSome();
                 break;
             case 343:
                 spawn.SpawnBall(110,0);
                 m.GameDataList[0].PRES_CRAFT += 1 + trop.bonusExtraCraft;
                 m.GameDataList[0].PRES_CRAFT1 += 1 + trop.bonusExtraCraft;
                 sl.SaveSome();
                 break;
             case 344:
                 spawn.SpawnBall(111,0);
                 m.GameDataList[0].PRES_CRAFT += 1 + trop.bonusExtraCraft;
                 m.GameDataList[0].PRES_CRAFT1 += 1 + trop.bonusExtraCraft;
                 sl.SaveSome();
                 break;
             case 345:
                 spawn.SpawnBall(112,0);
                 m.GameDataList[0].PRES_CRAFT += 1 + trop.bonusExtraCraft;
                 m.GameDataList[0].PRES_CRAFT1 += 1 + trop.bonusExtraCraft;
                 sl.SaveSome();
                 break;
             case 346:
                 spawn.SpawnBall(113,0);
                 m.GameDataList[0].PRES_CRAFT += 1 + trop.bonusExtraCraft;
                 m.GameDataList[0].PRES_CRAFT1 += 1 + trop.bonusExtraCraft;
                 sl.SaveSome();
                 break;
             case 347:
                 spawn.SpawnBall(114,0);
                 m.GameDataList[0].PRES_CRAFT += 1 + trop.bonusExtraCraft;
                 m.GameDataList[0].PRES_CRAFT1 += 1 + trop.bonusExtraCraft;
                 sl.SaveSome();
                 break;
             case 348:
                 spawn.SpawnBall(40,0);
                 sl.SaveSome();
                 break;
             case 349:
                 spawn.SpawnBall(40,0);
                 sl.SaveSome();
                 break;
             case 350:
                 spawn.SpawnBall(158,0);
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 351:
                 spawn.SpawnBall(82,0);
                 l.CheckActiveBosses();
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 352:
                 spawn.SpawnBall(83,0);
                 l.CheckActiveBosses();
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 353:
                 spawn.SpawnBall(159,0);
                 sl.SaveSome();
                 break;
             case 354:
                 spawn.SpawnBall(160,0);
                 sl.SaveSome();
                 break;
             case 355:
                 spawn.SpawnBall(161,0);
                 sl.SaveSome();
                 break;
             case 356:
                 spawn.SpawnBall(164,0);
                 sdb.OwnedFormationsList[15].LEVEL = 1;
                 fLogic.ShowNewFormation();
                 ach.UpdateProgress(false, "forms");
                 sl.SaveSome();
                 fLogic.SpawnFormations();
                 break;
             case 357:
                 spawn.SpawnBall(165,0);
                 sdb.OwnedFormationsList[16].LEVEL = 1;
                 fLogic.ShowNewFormation();
                 ach.UpdateProgress(false, "forms");
                 sl.SaveSome();
                 fLogic.SpawnFormations();
                 break;
             case 358:
                 spawn.SpawnBall(254,0);
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 359:
                 spawn.SpawnBall(84,0);
                 l.CheckActiveBosses();
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 360:
                 spawn.SpawnBall(76,0);
                 // Adds 1000 to both the current and the total amount of MaterialsList[12], calls
                 // UpdateUnMat(12), and adds the same 1000 to PRES_MATS and PRES_MATS1. Case 1003
                 // repeats these steps.
                 sdb.MaterialsList[12].CANTIDAD += 1000;
                 sdb.MaterialsList[12].CANTIDAD_TOTAL += 1000;
                 l.UpdateUnMat(12);
                 m.GameDataList[0].PRES_MATS += 1000;
                 m.GameDataList[0].PRES_MATS1 += 1000;
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 361:
                 spawn.SpawnBall(255,0);
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 362:
                 spawn.SpawnBall(256,0);
                 // Shows a fixed notification with two true flags before saving and checking
                 // unlocks.
                 m.ShowNotification("You can find the Tracker in the Options menu.",true,true);
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
             case 363:
                 spawn.SpawnBall(257,0);
                 sl.SaveSome();
                 l.CheckProgressUnlocks();
                 break;
                 //codes rewards
             case 1001:
                 // Code rewards 1001 to 1007 run their save calls first and call CerrarMenus last.
                 // Cases 1001, 1002, 1006 and 1007 use SaveCodes and then SaveSome.
                 spawn.SpawnBall(57,0);
                 // Only case 1001 calls UpdateMaxPins after its spawn.
                 spawn.UpdateMaxPins();
                 sl.SaveCodes();
                 sl.SaveSome();
                 b.CerrarMenus();
                 break;
             case 1002:
                 spawn.SpawnBall(112,0);
                 sl.SaveCodes();
                 sl.SaveSome();
                 b.CerrarMenus();
                 break;
             case 1003:
                 sdb.MaterialsList[12].CANTIDAD += 1000;
                 sdb.MaterialsList[12].CANTIDAD_TOTAL += 1000;
                 l.UpdateUnMat(12);
                 m.GameDataList[0].PRES_MATS += 1000;
                 m.GameDataList[0].PRES_MATS1 += 1000;
                 // Material codes save through SaveCosas with the NewMats and NewCodes keys
                 // instead of SaveCodes and SaveSome. Case 1004 adds 500 to MaterialsList[1] and
                 // case 1005 adds 100 to MaterialsList[2], and each amount also goes into
                 // PRES_MATS and PRES_MATS1.
                 string[] parameters1 = { "NewMats", "NewCodes" };
                 sl.SaveCosas(parameters1);
                 b.CerrarMenus();
                 break;
             case 1004:
                 sdb.MaterialsList[1].CANTIDAD += 500;
                 sdb.MaterialsList[1].CANTIDAD_TOTAL += 500;
                 l.UpdateUnMat(1);
                 m.GameDataList[0].PRES_MATS += 500;
                 m.GameDataList[0].PRES_MATS1 += 500;
                 string[] parameters2 = { "NewMats", "NewCodes" };
                 sl.SaveCosas(parameters2);
                 b.CerrarMenus();
                 break;
             case 1005:
                 sdb.MaterialsList[2].CANTIDAD += 100;
                 sdb.MaterialsList[2].CANTIDAD_TOTAL += 100;
                 l.UpdateUnMat(2);
                 m.GameDataList[0].PRES_MATS += 100;
                 m.GameDataList[0].PRES_MATS1 += 100;
                 string[] parameters3 = { "NewMats", "NewCodes" };
                 sl.SaveCosas(parameters3);
                 b.CerrarMenus();
                 break;
             case 1006:
                 spawn.SpawnBall(114,0);
                 sl.SaveCodes();
                 sl.SaveSome();
                 b.CerrarMenus();
                 break;
             case 1007:
                 m.GameDataList[0].REPLICATIONS += 100;
                 l.UpdateReplicationText();
                 sl.SaveCodes();
                 sl.SaveSome();
                 b.CerrarMenus();
                 break;
             case 1100:
                 // Cases 1100 and 1101 make no save call. 1100 calls SpawnBall(3,0) three times,
                 // and 1101 adds 50 AUTOCHARGES and then refreshes that text.
                 spawn.SpawnBall(3,0);
                 spawn.SpawnBall(3,0);
                 spawn.SpawnBall(3,0);
                 break;
             case 1101:
                 m.GameDataList[0].AUTOCHARGES += 50;
                 spawn.UpdateAutochargesText();
                 break;
             case 1400:
                 // Cases 1400 to 1440 spawn and save. In case 1410, SpawnBall(4,0) runs three
                 // times before a single SaveSome.
                 spawn.SpawnBall(243,0);
                 sl.SaveSome();
                 break;
             case 1410:
                 spawn.SpawnBall(4,0);
                 spawn.SpawnBall(4,0);
                 spawn.SpawnBall(4,0);
                 sl.SaveSome();
                 break;
             case 1411:
                 spawn.SpawnBall(111,0);
                 sl.SaveSome();
                 break;
             case 1412:
                 spawn.SpawnBall(135,0);
                 sl.SaveSome();
                 break;
             case 1413:
                 spawn.SpawnBall(129,0);
                 sl.SaveSome();
                 break;
             case 1414:
                 spawn.SpawnBall(244,0);
                 sl.SaveSome();
                 break;
             case 1415:
                 spawn.SpawnBall(7,0);
                 sl.SaveSome();
                 break;
             case 1416:
                 spawn.SpawnBall(100,0);
                 sl.SaveSome();
                 break;
             case 1417:
                 spawn.SpawnBall(105,0);
                 sl.SaveSome();
                 break;
             case 1418:
                 spawn.SpawnBall(47,0);
                 sl.SaveSome();
                 break;
             case 1419:
                 spawn.SpawnBall(245,0);
                 sl.SaveSome();
                 break;
             case 1420:
                 spawn.SpawnBall(11,0);
                 sl.SaveSome();
                 break;
             case 1421:
                 spawn.SpawnBall(122,0);
                 sl.SaveSome();
                 break;
             case 1422:
                 spawn.SpawnBall(124,0);
                 sl.SaveSome();
                 break;
             case 1423:
                 spawn.SpawnBall(132,0);
                 sl.SaveSome();
                 break;
             case 1424:
                 spawn.SpawnBall(207,0);
                 sl.SaveSome();
                 break;
             case 1425:
                 spawn.SpawnBall(141,0);
                 sl.SaveSome();
                 break;
             case 1426:
                 spawn.SpawnBall(194,0);
                 sl.SaveSome();
                 break;
             case 1427:
                 spawn.SpawnBall(246,0);
                 sl.SaveSome();
                 break;
             case 1428:
                 spawn.SpawnBall(116,0);
                 sl.SaveSome();
                 break;
             case 1429:
                 spawn.SpawnBall(153,0);
                 sl.SaveSome();
                 break;
             case 1430:
                 spawn.SpawnBall(184,0);
                 sl.SaveSome();
                 break;
             case 1431:
                 spawn.SpawnBall(248,0);
                 sl.SaveSome();
                 break;
             case 1432:
                 spawn.SpawnBall(18,0);
                 sl.SaveSome();
                 break;
             case 1433:
                 spawn.SpawnBall(166,0);
                 sl.SaveSome();
                 break;
             case 1434:
                 spawn.SpawnBall(59,0);
                 sl.SaveSome();
                 break;
             case 1435:
                 spawn.SpawnBall(33,0);
                 sl.SaveSome();
                 break;
             case 1436:
                 spawn.SpawnBall(225,0);
                 sl.SaveSome();
                 break;
             case 1437:
                 spawn.SpawnBall(40,0);
                 sl.SaveSome();
                 break;
             case 1438:
                 spawn.SpawnBall(140,0);
                 sl.SaveSome();
                 break;
             case 1439:
                 spawn.SpawnBall(236,0);
                 sl.SaveSome();
                 break;
             case 1440:
                 spawn.SpawnBall(247,0);
                 sl.SaveSome();
                 break;
             case 1500:
                 spawn.SpawnBall(170,0);
                 sl.SaveSome();
                 break;
             case 1501:
                 spawn.SpawnBall(171,0);
                 sdb.OwnedFormationsList[18].LEVEL = 1;
                 fLogic.ShowNewFormation();
                 ach.UpdateProgress(false, "forms");
                 sl.SaveSome();
                 fLogic.SpawnFormations();
                 break;
             case 1502:
                 spawn.SpawnBall(172,0);
                 sdb.OwnedFormationsList[19].LEVEL = 1;
                 fLogic.ShowNewFormation();
                 ach.UpdateProgress(false, "forms");
                 sl.SaveSome();
                 fLogic.SpawnFormations();
                 break;
             case 1503:
                 spawn.SpawnBall(173,0);
                 sdb.OwnedFormationsList[20].LEVEL = 1;
                 fLogic.ShowNewFormation();
                 ach.UpdateProgress(false, "forms");
                 sl.SaveSome();
                 fLogic.SpawnFormations();
                 break;
             case 1507:
                 // Cases 1507 to 1534 only spawn and call no save method. IDs 1504 to 1506, 1517,
                 // 1518 and 1533 have no case, so claiming them grants nothing.
                 spawn.SpawnBall(166,0);
                 break;
             case 1508:
                 spawn.SpawnBall(40,0);
                 break;
             case 1509:
                 spawn.SpawnBall(47,0);
                 break;
             case 1510:
                 spawn.SpawnBall(129,0);
                 break;
             case 1511:
                 spawn.SpawnBall(130,0);
                 break;
             case 1512:
                 spawn.SpawnBall(131,0);
                 break;
             case 1513:
                 spawn.SpawnBall(5,0);
                 break;
             case 1514:
                 spawn.SpawnBall(7,0);
                 break;
             case 1515:
                 spawn.SpawnBall(9,0);
                 break;
             case 1516:
                 spawn.SpawnBall(14,0);
                 break;
             case 1519:
                 spawn.SpawnBall(99,0);
                 break;
             case 1520:
                 spawn.SpawnBall(102,0);
                 break;
             case 1521:
                 spawn.SpawnBall(123,0);
                 break;
             case 1522:
                 spawn.SpawnBall(104,0);
                 break;
             case 1523:
                 spawn.SpawnBall(107,0);
                 break;
             case 1524:
                 spawn.SpawnBall(125,0);
                 break;
             case 1525:
                 spawn.SpawnBall(148,0);
                 break;
             case 1526:
                 spawn.SpawnBall(151,0);
                 break;
             case 1527:
                 spawn.SpawnBall(155,0);
                 break;
             case 1528:
                 spawn.SpawnBall(110,0);
                 break;
             case 1529:
                 spawn.SpawnBall(112,0);
                 break;
             case 1530:
                 spawn.SpawnBall(114,0);
                 break;
             case 1531:
                 spawn.SpawnBall(135,0);
                 break;
             case 1532:
                 spawn.SpawnBall(141,0);
                 break;
             case 1534:
                 spawn.SpawnBall(174,0);
                 break;
             case 2000:
                 spawn.SpawnBall(64,0);
                 sdb.OwnedFormationsList[3].LEVEL = 1;
                 fLogic.ShowNewFormation();
                 ach.UpdateProgress(false, "forms");
                 sl.SaveSome();
                 fLogic.SpawnFormations();
                 break;
             case 2001:
                 spawn.SpawnBall(65,0);
                 sdb.OwnedFormationsList[4].LEVEL = 1;
                 fLogic.ShowNewFormation();
                 ach.UpdateProgress(false, "forms");
                 sl.SaveSome();
                 fLogic.SpawnFormations();
                 break;
             case 2002:
                 spawn.SpawnBall(66,0);
                 sdb.OwnedFormationsList[5].LEVEL = 1;
                 fLogic.ShowNewFormation();
                 ach.UpdateProgress(false, "forms");
                 sl.SaveSome();
                 fLogic.SpawnFormations();
                 break;
             case 2003:
                 spawn.SpawnBall(67,0);
                 sdb.OwnedFormationsList[6].LEVEL = 1;
                 fLogic.ShowNewFormation();
                 ach.UpdateProgress(false, "forms");
                 sl.SaveSome();
                 fLogic.SpawnFormations();
                 break;
             case 2004:
                 spawn.SpawnBall(68,0);
                 sdb.OwnedFormationsList[7].LEVEL = 1;
                 fLogic.ShowNewFormation();
                 ach.UpdateProgress(false, "forms");
                 sl.SaveSome();
                 fLogic.SpawnFormations();
                 break;
             case 3000:
                 // Tutorial chests 3000 to 3002 pass three extra false arguments to SpawnBall, end
                 // with OrdenarPinsAs and make no save call here. Case 3000 sets tut1item, so the
                 // next CloseChest opens chest 3001.
                 spawn.SpawnBall(1,0,false,false,false);
                 tut1item = true;
                 b.OrdenarPinsAs();
                 break;
             case 3001:
                 spawn.SpawnBall(61,0,false,false,false);
                 // Sets formation entry 0 to level 1 without the ShowNewFormation, achievement and
                 // SpawnFormations calls that the other formation branches use, then advances the
                 // tutorial.
                 sdb.OwnedFormationsList[0].LEVEL = 1;
                 tut.NextTutorial();
                 b.OrdenarPinsAs();
                 break;
             case 3002:
                 spawn.SpawnBall(94,0,false,false,false);
                 tut.NextTutorial();
                 b.OrdenarPinsAs();
                 break;
         }
         // Restores the displayed chest ID after an autochest claim. For example, chestID 5,
         // autochestID 1413 and hideRewardGO true leave the reward view hidden, run case 1413 and
         // set chestID back to 5.
         if (craft.hideRewardGO)
         {
             chestID = tempChestID;
         }

         // Clearing the flag limits autochest mode to a single claim; the next ClaimChest uses
         // chestID unless the flag is set again.
         craft.hideRewardGO = false;

     }

     /// <summary>
     /// Hides the panel and may reopen it at once with a follow-up chest. The tutorial check runs
     /// before the critical craft check. Both go through SpawnChest, which reactivates the panel,
     /// overwrites chestID and the texts, and hides the reward view.
     /// </summary>
     public void CloseChest()
     {
         chestPanelGO.SetActive(false);
         if (tut1item)
         {
             // Clearing tut1item before SpawnChest limits the chain to one step; chest 3001 shows
             // chestImg[0] and rewImages[19].
             tut1item = false;
             SpawnChest(3001, 0, 19, "... and this ^_^", "You got The Beginning Formation!!!");
         }

         // For example, criticalID 1 opens chest 301 with chestImg[8], reward image
         // CraftsDataList[1].IMG and CraftsDataList[1].FRASE as its found text, and claiming it
         // runs case 301. criticalID must be a valid index into CraftsDataList.
         if (craft.showDoubleCraft)
         {
             int tempID = craft.criticalID;
             SpawnChest(300 + tempID, 8, sdb.CraftsDataList[tempID].IMG, "Critical Craft!",sdb.CraftsDataList[tempID].FRASE);
             // Cleared after SpawnChest, so the next close does not open the critical chest again.
             craft.showDoubleCraft = false;
         }
     }
}
