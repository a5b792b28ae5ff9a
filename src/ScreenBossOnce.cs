/*
 * Runs a boss encounter that happens once per save, keeping its progress under saveKey in
 * Data.screenInfo: 0 not started, 1 opened, 2 finished. At game start a stored 1 reopens the fight
 * and a stored 2 removes the object. Opening hooks a ScreenBossOnceDef onto each living defender,
 * and every death calls DefenderDeath. When the count reaches zero, BossOnceClose restores the
 * attackers' walkable mask and stores 2.
 */
using UnityEngine;

public class ScreenBossOnce : MonoBehaviour
{
    public string saveKey = "bo";
    public string[] layers = { "boss" };
    public string rayLayer;
    public GameObject[] attackers;
    public GameObject[] defenders;
    GameObject bossEffect;
    int defCount, saveData;

    //--------------------------------------
    public void BossOnceStart()
    {
        Data.screenInfo.AddScreenKey(saveKey);//暂存ScreenData
        saveData = Data.screenInfo.GetInt(saveKey);

        switch (saveData)
        {
            case 1:
                BossOnceOpen();
                break;
            case 2:
                Destroy(gameObject);
                break;
        }
    }//***

    //--------------------------------------
    public void BossOnceOpen()
    {
        if (saveData == 0)//记录开启
        {
            Data.screenInfo.SetInt(saveKey, 1);
        }

        bossEffect = transform.Find("bossEffect").gameObject;

        foreach (GameObject gb in defenders)//设置死亡事件
        {
            if (!gb) continue;

            State state = gb.GetComponent<State>();
            if (state.IsDead) continue;
            // Counts only defenders that exist and are alive, so defenders that are already dead
            // do not hold the fight open.
            defCount++;

            ScreenBossOnceDef comp = state.triggerCtrl.gameObject.AddComponent<ScreenBossOnceDef>();
            comp.Mono = this;
        }

        if (defCount > 0)
        {
            AttackerWalkable(layers);
            bossEffect.particleSystem.Play();
        }
        else
        {
            Destroy(gameObject);
        }
    }//***

    //--------------------------------------
    public void DefenderDeath()
    {
        defCount--;
        if (defCount == 0)
        {
            BossOnceClose();
        }
    }//***

    //--------------------------------------
    public void BossOnceClose()
    {
        AttackerWalkable(Data.walkable);
        bossEffect.particleSystem.Stop();
        Data.screenInfo.SetInt(saveKey, 2); //记录Once结束
        // Removes only this component, leaving the object and its boss effect in the scene.
        Destroy(this);
    }//***

    //--------------------------------------
    void AttackerWalkable(string[] walkable)
    {
        foreach (GameObject gb in attackers)
        {
            if (!gb) continue;

            NavMeshAgent nav = gb.GetComponent<NavMeshAgent>();
            nav.walkableMask = Data.WalkableMaskFromNames(walkable);
        }
    }//***
}
