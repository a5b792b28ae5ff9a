/*
 * Registers a passive skill with a shared ControlUnitMono on the owner's trigger controller. Only
 * its level is kept; it has no value tables and passes an empty argument list to its description.
 */
using UnityEngine;

public class ControlUnit : MonoBehaviour
{
    public string fileName = "SkillPassive";

    private int maxParms = 4;
    //变量key，初始值，临时值
    public int desIndex;

    public int addKey;
    public int curParms;
    public bool isSubjoin;
    public int subjoinParms;


    private ControlUnitMono mono;

    /// <summary>
    /// 被动技能添加相应技能功能
    /// </summary>
    private void AddSpecialPassivity(GameObject unit)
    {
        State state = unit.GetComponent<State>();

        // The level is resolved here directly, with no upper clamp.
        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }

        // The mono is cached because RemoveSpecialPassivity uses it without looking it up, so
        // AddSpecialPassivity must run first.
        mono = state.triggerCtrl.GetComponent<ControlUnitMono>();
        if (!mono)
        {
            mono = state.triggerCtrl.gameObject.AddComponent<ControlUnitMono>();
        }
        mono.AddSource(gameObject, this);
    }

    private void RemoveSpecialPassivity(GameObject unit)
    {
        mono.RemoveSource(gameObject);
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
    }
    /// <summary>
    /// maxParms stays 4 here, so any level of 3 or more is stored as 3; for example, 6 becomes 3.
    /// </summary>
    private void AssignSubjoinParms(int level)
    {
        if (level < maxParms - 1)
        {
            subjoinParms = level;
        }
        else
        {
            subjoinParms = maxParms - 1;
        }
    }

    /// <summary>
    /// 设置技能上传值
    /// </summary>
    private void UploadSpeSkillPasDes()
    {
        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }

        // No values are passed to the description.
        string[] str = new string[0];

        SkillInfo info = transform.parent.GetComponent<SkillInfo>();

        string remind = string.Empty;
        if (GetComponent<SkillOracle>()) { remind = "◆ "; }

        // With desIndex left at 0, description entry "0" is requested.
        info.skillPassiveDes += remind + Data.CommonDescribe(info, GetComponent<SkillAddition>(), str, fileName, desIndex.ToString());
    }

}
