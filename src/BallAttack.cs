using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_WEBGL
using PlayFab;
#endif

public class BallAttack : MonoBehaviour
{
    //scripts
    private Main main;
    private Levels levels;
    private StaticDataBase sdb;
    private SpawnBalls spawn;
    private Chests ch;
    private DPSmaths dps;
    private Utilities u;
    private SaveLoad sl;
    private ButtonsFunctions b;
    private MapLogic ml;
    private FormationsLogic fLogic;
    private CollecionLogic cLogic;
    private BigNumbers bn;
    private CraftLogic craft;
    private Season season;
    private DeriumShop der;
    private PlayFabConnect play;
    private TowerLogic t;
    private AchievementManager ach;
    private Christmas20 cris;
    private Trophies trop;
    private ObjectPoolMain pool;
    private Valentines val;

    //barras
    public Image barCD;
    public Image barHP;
    public Image barHPheal;

    //HP tmep
    public double hpTemp;


    private PinInformation info;

    public GameObject dmgPrefab;
    public GameObject healPrefab;
    public GameObject calavera;
    public GameObject slowPrefab;

    private GameObject CDbarGO;
    private GameObject HPbarGO;

    private const float moveAmount = 10f;

    private void Awake()
    {
        GameObject Scripts = GameObject.Find("Scripts");
        main = Scripts.GetComponent<Main>();
        levels = Scripts.GetComponent<Levels>();
        sdb = Scripts.GetComponent<StaticDataBase>();
        spawn = Scripts.GetComponent<SpawnBalls>();
        ch = Scripts.GetComponent<Chests>();
        dps = Scripts.GetComponent<DPSmaths>();
        u = Scripts.GetComponent<Utilities>();
        sl = Scripts.GetComponent<SaveLoad>();
        b = Scripts.GetComponent<ButtonsFunctions>();
        ml = Scripts.GetComponent<MapLogic>();
        fLogic = Scripts.GetComponent<FormationsLogic>();
        cLogic = Scripts.GetComponent<CollecionLogic>();
        bn = Scripts.GetComponent<BigNumbers>();
        craft = Scripts.GetComponent<CraftLogic>();
        season = Scripts.GetComponent<Season>();
        der = Scripts.GetComponent<DeriumShop>();
        play = Scripts.GetComponent<PlayFabConnect>();
        t = Scripts.GetComponent<TowerLogic>();
        ach = Scripts.GetComponent<AchievementManager>();
        cris = Scripts.GetComponent<Christmas20>();
        trop = Scripts.GetComponent<Trophies>();
        pool = Scripts.GetComponent<ObjectPoolMain>();
        val = Scripts.GetComponent<Valentines>();

        info = gameObject.GetComponent<PinInformation>();

        _dmgContainer = GameObject.Find("InfoUI/UI/DamageContainer");
        CDbarGO = gameObject.transform.Find("cdBarFondo").gameObject;
        HPbarGO = gameObject.transform.Find("hpBarFondo").gameObject;
    }
    void Start()
    {
        UpdateHPbar();
        CheckIsInFormation();
    }

    public void CheckIsInFormation()
    {
        if (info.IS_IN_FORMATION)
        {
            if (!crRunning)
            {
                attCR = StartCoroutine(AtacarCoroutine());
            }
        }
        else
        {
            if (attCR != null)
            {
                StopCoroutine(attCR);
                crRunning = false;
            }
        }
    }

    private bool crRunning = false;
    public Coroutine attCR = null;
    public bool buffedCD = false;

    public float duration;
    public float totalTime;

    private bool updatedTargets = false;
    public GameObject healTextGO;

