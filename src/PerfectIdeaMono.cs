/*
 * Reacts to the trigger controller's spell event by granting a timed immunity buff and draining
 * health from units in range into the unit. Start registers the spell event. PerfectIdeaTrigger
 * adds a damaged-event handler, creates or re-times an icon buff for the immunity duration, and
 * takes a share of each ranged unit's health. PerfectIdeaBuff, added to that icon buff, calls
 * RemoveEffect to drop the handler. As in the other trackers, the highest-level PerfectIdea
 * supplies the values, and removing the last source unregisters the spell event and destroys this
 * component.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class PerfectIdeaMono : MonoBehaviour //睿勇過人被動監視
{
    GameObject unit;
    GameObject skillBuff;
    float immuno;

    float hpRate;
    PerfectIdea perfectIdea;
    bool[] unitType;
    bool[] relaType;

    GameObject curSource;
    int curParms;
    public GameObject[] skillSource = new GameObject[0];

    void Start()
    {
        // unit is set here, so PerfectIdeaTrigger depends on Start having run first.
        unit = transform.parent.gameObject;
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.AddEventString(ref triggerCtrl.spellSkillEvent, "PerfectIdea");
    }

    void PerfectIdeaTrigger()
    {
        State state = unit.GetComponent<State>();
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.AddEventString(ref triggerCtrl.damagedEvent, "PerfectIdeaImmuno");

        // The icon buff is created only once. Later triggers only re-time it with immuno, for
        // example 7 seconds at level 4.
        if (!skillBuff)
        {
            skillBuff = Instantiate(Resources.Load("BuffMagic/perfectIdea_icon")) as GameObject;
            skillBuff.transform.parent = transform;
            // Attaching PerfectIdeaBuff links the buff's removal to RemoveEffect below.
            skillBuff.AddComponent<PerfectIdeaBuff>();
            BuffInfo buffInfo = skillBuff.GetComponent<BuffInfo>();
            buffInfo.BaseData(unit, curSource);
            SkillMagic buffSkillMagic = skillBuff.GetComponent<SkillMagic>();
            if (buffSkillMagic)
            {
                buffSkillMagic.AddTargetMagic(transform.parent.gameObject);
            }
            buffInfo.isDelete = true;
            state.AddUnitBuff(skillBuff);
        }
        skillBuff.GetComponent<BuffInfo>().DelayBuffTiming(unit, immuno);

        State objState;
        float sumHP = 0;
        float consumeHP;
        // Targets are selected with the SpellTarget filters copied from the current source and
        // with a range that includes its SkillAddition bonus.
        GameObject[] objs = Unit.GetRangeUnits(unit, perfectIdea.Range(), unitType, relaType);
        foreach (var obj in objs)
        {
            objState = obj.GetComponent<State>();
            // Example: a target with 800 base and 200 magic health at hpRate 0.03 loses 30, and
            // the unit gains the total of all such amounts.
            consumeHP = (objState.HPBase + objState.HPMagic) * hpRate;
            objState.ConsumeHP(consumeHP);
            // Health is floored at 1, so the drain cannot kill. The unit still gains the full
            // computed amount, even if the target had less than that left.
            if (objState.HP < 1.0f)
            {
                objState.HP = 1.0f;
            }
            sumHP += consumeHP;
        }
        state.AddHP(sumHP);
    }

    void PerfectIdeaImmunoTrigger()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        State state = unit.GetComponent<State>();
        // Sets both the stored last damage and the controller's last float value to 0 for the
        // damaged event being handled.
        state.lastDamage = 0;
        triggerCtrl.lastFloat = 0;
    }

    public void RemoveEffect()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.RemoveEventString(ref triggerCtrl.damagedEvent, "PerfectIdeaImmuno");
    }

    void ResetCurSourceData(GameObject source, PerfectIdea mono)
    {
        // HpRate is stored as a fraction, so 15 becomes 0.15.
        this.hpRate = mono.HpRate * 0.01f;
        this.immuno = mono.Immuno;
        this.perfectIdea = mono;
        // The source's GameObject must carry a SpellTarget, whose unit and relation filters drive
        // the range query.
        this.unitType = mono.GetComponent<SpellTarget>().unitType;
        this.relaType = mono.GetComponent<SpellTarget>().relaType;
    }

    public void AddSource(GameObject source, PerfectIdea mono)
    {
        // curParms holds the level of the active source, so only a higher level replaces it.
        if (!curSource || mono.curParms > curParms)
        {
            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData(curSource, mono);
        }

        foreach (var obj in skillSource)
        {
            if (obj && obj == source)
            {
                return;
            }
        }
        List<GameObject> objs = new List<GameObject>();
        objs = skillSource.ToList();
        objs.Add(source);
        skillSource = new GameObject[objs.Count];
        objs.CopyTo(skillSource);
    }

    public void RemoveSource(GameObject source)
    {
        List<GameObject> exist = new List<GameObject>();

        if (source == curSource)
        {
            curSource = null;
            // Setting the level to -1 lets any remaining source, level 0 included, win the scan.
            curParms = -1;
        }

        PerfectIdea mono;
        foreach (var obj in skillSource)
        {
            if (obj && obj != source)
            {
                exist.Add(obj);
                mono = obj.GetComponent<PerfectIdea>();
                if (mono.curParms > curParms)
                {
                    curSource = obj;
                    curParms = mono.curParms;
                }
            }
        }
        if (exist.Count > 0)
        {
            skillSource = new GameObject[exist.Count];
            exist.CopyTo(skillSource);
            ResetCurSourceData(curSource, curSource.GetComponent<PerfectIdea>());
        }
        else
        {
            // Removing the spell event stops further triggers once no source remains. The damaged
            // handler is left for RemoveEffect to remove.
            TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
            triggerCtrl.RemoveEventString(ref triggerCtrl.spellSkillEvent, "PerfectIdea");
            Destroy(this);
        }
    }
}
