/*
 * Gathers the BreakDefend sources on one unit's trigger controller and applies the highest-level
 * source's break to the attacked unit when an attack is ready. AddSource and RemoveSource keep
 * skillSource free of duplicates and keep curSource as its highest-level member;
 * ResetCurSourceData copies that source's target filters, owner and delay. When the last source
 * leaves, the component unregisters its event and destroys itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class BreakDefendMono : MonoBehaviour
{
    //数据
    private float def;
    private float delay;

    //破甲覆盖类型
    private BreakDefend breakDefend;
    private GameObject speller;
    private bool[] unitType;
    private bool[] relaType;

    //埋藏数据池
    private GameObject curSource;
    private int curParms;

    //触发技能押入
    private GameObject[] skillSource = new GameObject[0];



    //被动技能数据
    public float Defend
    {
        get
        {
            // Read through the current source on every use, so its SkillAddition bonus is up to
            // date.
            return breakDefend.Def;
        }
    }
    public float Delay { get { return delay; } }



    private void Start()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.AddEventString(ref triggerCtrl.atkReadyEvent, "BreakDefend");
    }

    private void BreakDefendTrigger()
    {
        GameObject unit = GetComponent<TriggerCtrl>().attacked;


        // Checks the current source's unit and relation filters against the unit just attacked.
        if (IsCanDone(unit))
        {
            UnitBuff.DefendUnit(unit, breakDefend.Def, delay);
        }
    }

    /// <summary>
    /// 检定是否满足条件
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool IsCanDone(GameObject target)
    {
        if (UnitBuff.AllowTarget(speller, target, unitType, relaType))
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 重置技能数据
    /// </summary>
    /// <param name="source"></param>
    /// <param name="mono"></param>
    private void ResetCurSourceData(GameObject source, BreakDefend mono)
    {
        // Reads the owner from curSource's parent SkillInfo but the filters from source; every
        // caller passes the same object for both.
        SkillInfo info = curSource.transform.parent.GetComponent<SkillInfo>();
        SpellTarget target = source.GetComponent<SpellTarget>();
        unitType = target.unitType;
        relaType = target.relaType;
        speller = info.owner;
        breakDefend = mono;
        delay = mono.Delay;
    }

    /// <summary>
    /// 添加技能
    /// </summary>
    /// <param name="source"></param>
    /// <param name="mono"></param>
    public void AddSource(GameObject source, BreakDefend mono)
    {
        // When levels are equal, the source already held stays current.
        if (!curSource || mono.curParms > curParms)
        {
            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData(curSource, mono);
        }

        // A source already in the pool is not added twice, but the level check above has still
        // run.
        foreach (GameObject i in skillSource)
        {
            if (i && i == source)
            {
                return;
            }
        }

        List<GameObject> list = new List<GameObject>();
        list = skillSource.ToList<GameObject>();
        list.Add(source);
        skillSource = new GameObject[list.Count];
        list.CopyTo(skillSource);
    }

    /// <summary>
    /// 移除技能
    /// </summary>
    /// <param name="source"></param>
    public void RemoveSource(GameObject source)
    {
        List<GameObject> list = new List<GameObject>();

        // Setting -1 lets any remaining source, even one at level 0, win the scan below.
        if (source == curSource)
        {
            curSource = null;
            curParms = -1;
        }
        BreakDefend mono;
        foreach (GameObject i in skillSource)
        {
            // Skips the removed source and destroyed entries. Example: with sources at levels 1
            // and 3, removing the level-3 one leaves the level-1 one current.
            if (i && i != source)
            {
                list.Add(i);
                mono = i.GetComponent<BreakDefend>();
                if (mono.curParms > curParms)
                {
                    curSource = i;
                    curParms = mono.curParms;
                }
            }
        }


        if (list.Count > 0)
        {
            skillSource = new GameObject[list.Count];
            list.CopyTo(skillSource);
            ResetCurSourceData(curSource, curSource.GetComponent<BreakDefend>());
        }
        else
        {
            TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
            triggerCtrl.RemoveEventString(ref triggerCtrl.atkReadyEvent, "BreakDefend");
            Destroy(this);
        }
    }


}
