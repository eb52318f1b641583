/*
 * Counts a boss cooldown down frame by frame in a coroutine, writing the floored seconds left to
 * sdb.BossSaveList[id].RELOAD_TIME and the formatted time to the child "Time" label. When the
 * elapsed time reaches the duration, CompletedBossTimer clears the boss's IS_ON_CD flag, zeroes
 * RELOAD_TIME, shows the child "Fight" object and calls ShowBossRdyCG.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class BossTimer : MonoBehaviour
{
    private PlayFabConnect play;
    private CraftLogic craft;
    private StaticDataBase sdb;
    private Levels levels;
    private ButtonsFunctions buttons;
    private SaveLoad sl;
    private Main m;

    public double endTime;
    private float duration;
    private float totalTime;
    public int id;

    public TMP_Text timeTxt;
    private Coroutine co;

    private void Awake()
    {
        GameObject scripts = GameObject.Find("Scripts");
        play = scripts.GetComponent<PlayFabConnect>();
        craft = scripts.GetComponent<CraftLogic>();
        sdb = scripts.GetComponent<StaticDataBase>();
        levels = scripts.GetComponent<Levels>();
        buttons = scripts.GetComponent<ButtonsFunctions>();
        sl = scripts.GetComponent<SaveLoad>();
        m = scripts.GetComponent<Main>();
    }

    void Start()
    {
        timeTxt = this.gameObject.transform.Find("Time").GetComponent<TMP_Text>();
    }

    public void StartTimer(double t, double s)
    {
        co = StartCoroutine(StartBossCD(t, s));
    }

    private IEnumerator StartBossCD(double t, double s)
    {
        // t acts as the full cooldown and s as the seconds already elapsed: t = 60 and s = 50
        // leave about 10 seconds, counted down by Time.deltaTime each frame.
        duration = (float)t;
        // Time already past the full cooldown counts as the full cooldown, so the loop still runs
        // once and unlocks the boss.
        totalTime = System.Math.Min((float)s, duration);
        while (totalTime <= duration)
        {
            totalTime += Time.deltaTime;
            float timeLeft = duration - totalTime;
            // On the final frame timeLeft can drop below zero and floor to -1, but
            // CompletedBossTimer runs later in the same pass and sets RELOAD_TIME to 0.
            sdb.BossSaveList[id].RELOAD_TIME = Mathf.Floor(timeLeft);
            timeTxt.text = Utilities.TimeFormatHMS(timeLeft);
            if (totalTime >= duration)
            {
                CompletedBossTimer();
                StopCoroutine(co);
            }
            yield return null;
        }
    }

    private void CompletedBossTimer() 
    {
        buttons.ShowBossRdyCG();
        timeTxt.text = "READY!";
        this.gameObject.transform.Find("Fight").gameObject.SetActive(true);
        sdb.BossSaveList[id].IS_ON_CD = false;
        sdb.BossSaveList[id].RELOAD_TIME = 0;
    }

}
