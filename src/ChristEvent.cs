/*
 * Runs a seasonal event screen with three parts that share the save record sdb.ChristSaveList[0].
 * A coroutine credits presents about every ten seconds, three per elf. Eight reward tiers unlock
 * at fixed present thresholds, and claiming one adds an elf. A three-reel slot machine works like
 * this: TryEventRoll locks and sends play.EventRoll(50); RollEvent clears the symbol tallies and
 * starts three reel coroutines. The reels stop after different frame counts, and the last one
 * calls ExecuteReward, which tallies the symbols and schedules ProcessReward and the unlock with
 * Invoke. The rew list and r1–r3 are the state passed from the reels to the prize logic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;
using Button = UnityEngine.UI.Button;

public class ChristEvent : MonoBehaviour
{
    Main main;
    private PlayFabConnect play;
    Utilities u;
    StaticDataBase sdb;
    BigNumbers bn;
    ButtonsFunctions but;
    Chests ch;
    Levels l;

    /// <summary>
    /// Indexed by reel results 0–8, so it needs at least nine sprites.
    /// </summary>
    public Sprite[] navSprites;
    /// <summary>
    /// Each handle is kept so its reel coroutine can stop itself through StopCoroutine once its
    /// frame count is reached.
    /// </summary>
    public Coroutine christMaquinaCR1;
    public Coroutine christMaquinaCR2;
    public Coroutine christMaquinaCR3;

    public Text buttonText;
    public Text winText;

    //*ELF
    private double reg1 = 2000;
    /// <summary>
    /// Tier thresholds are compared against PRESENTS in UpdateAlphas; reg4 and reg8 also scale the
    /// two progress bars against PRESENTS_TOTAL.
    /// </summary>
    private double reg2 = 8000;
    private double reg3 = 20000;
    private double reg4 = 50000;
    private double reg5 = 100000;
    private double reg6 = 250000;
    private double reg7 = 500000;
    private double reg8 = 1000000;
    public Text elfStats;
    public Text regalosUI;
    /// <summary>
    /// Set true in InitMaquinaCR and back to false in InvokedRollingOff, two seconds after the last
    /// reel settles; while true, RollEvent does nothing.
    /// </summary>
    private bool rolling = false;
    bool elfsWorking = true;
    public CanvasGroup rollEventButtonCG;

    /// <summary>
    /// Seconds accumulated toward the next elf payout; a payout happens once this passes
    /// baseSpawnMax.
    /// </summary>
    float baseSpawnCurr = 0f;
    float baseSpawnMax = 10f;

    public Image elfImage;
    public Image chrBar1;
    public Image chrBar2;
    public CanvasGroup chrBarCG2;

    public CanvasGroup regalo1;
    public CanvasGroup regalo2;
    public CanvasGroup regalo3;
    public CanvasGroup regalo4;
    public CanvasGroup regalo5;
    public CanvasGroup regalo6;
    public CanvasGroup regalo7;
    public CanvasGroup regalo8;

    /// <summary>
    /// Blocks repeated TryEventRoll requests until something sets it back to false.
    /// </summary>
    public bool procesandoEventRoll = false;
    /// <summary>
    /// Nine tallies, one per reel symbol. The ints are added by value, so rew1–rew9 stay zero and
    /// only the list entries change.
    /// </summary>
    List<int> rew = new List<int>();
    int rew1 = 0;
    int rew2 = 0;
    int rew3 = 0;
    int rew4 = 0;
    int rew5 = 0;
    int rew6 = 0;
    int rew7 = 0;
    int rew8 = 0;
    int rew9 = 0;

    public Image traga1;
    public Image traga2;
    public Image traga3;
    /// <summary>
    /// Last symbol shown on each reel, written by StartTraga and read by ExecuteReward once all
    /// reels have stopped.
    /// </summary>
    int r1;
    int r2;
    int r3;

    public void CheatChr(int i)
    {
        // Adds to both the spendable count and the running total, then refreshes the labels; a
        // negative i lowers both.
        sdb.ChristSaveList[0].PRESENTS += i;
        sdb.ChristSaveList[0].PRESENTS_TOTAL += i;
        UdpateElfStats();
    }

    private void Awake()
    {
        // Every dependency comes from the object named "Scripts"; if it is missing, Find returns
        // null and the first GetComponent call throws.
        GameObject scripts = GameObject.Find("Scripts");
        play = scripts.GetComponent<PlayFabConnect>();
        u = scripts.GetComponent<Utilities>();
        sdb = scripts.GetComponent<StaticDataBase>();
        bn = scripts.GetComponent<BigNumbers>();
        but = scripts.GetComponent<ButtonsFunctions>();
        ch = scripts.GetComponent<Chests>();
        l = scripts.GetComponent<Levels>();

        // Fills the list with nine zeros so that rew[0]..rew[8] exist before the first roll.
        rew.Add(rew1);
        rew.Add(rew2);
        rew.Add(rew3);
        rew.Add(rew4);
        rew.Add(rew5);
        rew.Add(rew6);
        rew.Add(rew7);
        rew.Add(rew8);
        rew.Add(rew9);
    }

    private void Start()
    {
        StartCoroutine(ElfStartWorking());
    }

    /// <summary>
    /// Runs once per frame for as long as elfsWorking stays true. One payout cycle lasts just over
    /// baseSpawnMax seconds, because the frame that pays does not add deltaTime.
    /// </summary>
    IEnumerator ElfStartWorking()
    {
        while (elfsWorking)
        {
            if (baseSpawnCurr <= baseSpawnMax)
            {
                baseSpawnCurr += Time.deltaTime;
            }
            else
            {
                // For example, 4 elves pay 12 presents per cycle; with 0 elves the cycle still
                // runs but adds nothing.
                int bonus = sdb.ChristSaveList[0].ELFS * 3;
                sdb.ChristSaveList[0].PRESENTS += bonus;
                sdb.ChristSaveList[0].PRESENTS_TOTAL += bonus;
                UdpateElfStats();
                baseSpawnCurr = 0;
            }
            // Drives the radial fill from 0 to about 1 across each cycle, then snaps back to 0
            // after a payout.
            elfImage.fillAmount = baseSpawnCurr / baseSpawnMax;
            yield return null;
        }
    }

    public void UdpateElfStats()
    {
        regalosUI.text = bn.miles(sdb.ChristSaveList[0].PRESENTS);
        elfStats.text = "Elves working: " + bn.miles(sdb.ChristSaveList[0].ELFS) + 
            "\nPresents/10s: " + bn.miles(sdb.ChristSaveList[0].ELFS * 3) +
            "\nPresents: " + bn.miles(sdb.ChristSaveList[0].PRESENTS);

        // The bars and tier states are only refreshed while the event panel's group is fully
        // visible.
        if(but.christmasCG.alpha == 1)
        {
            // With PRESENTS_TOTAL = 25000, bar 1 reads 0.5 and bar 2 reads 0.025. Both divide the
            // lifetime total, not the current PRESENTS.
            chrBar1.fillAmount = (float)(sdb.ChristSaveList[0].PRESENTS_TOTAL / reg4);
            chrBar2.fillAmount = (float)(sdb.ChristSaveList[0].PRESENTS_TOTAL / reg8);
            UpdateAlphas();
        }
    }

    public void UpdateAlphas()
    {
        // Once the second bar's group is raised to alpha 1, this method never lowers it again.
        if(sdb.ChristSaveList[0].PRESENTS_TOTAL >= reg4)
        {
            if(chrBarCG2.alpha == 0)
            {
                u.ChangeCG(chrBarCG2, 1, true, true);
            }
        }

        // Each tier below its threshold is left untouched. At or above it, an unclaimed tier (REW
        // flag 0) gets ChangeCG(…, 1, true, true) and a claimed one gets ChangeCG(…, 0.5f, false,
        // false). For example, 9000 presents affects tiers 1 and 2 only.
        if (sdb.ChristSaveList[0].PRESENTS >= reg1)
        {
            if(sdb.ChristSaveList[0].REW_1 == 0)
            {
                u.ChangeCG(regalo1, 1, true, true);
            }
            else
            {
                u.ChangeCG(regalo1, 0.5f, false, false);
            }
        }

        if (sdb.ChristSaveList[0].PRESENTS >= reg2)
        {
            if (sdb.ChristSaveList[0].REW_2 == 0)
            {
                u.ChangeCG(regalo2, 1, true, true);
            }
            else
            {
                u.ChangeCG(regalo2, 0.5f, false, false);
            }
        }

        if (sdb.ChristSaveList[0].PRESENTS >= reg3)
        {
            if (sdb.ChristSaveList[0].REW_3 == 0)
            {
                u.ChangeCG(regalo3, 1, true, true);
            }
            else
            {
                u.ChangeCG(regalo3, 0.5f, false, false);
            }
        }

        if (sdb.ChristSaveList[0].PRESENTS >= reg4)
        {
            if (sdb.ChristSaveList[0].REW_4 == 0)
            {
                u.ChangeCG(regalo4, 1, true, true);
            }
            else
            {
                u.ChangeCG(regalo4, 0.5f, false, false);
            }
        }

        if (sdb.ChristSaveList[0].PRESENTS >= reg5)
        {
            if (sdb.ChristSaveList[0].REW_5 == 0)
            {
                u.ChangeCG(regalo5, 1, true, true);
            }
            else
            {
                u.ChangeCG(regalo5, 0.5f, false, false);
            }
        }

        if (sdb.ChristSaveList[0].PRESENTS >= reg6)
        {
            if (sdb.ChristSaveList[0].REW_6 == 0)
            {
                u.ChangeCG(regalo6, 1, true, true);
            }
            else
            {
                u.ChangeCG(regalo6, 0.5f, false, false);
            }
        }

        if (sdb.ChristSaveList[0].PRESENTS >= reg7)
        {
            if (sdb.ChristSaveList[0].REW_7 == 0)
            {
                u.ChangeCG(regalo7, 1, true, true);
            }
            else
            {
                u.ChangeCG(regalo7, 0.5f, false, false);
            }
        }

        if (sdb.ChristSaveList[0].PRESENTS >= reg8)
        {
            if (sdb.ChristSaveList[0].REW_8 == 0)
            {
                u.ChangeCG(regalo8, 1, true, true);
            }
            else
            {
                u.ChangeCG(regalo8, 0.5f, false, false);
            }
        }
    }

    /// <summary>
    /// Does not check PRESENTS or deduct any presents itself; it only refuses a tier whose REW flag
    /// is already 1. Values of i outside 1–8 do nothing.
    /// </summary>
    public void ClaimRewardElf(int i)
    {
        // Runs before the flag changes, so tier states reflect the counts before this claim; the
        // refresh after the claim goes through UdpateElfStats, which only updates tiers while the
        // panel is fully visible.
        UpdateAlphas();
        switch (i)
        {
            case 1:
                if(sdb.ChristSaveList[0].REW_1 == 0)
                {
                    ch.SpawnChest(52, 11, 57, "What is inside!?", "You got a <color=#67FF4F>Lambda</color> Pin!");
                    sdb.ChristSaveList[0].REW_1 = 1;
                    // Each claim raises the elf count by one, so it adds three presents to every
                    // later payout cycle.
                    sdb.ChristSaveList[0].ELFS++;
                    UdpateElfStats();
                }
                break;
            case 2:
                if (sdb.ChristSaveList[0].REW_2 == 0)
                {
                    ch.SpawnChest(53, 12, 56, "What is inside!?", "You got a <color=#67FF4F>S-Square</color> Pin!");
                    sdb.ChristSaveList[0].REW_2 = 1;
                    sdb.ChristSaveList[0].ELFS++;
                    UdpateElfStats();
                }
                break;
            case 3:
                if (sdb.ChristSaveList[0].REW_3 == 0)
                {
                    ch.SpawnChest(54, 10, 55, "What is inside!?", "You got a <color=#67FF4F>Discharge</color> Pin!");
                    sdb.ChristSaveList[0].REW_3 = 1;
                    sdb.ChristSaveList[0].ELFS++;
                    UdpateElfStats();
                }
                break;
            case 4:
                if (sdb.ChristSaveList[0].REW_4 == 0)
                {
                    ch.SpawnChest(55, 13, 54, "What is inside!?", "You got an <color=#67FF4F>E-VM</color> Pin!");
                    sdb.ChristSaveList[0].REW_4 = 1;
                    sdb.ChristSaveList[0].ELFS++;
                    UdpateElfStats();
                }
                break;
            case 5:
                if (sdb.ChristSaveList[0].REW_5 == 0)
                {
                    ch.SpawnChest(56, 11, 53, "What is inside!?", "You got a <color=#67FF4F>BoB v2</color> Pin!");
                    sdb.ChristSaveList[0].REW_5 = 1;
                    sdb.ChristSaveList[0].ELFS++;
                    UdpateElfStats();
                }
                break;
            case 6:
                if (sdb.ChristSaveList[0].REW_6 == 0)
                {
                    ch.SpawnChest(57, 12, 52, "What is inside!?", "You got a <color=#67FF4F>Plasma Sword</color> Pin!");
                    sdb.ChristSaveList[0].REW_6 = 1;
                    sdb.ChristSaveList[0].ELFS++;
                    UdpateElfStats();
                }
                break;
            case 7:
                if (sdb.ChristSaveList[0].REW_7 == 0)
                {
                    ch.SpawnChest(58, 10, 51, "What is inside!?", "You got an <color=#67FF4F>Ice Shuriken</color> Pin!");
                    sdb.ChristSaveList[0].REW_7 = 1;
                    sdb.ChristSaveList[0].ELFS++;
                    UdpateElfStats();
                }
                break;
            case 8:
                if (sdb.ChristSaveList[0].REW_8 == 0)
                {
                    ch.SpawnChest(59, 13, 50, "What is inside!?", "You got a <color=#67FF4F>Junk</color> Pin!");
                    sdb.ChristSaveList[0].REW_8 = 1;
                    sdb.ChristSaveList[0].ELFS++;
                    UdpateElfStats();
                }

                break;
        }
    }


    /// <summary>
    /// Clears the previous prize text and dims the roll button before the request is sent;
    /// procesandoEventRoll stays true after this method returns.
    /// </summary>
    public void TryEventRoll()
    {
        if (!procesandoEventRoll)
        {
            winText.text = "";
            u.ChangeCG(rollEventButtonCG, 0.5f, false, false);
            procesandoEventRoll = true;
            play.EventRoll(50);
        }
    }

    /// <summary>
    /// Resets all nine tallies so that a new spin counts only its own three symbols; ignored while
    /// a spin or its two-second cooldown is running.
    /// </summary>
    public void RollEvent()
    {
        if (!rolling)
        {
            for(int i = 0; i < rew.Count; i++)
            {
                rew[i] = 0;
            }
            InitMaquinaCR();
            buttonText.text = "WAIT";
        }
    }

    /// <summary>
    /// All three reels start in the same frame and then stop after different numbers of frames.
    /// </summary>
    void InitMaquinaCR()
    {
        if (!rolling)
        {
            rolling = true;
            christMaquinaCR1 = StartCoroutine(MaquinaCR1());
            christMaquinaCR2 = StartCoroutine(MaquinaCR2());
            christMaquinaCR3 = StartCoroutine(MaquinaCR3());
        }
    }

    /// <summary>
    /// Runs in the frame that reel 3 stops. Reels 1 and 2 stopped earlier, so r1–r3 hold final
    /// values.
    /// </summary>
    void ExecuteReward()
    {
        if (rolling)
        {
            // Invoke uses method names as strings, so renaming InvokedRollingOff or ProcessReward
            // breaks these calls without a compile error.
            Invoke("InvokedRollingOff", 2);
            // For example, reels 4, 6, 6 give rew[4] = 1 and rew[6] = 2. ProcessReward reads these
            // a second later, before the one-second-later unlock allows another reset.
            rew[r1]++;
            rew[r2]++;
            rew[r3]++;
            Invoke("ProcessReward", 1);
        }
    }

    void InvokedRollingOff()
    {
        rolling = false;
        buttonText.text = "READY";
        u.ChangeCG(rollEventButtonCG, 1, true, true);
    }

    /// <summary>
    /// totalTime never changes, so the loop condition stays true and the loop ends only through
    /// StopCoroutine.
    /// </summary>
    IEnumerator MaquinaCR1()
    {
        float duration = 0.1f;
        float totalTime = 0;
        int reps = 0;
        while (totalTime <= duration)
        {
            StartTraga(1);
            reps++;
            // On the 21st frame reps becomes 21, StopCoroutine is called, and the reel keeps the
            // symbol it just drew.
            if(reps > 20)
            {
                StopCoroutine(christMaquinaCR1);
            }
            yield return null;
        }
    }

    IEnumerator MaquinaCR2()
    {
        float duration = 0.1f;
        float totalTime = 0;
        int reps = 0;
        while (totalTime <= duration)
        {
            StartTraga(2);
            reps++;
            if (reps > 40)
            {
                StopCoroutine(christMaquinaCR2);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Stops after 81 frames, the longest of the three reels, which is why it alone triggers the
    /// payout; if another reel ran longer, its symbol could still change after scoring.
    /// </summary>
    IEnumerator MaquinaCR3()
    {
        float duration = 0.1f;
        float totalTime = 0;
        int reps = 0;
        while (totalTime <= duration)
        {
            StartTraga(3);
            reps++;
            if (reps > 80)
            {
                StopCoroutine(christMaquinaCR3);
                // Called from inside the stopping coroutine; ExecuteReward runs before the yield,
                // so it runs exactly once.
                ExecuteReward();
            }
            yield return null;
        }
    }

    /// <summary>
    /// Values of r other than 1–3 change nothing.
    /// </summary>
    public void StartTraga(int r)
    {
        if (r == 1)
        {
            // The integer form of Random.Range excludes its upper bound, so each reel lands on
            // 0–8, matching the nine tallies.
            r1 = UnityEngine.Random.Range(0, 9);
            traga1.sprite = navSprites[r1];
        }

        if (r == 2)
        {
            r2 = UnityEngine.Random.Range(0, 9);
            traga2.sprite = navSprites[r2];
        }

        if (r == 3)
        {
            r3 = UnityEngine.Random.Range(0, 9);
            traga3.sprite = navSprites[r3];
        }
    }

    /// <summary>
    /// Every spin pays 25 presents first, then at most one chest, because the chain stops at the
    /// first match.
    /// </summary>
    void ProcessReward()
    {
        sdb.ChristSaveList[0].PRESENTS += 25;
        sdb.ChristSaveList[0].PRESENTS_TOTAL += 25;
        UdpateElfStats();

        // Triples are checked first, then two mixed combinations, then pairs, then three sets of
        // three different symbols. For example, a 2, 2, 2 spin hits rew[2] == 3 and shows the
        // five-elf prize.
        if (rew[0] == 3)
        {
            ch.SpawnChest(100, 12, 59, "What is inside!?", "You got <color=#67FF4F>10,000 Clay</color>!");
            winText.text = "You got 10k Clay!";
        }
        else if (rew[1] == 3)
        {
            ch.SpawnChest(101, 12, 60, "What is inside!?", "You got <color=#67FF4F>10,000 Presents</color>!");
            winText.text = "You got 10k Presents!";
        }
        else if (rew[2] == 3)
        {
            ch.SpawnChest(102, 12, 48, "What is inside!?", "You got <color=#67FF4F>5 Elves</color>!");
            winText.text = "You got 5 Elves!";
        }
        else if (rew[3] == 3)
        {
            ch.SpawnChest(103, 12, 61, "What is inside!?", "You got a <color=#67FF4F>Hot Sword</color> Pin!");
            winText.text = "You got a Hot Sword!";
        }
        else if (rew[4] == 3)
        {
            ch.SpawnChest(104, 12, 62, "What is inside!?", "You got <color=#67FF4F>6,000 Snow</color>!");
            winText.text = "You got 6,000 Snow!";
        }
        else if (rew[5] == 3)
        {
            ch.SpawnChest(105, 12, 63, "What is inside!?", "You got <color=#67FF4F>500 Crysblood</color>!");
            winText.text = "You got 500 Crysblood!";
        }
        else if (rew[6] == 3)
        {
            ch.SpawnChest(106, 12, 64, "What is inside!?", "You got <color=#67FF4F>5,000 Ice</color>!");
            winText.text = "You got 5,000 Ice!";
        }
        else if (rew[7] == 3)
        {
            ch.SpawnChest(107, 12, 65, "What is inside!?", "You got a <color=#67FF4F>Theta</color> Pin!");
            winText.text = "You got a Theta Pin!";
        }
        else if (rew[8] == 3)
        {
            ch.SpawnChest(108, 12, 66, "What is inside!?", "You got an <color=#67FF4F>E2MD</color> Pin!");
            winText.text = "You got an E2MD Pin!";
        }

        else if (rew[4] == 1 && rew[6] == 2)
        {
            // One 4 with two 6s is checked here, before the plain rew[6] == 2 pair below, so this
            // prize replaces the 500 Ice one. Likewise two 3s with one 7 replaces the Delta pair.
            ch.SpawnChest(120, 12, 62, "What is inside!?", "You got <color=#67FF4F>1,000 Snow and Ice</color>!");
            winText.text = "You got 1,000 Snow and Ice!";
        }
        else if (rew[3] == 2 && rew[7] == 1)
        {
            ch.SpawnChest(121, 12, 70, "What is inside!?", "You got an <color=#67FF4F>EM</color> Pin!");
            winText.text = "You got an EM Pin!";
        }

        else if (rew[0] == 2)
        {
            // Pairs apply when the third symbol is not part of any earlier combination; for
            // example, 0, 0, 5 gives rew[0] == 2 and the 1,000 Clay prize.
            ch.SpawnChest(109, 12, 59, "What is inside!?", "You got <color=#67FF4F>1,000 Clay</color>!");
            winText.text = "You got 1,000 Clay!";
        }
        else if (rew[1] == 2)
        {
            ch.SpawnChest(110, 12, 60, "What is inside!?", "You got <color=#67FF4F>1,000 Presents</color>!");
            winText.text = "You got 1,000 Presents!";
        }
        else if (rew[2] == 2)
        {
            ch.SpawnChest(111, 12, 48, "What is inside!?", "You got an <color=#67FF4F>Elf</color>!");
            winText.text = "You got 1 Elf!";
        }
        else if (rew[3] == 2)
        {
            ch.SpawnChest(112, 12, 67, "What is inside!?", "You got a <color=#67FF4F>Delta</color> Pin!");
            winText.text = "You got a Delta Pin!";
        }
        else if (rew[4] == 2)
        {
            ch.SpawnChest(113, 12, 62, "What is inside!?", "You got <color=#67FF4F>600 Snow</color>!");
            winText.text = "You got 600 Snow!";
        }
        else if (rew[5] == 2)
        {
            ch.SpawnChest(114, 12, 63, "What is inside!?", "You got <color=#67FF4F>100 Crysblood</color>!");
            winText.text = "You got 100 Crysblood!";
        }
        else if (rew[6] == 2)
        {
            ch.SpawnChest(115, 12, 64, "What is inside!?", "You got <color=#67FF4F>500 Ice</color>!");
            winText.text = "You got 500 Ice!";
        }
        else if (rew[7] == 2)
        {
            ch.SpawnChest(116, 12, 68, "What is inside!?", "You got a <color=#67FF4F>Gamma</color> Pin!");
            winText.text = "You got a Gamma Pin!";
        }
        else if (rew[8] == 2)
        {
            ch.SpawnChest(117, 12, 69, "What is inside!?", "You got an <color=#67FF4F>ELX</color> Pin!");
            winText.text = "You got an ELX!";
        }

        else if (rew[0] == 1 && rew[5] == 1 && rew[8] == 1)
        {
            // For example, symbols 0, 5 and 8 in any reel order set those three tallies to 1.
            // Three different symbols outside the two listed sets match nothing, so only the 25
            // presents apply and winText stays empty.
            ch.SpawnChest(118, 12, 9, "What is inside!?", "You got a <color=#67FF4F>P-Square</color> Pin!");
            winText.text = "You got a P-Square Pin!";
        }
        else if (rew[1] == 1 && rew[2] == 1 && rew[7] == 1)
        {
            ch.SpawnChest(119, 12, 60, "What is inside!?", "You got <color=#67FF4F>3,000 Presents</color>!");
            winText.text = "You got 3,000 Presents!";
        }
    }
}
