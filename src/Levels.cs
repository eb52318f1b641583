/*
 * Runs the fight against the current enemy, which is a map mob, a tower floor or a Leader
 * challenge, and turns kills into loot. A per-frame coroutine fills the enemy's attack bar. When
 * the bar is full, the enemy hits MONSTER_TARGETS pins using the shared MONSTER_* fields.
 * UpdateMobStats, UpdateMonsterHP or StartChallenge fill those fields, depending on
 * t.fightingFloor and fightingBoss. Drops go through RollLootedItem or RollBossLootedItem into
 * AddItem, which credits materials or spawns pins. The other methods keep map navigation, the
 * Leader list, level selection, rest mode and unlock buttons in step with the saved data held by
 * the components gathered in Awake.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Needs a scene object named Scripts that carries every component fetched in Awake. All the fields
/// below are shared between the fight, loot and UI methods.
/// </summary>
public class Levels : MonoBehaviour
{
    /// <summary>
    /// How much of the enemy bar is filled. UpdateHP shows MONSTER_HP / MONSTER_HP_MAX as the fill.
    /// Resets set it to 0, or to 20% of max with trophy bonus 58, and the Leader 4 effect lowers
    /// it.
    /// </summary>
    [HideInInspector] public double MONSTER_HP;
    [HideInInspector] public double MONSTER_HP_MAX;
    /// <summary>
    /// Attack interval in seconds. It stays 1 until UpdateMobStats or StartChallenge replaces it,
    /// and duration is copied from it after every attack.
    /// </summary>
    [HideInInspector] public double MONSTER_CD = 1;
    [HideInInspector] public double MONSTER_DAMAGE;
    /// <summary>
    /// Hits per attack. MobAtacarCoroutine loops an int counter while it is below this double, so a
    /// value of 2 gives two ExecuteAttack calls.
    /// </summary>
    [HideInInspector] public double MONSTER_TARGETS;
    /// <summary>
    /// Charge value shown in the stats panel. It is always floored to an int and set to 0 for
    /// Leaders.
    /// </summary>
    [HideInInspector] public int MONSTER_CHARGE;

    public Text mapText;
    public Text moduleText2;
    public Text bossTimeTxt;
    public Text enemyKillsTxt;
    public Text vidaText;
    public TMP_Text mobName;
    public TMP_Text mobStatsText;
    /// <summary>
    /// True during a Leader challenge. While set, it hides the navigation buttons and blocks the
    /// drop tooltip and rest. Kill, timeout and LeaveBoss clear it.
    /// </summary>
    [HideInInspector] public bool fightingBoss;
    public Image mobHPbar;
    public Image mobAttackBar;
    public Image mobImagen;
    public Image mapFondoImg;
    public GameObject blast;
    public GameObject bossGO;
    public GameObject nextB;
    public GameObject prevB;
    public GameObject dropImage;
    public GameObject _dropContainer;
    public GameObject bossRewPrefab;
    public GameObject _bossContainer;

    public GameObject formationsButton;
    public GameObject craftButton;
    public GameObject bossButton;
    public GameObject mapButton;
    public GameObject collectionButton;
    public GameObject shopButton;
    public GameObject dropTarget;
    public GameObject recycleButton;
    public GameObject tuningButton;
    public GameObject synthLabButton;
    public GameObject sortGO;
    public GameObject restButton;
    public GameObject filterGO;
    public GameObject confirmResetButton;
    public GameObject _bossRewardsContainer;
    public GameObject deriumButtton;
    public GameObject replicatorButt;
    public GameObject towerButton;
    public GameObject boostButton;
    public GameObject layoutBlock;
    public GameObject craftCompleted;
    public GameObject trackerGO;
    public CanvasGroup bossChestPanelGO;
    public CanvasGroup _bossRewardsContainerCG;

    public Sprite[] mobImg;
    public Sprite[] bossImg;
    public Sprite[] bossRewardImg;
    public Sprite[] mapsFondos;
    public Sprite[] materialsImg;

    /// <summary>
    /// Set while the 15-second timer that NextLevel starts on an unbeaten boss mob is running.
    /// PrevLevel and the timeout in BossCR clear it.
    /// </summary>
    public bool _isFightingMiniboss;
    /// <summary>
    /// NextLevel and PrevLevel do nothing while this is true.
    /// </summary>
    public bool cambiandoMob;

    public CanvasGroup dropTTCG;
    public Text dropTTname;
    public Text dM1n;
    public Text dM1c;
    public Text dm1prob;
    public Text dM2n;
    public Text dM2c;
    public Text dm2prob;
    public Text dM3n;
    public Text dM3c;
    public Text dm3prob;
    public Text dM4n;
    public Text dM4c;
    public Text dm4prob;
    public Image d1i;
    public Image d2i;
    public Image d3i;
    public Image d4i;
    public GameObject drop3TTGO;
    public GameObject drop4TTGO;

    public CanvasGroup bossdropTTCG;
    public GameObject bossTTprefab;
    public GameObject _bossDropContainer;

    /// <summary>
    /// Attack-bar timer for MobAtacarCoroutine. totalTime grows toward duration, and the bar fill
    /// is totalTime / duration.
    /// </summary>
    public float duration;
    public float totalTime;

    public GameObject mobHealPrefab;
    public GameObject enemyEffectSpawn;

    private Main main;
    private StaticDataBase sdb;
    private SpawnBalls spawn;
    private Chests ch;
    private Utilities u;
    private DPSmaths dps;
    private CraftLogic craft;
    private MapLogic mLogic;
    private ButtonsFunctions butt;
    private BigNumbers bn;
    private SaveLoad sl;
    private PlayFabConnect p;
    private Season season;
    private DeriumShop der;
    private Valentines val;
    private FormationsLogic fLogic;
    private TowerLogic t;
    private AchievementManager ach;
    private Trophies trop;
    private TutorialManager tut;

    /// <summary>
    /// Child counts of the active, dead and support pin containers, captured on each hit by the
    /// fightingBossID 6 effect.
    /// </summary>
    private int aC;
    private int bC;
    private int cC;

    /// <summary>
    /// The running BossCR enumerator. It is kept so PrevLevel, BossKilled, LeaveBoss and StopBossCR
    /// can stop the same instance that was started.
    /// </summary>
    private System.Collections.IEnumerator bossCorroutine;

    //BOSS STATS
    private double bossd;
    /// <summary>
    /// Seconds left on the challenge or miniboss timer. BossCR counts it down from the duration it
    /// is given.
    /// </summary>
    private double bosst;
    public Text bossNameTxt;
    public Text bossInfoTxt;
    public Text bossInfoTxt2;
    public Text bossPCTxt;
    public Text boosLevelSelec;
    public Image bossImageInfo;
    public Image bossExpBarInfo;
    public Button bup;
    public Button bdown;
    public CanvasGroup LeaderLevelSelCG;
    public CanvasGroup leaderUpCG;
    public CanvasGroup leaderDownCG;
    /// <summary>
    /// Awake fills this with 4 false entries, and GotRewardList with 21.
    /// </summary>
    public List<bool> bosterList = new List<bool> { };
    public List<bool> GotRewardList = new List<bool> { };
    private List<GameObject> goC = new List<GameObject>();
    /// <summary>
    /// The Leader shown in the info panel. RaiseLeaderLvl edits this Leader's LVL_SEL, and
    /// CreateBossesList reopens it after a rebuild.
    /// </summary>
    public int mirandoBossID = 1;
    /// <summary>
    /// The Leader being fought, or 0 when none. ExecuteAttack gives IDs 1, 4 and 6 extra effects.
    /// </summary>
    public int fightingBossID;
    /// <summary>
    /// Set when a challenge starts. Only a timeout, LeaveBoss or CloseBossRW clear it, so after a
    /// win StartChallenge refuses a new fight until the reward panel is closed.
    /// </summary>
    public bool cycleLeader;
    /// <summary>
    /// Scale of the Leader experience curve. Level L is reached at blf * (L - 1) * L experience,
    /// which is 0, 20, 60 and 120 for levels 1 to 4.
    /// </summary>
    readonly double blf = 10;

    public Sprite[] eventDropImg;
    public Transform eventTarget;
    public GameObject closeBossReward;

    /// <summary>
    /// Material slots on the main screen, indexed by material ID minus 1. matsCraft has the same
    /// layout in the craft panel.
    /// </summary>
    public GameObject[] mats;
    public GameObject[] matsCraft;

    public CanvasGroup NewSeasonExc;
    public GameObject autocolGO;
    public GameObject replicationgOn;
    public Text replicationsText;
    public GameObject restFlame;
    /// <summary>
    /// While true, the attack bar stops advancing. Leaving rest through CheckRestFire resets
    /// MONSTER_HP.
    /// </summary>
    public bool resting;
    public CanvasGroup restOptionsCG;
    public CanvasGroup restoOptionsButton;
    public GameObject autoR;
    public GameObject autoF;
    public GameObject aorUnlock;
    public GameObject aofUnlock;
    public GameObject leaveBossButton;

    /// <summary>
    /// Gathers the shared components from the Scripts object and sizes bosterList to 4 and
    /// GotRewardList to 21 entries, all false. Awake runs once per component, so the lists are
    /// never doubled.
    /// </summary>
    void Awake()
    {
        GameObject s = GameObject.Find("Scripts");
        main = s.GetComponent<Main>();
        sdb = s.GetComponent<StaticDataBase>();
        spawn = s.GetComponent<SpawnBalls>();
        ch = s.GetComponent<Chests>();
        u = s.GetComponent<Utilities>();
        dps = s.GetComponent<DPSmaths>();
        craft = s.GetComponent<CraftLogic>();
        butt = s.GetComponent<ButtonsFunctions>();
        bn = s.GetComponent<BigNumbers>();
        sl = s.GetComponent<SaveLoad>();
        mLogic = s.GetComponent<MapLogic>();
        p = s.GetComponent<PlayFabConnect>();
        season = s.GetComponent<Season>();
        der = s.GetComponent<DeriumShop>();
        val = s.GetComponent<Valentines>();
        fLogic = s.GetComponent<FormationsLogic>();
        t = s.GetComponent<TowerLogic>();
        ach = s.GetComponent<AchievementManager>();
        trop = s.GetComponent<Trophies>();
        tut = s.GetComponent<TutorialManager>();

        for (int i = 0; i < 4; i++)
        {
            bosterList.Add(false);
        }
        for (int i = 0; i < 21; i++)
        {
            GotRewardList.Add(false);
        }
    }

    /// <summary>
    /// Relies on the references from Awake. HP and text are drawn first, then the attack loop
    /// starts and runs for the lifetime of the component.
    /// </summary>
    void Start()
    {
        bossTimeTxt.text = "";

        // UpdateMonsterHP sets MONSTER_HP_MAX before UpdateText draws the bar, so the first ratio
        // does not divide by 0.
        UpdateMonsterHP();
        UpdateText();
        StartCoroutine(MobAtacarCoroutine());
        OcultarJefes();
        HideDropTooltip();
        leaveBossButton.SetActive(false);
        // Writes the saved material amounts into the visible slots.
        CreateMainMats();
    }

    /// <summary>
    /// Redraws the map name, kill counter, enemy name, background and stats panel, either for a map
    /// mob or for the current tower floor. In map mode it also raises MAX_MOB when the fighting mob
    /// is past it, so reaching a mob by any path records progress.
    /// </summary>
    public void UpdateText()
    {
        if (!t.fightingFloor)
        {
            UpdateHP();
            mapText.text = sdb.MapDataList[main.GetMap()].NOMBRE;
            UpdateMatados();
            mobName.text = sdb.MobsList[main.GetFightingMobID()].NAME;
            if (main.GetFightingMobID() > main.GetMaxMob())
            {
                main.GameDataList[0].MAX_MOB = main.GetFightingMobID();
            }
            mapFondoImg.sprite = mapsFondos[main.GetMap()];
            UpdateMobStatsUI(1);
        }
        else
        {
            UpdateHP();
            mapText.text = "The Tower";
            UpdateMatados();
            // Tower floors have no fixed name. The shown name is built from the floor's three
            // modifier drops.
            mobName.text = t.GetNameAfixes(t.fightingFloorData.DROP2, t.fightingFloorData.DROP3, t.fightingFloorData.DROP4);
            UpdateMobStatsUI(2);
        }
    }
    public void UpdateMatados()
    {
        if (!t.fightingFloor)
        {
            // Kills of this mob against the kills needed to open the next one, for example 7 / 10.
            enemyKillsTxt.text = bn.NumberDotFloat(sdb.KillsList[main.GetFightingMobID()].MATADOS);
            enemyKillsTxt.text += " / " + bn.DoubleNoDec(sdb.MobsList[main.GetFightingMobID()].NEED_KILLS);
        }
        else
        {
            enemyKillsTxt.text = bn.NumberDotFloat(t.fightingFloorData.KILLS);
            // A tower floor needs QUALITY * 1000 kills, so quality 3 shows a target of 3000.
            enemyKillsTxt.text += " / " + bn.DoubleNoDec(t.fightingFloorData.QUALITY * 1000);
        }

    }
    /// <summary>
    /// Header and stats for Leader id. The level shown is the one earned from experience, not
    /// LVL_SEL.
    /// </summary>
    public void UpdateTextBoss(int id)
    {
        mapText.text = "Challenge #" + id;
        enemyKillsTxt.text = sdb.BossSaveList[id].KILLS.ToString();
        mobName.text = sdb.BossDataList[id].NOMBRE + " Lv." + GetBossLevelInt(id);

        UpdateMobStatsUI(3, id);
    }

    /// <summary>
    /// Rebuilds four stat lines with TextMeshPro sprite icons: damage, attack time, targets and
    /// charge. Type 1 is a map mob, 2 a tower floor and 3 Leader id. The format {0,-2}{1,-10}
    /// left-aligns each value in a 10-character field so the columns line up.
    /// </summary>
    private void UpdateMobStatsUI(int type, int id = 0)
    {
        mobStatsText.text = "";

        switch (type)
        {
            //MONSTRUO NORMAL
            case 1:

                mobStatsText.text += string.Format("{0,-2}{1,-10}", "<sprite index=0> ", bn.Double2dec(sdb.MobsList[main.GetFightingMobID()].DMG));
                // Shows the cooldown after bonusEnemyCD, the same value UpdateMobStats stores in
                // MONSTER_CD.
                mobStatsText.text += string.Format("{0,-2}{1,-10}", "\n<sprite index=1> ", bn.Double2dec(sdb.MobsList[main.GetFightingMobID()].CD * trop.bonusEnemyCD) + "s");
                mobStatsText.text += string.Format("{0,-2}{1,-10}", "\n<sprite index=4> ", sdb.MobsList[main.GetFightingMobID()].TARGETS);
                // Charge is shown after bonusExtraChikara. MONSTER_CHARGE itself holds the value
                // before that bonus.
                mobStatsText.text += string.Format("{0,-2}{1,-10}", "\n<sprite index=11> ", bn.DoubleNoDec(MONSTER_CHARGE * trop.bonusExtraChikara));
                break;

            //FLOOR
            case 2:
                mobStatsText.text += string.Format("{0,-2}{1,-10}", "<sprite index=0> ", t.fightingFloorData.DMG);
                mobStatsText.text += string.Format("{0,-2}{1,-10}", "\n<sprite index=1> ", bn.Double2dec(t.fightingFloorData.SPEED * trop.bonusEnemyCD) + "s");
                mobStatsText.text += string.Format("{0,-2}{1,-10}", "\n<sprite index=4> ", t.fightingFloorData.TARGET);
                mobStatsText.text += string.Format("{0,-2}{1,-10}", "\n<sprite index=11> ", bn.DoubleNoDec(MONSTER_CHARGE * trop.bonusExtraChikara));
                break;

            //BOSS	
            case 3:
                // Same damage formula as StartChallenge. Each selected level above 1 adds (20 -
                // season.gopow) percent of base damage, so level 3 with gopow 0 shows 1 + 2 * 20 /
                // 100 = 1.4 times base.
                mobStatsText.text += string.Format("{0,-2}{1,-10}", "<sprite index=0> ", bn.Double2dec(sdb.BossDataList[id].DMG * (1 + ((sdb.BossSaveList[id].LVL_SEL - 1) * (20 - season.gopow) / 100))));
                mobStatsText.text += string.Format("{0,-2}{1,-10}", "\n<sprite index=1> ", bn.Double2dec(sdb.BossDataList[id].CD * trop.bonusEnemyCD) + "s");
                mobStatsText.text += string.Format("{0,-2}{1,-10}", "\n<sprite index=4> ", sdb.BossDataList[id].TARGETS);
                // Leaders show a charge of 0, matching MONSTER_CHARGE = 0 in StartChallenge.
                mobStatsText.text += string.Format("{0,-2}{1,-10}", "\n<sprite index=11> ", "0");
                break;
        }
    }

    /// <summary>
    /// Jumps to mobID on a map and leaves any tower floor. Map data is refreshed before UpdateText
    /// because the map's bounds come from mLogic. UpdateMobStats must run before duration is copied
    /// from MONSTER_CD.
    /// </summary>
    public void ChangeToNewMap(int mobID)
    {
        t.fightingFloor = false;
        main.GameDataList[0].FIGHTING_MOB_ID = mobID;

        int _maxMob = main.GetMaxMob();
        if (mobID > _maxMob)
        {
            main.GameDataList[0].MAX_MOB = mobID;
        }
        mLogic.Update_Current_Map_Data();
        UpdateText();
        UpdateMobStats();
        CheckNextPrevButtons();
        // invocando pauses the attack bar, since MobAtacarCoroutine checks it, while
        // main.InvokedMobSpawn schedules the next enemy.
        main.invocando = true;
        main.InvokedMobSpawn(main.spawnTime);
        // Restarting the timer keeps the new mob from attacking with the old mob's progress.
        totalTime = 0;
        duration = (float)MONSTER_CD;
        UpdateDropText();
    }

    /// <summary>
    /// Moves one mob forward, up to mLogic.MAP_MAX_ID. Entering a mob marked IS_BOSS with zero
    /// kills starts a 15-second miniboss timer and ends rest. If that timer runs out, BossCR steps
    /// back with PrevLevel.
    /// </summary>
    public void NextLevel()
    {
        if (!cambiandoMob && main.GetFightingMobID() < mLogic.MAP_MAX_ID)
        {

            main.GameDataList[0].FIGHTING_MOB_ID++;

            int _FIGHTING_MOB_ID = main.GetFightingMobID();
            var _maxMob = main.GetMaxMob();
            if (_FIGHTING_MOB_ID > _maxMob)
            {
                main.GameDataList[0].MAX_MOB = _FIGHTING_MOB_ID;
            }

            if (sdb.MobsList[_FIGHTING_MOB_ID].IS_BOSS && sdb.KillsList[_FIGHTING_MOB_ID].MATADOS == 0)
            {
                StartBossCR(15f, false);
                resting = false;
                CheckRestFire();
            }

            UpdateMobStats();
            CheckNextPrevButtons();
            main.invocando = true;
            main.InvokedMobSpawn(main.spawnTime);

            totalTime = 0;
            duration = (float)MONSTER_CD;
            UpdateDropText();
            craft.yaUpdated = false;
            mobName.text = sdb.MobsList[main.GetFightingMobID()].NAME;

            // Advances the tutorial when it is waiting on this step. The flag is cleared first, so
            // the step fires only once.
            if (tut.tutorial10step)
            {
                tut.tutorial10step = false;
                tut.NextTutorial();
            }
        }
    }

    /// <summary>
    /// Moves one mob back, down to MAP_MIN_ID. A running miniboss timer is stopped first, so it
    /// cannot fail after the player has already stepped back.
    /// </summary>
    public void PrevLevel()
    {
        if (!cambiandoMob && main.GetFightingMobID() > mLogic.MAP_MIN_ID)
        {
            if (_isFightingMiniboss)
            {
                _isFightingMiniboss = false;
                StopCoroutine(bossCorroutine);
            }

            main.GameDataList[0].FIGHTING_MOB_ID--;
            UpdateMobStats();
            CheckNextPrevButtons();
            main.invocando = true;
            main.InvokedMobSpawn(main.spawnTime);

            totalTime = 0;
            duration = (float)MONSTER_CD;
            UpdateDropText();
            craft.yaUpdated = false;
            mobName.text = sdb.MobsList[main.GetFightingMobID()].NAME;
        }
    }
    /// <summary>
    /// Prev shows whenever the mob is above the map's first ID. Next needs both MATADOS &gt;=
    /// NEED_KILLS and a mob below the map's last ID. Both stay hidden during tower floors and
    /// Leader fights.
    /// </summary>
    public void CheckNextPrevButtons()
    {
        if (!t.fightingFloor && !fightingBoss)
        {
            if (main.GetFightingMobID() > mLogic.MAP_MIN_ID)
            {
                prevB.gameObject.SetActive(true);
            }
            else
            {
                prevB.gameObject.SetActive(false);
            }

            if (sdb.KillsList[main.GetFightingMobID()].MATADOS >= sdb.MobsList[main.GetFightingMobID()].NEED_KILLS)
            {
                if (main.GetFightingMobID() < mLogic.MAP_MAX_ID)
                {
                    nextB.gameObject.SetActive(true);
                }
                else
                {
                    nextB.gameObject.SetActive(false);
                }
            }
            else
            {
                nextB.gameObject.SetActive(false);
            }
        }
        else
        {
            prevB.gameObject.SetActive(false);
            nextB.gameObject.SetActive(false);
        }
    }
    public void UpdateHP()
    {
        // The fill is MONSTER_HP / MONSTER_HP_MAX, so 250 of 1000 shows a quarter bar.
        vidaText.text = "" + bn.DoubleNoDec(MONSTER_HP) + " / " + bn.DoubleNoDec(MONSTER_HP_MAX);
        mobHPbar.fillAmount = (float)(MONSTER_HP / MONSTER_HP_MAX);
    }
    /// <summary>
    /// Resets the bar for a new enemy. Max HP is the mob's or floor's HP times bonusEnemyHP. The
    /// bar starts empty unless trophy bonus 58 is active, which starts it at 20%, for example 200
    /// of 1000.
    /// </summary>
    public void UpdateMonsterHP()
    {
        if (!t.fightingFloor)
        {
            MONSTER_HP_MAX = sdb.MobsList[main.GetFightingMobID()].HP * trop.bonusEnemyHP;
        }
        else
        {
            MONSTER_HP_MAX = t.fightingFloorData.HP * trop.bonusEnemyHP;
        }

        if (trop.CheckBonus(58))
        {
            MONSTER_HP = MONSTER_HP_MAX * 0.2;
            mobHPbar.fillAmount = 0.2f;
        }
        else
        {
            MONSTER_HP = 0;
            mobHPbar.fillAmount = 0;
        }
        UpdateHP();
        // The spawn component's libra multiplier is reset along with the bar.
        spawn.ResetLibraMulti();
    }
    /// <summary>
    /// Mob sprites are stored from mob ID 1, hence the minus 1.
    /// </summary>
    public void UpdateMonsterImg()
    {
        //MOB IMAGE
        mobImagen.sprite = mobImg[main.GetFightingMobID() - 1];
    }

    /// <summary>
    /// Loads attack damage, cooldown, targets and charge for the current mob or tower floor.
    /// UpdateText runs at the end so the panel matches the new values.
    /// </summary>
    public void UpdateMobStats()
    {
        if (!t.fightingFloor)
        {
            var fmid = main.GetFightingMobID();

            MONSTER_DAMAGE = sdb.MobsList[fmid].DMG;
            MONSTER_CD = sdb.MobsList[fmid].CD * trop.bonusEnemyCD;
            MONSTER_TARGETS = sdb.MobsList[fmid].TARGETS;
            // Two spawn bonuses are added to the mob's base before der.chikaraBU is applied, then
            // the result is floored. Base 10 with extras 2 and 1 and a multiplier of 1.5 gives
            // floor(19.5) = 19.
            MONSTER_CHARGE = (int)Math.Floor((sdb.MobsList[fmid].CHARGE_POINTS + spawn.BnLExtra + spawn.form2extraChikara) * der.chikaraBU);
        }
        else
        {
            MONSTER_DAMAGE = t.fightingFloorData.DMG;
            MONSTER_CD = t.fightingFloorData.SPEED * trop.bonusEnemyCD;
            MONSTER_TARGETS = t.fightingFloorData.TARGET;
            // Floor charge grows with the square of total tier times quality. Tier 3 with quality
            // 2 gives 36 before the same bonuses and season.towerExtraChikara are applied.
            MONSTER_CHARGE = (int)Math.Floor(((Math.Pow(t.GetTotalTier(t.fightingFloorData) * t.fightingFloorData.QUALITY, 2) + spawn.BnLExtra + spawn.form2extraChikara) * der.chikaraBU * season.towerExtraChikara));
        }
        UpdateText();
    }
    public void OcultarJefes()
    {
    }
    /// <summary>
    /// Fills the four-row drop tooltip only while it is fully visible (alpha 1), so calls made on
    /// level changes do nothing when it is closed. Each row shows the item name, amount and chance
    /// after the bonuses that a kill applies.
    /// </summary>
    public void UpdateDropText()
    {

        if (dropTTCG.alpha == 1)
        {
            // Global chance multipliers are 1.5 for the event, 1.25 for luck and 1.5 for god. With
            // all three, a 2% drop reads 2 * 1.5 * 1.25 * 1.5 = 5.625%.
            var _eventCD = p.eventDrop ? 1.5 : 1;
            var _luckBoB = p.luckBoBRdy ? 1.25 : 1;
            var _godBoB = p.godBoBRdy ? 1.5 : 1;

            int _FIGHTING_MOB_ID;
            double _spec1 = 1;
            double _spec2 = 1;
            double _spec3 = 1;
            double _spec4 = 1;

            double _count1 = 1;
            double _count2 = 1;
            double _count3 = 1;
            double _count4 = 1;

            // Rows 3 and 4 are re-enabled on every call because the tower branch hides them for
            // floors without those drops.
            drop3TTGO.SetActive(true);
            drop4TTGO.SetActive(true);

            if (!t.fightingFloor)
            {
                _FIGHTING_MOB_ID = main.GetFightingMobID();

                // Special items get the chance bonus chain and extra count from der.ancient and
                // season.replicate. Materials instead scale the count by materialsBU and
                // spoilMulti and floor it. Other kinds keep multipliers of 1.
                if (sdb.BossDropList[sdb.MobsList[_FIGHTING_MOB_ID].DROP_1_ID].SPECIAL)
                {
                    _spec1 = der.specialBU * season.magnet * (float)spawn.scannerMult * (float)spawn.libraMulti * (float)fLogic.farmFormBonus * (float)trop.bonusExtra777;
                    _count1 = sdb.MobsList[_FIGHTING_MOB_ID].DROP_1_AM + der.ancient + season.replicate;
                }
                else if (sdb.BossDropList[sdb.MobsList[_FIGHTING_MOB_ID].DROP_1_ID].MATERIAL)
                {
                    _count1 = (int)Math.Floor(sdb.MobsList[_FIGHTING_MOB_ID].DROP_1_AM * der.materialsBU * spawn.spoilMulti);
                }

                if (sdb.BossDropList[sdb.MobsList[_FIGHTING_MOB_ID].DROP_2_ID].SPECIAL)
                {
                    _spec2 = der.specialBU * season.magnet * (float)spawn.scannerMult * (float)spawn.libraMulti * (float)fLogic.farmFormBonus * (float)trop.bonusExtra777;
                    _count2 = sdb.MobsList[_FIGHTING_MOB_ID].DROP_2_AM + der.ancient + season.replicate;
                }
                else if (sdb.BossDropList[sdb.MobsList[_FIGHTING_MOB_ID].DROP_2_ID].MATERIAL)
                {
                    _count2 = (int)Math.Floor(sdb.MobsList[_FIGHTING_MOB_ID].DROP_2_AM * der.materialsBU * spawn.spoilMulti);
                }

                if (sdb.BossDropList[sdb.MobsList[_FIGHTING_MOB_ID].DROP_3_ID].SPECIAL)
                {
                    _spec3 = der.specialBU * season.magnet * (float)spawn.scannerMult * (float)spawn.libraMulti * (float)fLogic.farmFormBonus * (float)trop.bonusExtra777;
                    _count3 = sdb.MobsList[_FIGHTING_MOB_ID].DROP_3_AM + der.ancient + season.replicate;
                }
                else if (sdb.BossDropList[sdb.MobsList[_FIGHTING_MOB_ID].DROP_3_ID].MATERIAL)
                {
                    _count3 = (int)Math.Floor(sdb.MobsList[_FIGHTING_MOB_ID].DROP_3_AM * der.materialsBU * spawn.spoilMulti);
                }

                if (sdb.BossDropList[sdb.MobsList[_FIGHTING_MOB_ID].DROP_4_ID].SPECIAL)
                {
                    _spec4 = der.specialBU * season.magnet * (float)spawn.scannerMult * (float)spawn.libraMulti * (float)fLogic.farmFormBonus * (float)trop.bonusExtra777;
                    _count4 = sdb.MobsList[_FIGHTING_MOB_ID].DROP_4_AM + der.ancient + season.replicate;
                }
                else if (sdb.BossDropList[sdb.MobsList[_FIGHTING_MOB_ID].DROP_4_ID].MATERIAL)
                {
                    _count4 = (int)Math.Floor(sdb.MobsList[_FIGHTING_MOB_ID].DROP_4_AM * der.materialsBU * spawn.spoilMulti);
                }

                dropTTname.text = sdb.MobsList[_FIGHTING_MOB_ID].NAME;
                dM1n.text = sdb.BossDropList[sdb.MobsList[_FIGHTING_MOB_ID].DROP_1_ID].NAME;
                dM2n.text = sdb.BossDropList[sdb.MobsList[_FIGHTING_MOB_ID].DROP_2_ID].NAME;
                dM3n.text = sdb.BossDropList[sdb.MobsList[_FIGHTING_MOB_ID].DROP_3_ID].NAME;
                dM4n.text = sdb.BossDropList[sdb.MobsList[_FIGHTING_MOB_ID].DROP_4_ID].NAME;

                dM1c.text = bn.DoubleNoDec(_count1);
                dM2c.text = bn.DoubleNoDec(_count2);
                dM3c.text = bn.DoubleNoDec(_count3);
                dM4c.text = bn.DoubleNoDec(_count4);

                dm1prob.text = bn.Double3dec(sdb.MobsList[_FIGHTING_MOB_ID].DROP_1_CHANCE * _eventCD * _luckBoB * _godBoB * _spec1) + "%";
                dm2prob.text = bn.Double3dec(sdb.MobsList[_FIGHTING_MOB_ID].DROP_2_CHANCE * _eventCD * _luckBoB * _godBoB * _spec2) + "%";
                dm3prob.text = bn.Double3dec(sdb.MobsList[_FIGHTING_MOB_ID].DROP_3_CHANCE * _eventCD * _luckBoB * _godBoB * _spec3) + "%";
                dm4prob.text = bn.Double3dec(sdb.MobsList[_FIGHTING_MOB_ID].DROP_4_CHANCE * _eventCD * _luckBoB * _godBoB * _spec4) + "%";

                //SPRITES
                d1i.sprite = bossRewardImg[sdb.MobsList[_FIGHTING_MOB_ID].DROP_1_ID];
                d2i.sprite = bossRewardImg[sdb.MobsList[_FIGHTING_MOB_ID].DROP_2_ID];
                d3i.sprite = bossRewardImg[sdb.MobsList[_FIGHTING_MOB_ID].DROP_3_ID];
                d4i.sprite = bossRewardImg[sdb.MobsList[_FIGHTING_MOB_ID].DROP_4_ID];
            }
            else
            {
                // Tower drop 1 is priced like GetMonsterLoot's material. Its amount scales with
                // ach.floorqMats percent, floor QUALITY and bonusToweMatDropAm.
                if (sdb.BossDropList[sdb.ModsDataListMats[t.fightingFloorData.DROP1].ITEM_ID].SPECIAL)
                {
                    _spec1 = der.specialBU * season.magnet * (float)spawn.scannerMult * (float)spawn.libraMulti * (float)fLogic.farmFormBonus * (float)trop.bonusExtra777;
                    _count1 = sdb.ModsDataListMats[t.fightingFloorData.DROP1].CANTIDAD + der.ancient + season.replicate;
                }
                else if (sdb.BossDropList[sdb.ModsDataListMats[t.fightingFloorData.DROP1].ITEM_ID].MATERIAL)
                {
                    _count1 = (int)Math.Floor(sdb.ModsDataListMats[t.fightingFloorData.DROP1].CANTIDAD * ((ach.floorqMats / 100) + 1) * t.fightingFloorData.QUALITY * der.materialsBU * spawn.spoilMulti * trop.bonusToweMatDropAm);
                }

                if (sdb.BossDropList[sdb.ModsDataListT1[t.fightingFloorData.DROP2].ITEM_ID].SPECIAL)
                {
                    _spec2 = der.specialBU * season.magnet * (float)spawn.scannerMult * (float)spawn.libraMulti * (float)fLogic.farmFormBonus * (float)trop.bonusExtra777;
                    _count2 = sdb.ModsDataListT1[t.fightingFloorData.DROP2].CANTIDAD + der.ancient + season.replicate;
                }
                else if (sdb.BossDropList[sdb.ModsDataListT1[t.fightingFloorData.DROP2].ITEM_ID].MATERIAL)
                {
                    _count2 = (int)Math.Floor(sdb.ModsDataListT1[t.fightingFloorData.DROP2].CANTIDAD * der.materialsBU * spawn.spoilMulti);
                }

                dropTTname.text = t.GetNameAfixes(t.fightingFloorData.DROP2, t.fightingFloorData.DROP3, t.fightingFloorData.DROP4);
                dM1n.text = sdb.BossDropList[sdb.ModsDataListMats[t.fightingFloorData.DROP1].ITEM_ID].NAME;
                dM2n.text = sdb.BossDropList[sdb.ModsDataListT1[t.fightingFloorData.DROP2].ITEM_ID].NAME;

                dM1c.text = bn.DoubleNoDec(_count1);
                dM2c.text = bn.DoubleNoDec(_count2);

                // The first two tower drops show a fixed base chance of 0.1%. Trophy bonus 44
                // raises the shown chance for drop 1 to at least 1%.
                double _pf1 = 0.1 * _eventCD * _luckBoB * _godBoB;
                if (trop.CheckBonus(44))
                {
                    if (_pf1 < 1)
                    {
                        _pf1 = 1f;
                    }
                }

                dm1prob.text = bn.Double3dec(_pf1) + "%";
                dm2prob.text = bn.Double3dec(0.1 * _eventCD * _luckBoB * _godBoB * _spec2) + "%";

                d1i.sprite = bossRewardImg[sdb.ModsDataListMats[t.fightingFloorData.DROP1].ITEM_ID];
                d2i.sprite = bossRewardImg[sdb.ModsDataListT1[t.fightingFloorData.DROP2].ITEM_ID];

                // A DROP3 or DROP4 of 0 means the floor has no such modifier, so its row is hidden
                // instead of filled.
                if (t.fightingFloorData.DROP3 != 0)
                {
                    if (sdb.BossDropList[sdb.ModsDataListT2[t.fightingFloorData.DROP3].ITEM_ID].SPECIAL)
                    {
                        _spec3 = der.specialBU * season.magnet * (float)spawn.scannerMult * (float)spawn.libraMulti * (float)fLogic.farmFormBonus * (float)trop.bonusExtra777;
                        _count3 = sdb.ModsDataListT2[t.fightingFloorData.DROP3].CANTIDAD + der.ancient + season.replicate;
                    }
                    else if (sdb.BossDropList[sdb.ModsDataListT2[t.fightingFloorData.DROP3].ITEM_ID].MATERIAL)
                    {
                        _count3 = (int)Math.Floor(sdb.ModsDataListT2[t.fightingFloorData.DROP3].CANTIDAD * der.materialsBU * spawn.spoilMulti);
                    }

                    dM3n.text = sdb.BossDropList[sdb.ModsDataListT2[t.fightingFloorData.DROP3].ITEM_ID].NAME;
                    dM3c.text = bn.DoubleNoDec(_count3);
                    dm3prob.text = bn.Double3dec(t.fightingFloorData.DROP3_CHANCE * _eventCD * _luckBoB * _godBoB * _spec3) + "%";
                    d3i.sprite = bossRewardImg[sdb.ModsDataListT2[t.fightingFloorData.DROP3].ITEM_ID];
                }
                else
                {
                    drop3TTGO.SetActive(false);
                }

                if (t.fightingFloorData.DROP4 != 0)
                {
                    if (sdb.BossDropList[sdb.ModsDataListT3[t.fightingFloorData.DROP4].ITEM_ID].SPECIAL)
                    {
                        _spec4 = der.specialBU * season.magnet * (float)spawn.scannerMult * (float)spawn.libraMulti * (float)fLogic.farmFormBonus * (float)trop.bonusExtra777;
                        _count4 = sdb.ModsDataListT3[t.fightingFloorData.DROP4].CANTIDAD + der.ancient + season.replicate;
                    }
                    else if (sdb.BossDropList[sdb.ModsDataListT3[t.fightingFloorData.DROP4].ITEM_ID].MATERIAL)
                    {
                        _count4 = (int)Math.Floor(sdb.ModsDataListT3[t.fightingFloorData.DROP4].CANTIDAD * der.materialsBU * spawn.spoilMulti);
                    }

                    dM4n.text = sdb.BossDropList[sdb.ModsDataListT3[t.fightingFloorData.DROP4].ITEM_ID].NAME;
                    dM4c.text = bn.DoubleNoDec(_count4);
                    dm4prob.text = bn.Double3dec(t.fightingFloorData.DROP4_CHANCE * _eventCD * _luckBoB * _godBoB * _spec4) + "%";
                    d4i.sprite = bossRewardImg[sdb.ModsDataListT3[t.fightingFloorData.DROP4].ITEM_ID];
                }
                else
                {
                    drop4TTGO.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The tooltip is suppressed during Leader fights. UpdateDropText runs after the alpha change
    /// because it only fills the tooltip at alpha 1.
    /// </summary>
    public void ShowDropTooltip()
    {
        if (!fightingBoss)
        {
            u.ChangeCG(dropTTCG, 1, false, false);
            UpdateDropText();
        }
    }

    public void HideDropTooltip()
    {
        u.ChangeCG(dropTTCG, 0, false, false);
    }

    /// <summary>
    /// Lists the rewards a kill of Leader id would roll. It uses the selected level in season 100
    /// and the earned level otherwise. Each level opens one more drop slot, so level 4 lists item
    /// 12 plus drops 1 to 4, up to drop 10.
    /// </summary>
    public void ShowBossDrop(int id)
    {
        CleanBossDropList();

        int lvl;

        if (season.GetSeason(100))
        {
            lvl = (int)sdb.BossSaveList[id].LVL_SEL;
        }
        else
        {
            lvl = GetBossLevelInt(id);
        }

        BossData _bossData = sdb.BossDataList[id];

        var _eventCD = p.eventDrop ? 1.5 : 1;
        var _luckBoB = p.luckBoBRdy ? 1.25 : 1;
        var _godBoB = p.godBoBRdy ? 1.5 : 1;

        // Item 12 is always listed at 100%, with amount floor(25 * id * lvl * crysbloodBU). Leader
        // 2 at level 3 with a bonus of 1 gives 150.
        GetBossDrop(12, (int)Math.Floor(25 * id * lvl * der.crysbloodBU), 100, 1);

        GetBossDrop(_bossData.DROP_1, _bossData.DROP_1_AM, _bossData.DROP_1_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, 1);

        if (lvl >= 2)
        {
            GetBossDrop(_bossData.DROP_2, _bossData.DROP_2_AM, _bossData.DROP_2_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, 2);
        }
        if (lvl >= 3)
        {
            GetBossDrop(_bossData.DROP_3, _bossData.DROP_3_AM, _bossData.DROP_3_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, 3);
        }
        if (lvl >= 4)
        {
            GetBossDrop(_bossData.DROP_4, _bossData.DROP_4_AM, _bossData.DROP_4_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, 4);
        }
        if (lvl >= 5)
        {
            GetBossDrop(_bossData.DROP_5, _bossData.DROP_5_AM, _bossData.DROP_5_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, 5);
        }
        if (lvl >= 6)
        {
            GetBossDrop(_bossData.DROP_6, _bossData.DROP_6_AM, _bossData.DROP_6_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, 6);
        }
        if (lvl >= 7)
        {
            GetBossDrop(_bossData.DROP_7, _bossData.DROP_7_AM, _bossData.DROP_7_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, 7);
        }
        if (lvl >= 8)
        {
            GetBossDrop(_bossData.DROP_8, _bossData.DROP_8_AM, _bossData.DROP_8_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, 8);
        }
        if (lvl >= 9)
        {
            GetBossDrop(_bossData.DROP_9, _bossData.DROP_9_AM, _bossData.DROP_9_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, 9);
        }
        if (lvl >= 10)
        {
            GetBossDrop(_bossData.DROP_10, _bossData.DROP_10_AM, _bossData.DROP_10_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, 10);
        }
    }

    /// <summary>
    /// Adds one tooltip row. For every item except 12, achievements LEADICATOR IX and XI each add
    /// 25% to the chance, and XII and XIII each add 1 to the amount multiplier. The chance is then
    /// capped at 100, so 40% with IX and XI reads 60%.
    /// </summary>
    private void GetBossDrop(int id, int c, float p, int l)
    {
        int _amountMulti = 1;

        if (id != 12)
        {
            var _leadXII = ach.achievements["LEADICATOR XII"].Unlocked ? 1 : 0;
            var _leadXIII = ach.achievements["LEADICATOR XIII"].Unlocked ? 1 : 0;
            var multi = ach.achievements["LEADICATOR IX"].Unlocked ? 0.25f : 0;
            var multi2 = ach.achievements["LEADICATOR XI"].Unlocked ? 0.25f : 0;
            p *= multi + multi2 + 1;
            _amountMulti += _leadXII + _leadXIII;
        }

        if (p > 100)
        {
            p = 100;
        }

        // Row children are looked up by the names nom, nom/MatImg, can, proc and lvl, so the
        // prefab must keep those names.
        var _bossTTgo = Instantiate(bossTTprefab, _bossDropContainer.transform);
        _bossTTgo.transform.Find("nom").GetComponent<TMP_Text>().text = sdb.BossDropList[id].NAME;
        _bossTTgo.transform.Find("nom/MatImg").GetComponent<Image>().sprite = bossRewardImg[id];
        _bossTTgo.transform.Find("can").GetComponent<TMP_Text>().text = bn.Double2dec(c * _amountMulti);
        _bossTTgo.transform.Find("proc").GetComponent<TMP_Text>().text = bn.Double3dec(p) + "%";
        _bossTTgo.transform.Find("lvl").GetComponent<TMP_Text>().text = l.ToString();

    }

    /// <summary>
    /// Destroys every row except the child named titulos. Destroy takes effect at the end of the
    /// frame, so looping over the live transform does not skip children.
    /// </summary>
    public void CleanBossDropList()
    {
        foreach (Transform child in _bossDropContainer.transform)
        {
            if (child.name != "titulos")
            {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Runs each frame for the lifetime of the component. The timer advances only when no spawn is
    /// pending and the player is not resting. When it passes duration, the enemy hits
    /// MONSTER_TARGETS times and the timer restarts with the current MONSTER_CD, so stat changes
    /// take effect from the next cycle.
    /// </summary>
    private System.Collections.IEnumerator MobAtacarCoroutine()
    {
        // Each overshoot resets totalTime to 0 in the same pass, which keeps this condition true.
        while (totalTime <= duration)
        {
            if (!main.invocando && !resting)
            {
                totalTime += Time.deltaTime;
                mobAttackBar.fillAmount = totalTime / duration;
            }

            // While Leader 1 is fought and the stats panel is open, the panel is redrawn every
            // frame with the type 1 layout.
            if (fightingBossID == 1)
            {
                if (main.statsUIGO.activeInHierarchy)
                {
                    UpdateMobStatsUI(1);
                }
            }

            if (totalTime > duration)
            {
                // Event mobs deal no hits, but the timer still resets.
                if (!val.fightingEventMob)
                {
                    for (int i = 0; i < MONSTER_TARGETS; i++)
                    {
                        ExecuteAttack();
                    }
                }

                duration = (float)MONSTER_CD;
                totalTime = 0;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Deals one hit to one pin. While a Jungle Set pin is active it takes every hit; otherwise the
    /// target is random. A pin at 0 HP or below moves to the dead container with a revive timer,
    /// and Leader-specific effects follow.
    /// </summary>
    private void ExecuteAttack()
    {
        //ATACAR
        int activas = spawn.activeBolasContainer.transform.childCount;

        if (activas > 0)
        {
            bool _jungleSet = false;
            Transform calavera = null;

            foreach (Transform c in spawn.activeBolasContainer.transform)
            {
                // The first Jungle Set pin in child order is chosen, and the break keeps later
                // ones from replacing it.
                if (c.GetComponent<PinInformation>().SET_NAME == "Jungle Set")
                {
                    calavera = c;
                    _jungleSet = true;
                    break;
                }
            }

            if (!_jungleSet)
            {
                int rand = UnityEngine.Random.Range(0, activas);

                calavera = spawn.activeBolasContainer.transform.GetChild(rand);
            }

            PinInformation pin = calavera.GetComponent<PinInformation>();
            BallAttack pa = calavera.GetComponent<BallAttack>();

            if (fightingBossID == 1)
            {
                // Leader 1 hits harder as its bar fills: damage * (fill * 1.5) + 1. With 10 damage
                // at a half bar that is 10 * 0.75 + 1 = 8.5, and with an empty bar it is 1.
                var _barHP = MONSTER_HP / MONSTER_HP_MAX;
                pin.PIN_HP -= MONSTER_DAMAGE * (_barHP * 1.5) + 1;
            }
            else
            {
                pin.PIN_HP -= MONSTER_DAMAGE;
            }

            // Leader 4 lowers MONSTER_HP by 10% of max on every hit, floored at 0. It shows the
            // heal effect when effects are on.
            if (fightingBossID == 4)
            {
                MONSTER_HP -= MONSTER_HP_MAX * 0.1;

                if (MONSTER_HP < 0)
                {
                    MONSTER_HP = 0;
                }

                if (main.GameDataList[0].SHOW_FX)
                {
                    GameObject a = Instantiate(mobHealPrefab, spawn.effectsContainer.transform);
                    a.transform.position = enemyEffectSpawn.transform.position;
                }
            }

            pa.UpdateHPbar();

            if (pin.PIN_HP <= 0)
            {
                // With trophy bonus 43, a lethal hit is undone and the pin returns to full HP when
                // Utilities.RandomFloat(5) returns true. Otherwise the pin dies as usual.
                if (trop.CheckBonus(43))
                {
                    if (Utilities.RandomFloat(5))
                    {
                        pin.PIN_HP = pin.PIN_HP_MAX;
                    }
                    else
                    {
                        pin.PIN_HP = 0;

                        pin.IS_HEALING = true;
                        // Reparenting takes the pin out of activeBolasContainer, so later target
                        // picks and the empty check below no longer count it.
                        calavera.SetParent(spawn.deadBolasContainer.transform);

                        if (pin.PIN_NAME == "BoBnLove")
                        {
                            // A pin named BoBnLove triggers spawn.GetBnLchikaraMulti when it dies.
                            spawn.GetBnLchikaraMulti();
                        }

                        pa.calavera.SetActive(true);
                        // Revive time shrinks with PIN_RECOVERY percent as 2 - 2 * recovery / 100,
                        // so 25 gives 1.5 seconds and 100 gives 0.
                        pa.duration = (2 - (float)(2 * (pin.PIN_RECOVERY / 100)));
                        pa.totalTime = 0;

                        // In season 4 with AOF_ON, losing the last active pin starts rest, which
                        // pauses the attack bar.
                        if (season.GetSeason(4))
                        {
                            if (!resting && main.GameDataList[0].AOF_ON)
                            {
                                if (spawn.activeBolasContainer.transform.childCount == 0)
                                {
                                    resting = true;
                                    CheckRestFire();
                                }
                            }
                        }
                    }
                }
                else
                {
                    pin.PIN_HP = 0;

                    pin.IS_HEALING = true;
                    calavera.SetParent(spawn.deadBolasContainer.transform);

                    if (pin.PIN_NAME == "BoBnLove")
                    {
                        spawn.GetBnLchikaraMulti();
                    }

                    pa.calavera.SetActive(true);
                    pa.duration = (2 - (float)(2 * (pin.PIN_RECOVERY / 100)));
                    pa.totalTime = 0;

                    if (season.GetSeason(4))
                    {
                        if (!resting && main.GameDataList[0].AOF_ON)
                        {
                            if (spawn.activeBolasContainer.transform.childCount == 0)
                            {
                                resting = true;
                                CheckRestFire();
                            }
                        }
                    }
                }
            }

            // Trophy bonus 59 pushes the hit pin's BallAttack timer forward by 0.5 seconds,
            // stopping 0.01 short of its duration. This runs whether or not the pin died.
            if (trop.CheckBonus(59))
            {
                if (pa.totalTime + 0.5f < pa.duration)
                {
                    pa.totalTime += 0.5f;
                }
                else
                {
                    pa.totalTime = pa.duration - 0.01f;
                }
            }

            if (main.GameDataList[0].SHOW_FX)
            {
                GameObject ball = Instantiate(blast, spawn.effectsContainer.transform);
                ball.transform.position = calavera.transform.position;
            }
        }

        // Leader 6 removes one random pin from all three containers together on every hit, even
        // when no pin is active. Children are gathered back to front into goC, then
        // fLogic.SacarPin takes the chosen one.
        if (fightingBossID == 6)
        {
            Debug.Log("F6");
            aC = spawn.activeBolasContainer.transform.childCount;
            bC = spawn.deadBolasContainer.transform.childCount;
            cC = spawn.supBolasContainer.transform.childCount;

            goC = new List<GameObject>();

            for (int i = aC - 1; i >= 0; i--)
            {
                goC.Add(spawn.activeBolasContainer.transform.GetChild(i).gameObject);
            }
            for (int i = bC - 1; i >= 0; i--)
            {
                goC.Add(spawn.deadBolasContainer.transform.GetChild(i).gameObject);
            }
            for (int i = cC - 1; i >= 0; i--)
            {
                goC.Add(spawn.supBolasContainer.transform.GetChild(i).gameObject);
            }

            if (goC.Count > 0)
            {
                int removido = UnityEngine.Random.Range(0, goC.Count);
                Debug.Log(goC.Count.ToString() + "/" + removido.ToString() + "/" + aC.ToString() + "/" + bC.ToString() + "/" + cC.ToString());
                fLogic.SacarPin(goC[removido], goC[removido].GetComponent<PinInformation>());
            }
            else
            {
                Debug.Log("VACIO");
            }
        }
    }

    /// <summary>
    /// Starts the countdown coroutine. Challenges pass the default true. The miniboss path also
    /// sets _isFightingMiniboss, which blocks rest and lets PrevLevel cancel the timer. The
    /// enumerator is stored so it can be stopped later.
    /// </summary>
    public void StartBossCR(float t, bool _isChallenge = true)
    {
        if (_isChallenge)
        {
            bossCorroutine = BossCR(t, true);
            StartCoroutine(bossCorroutine);
        }
        else
        {
            _isFightingMiniboss = true;

            bossCorroutine = BossCR(t, false);
            StartCoroutine(bossCorroutine);
        }
    }

    /// <summary>
    /// Does nothing when no countdown was ever started, because the field is checked for null
    /// first.
    /// </summary>
    public void StopBossCR()
    {
        if (bossCorroutine != null)
        {
            StopCoroutine(bossCorroutine);
        }
    }

    /// <summary>
    /// Counts down dur seconds and shows them with two decimals. Reaching 0 before BossKilled or
    /// LeaveBoss stops it is a failure. A challenge then clears its fight flags and returns to the
    /// map mob after a second, and a miniboss steps back one mob.
    /// </summary>
    private System.Collections.IEnumerator BossCR(double dur, bool _isBoss)
    {
        bosst = dur;
        // The countdown ends once it falls to bossd, which stays 0.
        while (bosst > bossd)
        {
            bosst -= Time.deltaTime;
            bossTimeTxt.text = bosst.ToString("F2") + "s";
            if (bosst <= bossd)
            {
                bossd = 0;
                bosst = 0;
                bossTimeTxt.text = "Fail";
                StopCoroutine(bossCorroutine);

                if (_isBoss)
                {
                    fightingBoss = false;
                    cycleLeader = false;
                    fightingBossID = 0;
                    leaveBossButton.SetActive(false);

                    // InvokedResetFightingBoss is invoked by its name as a string, so renaming the
                    // method breaks this call without a compile error.
                    Invoke("InvokedResetFightingBoss", 1f);
                    UpdateMonsterImg();
                }
                else
                {
                    // Cleared before PrevLevel, so PrevLevel does not try to stop this coroutine a
                    // second time.
                    _isFightingMiniboss = false;
                    PrevLevel();
                    UpdateText();
                    UpdateMobStats();
                    CheckNextPrevButtons();
                    main.invocando = true;
                    main.InvokedMobSpawn(main.spawnTime);
                }

                totalTime = 0;
            }

            yield return null;
        }
    }
    /// <summary>
    /// Fills the info panel for bossID and remembers it in mirandoBossID. It shows the name with
    /// earned level, XP progress, drop list and level selector, plus a summary of speed, targets
    /// and resistances.
    /// </summary>
    public void UpdateBossInfo(int bossID)
    {
        bup.gameObject.SetActive(true);
        bdown.gameObject.SetActive(true);

        mirandoBossID = bossID;
        bossNameTxt.text = sdb.BossDataList[bossID].NOMBRE + " Lv." + GetBossLevelInt(bossID);
        bossImageInfo.sprite = bossImg[bossID - 1];

        var _xpPC = GetBossLevelPC(bossID);

        bossExpBarInfo.fillAmount = (float)_xpPC / 100;
        bossPCTxt.text = "XP " + bn.Double2dec(_xpPC) + "%";
        ShowBossDrop(bossID);

        //LEVEL SEL
        UpdateLeaderLevelSelImages(bossID);

        bossInfoTxt.text = "";
        // The speed label comes from the attack cooldown: 0.5 or less is sonic, up to 1 is high,
        // up to 3 is normal and above 3 is low. A CD of 2 reads Normal.
        if (sdb.BossDataList[bossID].CD <= 0.5f)
        {
            bossInfoTxt.text += "Sonic attack speed\n";
        }
        else if (sdb.BossDataList[bossID].CD > 0.5f && sdb.BossDataList[bossID].CD <= 1)
        {
            bossInfoTxt.text += "High attack speed\n";
        }
        else if (sdb.BossDataList[bossID].CD > 1 && sdb.BossDataList[bossID].CD <= 3)
        {
            bossInfoTxt.text += "Normal attack speed\n";
        }
        else if (sdb.BossDataList[bossID].CD > 3)
        {
            bossInfoTxt.text += "Low attack speed\n";
        }

        if (sdb.BossDataList[bossID].TARGETS > 1)
        {
            bossInfoTxt.text += "Multitarget [" + sdb.BossDataList[bossID].TARGETS + "]\n";
        }

        if (sdb.BossDataList[bossID].EXTRA_INF != "")
        {
            bossInfoTxt.text += sdb.BossDataList[bossID].EXTRA_INF + "\n";
        }

        // Only nonzero resistances are listed, each wrapped in its own color tag.
        bossInfoTxt2.text = "";
        bossInfoTxt2.text += "RESISTANCES ";
        if (sdb.BossDataList[bossID].RED_RESIST != 0)
        {
            bossInfoTxt2.text += "| <color=red>" + sdb.BossDataList[bossID].RED_RESIST + "% </color>";
        }
        if (sdb.BossDataList[bossID].BLUE_RESIST != 0)
        {
            bossInfoTxt2.text += "| <color=blue>" + sdb.BossDataList[bossID].BLUE_RESIST + "% </color>";
        }
        if (sdb.BossDataList[bossID].GREEN_RESIST != 0)
        {
            bossInfoTxt2.text += "| <color=#459345>" + sdb.BossDataList[bossID].GREEN_RESIST + "% </color>";
        }
        if (sdb.BossDataList[bossID].PURPLE_RESIST != 0)
        {
            bossInfoTxt2.text += "| <color=purple>" + sdb.BossDataList[bossID].PURPLE_RESIST + "% </color>";
        }
        if (sdb.BossDataList[bossID].YELLOW_RESIST != 0)
        {
            bossInfoTxt2.text += "| <color=#8A880A>" + sdb.BossDataList[bossID].YELLOW_RESIST + "% </color>";
        }

        CheckLeadersLevelVisible();
    }

    /// <summary>
    /// Rebuilds one entry per Leader with ID above 0, naming each GameObject by its ID so
    /// CheckActiveBosses and BossKilled can find it. Entries on cooldown await the server time, so
    /// the loop pauses at each of them. UpdateBossInfo and CheckActiveBosses run only after every
    /// entry exists. Because the method is async void, callers cannot await it.
    /// </summary>
    public async void CreateBossesList()
    {
        ////clean childs in active list
        foreach (Transform child in _bossContainer.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (var boss in sdb.BossDataList)
        {
            if (boss.ID > 0)
            {
                GameObject jefe = Instantiate(bossGO, _bossContainer.transform);

                jefe.name = boss.ID.ToString();
                jefe.transform.Find("Nombre").GetComponent<UnityEngine.UI.Text>().text =
                    boss.NOMBRE + " Lv." + GetBossLevelInt(boss.ID) + " (" + GetBossLevelPC(boss.ID).ToString("F2", CultureInfo.InvariantCulture) + "%)";
                jefe.transform.Find("BossImg").GetComponent<UnityEngine.UI.Image>().sprite = bossImg[boss.ID - 1];
                // The lambdas capture the foreach variable, which is fresh on every iteration, so
                // each button uses its own Leader ID.
                jefe.transform.Find("InfoButton").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                {
                    UpdateBossInfo(boss.ID);
                });
                jefe.transform.Find("Fight").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                {
                    StartChallenge(jefe, boss.ID);
                });

                var _timeTXT = jefe.transform.Find("Time").GetComponent<TMP_Text>();

                if (!sdb.BossSaveList[boss.ID].IS_ON_CD)
                {
                    jefe.transform.Find("Fight").gameObject.SetActive(true);
                    _timeTXT.text = "READY";
                }
                else
                {
                    var _bossTimer = jefe.GetComponent<BossTimer>();
                    _bossTimer.timeTxt = _timeTXT;
                    _bossTimer.endTime = sdb.BossSaveList[boss.ID].RELOAD_TIME;
                    // The elapsed value is server time minus p.protectedLastSave. When it reaches
                    // the stored RELOAD_TIME, the Leader is marked ready and its cooldown data is
                    // cleared.
                    var _servTime = await PlayFabStaticStuff.GetServerTime();
                    var _dif = _servTime - p.protectedLastSave;
                    if (_dif >= _bossTimer.endTime)
                    {
                        _timeTXT.text = "READY!";
                        jefe.transform.Find("Fight").gameObject.SetActive(true);
                        sdb.BossSaveList[boss.ID].IS_ON_CD = false;
                        sdb.BossSaveList[boss.ID].RELOAD_TIME = 0;
                    }
                    else
                    {
                        jefe.transform.Find("Fight").gameObject.SetActive(false);
                        _bossTimer.id = boss.ID;
                        // The timer gets RECARGA and RECARGA - (endTime - _dif). With RECARGA
                        // 3600, 1800 stored and 600 elapsed, that is StartTimer(3600, 2400).
                        _bossTimer.StartTimer(boss.RECARGA, boss.RECARGA - (_bossTimer.endTime - _dif));
                    }
                }
            }
        }
        UpdateBossInfo(mirandoBossID);

        CheckActiveBosses();
    }

    /// <summary>
    /// Shows a Leader entry only when its pin is owned, at OwnedPinsStatsList[ID + 78], so Leader 1
    /// checks entry 79. It needs the children that CreateBossesList names by ID.
    /// </summary>
    public void CheckActiveBosses()
    {
        foreach (var boss in sdb.BossDataList)
        {
            if (boss.ID > 0)
            {
                var jefe = _bossContainer.transform.Find(boss.ID.ToString()).gameObject;
                if (sdb.OwnedPinsStatsList[boss.ID + 78].OWNED > 0)
                {
                    jefe.SetActive(true);
                }
                else
                {
                    jefe.SetActive(false);
                }
            }
        }
        CheckLeadersLevelVisible();
    }
    /// <summary>
    /// Begins a Leader fight only when no event mob is fighting and neither fightingBoss nor
    /// cycleLeader is set. It ends rest, hides navigation, loads the Leader's stats into the shared
    /// MONSTER fields and schedules a fresh spawn. This method does not start the countdown.
    /// </summary>
    private void StartChallenge(GameObject jefe, int ID)
    {
        if (!val.fightingEventMob)
        {
            if (!fightingBoss && !cycleLeader)
            {
                cycleLeader = true;
                fightingBoss = true;
                resting = false;
                CheckRestFire();

                nextB.SetActive(false);
                prevB.SetActive(false);

                fightingBossID = ID;

                // Outside season 100 there is no level selector, so the fight always uses the
                // earned level.
                if (!season.GetSeason(100))
                {
                    sdb.BossSaveList[ID].LVL_SEL = GetBossLevelInt(ID);
                }

                //BOSS STATS
                MONSTER_DAMAGE = sdb.BossDataList[ID].DMG * (1 + ((sdb.BossSaveList[ID].LVL_SEL - 1) * (20 - season.gopow) / 100));
                MONSTER_CD = sdb.BossDataList[ID].CD * trop.bonusEnemyCD;
                MONSTER_TARGETS = sdb.BossDataList[ID].TARGETS;
                MONSTER_CHARGE = 0;

                //HP STATS
                MONSTER_HP_MAX = trop.bonusEnemyHPboss * Math.Floor(sdb.BossDataList[ID].HP * (1 + ((sdb.BossSaveList[ID].LVL_SEL - 1) * (20 - season.gohp) / 100)));
                MONSTER_HP = 0;

                UpdateHP();
                mobHPbar.fillAmount = 0;

                UpdateTextBoss(ID);

                main.invocando = true;
                main.InvokedMobSpawn(main.spawnTime);

                duration = (float)MONSTER_CD;
                totalTime = 0;
                butt.CerrarMenus();
            }
            else
            {
                main.ShowNotification("You are already fighting a Leader.", false, false);
            }
        }
        else
        {
            main.ShowNotification("You can't fight a Leader right now.", false, false);
        }
    }
    /// <summary>
    /// Leader sprites start at ID 1, hence the minus 1. This needs fightingBossID to be above 0.
    /// </summary>
    public void UpdateBossImg()
    {
        mobImagen.sprite = bossImg[fightingBossID - 1];
    }
    /// <summary>
    /// Handles a Leader kill and is ignored when no Leader is being fought. Loot is rolled before
    /// experience is added, so drops use the level the fight started at. Kills, cooldown, prestige
    /// counters, achievements, the list entry and the save are updated afterwards.
    /// </summary>
    public void BossKilled()
    {
        if (fightingBossID != 0)
        {
            int i = fightingBossID;

            bossTimeTxt.text = "";
            leaveBossButton.SetActive(false);
            GetBossLoot(i);

            int _lvlO = GetBossLevelInt(i);
            sdb.BossSaveList[i].EXP += 10 + (int)season.codex;

            int _lvlN = GetBossLevelInt(i);

            // LVL_SEL follows a level-up only when it was already at the top level; a lower choice
            // is kept. Going from level 3 to 4 moves an LVL_SEL of 3 to 4, while an LVL_SEL of 2
            // stays.
            if (_lvlN > _lvlO && sdb.BossSaveList[i].LVL_SEL == _lvlO)
            {
                sdb.BossSaveList[i].LVL_SEL = _lvlN;
                UpdateLeaderLevelSelImages(i);
            }

            sdb.BossSaveList[i].KILLS++;

            sdb.BossSaveList[i].IS_ON_CD = true;

            // Test accounts get a 30-second cooldown instead of RECARGA.
            if (p.isTest)
            {
                sdb.BossSaveList[i].RELOAD_TIME = 30;
            }
            else
            {
                sdb.BossSaveList[i].RELOAD_TIME = sdb.BossDataList[i].RECARGA;
            }

            main.GameDataList[0].PRES_LEADER += 1 + trop.bonusExtaLeaders;
            main.GameDataList[0].PRES_LEADER1 += 1 + trop.bonusExtaLeaders;

            ach.UpdateProgress(false, "bosses");

            // Finds the list entry by the ID name set in CreateBossesList.
            var _bossbutt = _bossContainer.transform.Find(i.ToString()).gameObject;
            var _bt = _bossbutt.GetComponent<BossTimer>();
            var _fi = _bossbutt.transform.Find("Nombre").GetComponent<UnityEngine.UI.Text>();
            _fi.text = sdb.BossDataList[i].NOMBRE + " Lv." + GetBossLevelInt(i) + " (" + GetBossLevelPC(i).ToString("F2", CultureInfo.InvariantCulture) + "%)";

            _bt.id = i;
            _bt.endTime = sdb.BossSaveList[i].RELOAD_TIME;
            // A fresh kill starts the timer at the full stored cooldown with 0 already spent.
            _bt.StartTimer(_bt.endTime, 0);
            bossTimeTxt.text = "Completed!";
            StopCoroutine(bossCorroutine);
            _bossbutt.transform.Find("Fight").gameObject.SetActive(false);

            UpdateText();
            fightingBoss = false;
            // Keeps the attack bar paused while InvokedResetFightingBoss is pending.
            main.invocando = true;

            Invoke("InvokedResetFightingBoss", 1f);
            sl.SaveSome(false);
        }
    }

    public void CalledInvokedResetBoss()
    {
        Invoke("InvokedResetFightingBoss", 1f);
    }

    /// <summary>
    /// Returns to the map mob. It reloads the mob's stats, restarts the attack timer, clears
    /// fightingBossID, schedules a spawn and redraws the navigation buttons.
    /// </summary>
    void InvokedResetFightingBoss()
    {
        UpdateMobStats();
        duration = (float)MONSTER_CD;
        totalTime = 0;
        fightingBossID = 0;
        main.InvokedMobSpawn(main.spawnTime);
        CheckNextPrevButtons();
    }

    /// <summary>
    /// Inverts EXP = blf * (L - 1) * L with the quadratic formula, then floors and adds 1. With blf
    /// 10 and EXP 20: sqrt(100 + 800) = 30, and (30 - 10) / 20 = 1, giving level 2. EXP 59 still
    /// gives level 2.
    /// </summary>
    public int GetBossLevelInt(int id)
    {
        double _exp = sdb.BossSaveList[id].EXP;

        return (int)Math.Floor((Math.Sqrt(Math.Pow(blf, 2) + (blf * 4 * _exp)) - blf) / (blf * 2)) + 1;

    }
    /// <summary>
    /// Returns the percent of the way from the current level's threshold to the next one, both
    /// taken from blf * (L - 1) * L. EXP 40 at level 2 gives (40 - 20) * 100 / (60 - 20) = 50.
    /// </summary>
    public double GetBossLevelPC(int id)
    {

        //EXP ACTUAL
        double _epAct = sdb.BossSaveList[id].EXP;

        //LEVEL ACTUAL
        int _levelAct = GetBossLevelInt(id);

        int _levelNext = _levelAct + 1;

        double _minRequired = blf * (_levelAct - 1) * _levelAct;
        double _maxRequired = blf * (_levelAct) * (_levelNext);

        return (_epAct - _minRequired) * 100 / (_maxRequired - _minRequired);
    }

    /// <summary>
    /// Candidate map-part pin IDs, rebuilt on each successful CheckTowerMap roll.
    /// </summary>
    private List<int> mapPartsList = new List<int> { };

    /// <summary>
    /// Rolls the drops for one kill, first trying a map part on map 10 and above. Map mobs roll
    /// their four table drops. Tower floors roll a material, three modifier items and a hat. The
    /// event, luck and god multipliers apply to every chance, and specialTuning only affects
    /// special items.
    /// </summary>
    public void GetMonsterLoot(double specialTuning)
    {
        if (main.GetMap() >= 10)
        {
            CheckTowerMap();
        }

        var _eventCD = p.eventDrop ? 1.5 : 1;
        var _luckBoB = p.luckBoBRdy ? 1.25 : 1;
        var _godBoB = p.godBoBRdy ? 1.5 : 1;

        if (!t.fightingFloor)
        {
            MobsData _mobsdata = sdb.MobsList[main.GetFightingMobID()];

            //1
            RollLootedItem(_mobsdata.DROP_1_ID, _mobsdata.DROP_1_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, _mobsdata.DROP_1_AM, specialTuning);
            //2
            RollLootedItem(_mobsdata.DROP_2_ID, _mobsdata.DROP_2_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, _mobsdata.DROP_2_AM, specialTuning);
            //3
            RollLootedItem(_mobsdata.DROP_3_ID, _mobsdata.DROP_3_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, _mobsdata.DROP_3_AM, specialTuning);
            //4
            RollLootedItem(_mobsdata.DROP_4_ID, _mobsdata.DROP_4_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, _mobsdata.DROP_4_AM, specialTuning);
        }
        else
        {
            // Material amount is CANTIDAD times (floorqMats / 100 + 1) times floor QUALITY times
            // bonusToweMatDropAm, floored.
            int _mats = (int)Math.Floor(sdb.ModsDataListMats[t.fightingFloorData.DROP1].CANTIDAD * ((ach.floorqMats / 100) + 1) * t.fightingFloorData.QUALITY * trop.bonusToweMatDropAm);
            // The first two floor drops roll with a fixed base chance of 0.1%.
            RollLootedItem(sdb.ModsDataListMats[t.fightingFloorData.DROP1].ITEM_ID, 1f / 10 * (float)_eventCD * (float)_luckBoB * (float)_godBoB, _mats, specialTuning);
            RollLootedItem(sdb.ModsDataListT1[t.fightingFloorData.DROP2].ITEM_ID, 1f / 10 * (float)_eventCD * (float)_luckBoB * (float)_godBoB, (int)sdb.ModsDataListT1[t.fightingFloorData.DROP2].CANTIDAD, specialTuning);
            RollLootedItem(sdb.ModsDataListT2[t.fightingFloorData.DROP3].ITEM_ID, t.fightingFloorData.DROP3_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, (int)sdb.ModsDataListT2[t.fightingFloorData.DROP3].CANTIDAD, specialTuning);
            RollLootedItem(sdb.ModsDataListT3[t.fightingFloorData.DROP4].ITEM_ID, t.fightingFloorData.DROP4_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, (int)sdb.ModsDataListT3[t.fightingFloorData.DROP4].CANTIDAD, specialTuning);

            //Hat
            var _qHat = t.fightingFloorData.QUALITY / 10f + 1;
            var _tierCount = t.fightingFloorData.HP_TIER + t.fightingFloorData.DMG_TIER + t.fightingFloorData.SPEED_TIER + t.fightingFloorData.TARGET_TIER;
            var _hatRed = t.GetFloorTier(_tierCount) / 10f + 1;

            RollLootedItem(50, 0.01f * _qHat * _hatRed * (float)_eventCD * (float)_luckBoB * (float)_godBoB, 1, specialTuning);
        }
    }

    /// <summary>
    /// Until pin 216 is owned, each kill has a 0.1% chance (5% on test accounts) to spawn one
    /// missing map part. Parts 210 and 211 are candidates only while 214 is unowned, and 212 and
    /// 213 only while 215 is unowned. If 214 is owned and only 212 is missing, 212 is spawned.
    /// </summary>
    void CheckTowerMap()
    {
        if (sdb.NewPins[216].AM == 0)
        {
            float val = UnityEngine.Random.Range(0, 100f);
            float chanc = p.isTest ? 5 : 0.1f;

            if(val <= chanc)
            {
                mapPartsList = new List<int> { };

                if (sdb.NewPins[214].AM == 0)
                {
                    if(sdb.NewPins[210].AM == 0)
                    {
                        mapPartsList.Add(210);
                    }
                    if (sdb.NewPins[211].AM == 0)
                    {
                        mapPartsList.Add(211);
                    }
                }

                if (sdb.NewPins[215].AM == 0)
                {
                    if (sdb.NewPins[212].AM == 0)
                    {
                        mapPartsList.Add(212);
                    }
                    if (sdb.NewPins[213].AM == 0)
                    {
                        mapPartsList.Add(213);
                    }
                }

                if(mapPartsList.Count > 0)
                {
                    if(mapPartsList.Count == 1)
                    {
                        spawn.SpawnBall(mapPartsList[0], 0, false, false, true, false, 0, true);
                    }
                    else
                    {
                        int r = UnityEngine.Random.Range(0, mapPartsList.Count);
                        spawn.SpawnBall(mapPartsList[r], 0, false, false, true, false, 0, true);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Rolls one drop: a uniform value from 0 to 100 must be at or below the adjusted chance.
    /// Special items get tuning, bonus and trophy multipliers plus extra count. Materials get
    /// amount multipliers and a doubled chance when under 2%. On success, 1 to amount items are
    /// granted, with a tier-up roll for tiered special items.
    /// </summary>
    private void RollLootedItem(int itemID, float itemChance, int itemAmount, double specialTuning)
    {
        int _itemAmount = itemAmount;
        float _chance = itemChance;

        float _randomChance = UnityEngine.Random.Range(0, 100f);

        if (sdb.BossDropList[itemID].SPECIAL)
        {
            // Tuning is applied only when above 1, so values of 1 or less never reduce the chance.
            if (specialTuning > 1)
            {
                _chance *= (float)specialTuning;
            }

            _chance = _chance * (float)der.specialBU * (float)season.magnet * (float)spawn.scannerMult * (float)spawn.libraMulti * (float)fLogic.farmFormBonus * (float)trop.bonusExtra777;

            // Trophy 22 at night or trophy 23 by day adds 5% of the chance.
            if ((trop.CheckBonus(22) && !trop.isDay) || (trop.CheckBonus(23) && trop.isDay))
            {
                _chance *= 1.05f;
            }

            _itemAmount = _itemAmount + (int)der.ancient + (int)season.replicate;
        }
        else if (sdb.BossDropList[itemID].MATERIAL)
        {
            if (der.materialsBU > 1)
            {
                _itemAmount = (int)Math.Floor(_itemAmount * der.materialsBU);
            }

            _itemAmount = (int)Math.Floor(_itemAmount * spawn.spoilMulti);

            // Low material chances are doubled: 1.5 becomes 3, while 2 or more stays as it is.
            if (_chance < 2)
            {
                _chance *= 2;
            }
        }

        if (_randomChance <= _chance)
        {
            bool _gotAdvanceTier = false;

            // The int overload of Random.Range excludes its upper bound, so this yields 1 to
            // _itemAmount.
            int ganado = UnityEngine.Random.Range(1, _itemAmount + 1);

            if (sdb.BossDropList[itemID].SPECIAL)
            {
                if (sdb.BossDropList[itemID].TIER > 0)
                {
                    // Tier-up applies only to special items with TIER above 0. For item IDs that
                    // add _extratTierInt, AddItem then uses the next pin ID.
                    if (spawn.chanceTierUp > 0f)
                    {
                        if (UnityEngine.Random.Range(0f, 100f) <= spawn.chanceTierUp)
                        {
                            _gotAdvanceTier = true;
                        }
                    }
                }
            }

            if (!_gotAdvanceTier)
            {
                AddItem(itemID, ganado, false, false);
            }
            else
            {
                AddItem(itemID, ganado, false, true);
            }
        }
    }
    /// <summary>
    /// Credits amount a of item ID. IDs 1 to 12 are materials added to stock, lifetime totals and
    /// prestige counters. Most other IDs spawn pins through GivePinDrop, some open a formation
    /// chest only while that formation is still level 0, and 31 spawns pin 141 a times. IDs with no
    /// case only reach the checks after the switch.
    /// </summary>
    public void AddItem(int ID, int a, bool isBoss, bool extraTier)
    {
        int _extratTierInt = extraTier ? 1 : 0;

        switch (ID)
        {
            //MATERIAL 1
            case 1:
                // ShowDropMat takes the sprite ID and the mats slot, which is the material ID
                // minus 1.
                sdb.MaterialsList[1].CANTIDAD += a;
                sdb.MaterialsList[1].CANTIDAD_TOTAL += a;

                ShowDropMat(1, 0);
                UpdateUnMat(1);

                main.GameDataList[0].PRES_MATS += a;
                main.GameDataList[0].PRES_MATS1 += a;
                break;

            //MATERIAL 2
            case 2:
                sdb.MaterialsList[2].CANTIDAD += a;
                sdb.MaterialsList[2].CANTIDAD_TOTAL += a;

                ShowDropMat(2, 1);
                UpdateUnMat(2);

                main.GameDataList[0].PRES_MATS += a;
                main.GameDataList[0].PRES_MATS1 += a;
                break;

            //MATERIAL 3 
            case 3:
                sdb.MaterialsList[3].CANTIDAD += a;
                sdb.MaterialsList[3].CANTIDAD_TOTAL += a;

                ShowDropMat(3, 2);
                UpdateUnMat(3);

                main.GameDataList[0].PRES_MATS += a;
                main.GameDataList[0].PRES_MATS1 += a;
                break;

            //MATERIAL 4
            case 4:
                sdb.MaterialsList[4].CANTIDAD += a;
                sdb.MaterialsList[4].CANTIDAD_TOTAL += a;

                ShowDropMat(4, 3);
                UpdateUnMat(4);

                main.GameDataList[0].PRES_MATS += a;
                main.GameDataList[0].PRES_MATS1 += a;
                break;

            //MATERIAL 5
            case 5:
                sdb.MaterialsList[5].CANTIDAD += a;
                sdb.MaterialsList[5].CANTIDAD_TOTAL += a;

                ShowDropMat(5, 4);
                UpdateUnMat(5);

                main.GameDataList[0].PRES_MATS += a;
                main.GameDataList[0].PRES_MATS1 += a;
                break;

            //MATERIAL 6
            case 6:
                sdb.MaterialsList[6].CANTIDAD += a;
                sdb.MaterialsList[6].CANTIDAD_TOTAL += a;

                ShowDropMat(6, 5);
                UpdateUnMat(6);

                main.GameDataList[0].PRES_MATS += a;
                main.GameDataList[0].PRES_MATS1 += a;
                break;

            //MATERIAL 7
            case 7:
                sdb.MaterialsList[7].CANTIDAD += a;
                sdb.MaterialsList[7].CANTIDAD_TOTAL += a;

                ShowDropMat(7, 6);
                UpdateUnMat(7);

                main.GameDataList[0].PRES_MATS += a;
                main.GameDataList[0].PRES_MATS1 += a;
                break;

            //MATERIAL 8
            case 8:
                sdb.MaterialsList[8].CANTIDAD += a;
                sdb.MaterialsList[8].CANTIDAD_TOTAL += a;

                ShowDropMat(8, 7);
                UpdateUnMat(8);

                main.GameDataList[0].PRES_MATS += a;
                main.GameDataList[0].PRES_MATS1 += a;
                break;
            case 9:
                //MATERIAL 9
                sdb.MaterialsList[9].CANTIDAD += a;
                sdb.MaterialsList[9].CANTIDAD_TOTAL += a;

                ShowDropMat(9, 8);
                UpdateUnMat(9);

                main.GameDataList[0].PRES_MATS += a;
                main.GameDataList[0].PRES_MATS1 += a;
                break;

            //MATERIAL 10
            case 10:
                sdb.MaterialsList[10].CANTIDAD += a;
                sdb.MaterialsList[10].CANTIDAD_TOTAL += a;

                ShowDropMat(10, 9);
                UpdateUnMat(10);

                main.GameDataList[0].PRES_MATS += a;
                main.GameDataList[0].PRES_MATS1 += a;
                break;

            //MATERIAL 11
            case 11:
                sdb.MaterialsList[11].CANTIDAD += a;
                sdb.MaterialsList[11].CANTIDAD_TOTAL += a;

                ShowDropMat(11, 10);
                UpdateUnMat(11);

                main.GameDataList[0].PRES_MATS += a;
                main.GameDataList[0].PRES_MATS1 += a;
                break;

            //MATERIAL 12
            case 12:
                sdb.MaterialsList[12].CANTIDAD += a;
                sdb.MaterialsList[12].CANTIDAD_TOTAL += a;

                // Material 12 is credited without a flying drop image.
                UpdateUnMat(12);

                main.GameDataList[0].PRES_MATS += a;
                main.GameDataList[0].PRES_MATS1 += a;
                break;

            //PINES
            case 13:
                GivePinDrop(isBoss, a, 1);
                break;
            case 14:
                GivePinDrop(isBoss, a, 2);
                break;
            case 15:
                GivePinDrop(isBoss, a, 3);
                break;
            case 16:
                GivePinDrop(isBoss, a, 4);
                break;
            case 17:
                GivePinDrop(isBoss, a, 5);
                break;
            case 18:
                GivePinDrop(isBoss, a, 6);
                break;
            case 19:
                GivePinDrop(isBoss, a, 7);
                break;
            case 20:
                // Item 20 unlocks formation 3 through a chest only while it is at level 0, so a
                // repeat drop gives nothing.
                if (sdb.OwnedFormationsList[3].LEVEL == 0)
                {
                    ch.SpawnChest(2000, 7, 20, "You lucky!", "You have unlocked <color=red>The Charfire</color> formation!");
                }
                break;
            case 21:
                if (sdb.OwnedFormationsList[4].LEVEL == 0)
                {
                    ch.SpawnChest(2001, 7, 21, "You lucky!", "You have unlocked <color=#1EF8F8>The Squirtwater</color> formation!");
                }
                break;
            case 22:
                if (sdb.OwnedFormationsList[5].LEVEL == 0)
                {
                    ch.SpawnChest(2002, 7, 22, "You lucky!", "You have unlocked <color=#67FF4F>The Bulbagrass</color> formation!");
                }
                break;
            case 23:
                // extraTier adds 1 to the pin ID, so a tier-up roll spawns the next pin instead.
                GivePinDrop(isBoss, a, 99 + _extratTierInt);
                break;
            case 24:
                GivePinDrop(isBoss, a, 104 + _extratTierInt);
                break;
            case 25:
                GivePinDrop(isBoss, a, 109 + _extratTierInt);
                break;
            case 26:
                GivePinDrop(isBoss, a, 110 + _extratTierInt);
                break;
            case 27:
                GivePinDrop(isBoss, a, 111);
                break;
            case 28:
                if (sdb.OwnedFormationsList[6].LEVEL == 0)
                {
                    ch.SpawnChest(2003, 7, 46, "You lucky!", "You have unlocked <color=#FADBE1>The Gengdark</color> formation!");
                }
                break;
            case 29:
                if (sdb.OwnedFormationsList[7].LEVEL == 0)
                {
                    ch.SpawnChest(2004, 7, 47, "You lucky!", "You have unlocked <color=yellow>The Pikalectric</color> formation!");
                }
                break;
            case 30:
                GivePinDrop(isBoss, a, 148 + _extratTierInt);
                break;
            case 31:
                // Item 31 spawns pin 141 a times with no free-slot limit.
                for (int i = 0; i < a; i++)
                {
                    spawn.SpawnBall(141, 0, false, false, true, false, 0, true);
                }
                break;
            case 32:
                GivePinDrop(isBoss, a, 199 + _extratTierInt);
                break;
            case 33:
                GivePinDrop(isBoss, a, 200 + _extratTierInt);
                break;
            case 34:
                GivePinDrop(isBoss, a, 100 + _extratTierInt);
                break;
            case 35:
                GivePinDrop(isBoss, a, 105 + _extratTierInt);
                break;
            case 36:
                GivePinDrop(isBoss, a, 149 + _extratTierInt);
                break;
            case 37:
                GivePinDrop(isBoss, a, 129 + _extratTierInt);
                break;
            case 38:
                GivePinDrop(isBoss, a, 101);
                break;
            case 39:
                GivePinDrop(isBoss, a, 106);
                break;
            case 40:
                GivePinDrop(isBoss, a, 150);
                break;
            case 41:
                GivePinDrop(isBoss, a, 201);
                break;
            case 42:
                GivePinDrop(isBoss, a, 130 + _extratTierInt);
                break;
            case 43:
                GivePinDrop(isBoss, a, 102);
                break;
            case 44:
                GivePinDrop(isBoss, a, 107);
                break;
            case 45:
                GivePinDrop(isBoss, a, 151);
                break;
            case 46:
                GivePinDrop(isBoss, a, 8);
                break;
            case 47:
                GivePinDrop(isBoss, a, 202);
                break;
            case 48:
                GivePinDrop(isBoss, a, 131);
                break;
            case 49:
                GivePinDrop(isBoss, a, 112);
                break;


            case 50:
                GivePinDrop(isBoss, a, 218 + _extratTierInt);
                break;
            case 51:
                GivePinDrop(isBoss, a, 23 + _extratTierInt);
                break;
            case 52:
                GivePinDrop(isBoss, a, 20 + _extratTierInt);
                break;
            case 53:
                GivePinDrop(isBoss, a, 182 + _extratTierInt);
                break;
            case 54:
                GivePinDrop(isBoss, a, 186 + _extratTierInt);
                break;
            case 55:
                GivePinDrop(isBoss, a, 192 + _extratTierInt);
                break;
            case 56:
                GivePinDrop(isBoss, a, 196 + _extratTierInt);
                break;
        }

        // Slots for materials 1 to 11 are revealed on their first drop.
        if (ID > 0 && ID < 12)
        {
            mats[ID - 1].SetActive(true);
        }

        // When a fusion pin is set, fusion runs after every grant.
        if (main.GameDataList[0].FUSION_PIN != 0)
        {
            main.FusionatorExe();
        }
    }

    /// <summary>
    /// Spawns a copies of pin id. Regular drops are capped at spawn.pLibres, so 5 drops with 3 free
    /// give 3 pins. Leader drops (isBoss) spawn every copy.
    /// </summary>
    private void GivePinDrop(bool isBoss, int a, int id)
    {
        if (!isBoss)
        {
            if (a > spawn.pLibres)
            {
                for (int i = 0; i < spawn.pLibres; i++)
                {
                    spawn.SpawnBall(id, 0, false, false, true, false, 0, true);
                }
            }
            else
            {
                for (int i = 0; i < a; i++)
                {
                    spawn.SpawnBall(id, 0, false, false, true, false, 0, true);
                }
            }
        }
        else
        {
            for (int i = 0; i < a; i++)
            {
                spawn.SpawnBall(id, 0, false, false, true, false, 0, true);
            }
        }
    }
    /// <summary>
    /// Runs only with effects on. It spawns a drop image at the container and sends it toward
    /// mats[targetID], passing matID to GameObjectMove.
    /// </summary>
    void ShowDropMat(int imgID, int targetID)
    {
        if (main.GameDataList[0].SHOW_FX)
        {
            var _dropImgGO = Instantiate(dropImage, _dropContainer.transform);

            _dropImgGO.transform.position = _dropContainer.transform.position;
            _dropImgGO.transform.GetComponent<Image>().sprite = bossRewardImg[imgID];
            _dropImgGO.GetComponent<GameObjectMove>().target = mats[targetID].transform.position;
            _dropImgGO.GetComponent<GameObjectMove>().matID = imgID;
        }
    }

    /// <summary>
    /// Plays the same animation for event items, with isMat false. The chocolate counter is
    /// refreshed whenever the event panel is fully visible, even with effects off.
    /// </summary>
    public void ShowEventDrop(int imgID, Transform target)
    {
        if (main.GameDataList[0].SHOW_FX)
        {
            var _dropImgGO = Instantiate(dropImage, _dropContainer.transform);

            _dropImgGO.transform.position = _dropContainer.transform.position;
            _dropImgGO.transform.GetComponent<Image>().sprite = eventDropImg[imgID];
            _dropImgGO.GetComponent<GameObjectMove>().target = target.position;
            _dropImgGO.GetComponent<GameObjectMove>().isMat = false;
        }

        if (val.valentinesCG.alpha == 1)
        {
            val.UpdateChocolateAmount();
        }
    }

    /// <summary>
    /// Rolls a Leader's rewards into the chest panel, using the same level and slot rules as
    /// ShowBossDrop. Old reward icons are removed first, and the close button stays hidden until
    /// ShowRewards.
    /// </summary>
    public void GetBossLoot(int id)
    {
        foreach (Transform child in _bossRewardsContainer.transform)
        {
            Destroy(child.gameObject);
        }

        int lvl = 1;
        if (season.GetSeason(100))
        {
            lvl = (int)sdb.BossSaveList[id].LVL_SEL;
        }
        else
        {
            lvl = GetBossLevelInt(id);
        }
        BossData _bossData = sdb.BossDataList[id];

        var _eventCD = p.eventDrop ? 1.5 : 1;
        var _luckBoB = p.luckBoBRdy ? 1.25 : 1;
        var _godBoB = p.godBoBRdy ? 1.5 : 1;

        //crysblood 
        RollBossLootedItem(12, 100, (int)Math.Floor(25 * id * lvl * der.crysbloodBU), true);

        RollBossLootedItem(_bossData.DROP_1, _bossData.DROP_1_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, _bossData.DROP_1_AM, false);

        if (lvl >= 2)
        {
            RollBossLootedItem(_bossData.DROP_2, _bossData.DROP_2_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, _bossData.DROP_2_AM, false);
        }
        if (lvl >= 3)
        {
            RollBossLootedItem(_bossData.DROP_3, _bossData.DROP_3_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, _bossData.DROP_3_AM, false);
        }
        if (lvl >= 4)
        {
            RollBossLootedItem(_bossData.DROP_4, _bossData.DROP_4_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, _bossData.DROP_4_AM, false);
        }
        if (lvl >= 5)
        {
            RollBossLootedItem(_bossData.DROP_5, _bossData.DROP_5_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, _bossData.DROP_5_AM, false);
        }
        if (lvl >= 6)
        {
            RollBossLootedItem(_bossData.DROP_6, _bossData.DROP_6_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, _bossData.DROP_6_AM, false);
        }
        if (lvl >= 7)
        {
            RollBossLootedItem(_bossData.DROP_7, _bossData.DROP_7_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, _bossData.DROP_7_AM, false);
        }
        if (lvl >= 8)
        {
            RollBossLootedItem(_bossData.DROP_8, _bossData.DROP_8_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, _bossData.DROP_8_AM, false);
        }
        if (lvl >= 9)
        {
            RollBossLootedItem(_bossData.DROP_9, _bossData.DROP_9_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, _bossData.DROP_9_AM, false);
        }
        if (lvl >= 10)
        {
            RollBossLootedItem(_bossData.DROP_10, _bossData.DROP_10_CHANCE * (float)_eventCD * (float)_luckBoB * (float)_godBoB, _bossData.DROP_10_AM, false);
        }

        closeBossReward.SetActive(false);
        u.ChangeCG(bossChestPanelGO, 1, true, true);
    }

    /// <summary>
    /// Applies the same LEADICATOR bonuses as GetBossDrop to items other than 12, then the day or
    /// night trophy bonus, caps the chance at 100 and rolls. A hit credits the items as Leader
    /// drops, so pins ignore free slots, and adds a reward icon.
    /// </summary>
    private void RollBossLootedItem(int itemID, float itemChance, int itemAmount, bool max)
    {
        float _randomChance = UnityEngine.Random.Range(0, 100f);

        int _amountMulti = 1;

        if (itemID != 12)
        {
            var _leadXII = ach.achievements["LEADICATOR XII"].Unlocked ? 1 : 0;
            var _leadXIII = ach.achievements["LEADICATOR XIII"].Unlocked ? 1 : 0;
            var multi = ach.achievements["LEADICATOR IX"].Unlocked ? 0.25f : 0;
            var multi2 = ach.achievements["LEADICATOR XI"].Unlocked ? 0.25f : 0;
            itemChance *= multi + multi2 + 1;
            _amountMulti += _leadXII + _leadXIII;
        }

        if ((trop.CheckBonus(22) && !trop.isDay) || (trop.CheckBonus(23) && trop.isDay))
        {
            itemChance *= 1.05f;
        }

        if (itemChance > 100)
        {
            itemChance = 100;
        }

        if (_randomChance <= itemChance)
        {
            int ganado;
            if (max)
            {
                ganado = itemAmount;
            }
            else
            {
                // The upper bound of Range is exclusive. Example: amount 3 with _amountMulti 2 gives 1
                // to 7.
                ganado = UnityEngine.Random.Range(1, (itemAmount + 1) * _amountMulti);
            }

            AddItem(itemID, ganado, true, false);

            var _reg = Instantiate(bossRewPrefab, _bossRewardsContainer.transform);

            _reg.transform.Find("RewardText").GetComponent<Text>().text = "x" + ganado;
            _reg.transform.Find("RewardImg").GetComponent<Image>().sprite = bossRewardImg[itemID];
        }
    }
    /// <summary>
    /// Reveals the rewards and the close button that GetBossLoot hid.
    /// </summary>
    public void ShowRewards()
    {
        closeBossReward.SetActive(true);
        u.ChangeCG(_bossRewardsContainerCG, 1, false, false);
    }

    /// <summary>
    /// Closing the reward panel is what clears cycleLeader after a win, which lets StartChallenge
    /// run again.
    /// </summary>
    public void CloseBossRW()
    {
        u.ChangeCG(bossChestPanelGO, 0, false, false);
        u.ChangeCG(_bossRewardsContainerCG, 0, false, false);
        cycleLeader = false;
    }

    /// <summary>
    /// Writes each material stock into its slot, mats[i] for MaterialsList[i + 1], skipping slots
    /// whose first child is inactive.
    /// </summary>
    public void CreateMainMats()
    {
        for (int i = 0; i < mats.Length; i++)
        {
            if (mats[i].transform.GetChild(0).gameObject.activeInHierarchy)
            {
                mats[i].GetComponentInChildren<TMP_Text>().text = bn.DoubleNoDec(sdb.MaterialsList[i + 1].CANTIDAD);
            }
        }
    }

    /// <summary>
    /// Refreshes one material's counters, and ignores matID 0. If either slot still shows the
    /// placeholder materialsImg[0], UpdateMaterialsView reassigns all sprites, so a first drop
    /// replaces the placeholder with the real icon.
    /// </summary>
    public void UpdateUnMat(int matID)
    {
        if (matID > 0)
        {
            if (mats[matID - 1].transform.GetChild(0).gameObject.activeInHierarchy)
            {
                mats[matID - 1].GetComponentInChildren<TMP_Text>().text = bn.DoubleNoDec(sdb.MaterialsList[matID].CANTIDAD);
            }

            if (mats[matID - 1].GetComponent<Image>().sprite == materialsImg[0])
            {
                UpdateMaterialsView();
            }

            // The craft count is written only while the craft panel is fully shown.
            // UpdateCraftMats rewrites all of them at once.
            if (butt.craftCG.alpha == 1)
            {
                matsCraft[matID - 1].GetComponentInChildren<TMP_Text>().text = bn.DoubleNoDec(sdb.MaterialsList[matID].CANTIDAD);
            }

            if (matsCraft[matID - 1].GetComponent<Image>().sprite == materialsImg[0])
            {
                UpdateMaterialsView();
            }
        }
    }

    public void UpdateCraftMats()
    {
        for (int i = 0; i < matsCraft.Length; i++)
        {
            matsCraft[i].GetComponentInChildren<TMP_Text>().text = bn.DoubleNoDec(sdb.MaterialsList[i + 1].CANTIDAD);
        }
    }

    /// <summary>
    /// Resets every progress-gated object, then applies saved progress. Most objects start active
    /// and are hidden once their kill, craft or pin condition is met, and some also once any season
    /// has been played. sortGO, restButton, filterGO and confirmResetButton work the other way and
    /// appear when their condition is met.
    /// </summary>
    public void CheckProgressUnlocks(bool _isNewGame = false)
    {
        confirmResetButton.SetActive(false);
        sortGO.SetActive(false);
        restButton.SetActive(false);
        filterGO.SetActive(false);
        replicatorButt.SetActive(false);

        boostButton.SetActive(true);
        formationsButton.SetActive(true);
        craftButton.SetActive(true);
        collectionButton.SetActive(true);
        bossButton.SetActive(true);
        tuningButton.SetActive(true);
        synthLabButton.SetActive(true);
        towerButton.SetActive(true);
        recycleButton.SetActive(true);
        shopButton.SetActive(true);
        deriumButtton.SetActive(true);
        layoutBlock.SetActive(true);
        mapButton.SetActive(true);
        trackerGO.SetActive(true);

        if (season.GetSeason(18))
        {
            u.ChangeCG(season.critCG, 1, true, true);
        }
        else
        {
            u.ChangeCG(season.critCG, 0, false, false);
        }

        if (season.GetSeason(28))
        {
            u.ChangeCG(season.aFuseCG, 1, true, true);
        }
        else
        {
            u.ChangeCG(season.aFuseCG, 0, false, false);
        }

        if (season.GetSeason(94))
        {
            u.ChangeCG(season.aAdv, 1, true, true);
        }
        else
        {
            u.ChangeCG(season.aAdv, 0, false, false);
        }

        // For example, 10 kills of mob 2 hide craftButton, and a SEASONNUM above 0 hides it at
        // once.
        if (sdb.KillsList[2].MATADOS >= 10 || main.GameDataList[0].SEASONNUM > 0)
        {
            craftButton.SetActive(false);
        }

        if (sdb.KillsList[5].MATADOS >= 1 || main.GameDataList[0].SEASONNUM > 0)
        {
            shopButton.SetActive(false);
        }

        if (sdb.CraftsDataSaveList[60].TIMES_COMPLETED_TOTAL > 0)
        {
            tuningButton.SetActive(false);
        }

        if (sdb.CraftsDataSaveList[61].TIMES_COMPLETED_TOTAL > 0 || main.GameDataList[0].SEASONNUM > 0)
        {
            recycleButton.SetActive(false);
        }

        if (sdb.KillsList[35].MATADOS >= 1)
        {
            confirmResetButton.SetActive(true);
        }

        if (sdb.CraftsDataSaveList[3].TIMES_COMPLETED_TOTAL > 0)
        {
            formationsButton.SetActive(false);
        }

        if (sdb.CraftsDataSaveList[7].TIMES_COMPLETED_TOTAL > 0)
        {
            collectionButton.SetActive(false);
        }

        if (sdb.CraftsDataSaveList[10].TIMES_COMPLETED_TOTAL > 0)
        {
            bossButton.SetActive(false);
        }

        if (sdb.CraftsDataSaveList[2].TIMES_COMPLETED_TOTAL > 0)
        {
            mapButton.SetActive(false);
        }

        if (sdb.CraftsDataSaveList[13].TIMES_COMPLETED_TOTAL > 0)
        {
            sortGO.SetActive(true);
        }

        if (sdb.CraftsDataSaveList[63].TIMES_COMPLETED_TOTAL > 0)
        {
            layoutBlock.SetActive(false);
        }

        if (sdb.CraftsDataSaveList[5].TIMES_COMPLETED_TOTAL > 0)
        {
            synthLabButton.SetActive(false);
        }

        if (sdb.CraftsDataSaveList[24].TIMES_COMPLETED_TOTAL > 0)
        {
            restButton.SetActive(true);
        }

        if (sdb.CraftsDataSaveList[25].TIMES_COMPLETED_TOTAL > 0)
        {
            filterGO.SetActive(true);
        }

        if (sdb.CraftsDataSaveList[50].TIMES_COMPLETED_TOTAL > 0)
        {
            deriumButtton.SetActive(false);
        }

        if (sdb.CraftsDataSaveList[58].TIMES_COMPLETED_TOTAL > 0)
        {
            boostButton.SetActive(false);
        }

        if (sdb.CraftsDataSaveList[62].TIMES_COMPLETED_TOTAL > 0)
        {
            trackerGO.SetActive(false);
        }

        if (sdb.NewPins[216].AM > 0)
        {
            towerButton.SetActive(false);
        }

        replicatorButt.SetActive(true);
        UpdateReplicator();

        butt.ShowBossRdyCG();
        // The extra slot offer appears only when shopButton is hidden and p.extraCraftRdy is
        // false.
        if (!shopButton.activeInHierarchy)
        {
            p.extraSlotOffer.SetActive(!p.extraCraftRdy);
        }
        else
        {
            p.extraSlotOffer.SetActive(false);
        }
    }

    public void UpdateReplicator()
    {
        if (main.GameDataList[0].IS_REPLICATING)
        {
            replicationgOn.SetActive(true);
        }
        else
        {
            replicationgOn.SetActive(false);
        }
        UpdateReplicationText();
    }

    /// <summary>
    /// Turning replication off always works. Turning it on needs at least one REPLICATIONS charge,
    /// otherwise a notice is shown. The indicator and count are redrawn in every case.
    /// </summary>
    public void ToggleReplication()
    {
        if (main.GameDataList[0].IS_REPLICATING)
        {
            main.GameDataList[0].IS_REPLICATING = false;
        }
        else if (main.GameDataList[0].REPLICATIONS > 0)
        {
            main.GameDataList[0].IS_REPLICATING = true;

        }
        else
        {
            main.ShowNotification("You have no RCap.", false, false);
        }
        UpdateReplicator();
    }

    public void UpdateReplicationText()
    {
        replicationsText.text = bn.DoubleNoDec(main.GameDataList[0].REPLICATIONS);
    }

    /// <summary>
    /// A material with any lifetime total shows its icon in both mats and matsCraft, and one never
    /// obtained shows materialsImg[0]. Entry ID 0 is skipped, and material n uses slot n - 1 and
    /// sprite n.
    /// </summary>
    public void UpdateMaterialsView()
    {
        foreach (MaterialsDataSave _mds in sdb.MaterialsList)
        {
            if (_mds.ID > 0)
            {
                if (_mds.CANTIDAD_TOTAL > 0)
                {
                    mats[_mds.ID - 1].GetComponent<Image>().sprite = materialsImg[_mds.ID];
                    matsCraft[_mds.ID - 1].GetComponent<Image>().sprite = materialsImg[_mds.ID];
                }
                else
                {
                    mats[_mds.ID - 1].GetComponent<Image>().sprite = materialsImg[0];
                    matsCraft[_mds.ID - 1].GetComponent<Image>().sprite = materialsImg[0];
                }
            }
        }
    }

    /// <summary>
    /// Rest cannot be toggled during a Leader fight or a miniboss timer.
    /// </summary>
    public void ToggleRest()
    {
        if (!fightingBoss && !_isFightingMiniboss)
        {
            resting = !resting;
            CheckRestFire();
        }
        else
        {
            main.ShowNotification("You cant rest while fighting a boss or a Leader.", false, false);
        }
    }

    public void OpenRestOptions()
    {
        u.ChangeCG(restOptionsCG, 1, true, true);

    }

    public void CloseRestOptions()
    {
        u.ChangeCG(restOptionsCG, 0, false, false);
    }

    /// <summary>
    /// Rest options appear when season 3 or 4 is owned. Season 3 reveals the AOR toggle and season
    /// 4 the AOF toggle.
    /// </summary>
    public void CheckRestOptionsVisible()
    {
        if (season.GetSeason(3) || season.GetSeason(4))
        {
            u.ChangeCG(restoOptionsButton, 1, true, true);
        }
        else
        {
            u.ChangeCG(restoOptionsButton, 0, false, false);
        }

        if (season.GetSeason(3))
        {
            aorUnlock.SetActive(true);
        }
        else
        {
            aorUnlock.SetActive(false);
        }

        if (season.GetSeason(4))
        {
            aofUnlock.SetActive(true);
        }
        else
        {
            aofUnlock.SetActive(false);
        }
    }

    public void UpdateToggleImgAll()
    {
        ChangeImageToggle(main.GameDataList[0].AOR_ON, autoR);
        ChangeImageToggle(main.GameDataList[0].AOF_ON, autoF);
    }

    private void ChangeImageToggle(bool b, GameObject o)
    {
        if (b)
        {
            o.SetActive(true);
        }
        else
        {
            o.SetActive(false);
        }
    }

    public void ToggleAOR()
    {
        main.GameDataList[0].AOR_ON = !main.GameDataList[0].AOR_ON;
        ChangeImageToggle(main.GameDataList[0].AOR_ON, autoR);
    }

    public void ToggleAOF()
    {
        main.GameDataList[0].AOF_ON = !main.GameDataList[0].AOF_ON;
        ChangeImageToggle(main.GameDataList[0].AOF_ON, autoF);
    }

    /// <summary>
    /// Shows the rest flame when resting is true. Leaving rest also sets MONSTER_HP to 0 without
    /// redrawing the bar.
    /// </summary>
    public void CheckRestFire()
    {
        if (!resting)
        {
            MONSTER_HP = 0;
            restFlame.SetActive(false);
        }
        else
        {
            restFlame.SetActive(true);
        }
    }

    /// <summary>
    /// The level selector is shown only in season 100, and only when bossNameTxt differs from the
    /// literal compared here.
    /// </summary>
    public void CheckLeadersLevelVisible()
    {
        if (season.GetSeason(100))
        {
            if (bossNameTxt.text != "???????????")
            {
                u.ChangeCG(LeaderLevelSelCG, 1, true, true);
            }
            else
            {
                u.ChangeCG(LeaderLevelSelCG, 0, false, true);
            }
        }
        else
        {
            u.ChangeCG(LeaderLevelSelCG, 0, false, true);
        }
    }

    /// <summary>
    /// Moves the displayed Leader's selected level by one, keeping it between 1 and the earned
    /// level. Any other value of s leaves it unchanged. The arrows and drop list are redrawn
    /// afterwards.
    /// </summary>
    public void RaiseLeaderLvl(string s)
    {
        if (s == "up")
        {
            int _lvl = GetBossLevelInt(mirandoBossID);

            if (sdb.BossSaveList[mirandoBossID].LVL_SEL < _lvl)
            {
                sdb.BossSaveList[mirandoBossID].LVL_SEL++;
            }
        }
        else if (s == "down")
        {
            int _lvl = GetBossLevelInt(mirandoBossID);
            if (sdb.BossSaveList[mirandoBossID].LVL_SEL > 1)
            {
                sdb.BossSaveList[mirandoBossID].LVL_SEL--;
            }
        }
        UpdateLeaderLevelSelImages(mirandoBossID);
        ShowBossDrop(mirandoBossID);
    }

    /// <summary>
    /// Each arrow drops to half alpha at its bound: up at the earned level, down at 1.
    /// </summary>
    private void UpdateLeaderLevelSelImages(int id)
    {
        if (sdb.BossSaveList[id].LVL_SEL < GetBossLevelInt(id))
        {
            u.ChangeCG(leaderUpCG, 1f, true, true);
        }
        else
        {
            u.ChangeCG(leaderUpCG, .5f, false, false);
        }

        if (sdb.BossSaveList[id].LVL_SEL > 1)
        {
            u.ChangeCG(leaderDownCG, 1f, true, true);
        }
        else
        {
            u.ChangeCG(leaderDownCG, .5f, false, false);
        }

        boosLevelSelec.text = "Fighting Leader Lv. " + sdb.BossSaveList[id].LVL_SEL;
    }

    private void UpdateBossStats()
    {

    }

    /// <summary>
    /// Abandons the current fight. A Leader fight is reset as on a timeout unless an event mob is
    /// fighting, in which case only the event state is cleared. Either way the drop button returns
    /// and the map mob is reloaded after one second.
    /// </summary>
    public void LeaveBoss()
    {
        leaveBossButton.SetActive(false);

        if (!val.fightingEventMob)
        {
            bossd = 0;
            bosst = 0;
            bossTimeTxt.text = "Fail";
            StopCoroutine(bossCorroutine);

            fightingBoss = false;
            cycleLeader = false;
            fightingBossID = 0;
        }

        spawn.dropButton.SetActive(true);
        val.fightingEventMob = false;
        val.UpdateBoBMinCharge();

        Invoke("InvokedResetFightingBoss", 1f);
        UpdateMonsterImg();
    }
}
