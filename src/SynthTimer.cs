/*
 * Drives one synthesis machine: while cells are loaded, a coroutine adds experience to the
 * machine's save entry each 0.1 s of frame time, levels it up and updates its bar, percentage and
 * time-to-level texts. Levels follow a quadratic curve, where reaching level n+1 takes
 * factor·n·(n+1) experience; UpdatePinLevel inverts it, and UpdateExpTNL and UpdateExpPREV give
 * the current level's bounds. UpdateAll must run after pinData is set, because it copies
 * pinData.FACTOR into factor. AddCells and QuitarCells move cells between SynthLogic's free pool
 * and this machine, starting or stopping the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SynthTimer : MonoBehaviour
{
    private StaticDataBase sdb;
    private BigNumbers bn;
    private SynthLogic syn;
    private SpawnBalls spawn;
    private Main m;
    private Season season;
    private DeriumShop der;
    private ButtonsFunctions but;
    private Trophies trop;

    public PinsTunedSaveData pinData;

    /// <summary>
    /// Handle of the tick coroutine, kept so QuitarCells can stop it.
    /// </summary>
    public Coroutine tickCR;

    [SerializeField]
    public double factor = 500d, expPerCell = 0.001;
    public int selectedPin;
    [HideInInspector]
    public int level = 1;
    public double expTNL;
    [HideInInspector]
    public double expPREV;
    [HideInInspector]
    public int machineIndex;

    public GameObject aroQuieto, aroMoviendo, rayoMoviendo;

    public Image barra;
    float duration;
    public float totalTime;
    public Text levelT;
    public Text cellsT;
    public Text pcT;
    /// <summary>
    /// True from StartTimer until QuitarCells empties the machine.
    /// </summary>
    public bool working;
    public double XP;
    private double cellsToAdd;

    private double timeLeft; //en segundos
    public Text machinetTimeTT;
    public Text reacTxt;

    void Awake()
    {
        var x = GameObject.Find("Scripts");
        sdb = x.GetComponent<StaticDataBase>();
        bn = x.GetComponent<BigNumbers>();
        syn = x.GetComponent<SynthLogic>();
        spawn = x.GetComponent<SpawnBalls>();
        m = x.GetComponent<Main>();
        season = x.GetComponent<Season>();
        der = x.GetComponent<DeriumShop>();
        but = x.GetComponent<ButtonsFunctions>();
        trop = x.GetComponent<Trophies>();
    }

    public void StartTimer()
    {
        // The callers in these files call this only for an idle machine.
        working = true;
        UpdateAll();
        tickCR = StartCoroutine(StartTicking());
    }

    IEnumerator StartTicking()
    {
        duration = 0.1f; // Tiempo en segundos que tendrá la barra alcanzar el 100% de llenado
        totalTime = 0f; // Tiempo en segundos desde que comenzó el "countdown"

        // totalTime is reset to 0 after each tick, so the loop never ends by itself; it runs until
        // QuitarCells stops the coroutine.
        while (totalTime <= duration)
        {
            totalTime += Time.deltaTime;
            // A tick fires once the summed frame time reaches 0.1 s; the reset drops any
            // remainder, so at most one tick happens per frame.
            if (totalTime >= duration)
            {
                //expPerCell * Cells = expPerSecond
                pinData.EXP += expPerCell * pinData.CELLS * season.cellsEfi * der.cellsBU * trop.bonusCellsEffi * syn.Active20();
                XP = pinData.EXP;
                // The progress text is refreshed only while the synthesis canvas group is fully
                // visible.
                if (but.synCG.alpha == 1)
                {
                    UpdateProgressText();
                }
                // One level-up is handled per tick: the prestige counters rise once by 1 +
                // bonusExtraLevels, even if UpdatePinLevel jumps several levels.
                if (pinData.EXP >= expTNL)
                {
                    m.GameDataList[0].PRES_LEVEL += 1 + trop.bonusExtraLevels;
                    m.GameDataList[0].PRES_LEVEL1 += 1 + trop.bonusExtraLevels;
                    UpdatePinLevel();
                    UpdateExpTNL();
                    UpdateExpPREV();
                    UpdateMachineLevel();
                    spawn.UpdatePinsStats();
                    MoveCellsToNext();

                }

                totalTime = 0f;
            }

            yield return null;
        }
    }

    public void MoveCellsToNext()
    {
    }

    public void UpdateProgressText()
    {
        // Fill is the share of the current level completed. Example with factor 500 at level 1:
        // expPREV 0, expTNL 1000 and EXP 250 give 0.25 and 25.
        barra.fillAmount = (float)((pinData.EXP - expPREV) / (expTNL - expPREV));

        double pc = ((pinData.EXP - expPREV) * 100) / (expTNL - expPREV);
        if (pc < 100)
        {
            pcT.text = bn.Double2dec(pc);
        }
        else
        {
            // Shown as 100 once the threshold is reached or passed.
            pcT.text = 100.ToString();
        }

        // Remaining experience divided by the per-second gain, which is the per-tick gain times 10
        // because ticks are 0.1 s apart.
        timeLeft = (expTNL - expPREV - (pinData.EXP - expPREV)) / (expPerCell * pinData.CELLS * season.cellsEfi * trop.bonusCellsEffi * 10d * der.cellsBU * syn.Active20());

        if (working)
        {
            machinetTimeTT.text = "Level up in " + Utilities.TimeFormatDHMS(timeLeft);
        }
        else
        {
            machinetTimeTT.text = "";
        }
    }

    public void UpdateAll()
    {
        // Must precede the level updates, since all three formulas use the factor copied here;
        // reacTxt shows FACTOR divided by 100.
        reacTxt.text = bn.Double2dec(pinData.FACTOR / 100d);
        factor = pinData.FACTOR;
        UpdatePinLevel();
        UpdateExpTNL();
        UpdateExpPREV();
    }

    double GetExp()
    {
        // Reads EXP from the first tuned entry whose LIST_ID equals selectedPin, not from pinData,
        // and returns 0 when none matches.
        double exp = 0;

        foreach (PinsTunedSaveData item in sdb.TunedSaveDataList)
        {
            if (item.LIST_ID == selectedPin)
            {
                exp = item.EXP;
                break;
            }
        }
        return exp;
    }

    public void UpdatePinLevel()
    {
        double factor = this.factor;
        double exp = GetExp();
        // Inverts EXP = f·(L−1)·L as L = floor((√(f² + 4f·EXP) − f) / 2f) + 1. Example: f 500 and
        // EXP 1000 give √2,250,000 = 1500, then (1500−500)/1000 = 1, so the level is 2.
        level = (int)System.Math.Floor((System.Math.Sqrt((System.Math.Pow(factor, 2) + (factor * 4 * exp))) - factor) / (factor * 2)) + 1;
    }

    public void UpdateExpTNL()
    {
        int level = this.level;
        int nextLevel = level + 1;
        double factor = this.factor;
        // Experience at which the current level ends; level 2 with factor 500 gives 500·2·3 =
        // 3000.
        expTNL = factor * level * nextLevel;
    }

    public void UpdateExpPREV()
    {
        int level = this.level - 1;
        int nextLevel = level + 1;
        double factor = this.factor;
        // Experience at which the current level began; level 1 gives 0.
        expPREV = factor * level * nextLevel;
    }

    public void AddCells()
    {
        if (syn.GetAvailableSouls() > 0)
        {
            if (cellsToAdd == 0)
            {
                if (syn.selectedAmount != "max")
                {
                    syn.GetCantidad();
                }
                else
                {
                    syn.GetAvailableSouls();
                }
                // Adds the selected amount, or all free cells if fewer are free; with 30 free and
                // "100" selected, 30 are added.
                if (syn.GetAvailableSouls() >= syn.GetCantidad())
                {
                    pinData.CELLS += syn.GetCantidad();
                }
                else
                {
                    pinData.CELLS += (syn.GetAvailableSouls());
                }

            }
            else
            {
                // A preset cellsToAdd is added as it is and reset to 0 at the end.
                pinData.CELLS += cellsToAdd;
            }

            syn.UpdateAllSoulsText();

            // Starts ticking and switches to the moving visuals when cells first arrive on an idle
            // machine.
            if (pinData.CELLS > 0 && !working)
            {
                StartTimer();
                aroQuieto.SetActive(false);
                aroMoviendo.SetActive(true);
                rayoMoviendo.SetActive(true);
            }
            UpdateMachineCells();
            // Any CELLS change can change which machines share the top count, so ACTIVE_MACHINES
            // is recomputed.
            syn.UpdateActiveMachines();
            cellsToAdd = 0;
        }
    }

    public void QuitarCells(bool isRemoveAll)
    {
        if (pinData.CELLS > 0)
        {
            double tomar = 0;
            if (syn.selectedAmount != "max")
            {
                tomar = syn.GetCantidad();
            }
            else
            {
                tomar = pinData.CELLS;
            }
            // With "max" selected or isRemoveAll true, the whole load is taken.
            if (isRemoveAll)
            {
                tomar = pinData.CELLS;
            }

            // Only a removal that leaves more than 0 keeps the machine working; taking as much as
            // or more than is loaded stops the coroutine and sets CELLS to 0, so 50 loaded with
            // "100" selected empties it.
            if (pinData.CELLS - tomar > 0)
            {
                pinData.CELLS -= tomar;
            }
            else
            {
                base.StopCoroutine(tickCR);
                aroQuieto.SetActive(true);
                aroMoviendo.SetActive(false);
                rayoMoviendo.SetActive(false);
                pinData.CELLS = 0;
                machinetTimeTT.text = "";
                working = false;
            }
            syn.UpdateAllSoulsText();
            UpdateMachineCells();
            syn.UpdateActiveMachines();
        }
    }

    public void UpdateMachineCells()
    {
        cellsT.text = bn.DoubleNoDec(pinData.CELLS);
    }

    public void UpdateMachineLevel()
    {
        levelT.text = "L " + bn.miles(level);
    }
}