    System.Collections.IEnumerator AtacarCoroutine()
    {
        duration = (float)info.PIN_CD;
        totalTime = 0;

        crRunning = true;

        while (totalTime <= duration)
        {
            while (!info.IS_IN_FORMATION || info.IS_SUP)
            {
                yield return null;
            }

            totalTime += Time.deltaTime;

            //si esta buffado por snail
            if (buffedCD)
            {
                totalTime += (0.5f + (float)fLogic.turtleFormBonus);
                buffedCD = false;
            }


            if (main.GameDataList[0].SHOW_BARS && info.IS_IN_FORMATION)
            {
                CDbarGO.SetActive(true);
                barCD.fillAmount = (totalTime / duration);
            }
            else
            {
                CDbarGO.SetActive(false);
            }

            if (totalTime >= duration)
            {
                if (!isWaiting && fLogic.formationID == 13)
                {
                    int mySibling = transform.GetSiblingIndex();
                    foreach (Transform child in spawn.activeBolasContainer.transform)
                    {
                        if (mySibling != child.GetSiblingIndex())
                        {
                            child.GetComponent<BallAttack>().buffedCD = true;
                        }
                    }
                }


                duration = (float)info.PIN_CD;
                if (!info.IS_HEALING && !levels.resting)
                {
                    if (levels.MONSTER_HP < levels.MONSTER_HP_MAX)
                    {

                        if (levels.fightingBoss && levels.fightingBossID == 2)
                        {
                            if (Utilities.RandomFloat(20f))
                            {
                                if (main.GameDataList[0].SHOW_HITS)
                                {
                                    GameObject dmgIcon = GetText();

                                    dmgIcon.SetActive(true);

                                    float x = UnityEngine.Random.Range(_dmgContainer.transform.position.x - moveAmount, _dmgContainer.transform.position.x + moveAmount);
                                    float y = UnityEngine.Random.Range(_dmgContainer.transform.position.y - moveAmount * 3, _dmgContainer.transform.position.y + moveAmount * 3);
                                    dmgIcon.transform.position = new Vector3(x, y, 1);


                                    switch (UnityEngine.Random.Range(1, 6))
                                    {
                                        case 1:
                                            dmgIcon.transform.GetComponent<Text>().text = "<color=black>>.<</color>";
                                            break;
                                        case 2:
                                            dmgIcon.transform.GetComponent<Text>().text = "<color=black>NO!</color>";
                                            break;
                                        case 3:
                                            dmgIcon.transform.GetComponent<Text>().text = "<color=black>clink</color>";
                                            break;
                                        case 4:
                                            dmgIcon.transform.GetComponent<Text>().text = "<color=black>bszz</color>";
                                            break;
                                        case 5:
                                            dmgIcon.transform.GetComponent<Text>().text = "<color=black>zap!</color>";
                                            break;
                                    }
                                }

                                
                            }
                            else
                            {
                                Atacar(false);
                            }
                        }
                        else
                        {
                            Atacar(false);
                        }

                        

                        totalTime = 0;
                        barHPheal.fillAmount = 0;
                    }
                    else if (info.SET_NAME == "Wish Set")
                    {
                        //no envio a reser el boton xq el no se levanta solo
                        isWaiting = true;
                        totalTime = duration;
                    }
                    //para ver si lo empiezo a dormir
                    else if (!isWaiting)
                    {
                        if (spawn.smartMulti > 0)
                        {
                            if (Utilities.RandomFloat((float)spawn.smartMulti))
                            {
                                isWaiting = true;
                                totalTime = duration;

                                if (main.GameDataList[0].SHOW_FX)
                                {
                                    GameObject healIcon = Instantiate(healPrefab, spawn.effectsContainer.transform);
                                    healIcon.transform.position = this.transform.position;
                                }
                            }
                            else
                            {
                                totalTime = 0;
                            }
                        }
                        else
                        {
                            totalTime = 0;
                        }
                    }
                    else
                    {
                        totalTime = duration;
                    }
                }
                else
                {
                    //si esta curando
                    if (info.IS_HEALING)
                    {
                        if (hpTemp < info.PIN_HP_MAX)
                        {


                            double healAmount = info.PIN_RECOVERY_AMOUNT;

                            if (levels.resting)
                            {
                                healAmount *= 1.5f;

                                if (fLogic.formationID == 13)
                                {
                                    healAmount *= 5f;
                                }
                            }

                            if (info.SET_NAME == "Transformer Set")
                            {
                                healAmount *= season.nano;
                            }

                            hpTemp += healAmount;
                            barHPheal.fillAmount = (float)(hpTemp / info.PIN_HP_MAX);
                            duration = 2;


                            if (main.GameDataList[0].SHOW_HITS)
                            {
                                GameObject dmgIcon = Instantiate(healTextGO, spawn.effectsContainer.transform);
                                dmgIcon.transform.position = this.gameObject.transform.position;
                                dmgIcon.GetComponent<Text>().text = bn.Double2dec(healAmount);
                            }

                            if (info.SET_NAME == "Jungle Set")
                            {
                                switch (info.PIN_NAME)
                                {
                                    case "Rotten Banana":
                                        duration *= 0.5f;
                                        break;
                                    case "Fresh Banana":
                                        duration *= 0.4f;
                                        break;
                                    case "Banana Palm":
                                        duration *= 0.33f;
                                        break;
                                    case "Monkey":
                                        duration *= 0.285f;
                                        break;
                                    case "Gorilla":
                                        duration *= 0.254f;
                                        break;
                                }
                            }
                        }
                        else
                        {
                            info.PIN_HP = info.PIN_HP_MAX;
                            hpTemp = 0;

                            barHPheal.fillAmount = 0;
                            barHP.fillAmount = 1;

                            duration = (float)info.PIN_CD;

                            gameObject.transform.SetParent(spawn.activeBolasContainer.transform);

                            if (info.PIN_NAME == "BoBnLove")
                            {
                                spawn.GetBnLchikaraMulti();
                            }

                            info.IS_HEALING = false;

                            calavera.SetActive(false);


                            if (season.GetSeason(3) && levels.resting)
                            {
                                if (main.GameDataList[0].AOR_ON && spawn.deadBolasContainer.transform.childCount == 0)
                                {
                                    levels.resting = false;
                                    levels.CheckRestFire();
                                }
                            }
                        }

                        totalTime = 0;
                    }
                    else
                    {
                        if (levels.resting && info.PIN_HP < info.PIN_HP_MAX)
                        {
                            double healAmount = info.PIN_RECOVERY_AMOUNT;

                            healAmount *= 1.5f;

                            if (fLogic.formationID == 13)
                            {
                                healAmount *= 5f;
                            }

                            if (info.SET_NAME == "Transformer Set")
                            {
                                healAmount *= season.nano;
                            }

                            info.PIN_HP += healAmount;

                            if (info.PIN_HP > info.PIN_HP_MAX)
                            {
                                info.PIN_HP = info.PIN_HP_MAX;
                            }

                            barHP.fillAmount = (float)(info.PIN_HP / info.PIN_HP_MAX);
                            duration = 2;

                            if (main.GameDataList[0].SHOW_HITS)
                            {
                                GameObject dmgIcon = Instantiate(healTextGO, spawn.effectsContainer.transform);
                                dmgIcon.transform.position = this.gameObject.transform.position;
                                dmgIcon.GetComponent<Text>().text = bn.Double2dec(healAmount);
                            }

                            if (info.SET_NAME == "Jungle Set")
                            {
                                switch (info.PIN_NAME)
                                {
                                    case "Rotten Banana":
                                        duration *= 0.5f;
                                        break;
                                    case "Fresh Banana":
                                        duration *= 0.4f;
                                        break;
                                    case "Banana Palm":
                                        duration *= 0.33f;
                                        break;
                                    case "Monkey":
                                        duration *= 0.285f;
                                        break;
                                    case "Gorilla":
                                        duration *= 0.254f;
                                        break;
                                }
                            }
                        }
                        else
                        {
                            info.PIN_HP = info.PIN_HP_MAX;
                            hpTemp = 0;

                            barHPheal.fillAmount = 0;
                            barHP.fillAmount = 1;

                            duration = (float)info.PIN_CD;

                            gameObject.transform.SetParent(spawn.activeBolasContainer.transform);

                            if (info.PIN_NAME == "BoBnLove")
                            {
                                spawn.GetBnLchikaraMulti();
                            }

                            info.IS_HEALING = false;

                            calavera.SetActive(false);

                            if (season.GetSeason(3) && levels.resting)
                            {
                                if(main.GameDataList[0].AOR_ON && spawn.deadBolasContainer.transform.childCount == 0)
                                {
                                    levels.resting = false;
                                    levels.CheckRestFire();
                                }
                            }
                        }

                        totalTime = 0;
                    }
                }
            }
            yield return null;
        }
    }

