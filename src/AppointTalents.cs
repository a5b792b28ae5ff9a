/*
 * Casting runs a three-step rotation of halos around the skill's owner. AppointTalents turns the
 * skill level into range, attack, defence and speed values from its five-entry lists. It hands
 * them to one AppointTalentsMono kept on the caster's trigger controller, which persists between
 * casts. That mono counts casts, destroys the previous halo, spawns the next one in the cycle and
 * shows the step number on the skill's border. AppointTalentsTimer is a separate countdown that
 * destroys its own object when its time runs out.
 */
using UnitSpace;
using UnityEngine;

public class AppointTalents : MonoBehaviour {
    public string fileName = "HeroActive";
    public int desIndex = 48;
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
    public int rangeKey = 0;
    private int range = 0;
    // SHOW
    public int[] rangeList = { 350, 350, 350, 350, 350 };
    public int atkKey = 1;
    public int[] atkList = { 10, 20, 30, 40, 50 };
    public int defKey = 2;
    public float[] defList = { 2, 3, 4, 5, 6 };
    public int atkSpdKey = 3;
    public float[] atkSpdList = { 15, 20, 25, 30, 35 };
    public int movSpdKey = 4;
    public float[] movSpdList = { 20, 25, 30, 35, 40 };
    // LOCAL
    private int atk = 0;
    private float def = 0;
    private float atkSpd = 0;
    private float movSpd = 0;

    /**********/
    // FIRST: 在技能物体上添加技能组件
    // SECOND: 对应的参数赋值，设置注释说明
    // THIRD: 根据需要替换系统函数
    // LAST: 在对应的目录下添加提示文档
    // [技能名称 固定表达]

