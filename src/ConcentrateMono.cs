/*
 * Turns consecutive attacks on one target into stacking attack and attack-speed buffs. Start
 * registers "Concentrate" on the TriggerCtrl attack-end event, and ConcentrateTrigger counts the
 * stacks. BuffEffect creates or updates the two buffs with per-stack values times the stack count.
 * It also shows the count in the source skill's border UI. Sources register as AddSource and
 * RemoveSource describe, and the one with the highest curParms supplies the values.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class ConcentrateMono : MonoBehaviour {
    private float atk;
    private float atkSpd;
    private float delayTime;
    private int overlay;

    private int count;
    private State state;
    private GameObject atkBuff;
    private GameObject atkSpdBuff;
    private GameObject lastTarget;
    /// <summary>
    /// Slot index for BorderUISet. A value of -1 skips the slot refresh in ResetCurSourceData and
    /// the slot handover in AddSource.
    /// </summary>
    private int border;
    /// <summary>
    /// curCount is the stack count shown in the UI. count is the value BuffEffect last applied, so
    /// an unchanged count skips the buff updates.
    /// </summary>
    private int curCount;
    private SkillInfo skillInfo;
    private GameObject curSource;
    private int curParms;
    private GameObject[] skillSource = new GameObject[0];

    void Start() {
        TriggerCtrl trigger = GetComponent<TriggerCtrl>();
        trigger.AddEventString(ref trigger.atkEndEvent, "Concentrate");
    }
    /// <summary>
    /// With overlay 5, hits on A, A, A give 1, 2, 3, and from the fifth hit on the count stays at
    /// 5. A hit on B then drops it to 1. A destroyed lastTarget counts as a first hit. Switching
    /// targets at a count of 1 calls nothing, so the timer is not restarted.
    /// </summary>
    void ConcentrateTrigger() {
        TriggerCtrl trigger = GetComponent<TriggerCtrl>();
        if (!lastTarget) {
            curCount = 1;
            BuffEffect(curCount);
        }
        else if (lastTarget == trigger.attacked) {
            curCount++;
            if (curCount > overlay)
                curCount = overlay;
            BuffEffect(curCount);
        }
        else if (curCount > 1) {
            curCount = 1;
            BuffEffect(curCount);
        }
        lastTarget = trigger.attacked;
    }
    /// <summary>
    /// Example: atkSpd 20 at three stacks gives 60. Buffs are created on first use and updated only
    /// when the count changes. An index of 0 clears lastTarget and deletes only the attack-speed
    /// buff.
    /// </summary>
    private void BuffEffect(int index) {
        if (index > 0) {
            if (!atkSpdBuff) {
                atkSpdBuff = Instantiate(Resources.Load("BuffMagic/concentrate_atkSpd")) as GameObject;
                atkSpdBuff.name = "concentrate";
                atkSpdBuff.transform.parent = transform;
                BuffInfo buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
                buffInfo.data = atkSpd * index;
                state.AddUnitBuff(atkSpdBuff);
            }
            else if (index != count) {
                BuffInfo buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
                buffInfo.data = atkSpd * index;
                state.ResetBuffEffect(buffInfo);
            }
            if (!atkBuff) {
                atkBuff = Instantiate(Resources.Load("BuffMagic/concentrate_atk")) as GameObject;
                atkBuff.name = "concentrate";
                atkBuff.transform.parent = transform;
                // ConcentrateBuff lets removal of the attack buff clear the stacks through
                // RemoveEffect.
                atkBuff.AddComponent<ConcentrateBuff>();
                BuffInfo buffInfo = atkBuff.GetComponent<BuffInfo>();
                buffInfo.BaseData(state.gameObject, curSource);
                SkillMagic magic = atkBuff.GetComponent<SkillMagic>();
                if (magic)
                    magic.AddTargetMagic(state.gameObject);
                // The attack buff is timed with delayTime, and its timer restarts whenever the
                // count changes.
                buffInfo.isDelete = true;
                buffInfo.data = atk * index;
                state.AddUnitBuff(atkBuff);
                buffInfo.DelayBuffTiming(state.gameObject, delayTime);
            }
            else if (index != count) {
                BuffInfo buffInfo = atkBuff.GetComponent<BuffInfo>();
                buffInfo.data = atk * index;
                state.ResetBuffEffect(buffInfo);
                buffInfo.DelayBuffTiming(state.gameObject, delayTime);
            }
        }
        else {
            lastTarget = null;
            state.DeleteSelectBuff(atkSpdBuff);
        }
        count = index;
        // The UI always shows curCount, which RemoveEffect sets to 0.
        skillInfo.BorderUISet(border, curCount.ToString());
    }

    public void RemoveEffect() {
        curCount = 0;
        BuffEffect(curCount);
    }

    /// <summary>
    /// Atk is read here, so its SkillAddition bonus is fixed at the moment the source is applied.
    /// </summary>
    void ResetCurSourceData(GameObject source, Concentrate mono) {
        skillInfo = source.transform.parent.GetComponent<SkillInfo>();
        if (border != -1)
            skillInfo.BorderUISet(border, curCount.ToString());
        state = transform.parent.GetComponent<State>();
        atk = mono.Atk();
        atkSpd = mono.AtkSpd;
        overlay = mono.Overlay;
        delayTime = mono.DelayTime;
    }
    public void AddSource(GameObject source, Concentrate mono) {
        if (!curSource || mono.curParms > curParms) {
            // Before switching, it asks the old source's SkillInfo for the new source's border
            // slot and clears that slot's text.
            if (curSource && border!=-1) {
                skillInfo = curSource.transform.parent.GetComponent<SkillInfo>();
                border = skillInfo.BorderIndex(source);
                skillInfo.BorderUISet(border,string.Empty);
            }
            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData(curSource, mono);
        }
        // Duplicates are not stored again.
        foreach (GameObject skill in skillSource) {
            if (skill && skill == source)
                return;
        }
        var myList = new System.Collections.Generic.List<GameObject>();
        myList = skillSource.ToList();
        myList.Add(source);
        skillSource = new GameObject[myList.Count];
        myList.CopyTo(skillSource);
    }
    public void RemoveSource(GameObject source) {
        var myList = new System.Collections.Generic.List<GameObject>();
        // With the current source cleared, any remaining source at level 0 or above can take over
        // in the scan below. Each remaining entry must carry a Concentrate.
        if (source == curSource) {
            curSource = null;
            curParms = -1;
        }
        Concentrate useMono;
        foreach (GameObject skill in skillSource) {
            if (skill && skill != source) {
                myList.Add(skill);
                useMono = skill.GetComponent<Concentrate>();
                if (useMono.curParms > curParms) {
                    curSource = skill;
                    curParms = useMono.curParms;
                }
            }
        }
        if (myList.Count > 0) {
            skillSource = new GameObject[myList.Count];
            myList.CopyTo(skillSource);
            ResetCurSourceData(curSource, curSource.GetComponent<Concentrate>());
        }
        else {
            // With no sources left, both buffs are deleted and this component destroys itself.
            state.DeleteSelectBuff(atkBuff);
            state.DeleteSelectBuff(atkSpdBuff); 
            Destroy(this);
        }
    }
}
