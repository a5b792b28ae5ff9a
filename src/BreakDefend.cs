/*
 * Holds a passive skill's per-level armor-break values and pushes them into a shared
 * BreakDefendMono on the owning unit's trigger controller. AddSpecialPassivity resolves the level
 * and values first, then registers this skill object with the mono, creating the mono when absent;
 * RemoveSpecialPassivity unregisters it. The level comes from SubjoinParms when that has been
 * called, otherwise from the parent SkillInfo, and it indexes defList and delayList. Def adds any
 * SkillAddition bonus at read time, so the mono gets the bonus as it stands when the break is
 * applied.
 */
using UnityEngine;


[RequireComponent(typeof(SpellTarget))]
public class BreakDefend : MonoBehaviour
{
    public string fileName = "UnitPassive";
    public int desIndex = 5;

    private int maxParms = 4;

    //变量key，初始值，临时值
    public int addKey; public float[] defList = new float[] { 5, 8, 12, 17, 21 }; private float def;
    public int delayKey = 1; public float[] delayList = new float[] { 3, 3, 3, 3, 3 }; private float delay;

    public int curParms;
    public bool isSubjoin;
    public int subjoinParms;
    public int defKey;


    /// <summary>
    /// 被动技能Add方法
    /// </summary>
    /// <param name="unit"></param>
    private void AddSpecialPassivity(GameObject unit)
    {
        //初始化该技能数值
        AssignSpeSkillParms();

        //初始化或获取单位/挂载单位
        GameObject triggerUnit = unit.GetComponent<State>().triggerCtrl.gameObject;
        BreakDefendMono mono = triggerUnit.GetComponent<BreakDefendMono>();
        if (!mono)
        {
            mono = triggerUnit.AddComponent<BreakDefendMono>();
        }
        mono.AddSource(gameObject, this);
    }

    /// <summary>
    /// 被动技能Remove方法
    /// </summary>
    /// <param name="unit"></param>
    private void RemoveSpecialPassivity(GameObject unit)
    {
        //初始化或获取单位/挂载单位
        GameObject triggerUnit = unit.GetComponent<State>().triggerCtrl.gameObject;
        BreakDefendMono mono = triggerUnit.GetComponent<BreakDefendMono>();

        // Expects the mono to exist, which holds once AddSpecialPassivity has run for this unit.
        mono.RemoveSource(gameObject);
    }


    /// <summary>
    /// 附加等级方法，紧随实例化
    /// </summary>
    /// <param name="level"></param>
    private void SubjoinParms(int level)
    {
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
        maxParms = defList.Length;

        // Remembered so the mono is offered this skill again only when the level actually changes.
        int lastParms = curParms;

        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        // Only the upper end is clamped: with five entries, a level of 7 becomes 4.
        if (curParms > maxParms - 1) { curParms = maxParms - 1; }

        //技能数值
        def = defList[curParms];
        delay = delayList[curParms];

        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        // Without an owner there is no unit to update. AddSource adopts this skill as current only
        // when no source is held or this level is higher than the held one.
        if (info.owner && lastParms != curParms)
        {
            //赋予单位数据
            BreakDefendMono mono = info.owner.GetComponent<State>().triggerCtrl.GetComponent<BreakDefendMono>();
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
        // The keys place each value in its description slot, so defKey and delayKey must be 0 or 1
        // and must differ.
        str[defKey] = def.ToString();
        str[delayKey] = delay.ToString();

        SkillInfo info = transform.parent.GetComponent<SkillInfo>();

        string remind = string.Empty;
        // Skills that also carry SkillOracle get a marker prefix on the appended description.
        if (GetComponent<SkillOracle>()) { remind = "◆ "; }

        info.skillPassiveDes += remind + Data.CommonDescribe(info, GetComponent<SkillAddition>(), str, fileName, desIndex.ToString());
    }

    /// <summary>
    /// 数据
    /// </summary>
    public float Def
    {
        get
        {
            float temp = def;

            SkillAddition skillAddition = GetComponent<SkillAddition>();
            // Adds the SkillAddition bonus for the owner's State under addKey to the level's base
            // value. For example, level 2 gives 12 plus that bonus.
            if (skillAddition)
            {
                SkillInfo info = transform.parent.GetComponent<SkillInfo>();
                temp += skillAddition.AddData(info.owner.GetComponent<State>(), addKey);
            }
            return temp;
        }
    }
    public float Delay { get { return delay; } }

}
