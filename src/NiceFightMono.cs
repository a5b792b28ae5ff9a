/*
 * Keeps one attack-speed buff and one miss buff on a unit for all the NiceFight sources it
 * carries, and takes the values from the registered source with the highest level. AddSource
 * records each source once and switches to it when its level is higher. RemoveSource rebuilds the
 * list and promotes the best remaining source; when none remain, it deletes both buffs and this
 * component. ResetCurSourceData creates each buff lazily and touches only a buff whose value
 * changed. Update re-reads attack speed once per second while the unit's IsAidoing flag is set.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class NiceFightMono : MonoBehaviour //英姿勃發被動監視
{
    float atkSpd;
    float miss;

    float runTime = 0;
    float interval = 1;
    GameObject atkSpdBuff;
    GameObject missBuff;
    State state;
    NiceFight niceFight;

    GameObject curSource;
    int curParms;
    GameObject[] skillSource = new GameObject[0];

    void Update()
    {
        // state is assigned in ResetCurSourceData, which the first AddSource call runs.
        if (!state.IsAidoing || !curSource)
        {
            return;
        }

        if (Time.time > runTime + interval)
        {
            runTime = Time.time;
            // Only attack speed is polled, because it alone includes the SkillAddition bonus. Miss
            // stays fixed per level.
            if (atkSpd != niceFight.AtkSpd)
            {
                atkSpd = niceFight.AtkSpd;
                BuffInfo buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
                buffInfo.data = atkSpd;
                state.ResetBuffEffect(buffInfo);
            }
        }
    }

    void ResetCurSourceData(GameObject source, NiceFight mono)
    {
        state = transform.parent.GetComponent<State>();
        niceFight = mono;
        // Comparing against the stored value skips the buff update when a switch of source leaves
        // a value unchanged. With the shown tables, the first call always differs from the
        // starting 0.
        if (atkSpd != mono.AtkSpd)
        {
            atkSpd = mono.AtkSpd;
            if (!atkSpdBuff)
            {
                // data is set before AddUnitBuff, so the buff is registered already holding its
                // value. It is parented to this object afterwards.
                atkSpdBuff = Instantiate(Resources.Load("BuffType/buff_atkSpd"), transform.position, transform.rotation) as GameObject;
                BuffInfo buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
                buffInfo.data = atkSpd;
                state.AddUnitBuff(atkSpdBuff);
                atkSpdBuff.transform.parent = transform;
            }
            else
            {
                BuffInfo buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
                buffInfo.data = atkSpd;
                state.ResetBuffEffect(buffInfo);
            }
        }
        if (miss != mono.Miss)
        {
            miss = mono.Miss;
            if (!missBuff)
            {
                missBuff = Instantiate(Resources.Load("BuffType/buff_miss"), transform.position, transform.rotation) as GameObject;
                BuffInfo buffInfo = missBuff.GetComponent<BuffInfo>();
                buffInfo.data = miss;
                state.AddUnitBuff(missBuff);
                missBuff.transform.parent = transform;
            }
            else
            {
                BuffInfo buffInfo = missBuff.GetComponent<BuffInfo>();
                buffInfo.data = miss;
                state.ResetBuffEffect(buffInfo);
            }
        }
    }

    public void AddSource(GameObject source, NiceFight mono)
    {
        // curParms is updated on add, so this compares against the level of the current source.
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

        // Setting curParms to -1 lets any remaining source, level 0 included, be chosen by the
        // scan below.
        if (source == curSource)
        {
            curSource = null;
            curParms = -1;
        }

        NiceFight mono;
        foreach (var obj in skillSource)
        {
            if (obj && obj != source)
            {
                exist.Add(obj);
                mono = obj.GetComponent<NiceFight>();
                // If the removed source was not current, curParms still holds the current level.
                // The current source is then kept unless a remaining one has a strictly higher
                // level.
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
            // Only values that differ from the stored ones are re-applied, so promoting a source
            // at the same level changes no buff.
            ResetCurSourceData(curSource, curSource.GetComponent<NiceFight>());
        }
        else
        {
            // Both buffs are deleted from the unit before the component removes itself, so a later
            // registration starts over with no buffs.
            var state = transform.parent.GetComponent<State>();
            state.DeleteSelectBuff(atkSpdBuff);
            state.DeleteSelectBuff(missBuff);
            Destroy(this);
        }
    }
}
