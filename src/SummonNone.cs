/*
 * Casting summons a fixed group of units in front of the caster and replaces any group still alive
 * from the previous cast. SummonNone turns the level into count, hp, attack, duration and forward
 * distance. It passes them to one SummonNoneMono kept on the caster's trigger controller. That
 * mono keeps the array of current summons, so each new cast first ends the survivors of the last
 * one. It then spawns the new group at points spread around a spot ahead of the caster.
 */
using UnitSpace;
using UnityEngine;

public class SummonNone : MonoBehaviour {
    public string fileName = "UnitActive";
    public int desIndex = 15;
    // PARAMETER
    // ADDITION
    public int curParms = 0;
    public int addKey = 3;
    public int maxParms = 4;
    public bool isSubjoin = false;
    public int subjoinParms = 0;
    // TECHNICAL
    public string typesName = "八旗斧兵";   // 召唤物体类型
    private int count = 0;                 // 数量
    private int hp = 0;                    // 体力
    private int atk = 0;                   // 攻击力
    private float delayTime = 0;           // 持续时间
    // RANGE
    public int rangeKey = 0;
    private int range = 0;
    // SHOW
    public int countKey = 1;
    public int[] countList = { 2, 2, 2, 2, 2 };
    public int hpKey = 2;
    public int[] hpList = { 300, 400, 500, 600, 700 };
    public int atkKey = 3;
    public int[] atkList = { 30, 40, 50, 60, 70 };
    public int delayTimeKey = 4;
    public float[] delayTimeList = { 60, 60, 60, 60, 60 };
    public int[] rangeList = { 125, 125, 125, 125, 125 };

    /**********/
    // FIRST: 在技能物体上添加技能组件
    // SECOND: 对应的参数赋值，设置注释说明
    // THIRD: 根据需要替换系统函数
    // LAST: 在对应的目录下添加提示文档
    // [技能名称 固定表达]

    // 法术 - 施放
    public void SpellSpecialSkillEffect(GameObject unit) {
        // Refreshed on every cast, so the group uses the current level.
        AssignSpeSkillParms();

        State state = unit.GetComponent<State>();
        // Reused across casts. A new mono would lose the previous summons array and leave those
        // units alive alongside the new group.
        SummonNoneMono summonNoneMono = state.triggerCtrl.GetComponent<SummonNoneMono>();
        if (!summonNoneMono) {
            summonNoneMono = state.triggerCtrl.gameObject.AddComponent<SummonNoneMono>();
        }
        summonNoneMono.BaseData(state, typesName, count, range, hp, atk, delayTime);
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
    // 主动 - 中断
    private void RemoveSpecialInitiative(GameObject unit) {
        State state = unit.GetComponent<State>();
        SmashMono smashMono = state.triggerCtrl.GetComponent<SmashMono>();
        if (smashMono) {
            smashMono.RemoveSmashBuff(gameObject);
        }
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
        // The level is capped at maxParms 4. Level 2 gives 2 units with 500 hp and 50 attack, each
        // with delay 60, placed 125 ahead.
        if (curParms > maxParms) {
            curParms = maxParms;
        }
        count = countList[curParms];
        hp = hpList[curParms];
        atk = atkList[curParms];
        delayTime = delayTimeList[curParms];
        range = rangeList[curParms];
    }
    // 配置GUI参数描述
    private void UploadSpeSkillIniDes() {
        AssignSpeSkillParms();
        string[] mark = new string[5];
        // Slot 0 holds the unit type name. rangeKey also points at 0, but range is not shown.
        mark[0] = typesName;
        mark[countKey] = count.ToString();
        mark[hpKey] = hp.ToString();
        mark[atkKey] = atk.ToString();
        mark[delayTimeKey] = delayTime.ToString();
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
public class SummonNoneMono : MonoBehaviour {
    /// <summary>
    /// Starts empty, so the first cast has nothing to clear.
    /// </summary>
    private GameObject[] summons = { };
    //-------------------------------------
    public void BaseData(State state, string typeName, int count, float range, int hp, int atk, float delay) {
        foreach (GameObject each in summons) {
            // Destroyed or dead entries are skipped. Living ones that have SummonUnit get
            // DelayTime set to 0; the others are killed outright.
            if (each && !each.GetComponent<State>().IsDead) {
                SummonUnit summonUnit = each.GetComponent<SummonUnit>();
                if (summonUnit) {
                    summonUnit.DelayTime = 0;
                }
                else {
                    Unit.KillUnit(each);
                }
            }
        }
        // The array is replaced after clearing, so only the newest group is tracked.
        summons = new GameObject[count];
        Vector3 birthPoint = Data.UnitForwardPoint(state.gameObject, range);
        // The effect uses the birth point's x and z at the height of the caster's damagePoint.
        Skill.EffectOnPoint(new Vector3(birthPoint.x, state.damagePoint.position.y, birthPoint.z), "summonBirth");
        // count is passed so that ApplyForPoints supplies a point per unit; the loop reads
        // points[i] for i up to count - 1.
        Vector3[] points = Data.ApplyForPoints(birthPoint, 1, count);
        for (int i = 0; i < count; i++) {
            summons[i] = Unit.SummonNormal(typeName, state.playerId, points[i], state.transform.eulerAngles.y, delay);
            Unit.SummonedAddFixed(summons[i], hp, atk, 1, 125, 200);
        }
    }
}
