/*
 * Holds a passive skill's per-level range, time value and damage-reduction percent, and registers
 * itself with a shared CatapultMono on the owner's trigger controller. AddSpecialPassivity
 * resolves the level first, then registers, creating the mono when absent; RemoveSpecialPassivity
 * unregisters only if the mono is still there. The level comes from SubjoinParms when that has
 * been called, otherwise from the parent SkillInfo.
 */
using UnityEngine;

public class Catapult : MonoBehaviour
{
    public string fileName = "UnitPassive";
    public int desIndex = 8;
    private int maxParms = 4;

    //变量key，初始值，临时值
    public int rangeKey; public float[] rangeList = new float[] { 225, 225, 225, 225, 225 }; private float range;
    public int timeKey = 1; public int[] timeList = new int[] { 3, 4, 5, 6, 7 }; private int time;
    /// <summary>
    /// rate is a percent; CatapultUnit turns 30 into a 0.3 cut on each jump.
    /// </summary>
    public int rateKey = 2; public int[] rateList = new int[] { 30, 30, 30, 30, 30 }; private int rate;//伤害浮动

    public int addKey;
    public int curParms;
    public bool isSubjoin;
    public int subjoinParms;


    /// <summary>
    /// 被动技能添加相应技能功能
    /// </summary>
    private void AddSpecialPassivity(GameObject unit)
    {
        AssignSpeSkillParms();

        State state = unit.GetComponent<State>();

        CatapultMono mono = state.triggerCtrl.GetComponent<CatapultMono>();
        if (!mono)
        {
            mono = state.triggerCtrl.gameObject.AddComponent<CatapultMono>();
        }
        mono.AddSource(gameObject, this);
    }

    private void RemoveSpecialPassivity(GameObject unit)
    {
        State state = unit.GetComponent<State>();

        CatapultMono mono = state.triggerCtrl.GetComponent<CatapultMono>();
        if (mono)
        {
            mono.RemoveSource(gameObject);
        }
    }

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
        // The range table's length bounds the level, so the other tables need at least as many
        // entries.
        maxParms = rangeList.Length;

        int lastParms = curParms;

        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        // Only the upper end is clamped: level 9 becomes 4 here, which gives time 7.
        if (curParms > maxParms - 1) { curParms = maxParms - 1; }

        //技能数值
        range = rangeList[curParms];
        time = timeList[curParms];
        rate = rateList[curParms];

        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        // Offers this skill to the mono again after a level change. The mono takes it only if
        // nothing is held or the new level beats the held one.
        if (info.owner && lastParms != curParms)
        {
            //赋予单位数据
            CatapultMono mono = info.owner.GetComponent<State>().triggerCtrl.GetComponent<CatapultMono>();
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

        //技能文本数据
        string[] str = new string[3];
        // Each key picks this value's slot in the three-slot description array, so the keys must
        // be distinct values from 0 to 2.
        str[rangeKey] = range.ToString();
        str[timeKey] = time.ToString();
        str[rateKey] = rate.ToString();

        SkillInfo info = transform.parent.GetComponent<SkillInfo>();

        string remind = string.Empty;
        // SkillOracle adds a marker prefix to the description.
        if (GetComponent<SkillOracle>()) { remind = "◆ "; }

        info.skillPassiveDes += remind + Data.CommonDescribe(info, GetComponent<SkillAddition>(), str, fileName, desIndex.ToString());
    }


    /// <summary>
    /// 被动传递数据
    /// </summary>
    public float Range { get { return range; } }
    /// <summary>
    /// These return the resolved level's plain values, with no SkillAddition bonus added.
    /// </summary>
    public int Time { get { return time; } }
    public int Rate { get { return rate; } }

}
