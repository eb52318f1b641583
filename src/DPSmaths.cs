using System.Collections;
using UnityEngine;

// Charge per second: every hit adds to dmgTotal; once a second the average since the last reset
// shows in Main.DPStext and the best one is kept in TOP_CPS.
public class DPSmaths : MonoBehaviour
{
    private Main main;
    private BigNumbers bn;

    public double dmgTotal;
    public double multiplicador = 1;
    private double listStep = 0;
    private float totalTime;
    private float duration = 1f;

    void Awake()
    {
        GameObject scriptObject = GameObject.Find("Scripts");
        main = scriptObject.GetComponent<Main>();
        bn = scriptObject.GetComponent<BigNumbers>();
    }

    void Start()
    {
        StartCoroutine(CPScorr());
    }

    private IEnumerator CPScorr()
    {
        totalTime = 0.0f;

        while (totalTime <= duration)
        {
            totalTime += Time.deltaTime;

            if (totalTime >= duration)
            {
                listStep = listStep + 1;
                double cps = dmgTotal / listStep;
                if (cps > main.GameDataList[0].TOP_CPS) main.GameDataList[0].TOP_CPS = cps;
                main.DPStext.text = "CPS: " + bn.Double2dec(cps);
                totalTime = 0;
            }

            yield return null;
        }
    }

    // The formation changed: start the average again.
    public void ResetCPS()
    {
        dmgTotal = 0;
        listStep = 0;
    }
}