    // 法术 - 施放
    public void SpellSpecialSkillEffect(GameObject unit) {
        // Parameters are refreshed on every cast, so a level change since the last cast takes
        // effect before the values are handed on.
        AssignSpeSkillParms();

        State state = unit.GetComponent<State>();
        // Looked up before adding, so repeated casts reuse one mono and its cast counter; a new
        // component would restart the rotation at step one.
        AppointTalentsMono appointMono = state.triggerCtrl.GetComponent<AppointTalentsMono>();
        if (!appointMono) {
            appointMono = state.triggerCtrl.gameObject.AddComponent<AppointTalentsMono>();
        }
        appointMono.BaseData(gameObject, range, atk, def, atkSpd, movSpd);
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
        // Setting isSubjoin makes every later AssignSpeSkillParms call take subjoinParms instead
        // of the SkillInfo level.
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }
    // 武功秘籍 - 学习技能
    private void AssignSpeSkill() {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        // Only the first skill script to run claims the slot; later ones leave skillActive and
        // scriptName unchanged.
        if (!skillInfo.skillActive) {
            skillInfo.skillActive = gameObject;
            skillInfo.scriptName = GetType().Name;
        }
        // The icon is loaded only when no sprite is set yet and a skillIcon resource with this
        // class name exists.
        if (!skillInfo.sprite && Resources.Load("skillIcon/" + GetType().Name)) {
            skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
        }
        if (skillInfo.skillType == SkillType.soul) {
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }
    // 设置参数等级
    private void AssignSpeSkillParms() {
        // The level is capped only from above. With parms 6, curParms becomes 4 and atk reads
        // atkList[4] = 50; maxParms 4 matches the last index of the five-entry lists.
        if (isSubjoin) {
            curParms = subjoinParms;
        }
        else {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        if (curParms > maxParms) {
            curParms = maxParms;
        }
        range = rangeList[curParms];
        atk = atkList[curParms];
        def = defList[curParms];
        atkSpd = atkSpdList[curParms];
        movSpd = movSpdList[curParms];
    }
    // 配置GUI参数描述
    private void UploadSpeSkillIniDes() {
        AssignSpeSkillParms();
        // The five slots are filled through the *Key fields. These must stay distinct values from
        // 0 to 4, or one value overwrites another and a slot stays null.
        string[] mark = new string[5];
        mark[rangeKey] = range.ToString();
        mark[atkKey] = atk.ToString();
        mark[defKey] = def.ToString();
        mark[atkSpdKey] = atkSpd.ToString();
        mark[movSpdKey] = movSpd.ToString();
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms spellParms = GetComponent<SpellParms>();
        if (spellParms) {
            skillInfo.currParms = spellParms.levelParms[curParms];
        }
        string oracleMark = string.Empty;
        if (GetComponent<SkillOracle>()) {
            oracleMark = "◆ ";
        }
        // Appends to skillActiveDes instead of replacing it, so the text grows each time this
        // runs.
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
public class AppointTalentsMono : MonoBehaviour {
    /// <summary>
    /// Cast counter cycling 1, 2, 3, then back to 1; it selects which halo is spawned.
    /// </summary>
    private int useTime = 0;
    private GameObject skillHalo = null;
    private int border;
    private GameObject source = null;
    //-------------------------------------
    public void BaseData(GameObject skill, float range, float atk, float def, float atkSpd, float movSpd) {
        // Only one halo from this mono exists at a time, because the previous one is destroyed
        // before the next is made.
        if (skillHalo) {
            Destroy(skillHalo);
        }
        useTime++;
        if (useTime > 3) {
            useTime = 1;
        }
        SkillInfo skillInfo = skill.transform.parent.GetComponent<SkillInfo>();
        // When a different skill object casts, the old skill's border slot is cleared and a border
        // index is fetched for the new one. The same skill keeps its cached border.
        if (!source || source != skill) {
            if (source) {
                skillInfo.BorderUISet(border, string.Empty);
            }
            source = skill;
            border = skillInfo.BorderIndex(source);
        }
        // Shows the current step number, 1 to 3, on the skill's border.
        skillInfo.BorderUISet(border, useTime.ToString());
        BuffHalo buffHalo;
        State state = skillInfo.owner.GetComponent<State>();
        // The first cast spawns the attack halo with atk, the second the defence halo with def,
        // and the third the speed halo with atkSpd and movSpd negated. The fourth cast wraps back
        // to the attack halo.
        switch (useTime) {
            case 1:
                skillHalo = (GameObject)Instantiate(Resources.Load("BuffMagic/appointHalo_atk"));
                skillHalo.transform.parent = state.haloGroup;
                skillHalo.transform.localPosition = Vector3.zero;
                buffHalo = skillHalo.GetComponent<BuffHalo>();
                buffHalo.BaseData(skillInfo.owner, skill, range, atk);
                break;
            case 2:
                skillHalo = (GameObject)Instantiate(Resources.Load("BuffMagic/appointHalo_def"));
                skillHalo.transform.parent = state.haloGroup;
                skillHalo.transform.localPosition = Vector3.zero;
                buffHalo = skillHalo.GetComponent<BuffHalo>();
                buffHalo.BaseData(skillInfo.owner, skill, range, def);
                break;
            case 3:
                skillHalo = (GameObject)Instantiate(Resources.Load("BuffMagic/appointHalo_spd"));
                skillHalo.transform.parent = state.haloGroup;
                skillHalo.transform.localPosition = Vector3.zero;
                buffHalo = skillHalo.GetComponent<BuffHalo>();
                buffHalo.BaseData(skillInfo.owner, skill, range, -atkSpd, -movSpd);
                break;
        }
    }
}
public class AppointTalentsTimer : MonoBehaviour {
    private float lastTime = 0;
    //-------------------------------------
    public float LastTime {
        set {
            lastTime = value;
        }
    }
    private void Update() {
        // A LastTime that is never set stays 0, so the object is destroyed after its first frame;
        // set it right after adding the component.
        lastTime -= Time.deltaTime;
        if (lastTime < 0) {
            Destroy(gameObject);
        }
    }
}
