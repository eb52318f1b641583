/*
 * Resets kill counts and crafting state in the sdb lists, then refreshes the level display and
 * spawn bar. Component references are looked up on the "Scripts" GameObject in Awake, so
 * ExecutePrestige must not run before Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PrestigeLogic : MonoBehaviour
{
    private Main m;
    private SpawnBalls spawn;
    private StaticDataBase sdb;
    private FormationsLogic fLogic;
    private Levels levels;
    private CraftLogic craftLogic;
    private SacrificeLogic sacrificeLogic;
    private ButtonsFunctions butt;

    private void Awake()
    {
        GameObject sc = GameObject.Find("Scripts");
        m = sc.GetComponent<Main>();
        spawn = sc.GetComponent<SpawnBalls>();
        sdb = sc.GetComponent<StaticDataBase>();
        fLogic = sc.GetComponent<FormationsLogic>();
        levels = sc.GetComponent<Levels>();
        craftLogic = sc.GetComponent<CraftLogic>();
        sacrificeLogic = sc.GetComponent<SacrificeLogic>();
        butt = sc.GetComponent<ButtonsFunctions>();

    }

    /// <summary>
    /// Menus close first, and the data resets run before the levels and spawn refresh calls so
    /// those read the zeroed values.
    /// </summary>
    public void ExecutePrestige()
    {
        butt.CerrarMenus();
        ResetMonstersKill();
        StopAllCrafts();
        levels.UpdateText();
        levels.UpdateMobStats();
        levels.UpdateMonsterHP();
        levels.UpdateMonsterImg();
        levels.CheckNextPrevButtons();
        spawn.UpdateSpawnBar();
    }

    /// <summary>
    /// Clears every craft's running flag, finish time and completion count. craftSim is zeroed
    /// inside the loop, so it stays unchanged when the list is empty.
    /// </summary>
    private void StopAllCrafts()
    {
        foreach (CraftsDataSave c in sdb.CraftsDataSaveList)
        {
            c.IS_CRAFTING = false;
            c.FINISH_TIME = 0;
            craftLogic.craftSim = 0;
            c.TIMES_COMPLETED = 0;
        }
    }

    /// <summary>
    /// Zeroes MATADOS on every kill record.
    /// </summary>
    private void ResetMonstersKill()
    {
        foreach (MobsKills kills in sdb.KillsList)
        {
            kills.MATADOS = 0;
        }
    }
}
