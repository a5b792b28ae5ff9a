/*
 * Builds and spends a stacking bonus for one unit. Every interval seconds it adds a stack while
 * the FittingUnits object reports any unit and removes one otherwise, up to maxRate / rate stacks.
 * It mirrors rate * count into two buffs on the unit and into the skill's border slot. At full
 * stacks, a soul-skill damage event stuns once and starts a cooldown of cd seconds. The
 * highest-level GraspSituation source supplies the values; the detection object and buffs are
 * created on the first ResetCurSourceData and removed with the last source.
 */
using UnityEngine;
using System.Linq;

public class GraspSituationMono : MonoBehaviour
{
    private float range;
    private float interval;
    private float rate;
    private float maxRate;
    private float stune;
    private float cd;
    private int maxCount;
    private int count;
    private int newCount;
    private bool isCoolDelay;
    private float runTime;
    private State state;
    private GameObject fitUnits;
    private GameObject missBuff;
    private GameObject magicBuff;
    private string borderStr = "0";
    public GameObject[] skillSource = new GameObject[0];
    public GameObject curSource;
    private int curParms;
    private CoolDelay coolDelay;
    public SkillInfo skillInfo;
    private int border;
    private bool onCD;

    private void Start() 
    {
        TriggerCtrl trigger = GetComponent<TriggerCtrl>();
        // Registers GraspSituation on the soul-skill damage event list. A unit whose parent
        // carries MirrorImage drops the component at once.
        trigger.AddEventString(ref trigger.soulSkillDamage, "GraspSituation");
        if (transform.parent.GetComponent<MirrorImage>())
        {
            Destroy(this);
        }
    }

    private void GraspSituationTrigger()
    {
        // Acts only at full stacks and outside cooldown. The stun call passes the owner, the
        // trigger controller's spelled unit and stune.
        if (count != maxCount)
            return;
        if (coolDelay.OnCoolDelay)
            return;
        UnitBuff.StuneUnit(state.gameObject, GetComponent<TriggerCtrl>().spelled, stune);
        // The cooldown itself is started by the next Update, not here.
        isCoolDelay = true;
    }

    private void Update()
    {
        if (!state.IsAidoing)
            return;
        if (curSource)
        {
            if (Time.time > runTime + interval)
            {
                runTime = Time.time;
                bool isValid = false;
                FittingUnits fitting = fitUnits.GetComponent<FittingUnits>();
                // Any non-null entry in FitUnits counts as a unit in range.
                foreach (var i in fitting.FitUnits)
                {
                    if (i)
                    {
                        isValid = true;
                        break;
                    }
                }
                // Stacks move by one per interval. With interval 2 it takes about 10 seconds of
                // contact to go from 0 to 5.
                if (isValid && count < maxCount)
                {
                    ++count;
                }
                else
                if (!isValid && count > 0)
                {
                    --count;
                }
                // newCount holds the last applied stack count, so buffs are only rewritten when it
                // changes. ResetCurSourceData sets it to -1 to force one refresh.
                if (count != newCount && count <= maxCount)
                {
                    newCount = count;
                    BuffInfo buff = missBuff.GetComponent<BuffInfo>();
                    // With rate 5 and 4 stacks, both buffs get data 20.
                    buff.data = rate * count;
                    state.ResetBuffEffect(buff);
                    buff = magicBuff.GetComponent<BuffInfo>();
                    buff.data = rate * count;
                    state.ResetBuffEffect(buff);
                    skillInfo.BorderUISet(border, (rate * count).ToString());
                }
            }
            if (count == maxCount)
            {
                // The cooldown object is requested from the State the first time full stacks are
                // reached and reused afterwards.
                if (!coolDelay)
                    coolDelay = state.AssignCoolDelay("GraspSituation");
                if (coolDelay.OnCoolDelay)
                {
                    onCD = true;
                    borderStr = coolDelay.CoolTimeUI;
                    skillInfo.BorderUISet(border, borderStr);
                }
                else
                {
                    skillInfo.BorderUISet(border, (rate * count).ToString());
                }                
            }
            if (isCoolDelay)
            {
                coolDelay.StartCoolDelay(cd);
                isCoolDelay = false;
            }
        }
    }