    private bool isWaiting = false;
    private bool needSpeedUpdate = false;

    private double pinLv = 0;

    private bool isCrit = false;
    private GameObject _dmgContainer;

    private void Atacar(bool isDoubleHit)
    {
        isWaiting = false;
        isCrit = false;

        cris.cDataList[0].HITS += cris.extraHits + 1;
        cris.cDataList[0].HITST += cris.extraHits + 1;

        if (!main.invocando)
        {
            if (spawn.glueReduction > 0)
            {
                if (Utilities.RandomFloat(30))
                {
                    levels.totalTime -= spawn.glueReduction;
                }
            }

            double calcDmg = info.PIN_DAMAGE_TOTAL * dps.multiplicador;

            if (info.PIN_CRIT_CHANCE > 0)
            {
                float randomCrit = UnityEngine.Random.Range(0, 100);

                if (info.PIN_CRIT_CHANCE >= randomCrit)
                {
                    isCrit = true;

                    calcDmg *= (1 + info.PIN_CRIT_DMG / 100);

                    if (trop.CheckBonus(39))
                    {
                        if (Utilities.RandomFloat(10))
                        {
                            Invoke("InvokedDoubleHit", .5f);
                        }
                    }
                }
            }

            if (info.PIN_LEECH > 0)
            {
                float randomLeech = UnityEngine.Random.Range(0, 100);

                if (info.PIN_LEECH >= randomLeech)
                {
                    double healL = info.PIN_HP_MAX / 10;

                    if (healL + info.PIN_HP > info.PIN_HP_MAX)
                    {
                        info.PIN_HP = info.PIN_HP_MAX;
                    }
                    else
                    {
                        info.PIN_HP += healL;
                    }

                    if (main.GameDataList[0].SHOW_FX)
                    {
                        GameObject healIcon = Instantiate(healPrefab, spawn.effectsContainer.transform);
                        healIcon.transform.position = this.transform.position;
                    }


                    if (main.GameDataList[0].SHOW_HITS)
                    {

                        GameObject dmgIcon = Instantiate(healTextGO, spawn.effectsContainer.transform);
                        dmgIcon.transform.position = this.gameObject.transform.position;
                        dmgIcon.GetComponent<Text>().text = bn.Double2dec(healL);
                    }

                    UpdateHPbar();
                }
            }

            if (info.PIN_DOUBLEHIT > 0)
            {
                float randomDoubleHit = UnityEngine.Random.Range(0, 100);

                if (info.PIN_DOUBLEHIT >= randomDoubleHit)
                {
                    Invoke("InvokedDoubleHit", .5f);
                }
            }


            int[] boBnLoveIDs = { 243, 244, 245, 246 };
            if (boBnLoveIDs.Contains(info.PIN_ID))
            {
                float extraBobRoll = UnityEngine.Random.Range(0f, 100f);
                if (extraBobRoll <= spawn.extraBobFuse)
                {
                    main.AutoFuseExe();
                }
            }


            //por debuf del boss

            if (levels.fightingBoss)
            {
                if (levels.fightingBossID == 1)
                {

                    if (info.COLOR == 0)
                        calcDmg *= .5f;
                    else if (info.COLOR >= 1 && info.COLOR <= 4)
                        calcDmg *= 1.1f;

                }
                else if (levels.fightingBossID == 2)
                {
                    if (info.COLOR == 0)
                        calcDmg *= 1.2f;
                    else if (info.COLOR == 1)
                        calcDmg *= .01f;
                }
                else if (levels.fightingBossID == 3)
                {
                    if (isCrit)
                        calcDmg = 0;
                }
                else if (levels.fightingBossID == 4)
                {
                    if (info.COLOR >= 0 && info.COLOR <= 4)
                        calcDmg *= 2;
                }
                else if (levels.fightingBossID == 5)
                {
                    if (info.COLOR == 1)
                        calcDmg *= 1.1f;
                    else if (info.COLOR == 3)
                        calcDmg *= 1.1f;
                }
            }


            //se hace daño
            levels.MONSTER_HP += calcDmg;
            // A kill, or a hit on the Candy House, which never dies, may drop an event chocolate.
            if (play.runningEvent == "valentines" && (levels.MONSTER_HP >= levels.MONSTER_HP_MAX || val.fightingEventMob)) val.DropChocolate();

            //stats de carga
            sdb.OwnedPinsStatsList[info.PIN_ID].TOTAL_CHARGE += calcDmg;
            main.GameDataList[0].TOTAL_CHARGE += calcDmg;
            dps.dmgTotal += calcDmg;

            if (main.GameDataList[0].TOTAL_CHARGE < 0)
            {
                main.GameDataList[0].TOTAL_CHARGE = 0;
            }

            //trofeos de materiales
            if ((info.COLOR == 0 && trop.CheckBonus(1))
                    || (info.COLOR == 1 && trop.CheckBonus(2))
                    || (info.COLOR == 2 && trop.CheckBonus(3))
                    || (info.COLOR == 3 && trop.CheckBonus(4))
                    || (info.COLOR == 4 && trop.CheckBonus(5)))
            {
                if (UnityEngine.Random.Range(0f, 100f) <= info.PIN_CD / 10)
                {
                    //recolectar
                    sdb.MaterialsList[12].CANTIDAD += 1;
                    sdb.MaterialsList[12].CANTIDAD_TOTAL += 1;
                    levels.UpdateUnMat(12);
                    main.GameDataList[0].PRES_MATS += 1;
                    main.GameDataList[0].PRES_MATS1 += 1;

                }
            }
            if (trop.CheckBonus(6) && UnityEngine.Random.Range(0f, 100f) <= info.PIN_CD / 100)
            {
                //recolectar
                sdb.MaterialsList[11].CANTIDAD += 1;
                sdb.MaterialsList[11].CANTIDAD_TOTAL += 1;
                levels.UpdateUnMat(11);
                main.GameDataList[0].PRES_MATS += 1;
                main.GameDataList[0].PRES_MATS1 += 1;
            }

            //si es la de bubbles
            if (info.SET_NAME == "Bubbles Set")
            {
                if (info.PIN_ID == 108 || info.PIN_ID == 124 || info.PIN_ID == 125)
                {
                    info.PIN_HP -= 1;
                }
                else
                {
                    info.PIN_HP -= 2;
                }



                UpdateHPbar();

                if (main.cargadoT)
                {
                    if (info.PIN_HP <= 0)
                    {
                        info.IS_HEALING = true;

                        info.PIN_HP = 0;

                        this.transform.SetParent(spawn.deadBolasContainer.transform);

                        calavera.SetActive(true);

                        duration = 2;
                        totalTime = 0;
                    }
                }
            }

            if (main.GameDataList[0].SHOW_HITS)
            {
                GameObject dmgIcon = GetText();
                dmgIcon.SetActive(true);

                float x = UnityEngine.Random.Range(_dmgContainer.transform.position.x - moveAmount, _dmgContainer.transform.position.x + moveAmount);
                float y = UnityEngine.Random.Range(_dmgContainer.transform.position.y - moveAmount *3, _dmgContainer.transform.position.y + moveAmount * 3);
                dmgIcon.transform.position = new Vector3(x, y, 1);

                dmgIcon.transform.GetComponent<Text>().text = bn.DoubleNoDec(calcDmg);
                dmgIcon.transform.GetComponent<Text>().color = Color.black;

                if (isCrit)
                {
                    dmgIcon.transform.GetComponent<Text>().color = Color.red;
                    dmgIcon.transform.GetComponent<Text>().fontSize = 16;
                }

                if (isDoubleHit)
                {
                    dmgIcon.transform.GetComponent<Text>().text = "<color=yellow>►</color>" + bn.DoubleNoDec(calcDmg) + "<color=yellow>◄</color>";
                }
                else
                {
                    dmgIcon.transform.GetComponent<Text>().text = bn.DoubleNoDec(calcDmg);
                }
            }
            if (!t.fightingFloor || (t.fightingFloor && levels.fightingBoss))
            {
                if (levels.MONSTER_HP >= levels.MONSTER_HP_MAX)
                {
                    main.GameDataList[0].TOTAL_KILLS += 1;

                    levels.MONSTER_HP = levels.MONSTER_HP_MAX;

                    if (!levels.fightingBoss)
                    {

                        int multiKill = 1;
                        if (trop.CheckBonus(40) && Utilities.RandomFloat(10))
                        {
                            multiKill = 2;
                        }


                        main.GameDataList[0].PRES_KILLS += 1 + fLogic.extraKills + ach.achExtraKill + trop.bonuseExtraKill;
                        main.GameDataList[0].PRES_KILLS1 += 1 + fLogic.extraKills + ach.achExtraKill + trop.bonuseExtraKill;
                        main.GameDataList[0].REAL_KILLS += 1;
                        main.GameDataList[0].SPAWN1_CHARGE += (levels.MONSTER_CHARGE * trop.bonusExtraChikara * multiKill);

                        if (trop.CheckBonus(38))
                        {
                            if (Utilities.RandomFloat(1))
                            {
                                main.GameDataList[0].AUTOCHARGES += 1;
                                spawn.UpdateAutochargesText();
                            }
                        }

                        spawn.UpdateSpawnBar();

                        sdb.KillsList[main.GetFightingMobID()].MATADOS += 1 + fLogic.extraKills;
                        sdb.KillsList[main.GetFightingMobID()].MATADOS_TOTAL += 1 + fLogic.extraKills;

                        if (!levels.resting)
                        {
                            main.invocando = true;
                            main.InvokedMobSpawn(main.spawnTime);

                            levels.UpdateMatados();

                            levels.GetMonsterLoot(info.TUN_SPECIALDROP_MULT);

                            if (main.GameDataList[0].IS_REPLICATING && main.GameDataList[0].REPLICATIONS > 0)
                            {
                                if (trop.CheckBonus(53))
                                {
                                    if (UnityEngine.Random.Range(0f, 100f) > 25)
                                    {
                                        main.GameDataList[0].REPLICATIONS -= 1;
                                    }
                                }
                                else
                                {
                                    main.GameDataList[0].REPLICATIONS -= 1;
                                }

                                levels.GetMonsterLoot(info.TUN_SPECIALDROP_MULT);
                                levels.UpdateReplicationText();
                            }

                            levels.totalTime = 0;
                        }

                        if (levels._isFightingMiniboss)
                        {
                            levels._isFightingMiniboss = false;
                            levels.StopBossCR();

                            if (sdb.CraftsDataSaveList[2].TIMES_COMPLETED_TOTAL > 0)
                            {
                                ml.newMapCG.alpha = 1;
                            }
                        }

                        levels.CheckNextPrevButtons();

                        if (main.GameDataList[0].AUTO_PROG &&
                            sdb.KillsList[main.GetFightingMobID()].MATADOS >= sdb.MobsList[main.GetFightingMobID()].NEED_KILLS)
                        {
                            if (!levels._isFightingMiniboss)
                            {
                                levels.NextLevel();
                            }
                        }
                    }
                    else
                    {
                        levels.fightingBoss = false;

                        levels.BossKilled();
                    }

                    if (levels.craftButton.activeInHierarchy)
                    {
                        if (main.GetFightingMobID() == 2)
                        {
                            if (sdb.KillsList[main.GetFightingMobID()].MATADOS >= 10)
                            {
                                ch.SpawnChest(1, 0, 18, "Woooooohuuuuu!11!!",
                                    "You got a Craft I Pin\nand a Chiiro Blueprint!");
                            }
                        }
                    }

                    if (!levels.confirmResetButton.activeInHierarchy)
                    {
                        if (sdb.KillsList[35].MATADOS >= 1)
                        {
                            levels.confirmResetButton.SetActive(true);
                            levels.NewSeasonExc.alpha = 1;
                        }
                    }

                    if (!craft.yaUpdated && craft.checkCready)
                    {
                        if (sdb.KillsList[main.GetFightingMobID()].MATADOS >= sdb.MobsList[main.GetFightingMobID()].NEED_KILLS)
                        {
                            ml.Enable_Map_Zones();
                            craft.UpdateCraftsUnlocked();
                            craft.yaUpdated = true;
                        }
                    }
                }
                else
                {
                    spawn.LibraUpdate();
                }
            }
            else
            {
                if (levels.MONSTER_HP >= levels.MONSTER_HP_MAX)
                {
                    main.GameDataList[0].TOTAL_KILLS += 1;


                    levels.MONSTER_HP = levels.MONSTER_HP_MAX;

                    if (!levels.fightingBoss)
                    {
                        if (t.fightingFloor)
                        {
                            main.GameDataList[0].PRES_KILLS += 1 + fLogic.extraKills +ach.achExtraKill + trop.bonuseExtraKill;
                            main.GameDataList[0].PRES_KILLS1 += 1 + fLogic.extraKills + ach.achExtraKill + trop.bonuseExtraKill;
                            main.GameDataList[0].TOWER_KILLS += 1;
                            main.GameDataList[0].REAL_KILLS += 1;

                            int multiKill = 1;
                            if (trop.CheckBonus(40) && Utilities.RandomFloat(10))
                            {
                                multiKill = 2;
                            }

                            main.GameDataList[0].SPAWN1_CHARGE +=
                                (int)(levels.MONSTER_CHARGE * season.towerExtraChikara * trop.bonusExtraChikara) * multiKill;

 

                            t.fightingFloorData.KILLS += (1 + fLogic.extraKills + trop.extraTrophyKills);

                            if (trop.CheckBonus(38))
                            {
                                if (Utilities.RandomFloat(1))
                                {
                                    main.GameDataList[0].AUTOCHARGES += 1;
                                    spawn.UpdateAutochargesText();
                                }
                            }

                            if(t.fightingFloorData.QUALITY >= main.GameDataList[0].FLOOR_LVL)
                            {
                                if (t.fightingFloorData.KILLS >= (t.fightingFloorData.QUALITY * 1000))
                                {
                                    if(t.fightingFloorData.QUALITY > main.GameDataList[0].FLOOR_LVL)
                                    {
                                        t.fightingFloorData.KILLS = 0;
                                    }

                                    main.GameDataList[0].FLOOR_LVL += 1;
                                    ach.UpdateProgress(false, "towerq");
                                    main.ShowNotification("Maximum Floor Quality increased to " + main.GameDataList[0].FLOOR_LVL + "!", true);
                                    t.UpdateTempList();
                                }
                            }
                        }
                        else
                        {
                            int multiKill = 1;
                            if (trop.CheckBonus(40) && Utilities.RandomFloat(10))
                            {
                                multiKill = 2;
                            }

                            main.GameDataList[0].PRES_KILLS += 1 + fLogic.extraKills + ach.achExtraKill + trop.bonuseExtraKill;
                            main.GameDataList[0].PRES_KILLS1 += 1 + fLogic.extraKills + ach.achExtraKill + trop.bonuseExtraKill;
                            main.GameDataList[0].REAL_KILLS += 1;
                            main.GameDataList[0].SPAWN1_CHARGE += (levels.MONSTER_CHARGE * trop.bonusExtraChikara * multiKill);
 
                        }

                        spawn.UpdateSpawnBar();

                        if (!levels.resting)
                        {
                            main.invocando = true;
                            main.InvokedMobSpawn(main.spawnTime);

                            levels.UpdateMatados();

                            levels.GetMonsterLoot(info.TUN_SPECIALDROP_MULT);

                            trop.RollTrop();

                            if (main.GameDataList[0].IS_REPLICATING && main.GameDataList[0].REPLICATIONS > 0)
                            {
                                main.GameDataList[0].REPLICATIONS -= 1;

                                levels.GetMonsterLoot(info.TUN_SPECIALDROP_MULT);
                                trop.RollTrop();
                                levels.UpdateReplicationText();
                            }

                            levels.totalTime = 0;
                        }
                    }

                    spawn.ResetLibraMulti();
                }
                else
                {
                    spawn.LibraUpdate();
                }
            }

            levels.UpdateHP();
        }
        
    }

    /// <summary>
    /// Genera un input dmg pref y te devuelve el componente
    /// </summary>
    /// <returns></returns>
    private GameObject GetText()
    {
        return pool.GetBullet();
    }

    private void InvokedDoubleHit()
    {
        if (!levels.resting)
        {
            Atacar(true);
        }
    }

    public void UpdateHPbar()
    {
        if (main.GameDataList[0].SHOW_HP && info.IS_IN_FORMATION)
        {
            HPbarGO.SetActive(true);
            barHP.fillAmount = (float)(info.PIN_HP / info.PIN_HP_MAX);
        }
        else
        {
            HPbarGO.SetActive(false);
        }        
    }

    public void UpdateDamage()
    {
        spawn.CalcularPinStats(info);
    }
}
