/*
 * Casting places a summoned building at the chosen point, and it produces short-lived units until
 * it dies. BarrackWarrior resolves level values from its lists, adds any SkillAddition bonus to
 * the explosion damage and attaches BarrackWarriorUnit to the new building. That component spawns
 * one unit per interval near the building, makes it follow the building and gives it a
 * BarrackWarriorBomb. The bomb registers on its unit's death event. When that event fires, it
 * damages every unit in range with the targeting and damage types copied from the skill at cast
 * time.
 */
using UnitSpace;
using UnityEngine;

public class BarrackWarrior : MonoBehaviour {
    public string fileName = "HeroActive";
    public int desIndex = 63;
    // PARAMETER
    // ADDITION
    public int curParms = 0;
    /// <summary>
    /// addKey 6 matches dataKey, so the SkillAddition bonus lands on the explosion damage.
    /// </summary>
    public int addKey = 6;
    public int maxParms = 4;
    public bool isSubjoin = false;
    public int subjoinParms = 0;
    // TECHNICAL
    public string buildName = "蜘蛛营地";  // 召唤营地名称
    public string summonName = "机械蜘蛛"; // 召唤物体类型
    private float delayTime = 0;           // 召唤等待时间
    private float interval = 0;            // 兵种召唤间隔
    private float hp = 0;                  // 兵种体力
    private float atk = 0;                 // 兵种攻击力
    private float lastTime = 0;            // 兵种持续时间
    private float range = 0;               // 兵种自爆范围
    private float data = 0;                // 兵种自爆伤害
    // RANGE
    public int delayTimeKey = 0;
    public int distanceKey = 0;
    private float distance = 0;
    // SHOW
    public float[] delayTimeList = { 45f, 45f, 45f, 45f, 45f };
    public int intervalKey = 1;
    public float[] intervalList = { 4f, 3.5f, 3f, 2.5f, 2f };
    public int hpKey = 2;
    public float[] hpList = { 100f, 150f, 200f, 250f, 300f };
    public int atkKey = 3;
    public float[] atkList = { 20f, 30f, 40f, 50f, 60f };
    public int lastTimeKey = 4;
    public float[] lastTimeList = { 10f, 10f, 10f, 10f, 10f };
    public int rangeKey = 5;
    public float[] rangeList = { 150f, 150f, 150f, 150f, 150f };
    public int dataKey = 6;
    public float[] dataList = { 50f, 75f, 100f, 125f, 150f };
    public float[] distanceList = { 350f, 350f, 350f, 350f, 350f };

    /**********/
    // FIRST: 在技能物体上添加技能组件
    // SECOND: 对应的参数赋值，设置注释说明
    // THIRD: 根据需要替换系统函数
    // LAST: 在对应的目录下添加提示文档
    // [技能名称 固定表达]

    // 法术 - 施放
    public void SpellSpecialSkillEffect(GameObject unit) {
        State state = unit.GetComponent<State>();
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        AssignSpeSkillParms();

        // Only the explosion damage gets the bonus; hp, atk and the timings come straight from the
        // lists.
        float specialData = data;
        SkillAddition skillAddition = GetComponent<SkillAddition>();
        if (skillAddition) {
            specialData += skillAddition.AddData(state, addKey);
        }

        // The building is placed from the caster's position and the skill's spell point, and its
        // facing copies the caster's y rotation.
        Vector3 birthPoint = Data.ApplyForPoint(unit.transform.position, skillInfo.spellPoint);
        GameObject newBuilding = Unit.SummonBuilding(
            buildName, state.playerId, birthPoint,
            state.transform.eulerAngles.y, delayTime
        );
        // The component is added to the new building itself, so it lives on that object.
        BarrackWarriorUnit mono = newBuilding.AddComponent<BarrackWarriorUnit>();
        mono.BaseData(gameObject, newBuilding, summonName, interval, lastTime, hp, atk, range, specialData);
    }

    // 主动 - 激活
    private void AddSpecialInitiative(GameObject unit) {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellTarget spellTarget = GetComponent<SpellTarget>();
        skillInfo.unitType = spellTarget.unitType;
        skillInfo.relaType = spellTarget.relaType;
        skillInfo.spellType = spellTarget.spellType;

        AssignSpeSkillParms();
    }

