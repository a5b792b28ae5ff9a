/*
 * Implements an area skill. Casting builds a sphere around the spell point, with a radius of the
 * level's range plus any SkillAddition amount, and attaches SoldierTruceUnits to it; that
 * component sends a missile to each unit caught, and each missile applies NoAtkUnit for the
 * level's duration. Level values come from five-entry tables indexed by the clamped skill level,
 * and AssignSpeSkillParms also writes the range and distance back into SpellParms for that level.
 */
using UnityEngine;
using UnitSpace;

public class SoldierTruce : MonoBehaviour
{
    //------技能描述参数------
    public string fileName = "HeroActive";
    public int desIndex = 29;
    public int addKey = 1;
    public int curParms = 0;
    public int maxParms = 4;
    public int rangeKey = 0;
    public int[] rangeList = { 150, 175, 200, 225, 250 };
    public int delayTimeKey = 1;
    public float[] delayTimeList = { 2f, 2.5f, 3f, 3.5f, 4f };
    public int distanceKey = 0;
    public int[] distanceList = { 350, 350, 350, 350, 350 };

    //------继承等级相关------
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    //------技能参数------
    private int range = 0;
    private float delayTime = 0f;
    private int distance = 0;

    //施法释放技能(部分可使用)
    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        AssignSpeSkillParms();
        float offset = 0f;
        SkillAddition addition = GetComponent<SkillAddition>();
        if (addition)
        {
            // The addition is read from the casting unit, not the skill owner, and it widens the
            // radius; for example, level 2 gives 200 plus that amount.
            offset += addition.AddData(unit.GetComponent<State>(), addKey);
        }
        GameObject skillTrigger = UnitRange.FitUnitSphereFrame(unit, info.spellPoint, range + offset, GetComponent<SpellTarget>());
        // FitUnitsEffect reads the speller and delayTime that are set by this BaseData call.
        SoldierTruceUnits controller = skillTrigger.AddComponent<SoldierTruceUnits>();
        controller.BaseData(unit, delayTime);
    }

    private void AddSpecialInitiative(GameObject unit)
    {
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
        // The first skill to register becomes the active one; the icon is loaded only when
        // missing, and the display name only for soul skills.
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
        // clamped above at maxParms; for example, level 9 becomes 4 and gives range 250, delayTime
        // 4 and distance 350.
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
        range = rangeList[curParms];
        delayTime = delayTimeList[curParms];
        distance = distanceList[curParms];

        // Writes the looked-up range and distance into this level's SpellParms entry, so
        // levelParms needs at least maxParms + 1 entries.
        SpellParms magicInfo = GetComponent<SpellParms>();
        magicInfo.levelParms[curParms].range = range;
        magicInfo.levelParms[curParms].distance = distance;
    }

    //上传技能说明文字
    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();
        // There are two slots, filled by rangeKey and delayTimeKey; distance is not placed in the
        // text.
        string[] para = new string[2];
        para[rangeKey] = range.ToString();
        para[delayTimeKey] = delayTime.ToString();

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
        // Appends to skillActiveDes, adding the diamond prefix only when SkillOracle is present.
        selfInfo.skillActiveDes += skillControl + Data.CommonDescribe(selfInfo, GetComponent<SkillAddition>(), para, fileName, desIndex.ToString());
    }
}
