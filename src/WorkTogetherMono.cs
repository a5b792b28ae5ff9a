/*
 * Applies the WorkTogether effect for one unit. It owns a FittingUnits halo in the unit's halo
 * group and two buffs. Once per interval it counts the live units the halo reports, caps that
 * count and scales both buffs by it. Sources are tracked by level as in the other shared passive
 * components, and the highest-level source supplies the range, the values per unit, the cap and
 * the border label. The halo and the buffs are made with the first source. They are destroyed
 * along with this component when the last source leaves or when the unit is a mirror image.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorkTogetherMono : MonoBehaviour
{
    public GameObject fitUnits;

    private float range;
    private float atkSpd;
    private float def;

    private int count;
    private int time;

    /// <summary>
    /// Seconds between recounts, compared against Time.time.
    /// </summary>
    private int interval = 1;
    private float runTime;

    private State state;

    private GameObject atkSpdBuff;
    private GameObject defBuff;

    private int border;
    private string borderStr;
    private SkillInfo skillInfo;

    private GameObject[] skillSource = new GameObject[0];
    private GameObject curSource;
    private int curParms;
    /// <summary>
    /// Set on every source reset, so the next recount applies the buffs again even when the count
    /// has not changed.
    /// </summary>
    private bool sourceChanged;


    void Start()
    {
        MirrorImageManage();
    }

    void Update()
    {
        // While State.IsAidoing is false, no recount happens and the buffs keep their last values.
        if (!state.IsAidoing)
        {
            return;
        }
        // Example: with runTime 10 and interval 1, the next recount happens on the first frame
        // after Time.time passes 11.
        if (curSource && Time.time > runTime + interval)
        {
            runTime = Time.time;
            var mono = fitUnits.GetComponent<FittingUnits>();

            int curCount = 0;
            foreach (var unit in mono.FitUnits)
            {
                if (unit)
                {
                    curCount += 1;
                }
            }

            // Example: atkSpd 6, def 1, time 7 and nine live units give a count of 7, so the buffs
            // get 42 and 7.
            if (curCount > time)
            {
                curCount = time;
            }
            // Buffs are recalculated only when the count or the active source changes, so a steady
            // count costs no buff resets.
            if (count != curCount || sourceChanged)
            {
                sourceChanged = false;
                count = curCount;

                var atkSpdInfo = atkSpdBuff.GetComponent<BuffInfo>();
                atkSpdInfo.data = atkSpd * count;
                state.ResetBuffEffect(atkSpdInfo);

                var defInfo = defBuff.GetComponent<BuffInfo>();
                defInfo.data = def * count;
                state.ResetBuffEffect(defInfo);

                borderStr = count.ToString();
                skillInfo.BorderUISet(border, borderStr);
            }
        }
    }

    /// <summary>
    /// Mirror images do not get this effect, so the halo, the buffs that AddSource put on the unit
    /// and this component are destroyed on start.
    /// </summary>
    void MirrorImageManage()
    {
        MirrorImage mirror = transform.parent.GetComponent<MirrorImage>();
        if (mirror)
        {
            state = transform.parent.GetComponent<State>();
            state.DeleteSelectBuff(atkSpdBuff);
            state.DeleteSelectBuff(defBuff);
            Destroy(fitUnits);
            Destroy(this);
        }
    }

    private void ResetCurSourceData(GameObject source, WorkTogether mono)
    {
        // Moves the border label to the new source's skill and shows the current count there at
        // once.
        skillInfo = source.transform.parent.GetComponent<SkillInfo>();
        border = skillInfo.BorderIndex(source);
        skillInfo.BorderUISet(border, count.ToString());

        state = transform.parent.GetComponent<State>();
        // The halo and both buffs are made only for the first source. Later resets reuse them and
        // only update their values.
        if (!fitUnits)
        {
            fitUnits = (GameObject)Instantiate(Resources.Load("BuffMagic/workTogether"));
            fitUnits.name = "workTogether";
            fitUnits.transform.parent = state.haloGroup;
            fitUnits.transform.localPosition = Vector3.zero;

            atkSpdBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/workTogether_atkSpd"));
            atkSpdBuff.name = "workTogether_atkSpd";
            atkSpdBuff.transform.parent = transform;
            atkSpdBuff.transform.localPosition = Vector3.zero;
            state.AddUnitBuff(atkSpdBuff);

            defBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/workTogether_def"));
            defBuff.name = "workTogether_def";
            defBuff.transform.parent = transform;
            defBuff.transform.localPosition = Vector3.zero;
            state.AddUnitBuff(defBuff);
        }
        range = mono.Range;
        atkSpd = mono.AtkSpd;
        def = mono.Def();
        time = mono.Time;
        sourceChanged = true;

        var fitMono = fitUnits.GetComponent<FittingUnits>();
        // The halo gets the range on every reset, so the range of a new higher-level source takes
        // effect at once.
        fitMono.BaseData(state, range);
    }

    public void AddSource(GameObject source, WorkTogether mono)
    {
        // Only the first source, or one with a strictly higher level, takes over. The old border
        // label is cleared first so that one skill shows the count.
        if (!curSource || mono.curParms > curParms)
        {
            if (curSource)
            {
                skillInfo.BorderUISet(border, string.Empty);
            }
            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData(curSource, mono);
        }
        // A source already in the list is not added twice. Offering it again after a level change
        // only updates which source is current.
        foreach (var skill in skillSource)
        {
            if (skill && skill == source)
            {
                return;
            }
        }
        var skillList = new List<GameObject>();
        skillList = skillSource.ToList();
        skillList.Add(source);
        skillSource = new GameObject[skillList.Count];
        skillList.CopyTo(skillSource);
    }

    public void RemoveSource(GameObject source)
    {
        var skillList = new List<GameObject>();

        // A curParms of -1 lets any remaining source win the scan. The reset after the loop loads
        // the winner's values and border.
        if (source == curSource)
        {
            skillInfo.BorderUISet(border, string.Empty);
            curSource = null;
            curParms = -1;
        }

        foreach (var skill in skillSource)
        {
            if (skill && skill != source)
            {
                skillList.Add(skill);
                WorkTogether mono = skill.GetComponent<WorkTogether>();
                if (mono.curParms > curParms)
                {
                    curSource = skill;
                    curParms = mono.curParms;
                }
            }
        }


        if (skillList.Count > 0)
        {
            skillSource = new GameObject[skillList.Count];
            skillList.CopyTo(skillSource);
            ResetCurSourceData(curSource, curSource.GetComponent<WorkTogether>());
        }
        else
        {
            // With no sources left, the buffs are taken off the State, and then their objects, the
            // halo and this component are destroyed. A later AddSpecialPassivity creates all of
            // them again.
            state.DeleteSelectBuff(atkSpdBuff);
            state.DeleteSelectBuff(defBuff);
            Destroy(atkSpdBuff);
            Destroy(defBuff);
            Destroy(fitUnits);
            Destroy(this);
        }
    }
}