    /***INCOMMON***/
    // 附加 - 强制设置等级
    private void SubjoinParms(int level) {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }
    // 武功秘籍 - 学习技能
    private void AssignSpeSkill() {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        if (!skillInfo.skillActive) {
            skillInfo.skillActive = gameObject;
            skillInfo.scriptName = GetType().Name;
        }
        if (!skillInfo.sprite && Resources.Load("skillIcon/" + GetType().Name)) {
            skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
        }
        if (skillInfo.skillType == SkillType.soul) {
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }
    // 设置参数等级
    private void AssignSpeSkillParms() {
        if (isSubjoin) {
            curParms = subjoinParms;
        }
        else {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        // The level is capped at maxParms 4, the last index of each list. Level 2 gives a spawn
        // every 3 seconds, 200 hp, 40 attack and 100 explosion damage.
        if (curParms > maxParms) {
            curParms = maxParms;
        }
        delayTime = delayTimeList[curParms];
        interval = intervalList[curParms];
        lastTime = lastTimeList[curParms];
        hp = hpList[curParms];
        atk = atkList[curParms];
        range = rangeList[curParms];
        data = dataList[curParms];
        distance = distanceList[curParms];
        SpellParms spellParms = GetComponent<SpellParms>();
        // Writes the cast distance into this level's SpellParms entry, so the targeting range
        // follows the resolved level.
        spellParms.levelParms[curParms].distance = distance;
    }
    // 配置GUI参数描述
    private void UploadSpeSkillIniDes() {
        AssignSpeSkillParms();
        // Seven slots hold keys 0 to 6. distanceKey shares 0 with delayTimeKey and is not written,
        // so slot 0 shows the delay.
        string[] mark = new string[7];
        mark[delayTimeKey] = delayTime.ToString();
        mark[intervalKey] = interval.ToString();
        mark[lastTimeKey] = lastTime.ToString();
        mark[hpKey] = hp.ToString();
        mark[atkKey] = atk.ToString();
        mark[rangeKey] = range.ToString();
        mark[dataKey] = data.ToString();
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms spellParms = GetComponent<SpellParms>();
        if (spellParms) {
            skillInfo.currParms = spellParms.levelParms[curParms];
        }
        string oracleMark = string.Empty;
        if (GetComponent<SkillOracle>()) {
            oracleMark = "◆ ";
        }
        skillInfo.skillActiveDes +=
            oracleMark +
            Data.CommonDescribe(
                skillInfo,
                GetComponent<SkillAddition>(), mark,
                fileName, desIndex.ToString()
        );
    }
}

/***MONO***/
public class BarrackWarriorBomb : MonoBehaviour {
    private float range;
    private float data;
    private bool[] unitType;
    private bool[] relaType;
    private DamageType damageType;
    private SkillType skillType;
    private GameObject unit;
    //-------------------------------------
    private void Start() {
        // The component sits on the unit's trigger controller, so the parent is the unit whose
        // death sets off the explosion and whose position centres it.
        unit = transform.parent.gameObject;
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        // The registered name matches BarrackWarriorBombTrigger without its Trigger suffix.
        triggerCtrl.AddEventString(ref triggerCtrl.deathEvent, "BarrackWarriorBomb");
    }
    private void BarrackWarriorBombTrigger() {
        Skill.EffectUnitPoint(unit, "fireBallDeath", "chest");
        State state;
        // Each unit that matches the skill's unit and relation filters within range takes the same
        // damage; distance does not reduce it.
        GameObject[] targets = Unit.GetRangeUnits(unit, range, unitType, relaType);
        foreach (GameObject each in targets) {
            state = each.GetComponent<State>();
            state.SkillDamage(unit, data, damageType, skillType);
        }
    }
    /// <summary>
    /// Called right after AddComponent, which is before Start, so the values are in place before
    /// the death event is registered.
    /// </summary>
    public void DelayTime(float rangeData, float dataData, DamageType damData, SkillType skiData, bool[] unitData, bool[] relaData) {
        range = rangeData;
        data = dataData;
        damageType = damData;
        skillType = skiData;
        unitType = unitData;
        relaType = relaData;
    }
}
public class BarrackWarriorUnit : MonoBehaviour {
    private string summon;
    private float interval;
    private float lastTime;
    private float hp;
    private float atk;
    private float range;
    private float data;
    private float runTime;
    private int playerId;
    private State barrackState;
    private GameObject barrack;
    private bool[] unitType;
    private bool[] relaType;
    private DamageType damageType;
    private SkillType skillType;
    //-------------------------------------
    private void Update() {
        // Once the building is dead, spawning stops and this component removes itself; units
        // already summoned are left as they are.
        if (!barrackState.IsDead) {
            if (Time.time > runTime) {
                // Adding to runTime instead of resetting it from Time.time keeps a fixed cadence.
                // With interval 4 and a cast at time 10, spawns happen near 14, 18 and 22. After a
                // long stall, one unit spawns per frame until runTime passes Time.time.
                runTime += interval;
                // One spawn point is picked at random from the candidates returned around the
                // building.
                Vector3[] birthPoints = Data.ApplyForPoints(transform.position, 1, 4, Data.SpawnPointsSort10X10(125));
                GameObject unit = Unit.SummonNormal(
                    summon, playerId, birthPoints[Random.Range(0, birthPoints.Length)],
                    barrack.transform.eulerAngles.y, lastTime
                );
                State state = unit.GetComponent<State>();
                // The float hp and atk are truncated to int here.
                Unit.SummonedAddFixed(state, (int)hp, (int)atk, 1, 100, 200);
                Action_Follow actionFollow = unit.GetComponent<Action_Follow>();
                actionFollow.BaseData(barrack.transform, 350);
                // The bomb goes on the summoned unit's trigger controller, where its Start finds
                // the TriggerCtrl and takes the unit as its parent.
                BarrackWarriorBomb mono = state.triggerCtrl.gameObject.AddComponent<BarrackWarriorBomb>();
                mono.DelayTime(range, data, damageType, skillType, unitType, relaType);
            }
        }
        else {
            Destroy(this);
        }
    }
    public void BaseData(
        GameObject source, GameObject barrackData,
        string summonName, float intervalData, float lastTimeData,
        float hpData, float atkData, float rangeData, float addData
    ) {
        SkillInfo skillInfo = source.transform.parent.GetComponent<SkillInfo>();
        unitType = skillInfo.unitType;
        relaType = skillInfo.relaType;
        skillType = skillInfo.skillType;
        damageType = source.GetComponent<SpellTarget>().damageType;
        barrackState = barrackData.GetComponent<State>();
        barrack = barrackData;
        summon = summonName;
        interval = intervalData;
        lastTime = lastTimeData;
        range = rangeData;
        data = addData;
        hp = hpData;
        atk = atkData;
        // The first unit appears one interval after this call, not immediately.
        runTime = Time.time + intervalData;
        // The skill owner's player id is used, so spawned units belong to the caster's player.
        playerId = skillInfo.owner.GetComponent<State>().playerId;
    }
}
