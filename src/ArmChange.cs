/*
 * Casting hands control of the skill's target unit to the caster's player for a limited time.
 * ArmChange works out the duration and adds any SkillAddition bonus. For a target with a soul
 * core, it rolls against the intellect difference. ArmChangeMono on the target's trigger
 * controller creates one buff object or reuses it, and renews its timer on each success.
 * ArmChangeBuff on that buff swaps the target's player id when it starts and switches it again if
 * a later cast comes from another player. On removal it restores the remembered owner, unless the
 * target has died.
 */
using UnitSpace;
using UnityEngine;

public class ArmChange : MonoBehaviour {
    public string fileName = "HeroActive";
    public int desIndex = 57;
    // PARAMETER
    // ADDITION
    public int curParms = 0;
    public int addKey = 0;
    public int maxParms = 4;
    public bool isSubjoin = false;
    public int subjoinParms = 0;
    // COMPOSITION
    // TECHNICAL
    // RANGE
    public int distanceKey = 0;
    private int distance = 0;
    // SHOW
    public int lastTimeKey = 0;
    public int[] lastTimeList = { 8, 12, 16, 20, 24 };
    public int[] distanceList = { 500, 500, 500, 500, 500 };
    // LOCAL
    private int lastTime = 0;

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

        // lastTime is not refreshed here. It holds whatever the last AssignSpeSkillParms call
        // stored, through AddSpecialInitiative or UploadSpeSkillIniDes.
        float specialTime = lastTime;
        SkillAddition skillAddition = GetComponent<SkillAddition>();
        if (skillAddition) {
            specialTime += skillAddition.AddData(state, addKey);
        }

        State targetState = skillInfo.spellTarget.GetComponent<State>();
        ArmChangeMono armChangeMono;
        // A target without a soul core is taken over without any roll; one with a soul core needs
        // the intellect check below.
        if (!targetState.soulCore) {
            armChangeMono = targetState.triggerCtrl.GetComponent<ArmChangeMono>();
            if (!armChangeMono) {
                armChangeMono = targetState.triggerCtrl.gameObject.AddComponent<ArmChangeMono>();
            }
            armChangeMono.DelayTime(unit, gameObject, specialTime, state.playerId);
        }
        else {
            // A caster without a soul core cannot take over a target that has one, so the cast
            // ends with no effect.
            if (!state.soulCore) {
                return;
            }
            // Example: caster intellect 130 against target 100 gives 30. Random.Range(0, 99)
            // returns 0 to 98, so the takeover succeeds on 30 of 99 rolls. A zero or negative
            // difference never succeeds.
            int subInt = (int)(state.soulCore.intellectSum - targetState.soulCore.intellectSum);
            if (subInt > Random.Range(0, 99)) {
                armChangeMono = targetState.triggerCtrl.GetComponent<ArmChangeMono>();
                if (!armChangeMono) {
                    armChangeMono = targetState.triggerCtrl.gameObject.AddComponent<ArmChangeMono>();
                }
                armChangeMono.DelayTime(unit, gameObject, specialTime, state.playerId);
            }
        }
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
        // The level is capped only at maxParms, the last index of the five-entry lists. Level 0
        // gives an 8 second takeover and level 4 gives 24.
        if (isSubjoin) {
            curParms = subjoinParms;
        }
        else {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        if (curParms > maxParms) {
            curParms = maxParms;
        }
        lastTime = lastTimeList[curParms];
        distance = distanceList[curParms];
        SpellParms spellParms = GetComponent<SpellParms>();
        // Writes the cast distance into this level's SpellParms entry, so the targeting range
        // follows the level just resolved.
        spellParms.levelParms[curParms].distance = distance;
    }
    // 配置GUI参数描述
    private void UploadSpeSkillIniDes() {
        AssignSpeSkillParms();
        // Only the duration is shown, in slot lastTimeKey; distanceKey shares index 0 but is not
        // written.
        string[] mark = new string[1];
        mark[lastTimeKey] = lastTime.ToString();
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
public class ArmChangeBuff : MonoBehaviour {
    private int oldPlayerId;
    private int playerId;
    private bool started;
    //-------------------------------------
    public int PlayerId {
        set {
            // A change is reapplied only after Start has run. Before that the id is just stored
            // and Start applies it, so the setter can be used right after AddComponent.
            bool renew = started && value != playerId;
            playerId = value;
            if (renew) {
                State targetState = GetComponent<BuffInfo>().target.GetComponent<State>();
                UnitBuff.OwnerChange(targetState, playerId);
                targetState.monoCtrl.Stop();
            }
        }
    }
    private void Start() {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        BuffStartTargetTrigger(buffInfo);
        // Set only after the first takeover is applied, so the initial PlayerId is not applied
        // twice.
        started = true;
        // The registered name matches RemoveArmChangeUnitTrigger without its Trigger suffix.
        buffInfo.AddRemoveTargetEvent("RemoveArmChangeUnit");
    }
    private void BuffStartTargetTrigger(BuffInfo buffInfo) {
        State targetState = buffInfo.target.GetComponent<State>();
        // The owner at buff start is remembered. A recast from another player changes playerId but
        // not this, so removal returns the unit to its owner from before the buff.
        oldPlayerId = targetState.playerId;
        UnitBuff.OwnerChange(targetState, playerId);
        targetState.monoCtrl.Stop();
    }
    private void RemoveArmChangeUnitTrigger() {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        State targetState = buffInfo.target.GetComponent<State>();
        // A dead target keeps the borrowed owner and its ArmChangeMono.
        if (targetState.IsDead) {
            return;
        }
        UnitBuff.OwnerChange(targetState, oldPlayerId);
        targetState.monoCtrl.Stop();
        ArmChangeMono armChangeMono = targetState.triggerCtrl.GetComponent<ArmChangeMono>();
        if (armChangeMono) {
            // Removing the mono means the next cast on this unit builds a new mono and buff, which
            // record the owner again.
            Destroy(armChangeMono);
        }
    }
}

public class ArmChangeMono : MonoBehaviour {
    private GameObject armChangeBuff;
    // 时间作用
    public void DelayTime(GameObject unit, GameObject skill, float lastData, int playerId) {
        State state = transform.parent.GetComponent<State>();
        BuffInfo buffInfo;
        // There is one buff object per mono. The first cast creates it and registers it on the
        // target; later casts reuse it and only update the owner and timer.
        if (!armChangeBuff) {
            armChangeBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/armChange_icon"));
            armChangeBuff.transform.parent = transform;
            buffInfo = armChangeBuff.GetComponent<BuffInfo>();
            buffInfo.BaseData(unit, skill);
            SkillMagic magic = armChangeBuff.GetComponent<SkillMagic>();
            if (magic) {
                magic.AddTargetMagic(transform.parent.gameObject);
            }
            state.AddUnitBuff(armChangeBuff);
        }
        else {
            buffInfo = armChangeBuff.GetComponent<BuffInfo>();
        }
        ArmChangeBuff component = armChangeBuff.GetComponent<ArmChangeBuff>();
        if (!component) {
            component = armChangeBuff.AddComponent<ArmChangeBuff>();
        }
        component.PlayerId = playerId;
        // The full duration is passed on every successful cast, whether first or repeated.
        buffInfo.DelayBuffTiming(buffInfo.target, lastData);
    }
}