    private void ResetCurSourceData(GameObject source, GraspSituation mono)
    {
        // Every call refreshes state and the border slot of the new source's SkillInfo.
        state = transform.parent.GetComponent<State>();
        skillInfo = source.transform.parent.GetComponent<SkillInfo>();
        border = skillInfo.BorderIndex(source);
        if (border != -1)
            skillInfo.BorderUISet(border, borderStr);
        // The detection object and both buffs are created once per component. The detection object
        // sits in the unit's halo group, and the buffs sit under this object.
        if (!fitUnits)
        {
            fitUnits = (GameObject)Instantiate(Resources.Load("BuffMagic/graspSituation"));            
            fitUnits.name = "graspSituation";
            fitUnits.transform.parent = state.haloGroup;
            fitUnits.transform.localPosition = Vector3.zero;
            missBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/graspSituation_miss"));
            missBuff.name = "graspSituation_miss";
            SkillMagic skillMagic = missBuff.GetComponent<SkillMagic>();
            if (skillMagic)
            {
                skillMagic.AddTargetMagic(state.gameObject);
            }
            missBuff.transform.parent = transform;
            missBuff.transform.localPosition = Vector3.zero;
            state.AddUnitBuff(missBuff);
            magicBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/graspSituation_magicDef"));
            magicBuff.name = "graspSituation_magic";
            magicBuff.transform.parent = transform;
            magicBuff.transform.localPosition = Vector3.zero;
            state.AddUnitBuff(magicBuff);
        }
        range = mono.Range;
        interval = mono.Interval;
        rate = mono.Rate;
        maxRate = mono.MaxRate;
        stune = mono.Stune;
        cd = mono.CD;

        FittingUnits fitting = fitUnits.GetComponent<FittingUnits>();
        fitting.BaseData(state, range);
        // The float ratio is truncated: maxRate 45 and rate 5 give 9 stacks, and a cap below rate
        // gives 0.
        maxCount = (int)(maxRate / rate);
        newCount = -1;
    }

    public void AddSource(GameObject source, GraspSituation mono)
    {
        if (!curSource || mono.curParms > curParms)
        {
            // The outgoing source's border slot is blanked before the new source takes over.
            if (curSource)
                skillInfo.BorderUISet(border, string.Empty);
            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData(curSource, mono);
        } 
        // Known sources are kept once, so a repeat call only refreshes values when the level rose.
        foreach (var _source in skillSource)
        {
            if (_source && _source == source)
            {
                return;
            }
        }
        System.Collections.Generic.List<GameObject> sources = new System.Collections.Generic.List<GameObject>();
        sources = skillSource.ToList();
        sources.Add(source);
        skillSource = new GameObject[sources.Count];
        sources.CopyTo(skillSource);
    }

    public void RemoveSource(GameObject source)
    {
        System.Collections.Generic.List<GameObject> sources = new System.Collections.Generic.List<GameObject>();
        if (source == curSource)
        {
            skillInfo.BorderUISet(border, string.Empty);
            curSource = null;
            // Setting -1 lets the loop below pick the highest remaining level.
            curParms = -1;
        }
        foreach (var _source in skillSource)
        {
            if (_source && _source != source)
            {
                sources.Add(_source);
                GraspSituation skill = _source.GetComponent<GraspSituation>();
                if (skill.curParms > curParms)
                {
                    curSource = _source;
                    curParms = skill.curParms;
                }
            }
        }
        if (sources.Count>0)
        {
            skillSource = new GameObject[sources.Count];
            sources.CopyTo(skillSource);
            ResetCurSourceData(curSource, curSource.GetComponent<GraspSituation>());
        }
        else
        {
            // With the last source gone, this unregisters the event, removes both buffs from the
            // unit, destroys the detection object and then destroys this component.
            TriggerCtrl trigger = GetComponent<TriggerCtrl>();
            trigger.RemoveEventString(ref trigger.soulSkillDamage, "GraspSituation");
            state.DeleteSelectBuff(missBuff);
            state.DeleteSelectBuff(magicBuff);
            Destroy(fitUnits);
            Destroy(this);
        }
    }
}
