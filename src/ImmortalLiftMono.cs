/*
 * Runs on a unit's trigger control object and turns one or more ImmortalLift sources into an
 * effect that survives lethal damage. AddSource and RemoveSource maintain skillSource and elect
 * the highest-level entry as curSource; ResetCurSourceData copies that source's values in and
 * applies a lasting attack-speed buff. Start registers the "ImmortalLift" death-damage event. On
 * that event ImmortalLiftTrigger sets HP to 1 and, outside cooldown, adds timed attack-speed and
 * AP buffs. Removing the timed attack-speed buff calls RemoveEffect, which starts the cooldown
 * that Update shows on the source's skill border. AddSource must run before Start, because Start
 * reads state.
 */
using UnityEngine;
using System.Linq;

public class ImmortalLiftMono : MonoBehaviour
{

    private float atkSpd;
    private float ap;
    private float cool;
    /// <summary>
    /// Lasting attack-speed buff built from the current source's AtkSpd; it stays until the last
    /// source is removed.
    /// </summary>
    private GameObject atkSpdPass;
    /// <summary>
    /// Timed buffs from the last trigger. A missing or destroyed atkSpdBuff lets the next trigger
    /// create both buffs again.
    /// </summary>
    private GameObject atkSpdBuff;
    private GameObject apBuff;
    public GameObject[] skillSource = new GameObject[0];
    private GameObject speller;
    private float runTime;
    private State state;
    private CoolDelay coolDelay;
    private int border;
    private int curCount;
    private bool haveBorder;
    private bool onCD;
    private string borderStr;
    private SkillInfo skillInfo;
    /// <summary>
    /// Highest-level registered source whose values are in use. curParms holds its level, or -1
    /// when none is chosen.
    /// </summary>
    private GameObject curSource;
    private int curParms;

    private void Start()
    {
        TriggerCtrl passiveCtrl = GetComponent<TriggerCtrl>();
        MirrorImage mirror = state.GetComponent<MirrorImage>();
        if (!mirror)
            passiveCtrl.AddEventString(ref passiveCtrl.deathDamEvent, "ImmortalLift");
        else
        {
            passiveCtrl.RemoveEventString(ref passiveCtrl.deathDamEvent, "ImmortalLift");
            Destroy(this);
        }        
    }

    private void Update()
    {
        if (!state.IsAidoing)
            return;
        
        if (curSource)
        {
            // The cooldown handle is fetched lazily here. onCD mirrors it so the border text is
            // cleared once when the cooldown ends, and ImmortalLiftTrigger checks this same flag.
            if (!coolDelay)
                coolDelay = state.AssignCoolDelay("ImmortalLift");
            if (coolDelay.OnCoolDelay)
            {
                if (!onCD)
                {
                    onCD = true;
                }
                borderStr = coolDelay.CoolTimeUI;
                skillInfo.BorderUISet(border, borderStr);
            }
            else if (onCD)
            {
                onCD = false;
                borderStr = string.Empty;
                skillInfo.BorderUISet(border, borderStr);
            }
        }
    }

    private void ImmortalLiftTrigger()
    {
        // onCD changes only in Update, so it reflects the cooldown as of the last Update that
        // passed the IsAidoing check.
        if (onCD)
            return;
        if (!atkSpdBuff)
        {
            atkSpdBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/immortalLift_atkSpd"));
            atkSpdBuff.name = "immortalLift";
            atkSpdBuff.transform.parent = transform;
            // Only the attack-speed buff carries ImmortalLiftBuff, so the cooldown starts when
            // that buff ends, not at the trigger.
            atkSpdBuff.AddComponent<ImmortalLiftBuff>();
            BuffInfo buffAtk = atkSpdBuff.GetComponent<BuffInfo>();
            buffAtk.BaseData(state.gameObject, curSource);
            SkillMagic skillMagic = atkSpdBuff.GetComponent<SkillMagic>();
            if (skillMagic)
            {
                skillMagic.AddSpellerMagic(state.gameObject);
            }
            buffAtk.isDelete = true;
            buffAtk.data = atkSpd;
            state.AddUnitBuff(atkSpdBuff);
            ImmortalLift mono = curSource.GetComponent<ImmortalLift>();
            buffAtk.DelayBuffTiming(state.gameObject, mono.Last());
            apBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/immortalLift_ap"));
            apBuff.name = "immortalLift";
            apBuff.transform.parent = transform;
            BuffInfo buff = apBuff.GetComponent<BuffInfo>();
            buff.isDelete = true;
            buff.data = ap;
            state.AddUnitBuff(apBuff);
            buff.DelayBuffTiming(state.gameObject, mono.Last());
        }        
        // This runs even while the timed buffs still exist, so each call outside cooldown leaves
        // the unit at 1 HP and clears lastValid.
        TriggerCtrl passiveCtrl = GetComponent<TriggerCtrl>();
        passiveCtrl.lastValid = false;
        state.HP = 1;
    }

