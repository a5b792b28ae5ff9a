/*
 * Holds a passive skill's per-level level value and unit-type index, and registers this skill
 * object with a shared DoomBirthMono on the owner's trigger controller, creating the mono when
 * absent. AddSpecialPassivity resolves the level first, so the mono receives current values;
 * RemoveSpecialPassivity unregisters only if the mono still exists. The level comes from
 * SubjoinParms when that has been called, otherwise from the parent SkillInfo, clamped to the
 * table length. The type index also looks up a unit name for the description.
 */
using UnityEngine;

public class DoomBirth : MonoBehaviour
{
    public string fileName = "UnitPassive";
    public int desIndex = 9;
    private int maxParms = 4;

    //变量key，初始值，临时值
    public int addKey;
    /// <summary>
    /// Exposed through SkillIndex; nothing in this class sets it.
    /// </summary>
    public int skillIndex;
    public int levelKey; public int[] levelList = new int[] { 5, 10, 15, 20, 25 }; private int level;
    public int typeKey = 1; public int[] typeList = new int[] { 26, 26, 26, 26, 26 }; private int type;

    public int curParms;
    public bool isSubjoin;
    public int subjoinParms;



    /// <summary>
    /// 被动技能Add方法
    /// </summary>
    /// <param name="unit"></param>
    private void AddSpecialPassivity(GameObject unit)
    {
        //初始化该技能数值
        AssignSpeSkillParms();

        State state = unit.GetComponent<State>();

        DoomBirthMono mono = state.triggerCtrl.GetComponent<DoomBirthMono>();
        if (!mono)
        {
            mono = state.triggerCtrl.gameObject.AddComponent<DoomBirthMono>();
        }
        mono.AddSource(gameObject, this);
    }

    /// <summary>
    /// 被动技能Remove方法
    /// </summary>
    /// <param name="unit"></param>
    private void RemoveSpecialPassivity(GameObject unit)
    {
        State state = unit.GetComponent<State>();

        DoomBirthMono mono = state.triggerCtrl.GetComponent<DoomBirthMono>();
        if (mono)
        {
            mono.RemoveSource(gameObject);
        }
    }


    /// <summary>
    /// 附加等级方法，紧随实例化
    /// </summary>
    /// <param name="level"></param>
    private void SubjoinParms(int level)
    {
        // Fixes the level, so later resolutions ignore SkillInfo.parms.
        isSubjoin = true;

        curParms = level;
        subjoinParms = level;
    }

    /// <summary>
    /// 赋予技能数据
    /// </summary>
    private void AssignSpeSkill()
    {
        //加入技能列表
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        info.AddPassivitySpeSkill(gameObject);

        //技能图片
        if (!info.sprite && Resources.Load("skillIcon/" + GetType().Name))
        {
            info.sprite = Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite)) as Sprite;
        }
        if (info.skillType == UnitSpace.SkillType.soul) { info.typeName = Data.LoadSkillName(fileName, desIndex.ToString()); }
    }

    /// <summary>
    /// 根据方式赋予不同值
    /// </summary>
    private void AssignSpeSkillParms()
    {
        maxParms = levelList.Length;

        int lastParms = curParms;

        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        // With five entries, a level of 8 becomes 4, which gives a level value of 25.
        if (curParms > maxParms - 1) { curParms = maxParms - 1; }

        //技能数值
        level = levelList[curParms];
        type = typeList[curParms];

        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        // Offers this skill to the mono again only on a level change while the skill has an owner.
        if (info.owner && lastParms != curParms)
        {
            //赋予单位数据
            DoomBirthMono mono = info.owner.GetComponent<State>().triggerCtrl.GetComponent<DoomBirthMono>();
            if (mono)
            {
                mono.AddSource(gameObject, this);
            }
        }
    }

    /// <summary>
    /// 设置技能上传值
    /// </summary>
    private void UploadSpeSkillPasDes()
    {
        AssignSpeSkillParms();

        string[] str = new string[2];
        str[levelKey] = level.ToString();
        // The type value indexes Data.screenUnit.unitType, and that unit's State dataId is turned
        // into a display name for the second slot.
        str[typeKey] = Data.LevelUnitName(Data.screenUnit.unitType[type].GetComponent<State>().dataId.ToString());

        SkillInfo info = transform.parent.GetComponent<SkillInfo>();

        string remind = string.Empty;
        // SkillOracle adds a marker prefix to the description.
        if (GetComponent<SkillOracle>()) { remind = "◆ "; }

        info.skillPassiveDes += remind + Data.CommonDescribe(info, GetComponent<SkillAddition>(), str, fileName, desIndex.ToString());
    }

    /// <summary>
    /// 数据
    /// </summary>
    public int Type
    {
        // These return the resolved level's plain values; unlike BreakDefend.Def, no SkillAddition
        // bonus is added.
        get { return type; }
    }
    public int Level
    {
        get { return level; }
    }
    public int SkillIndex
    {
        get { return skillIndex; }
    }

}
