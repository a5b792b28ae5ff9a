/*
 * Implements a cloaking skill. Casting cloaks the unit, using the level's last and enter values
 * with this skill object as the source. It also gives the unit's state group a StealthAttackUnit
 * that holds the slow range, the attack and move speed values and the slow duration.
 * StealthAttackUnit then slows targets when its melee or ranged handler runs while that cloak
 * holds. Level values come from six five-entry tables indexed by the clamped level, and they fill
 * the description slots chosen by the Key fields.
 */
using UnityEngine;
using UnitSpace;

public class StealthAttack : MonoBehaviour
{
    //------技能描述参数------
    public string fileName = "HeroActive";
    public int desIndex = 1;
    public int addKey = 5;
    public int curParms = 0;
    public int maxParms = 4;
    public int enterKey = 0;
    public float[] enterList = { 3f, 3f, 3f, 3f, 3f };
    public int lastKey = 1;
    public float[] lastList = { 25f, 30f, 35f, 40f, 50f };
    public int rangeKey = 2;
    public float[] rangeList = { 250f, 275f, 300f, 325f, 350f };
    public int atkSpdKey = 3;
    public float[] atkSpdList = { 50f, 50f, 50f, 50f, 50f };
    public int movSpdKey = 4;
    public float[] movSpdList = { 50f, 50f, 50f, 50f, 50f };
    public int delayKey = 5;
    public float[] delayList = { 5f, 6f, 7f, 8f, 9f };

    //------继承等级相关------
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    //------技能参数------
    private float enter = 0f;
    private float last = 0f;
    private float range = 0f;
    private float atkSpd = 0f;
    private float movSpd = 0f;
    private float delay = 0f;

    //施法释放技能(部分可使用)
    public void SpellSpecialSkillEffect(GameObject unit)
    {
        State state = unit.GetComponent<State>();
        AssignSpeSkillParms();
        // The SkillAddition amount is subtracted, and the result becomes the slow duration in
        // StealthAttackUnit; for example, level 4 gives 9 minus that amount.
        float cdTime = delay;
        SkillAddition addition = GetComponent<SkillAddition>();
        if (addition)
        {
            cdTime -= addition.AddData(state, addKey);
        }
        // This skill object is passed as the cloak source, and StealthAttackUnit compares against
        // it to tell this cloak from others.
        UnitBuff.CloakingUnit(unit, this.gameObject, last, enter, "StealthAttack");
        // One StealthAttackUnit per state group is reused, and BaseData refills it on each cast.
        StealthAttackUnit stealthUnit = state.stateGroup.GetComponent<StealthAttackUnit>();
        if (!stealthUnit)
        {
            stealthUnit = state.stateGroup.AddComponent<StealthAttackUnit>();
        }
        stealthUnit.BaseData(this.gameObject, range, atkSpd, movSpd, cdTime);
    }

    private void AddSpecialInitiative(GameObject unit)
    {
        // Copies the targeting flags that StealthAttackUnit later reads from SkillInfo.
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        SpellTarget target = GetComponent<SpellTarget>();
        info.unitType = target.unitType;
        info.relaType = target.relaType;
        info.spellType = target.spellType;
        AssignSpeSkillParms();
    }

    //继承子类技能
    private void SubjoinParms(int level)
    {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    //赋予技能相关
    private void AssignSpeSkill()
    {
        SkillInfo selfInfo = transform.parent.GetComponent<SkillInfo>();
        if (!selfInfo.skillActive)
        {
            selfInfo.skillActive = this.gameObject;
            selfInfo.scriptName = this.GetType().Name;
        }
        if (!selfInfo.sprite && Resources.Load("skillIcon/" + this.GetType().Name) != null)
        {
            selfInfo.sprite = Resources.Load("skillIcon/" + this.GetType().Name, typeof(Sprite)) as Sprite;
        }
        if (selfInfo.skillType == SkillType.soul)
        {
            selfInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }

    //赋予技能参数
    private void AssignSpeSkillParms()
    {
        // The level comes from SubjoinParms if it has been set, else from SkillInfo.parms, and is
        // clamped above at maxParms; for example, parms 1 gives enter 3, last 30, range 275 and
        // delay 6.
        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }
        enter = enterList[curParms];
        range = rangeList[curParms];
        last = lastList[curParms];
        atkSpd = atkSpdList[curParms];
        movSpd = movSpdList[curParms];
        delay = delayList[curParms];
    }

    //上传技能说明文字
    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();
        // There are six slots, one for each key from 0 to 5, so the keys must stay distinct and
        // below 6.
        string[] para = new string[6];
        para[enterKey] = enter.ToString();
        para[lastKey] = last.ToString();
        para[rangeKey] = range.ToString();
        para[atkSpdKey] = atkSpd.ToString();
        para[movSpdKey] = movSpd.ToString();
        para[delayKey] = delay.ToString();

        SkillInfo selfInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms spellParms = GetComponent<SpellParms>();
        if (spellParms)
        {
            selfInfo.currParms = spellParms.levelParms[curParms];
        }
        string skillControl = string.Empty;
        if (GetComponent<SkillOracle>())
        {
            skillControl = "◆ ";
        }
        // Appends to skillActiveDes, so each call adds another copy of the text.
        selfInfo.skillActiveDes += skillControl + Data.CommonDescribe(selfInfo, GetComponent<SkillAddition>(), para, fileName, desIndex.ToString());
    }
}