    public void RemoveEffect()
    {
        MirrorImage mirror = state.GetComponent<MirrorImage>();
        if (!mirror)
            coolDelay.StartCoolDelay(cool);
    }

    private void ResetCurSourceData(GameObject source, ImmortalLift mono)
    {
        // Reads the source's SkillInfo and border slot, then redraws the border with the current
        // borderStr so a running countdown moves to the new source's icon.
        state = transform.parent.GetComponent<State>();
        skillInfo = source.transform.parent.GetComponent<SkillInfo>();
        border = skillInfo.BorderIndex(source);
        skillInfo.BorderUISet(border, borderStr);
        // atkSpd starts at 0, so the first nonzero value creates the lasting buff. Later changes
        // rewrite the buff's data and reapply it; an unchanged value touches neither.
        if (atkSpd != mono.AtkSpd)
        {
            atkSpd = mono.AtkSpd;
            BuffInfo data;
            if (!atkSpdPass)
            {
                atkSpdPass = (GameObject)Instantiate(Resources.Load("BuffType/buff_atkSpd"), 
                                transform.position, transform.rotation);
                data = atkSpdPass.GetComponent<BuffInfo>();
                data.data = atkSpd;
                state.AddUnitBuff(atkSpdPass);
                atkSpdPass.transform.parent = transform;
            }
            else
            {
                data = atkSpdPass.GetComponent<BuffInfo>();
                data.data = atkSpd;
                state.ResetBuffEffect(data);
            }
            
        }
        ap = mono.AP;
        cool = mono.Cool;
    }

    public void AddSource(GameObject source, ImmortalLift mono)
    {
        // A new source takes over only with a strictly higher level; on a tie the earlier source
        // stays. The old source's border text is cleared first.
        if (!curSource || mono.curParms > curParms)
        {
            if (curSource)
                skillInfo.BorderUISet(border, string.Empty);
            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData(curSource, mono);
        }
        // A source already in the list is not added again, so re-registering only repeats the
        // level comparison.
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
        // Setting curParms to -1 lets any remaining source win the scan below. For example,
        // removing a current level-2 source leaves a level-1 source in charge.
        if (source == curSource)
        {
            skillInfo.BorderUISet(border, string.Empty);
            curSource = null;
            curParms = -1;
        }
        // Destroyed (null) entries are dropped while the list is rebuilt; among equal levels the
        // first one listed wins.
        foreach (var _source in skillSource)
        {
            if (_source && _source != source)
            {
                sources.Add(_source);
                ImmortalLift skill = _source.GetComponent<ImmortalLift>();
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
            ResetCurSourceData(curSource, curSource.GetComponent<ImmortalLift>());
        }
        else
        {
            // With no source left, the lasting buff and the death-damage event are removed before
            // the component destroys itself.
            state = transform.parent.GetComponent<State>();
            state.DeleteSelectBuff(atkSpdPass);
            TriggerCtrl passiveCtrl = GetComponent<TriggerCtrl>();
            passiveCtrl.RemoveEventString(ref passiveCtrl.deathDamEvent, "ImmortalLift");
            Destroy(this);
        }
    }
}
