/*
 * Runs a boss encounter whose stage is saved under saveKey in Data.screenInfo: 0 before the fight,
 * 1 once the attackers are in place, and 2 when all defenders are dead. GameStart rebuilds the
 * stage from that value after Start has registered the object with GameManage. ReadyToFight moves
 * each attacker to the point at its own index and enables the point triggers. ScreenBossCollider
 * then calls ReadyToTurn per arrival, and once all have arrived BossRectToFight makes the
 * defenders vulnerable. Each defender death reaches DefenderDeath through ScreenBossDefender.
 */
using UnityEngine;

public class ScreenBossMono : MonoBehaviour
{
    public string[] layers = { "boss" };
    //保存开关状态键
    public string saveKey = "boss";
    //BOSS可击破部位传递信息
    public string eventTrigger;

    //转身攻击者
    public GameObject[] attackers;
    //攻击者转身至防御者的点
    public Transform[] points;
    //防御者
    public GameObject[] defenders;

    int defCount, atkCount;

    Transform bossMesh;
    GameObject bossEffect;

    void Start()
    {
        GameManage managed = Data.ScreenBase.GetComponent<GameManage>();
        managed.AddGamesStart(this.gameObject);
        bossMesh = transform.Find("bossMesh");
        // Child objects named bossMesh and bossEffect must exist under this object.
        bossEffect = transform.Find("bossEffect").gameObject;
        this.enabled = false;
    }

    void GameStart()
    {
        Data.screenInfo.AddScreenKey(saveKey);
        int boss = Data.screenInfo.GetInt(saveKey);

        switch (boss)
        {
            case 0:
                SphereCollider collider = bossMesh.GetComponent<SphereCollider>();
                collider.enabled = true;

                // Stage 0 keeps the defenders invulnerable and unable to attack until
                // BossRectToFight runs.
                DefendersBase();
                DefendersBool(true);
                break;
            case 1:
                DefendersBase();
                AttackerWalkable(layers);
                bossEffect.particleSystem.Play();
                break;
            case 2:
                Destroy(this.gameObject);
                break;
        }
    }

    //命令转向target
    public void ReadyToFight()
    {
        Data.stopCtrl = true;
        for (int i = 0; i < attackers.Length; i++)
        {
            // A destroyed attacker counts as arrived, so if none remain the fight starts at once.
            if (!attackers[i]) { atkCount++; continue; }
            UnitOrder.OrderMoveToLoc(attackers[i], points[i].position, 0.25f);
        }

        for (int i = 0; i < points.Length; i++)
        {
            points[i].GetComponent<SphereCollider>().enabled = true;
        }

        if (atkCount == attackers.Length)
        {
            Data.stopCtrl = false;
            BossRectToFight();
        }
    }

    public void ReadyToTurn(GameObject unit)
    {
        atkCount++;
        UnitOrder.OrderTurnTarget(unit, defenders[0].transform, 0.25f);
        if (atkCount == attackers.Length)
        {
            Data.stopCtrl = false;
            BossRectToFight();
        }
    }

    //命令回复转向合上边界 ‘BossRect’
    public void BossRectToFight()
    {
        Data.screenInfo.SetInt(saveKey, 1);
        AttackerWalkable(layers);
        DefendersBool(false);
    }

    //自动设置攻击者类型
    void AttackerWalkable(string[] walkable)
    {
        foreach (var attacker in attackers)
        {
            if (!attacker) continue;
            NavMeshAgent nav = attacker.GetComponent<NavMeshAgent>();
            nav.walkableMask = Data.WalkableMaskFromNames(walkable);
        }
    }

    //分离模块+死亡通知
    public void DefenderDeath()
    {
        // defCount counts only defenders alive at GameStart; for example, three defenders with one
        // already dead need two deaths.
        defCount--;
        if (defCount == 0)
        {
            DeleteBossRect();
            AttackerWalkable(Data.walkable);
            Data.screenInfo.SetInt(saveKey, 2);
        }
    }

    void DeleteBossRect()
    {
        bossEffect.particleSystem.Stop();
        // Once the effect stops, the boss object gets an AutoDestroyTime with deleteTime 5.
        AutoDestroyTime auto = this.gameObject.AddComponent<AutoDestroyTime>();
        auto.deleteTime = 5.0f;
    }

    void DefendersBase()
    {
        State state;
        foreach (var defend in defenders)
        {
            if (!defend) continue;
            state = defend.GetComponent<State>();
            if (state.IsDead) continue;
            defCount++;
            ScreenBossDefender minon = state.triggerCtrl.gameObject.AddComponent<ScreenBossDefender>();
            minon.Mono = this;
        }
    }

    void DefendersBool(bool info)
    {
        State state;
        foreach (var defend in defenders)
        {
            if (!defend) continue;
            state = defend.GetComponent<State>();
            if (state.IsDead) continue;
            state.IsUnrivaled = info;
            state.IsNoAtk = info;
        }
    }
}
