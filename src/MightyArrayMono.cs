/*
 * Keeps a single restore buff and defense buff on a unit for one or more MightyArray sources, and
 * takes their values from the registered source with the highest level. AddSource records each
 * source once and switches to it when its level is higher. RemoveSource drops a source and
 * promotes the best one that remains; when none remain, it deletes both buffs and destroys this
 * component. ResetCurSourceData creates the two buffs on first use and pushes the current source's
 * values into them, while Update polls that source once per second so changes in its restore bonus
 * reach the buff.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class MightyArrayMono : MonoBehaviour //魔軍戰陣被動監視
{
    float restore;
    float def;

    /// <summary>
    /// runTime is the time of the last poll, and interval is the spacing between polls in seconds.
    /// </summary>
    float runTime = 0;
    float interval = 1;
    GameObject restoreBuff;
    GameObject defBuff;
    State state;
    MightyArray mightyArray;

    GameObject curSource;
    int curParms;
    public GameObject[] skillSource = new GameObject[0];

    void Update()
    {
        // Until ResetCurSourceData has run, no buff exists and mightyArray is still unset, so
        // there is nothing to poll.
        if (!restoreBuff)
        {
            return;
        }

        if (Time.time > runTime + interval)
        {
            runTime = Time.time;
            // Only the restore value is polled, because only Restore includes the SkillAddition
            // bonus. Def is fixed per level and changes only through ResetCurSourceData.
            if (restore != mightyArray.Restore)
            {
                restore = mightyArray.Restore;
                BuffInfo buffInfo = restoreBuff.GetComponent<BuffInfo>();
                buffInfo.data = restore;
                state.ResetBuffEffect(buffInfo);
            }
        }
    }

    void ResetCurSourceData(GameObject source, MightyArray mono)
    {
        // The component sits on the trigger controller, whose parent carries the unit's State.
        state = transform.parent.GetComponent<State>();

        // Both buffs are created together, so checking restoreBuff alone also covers defBuff.
        if (!restoreBuff)
        {
            restoreBuff = Instantiate(Resources.Load("BuffMagic/mightyArray_hpRestore")) as GameObject;
            restoreBuff.name = "mightyArray";
            restoreBuff.transform.parent = transform;
            restoreBuff.transform.localPosition = Vector3.zero;
            state.AddUnitBuff(restoreBuff);

            defBuff = Instantiate(Resources.Load("BuffMagic/mightyArray_def")) as GameObject;
            defBuff.name = "mightyArray";
            defBuff.transform.parent = transform;
            defBuff.transform.localPosition = Vector3.zero;
            state.AddUnitBuff(defBuff);
        }

        mightyArray = mono;

        restore = mono.Restore;
        def = mono.Def;

        // Both values are written and both effects reset even when nothing changed, so switching
        // sources always re-applies the two buffs.
        BuffInfo buffInfo = restoreBuff.GetComponent<BuffInfo>();
        buffInfo.data = restore;
        state.ResetBuffEffect(buffInfo);

        buffInfo = defBuff.GetComponent<BuffInfo>();
        buffInfo.data = def;
        state.ResetBuffEffect(buffInfo);
    }

    public void AddSource(GameObject source, MightyArray mono)
    {
        // curParms records the level of the current source; a source of equal or lower level
        // cannot replace it.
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

        // Setting the level to -1 lets any remaining source, even one at level 0, win the scan
        // below.
        if (source == curSource)
        {
            curSource = null;
            curParms = -1;
        }

        MightyArray mono;
        // The rebuilt list leaves out the removed source and any entry that has already been
        // destroyed.
        foreach(var obj in skillSource)
        {
            if (obj && obj != source)
            {
                exist.Add(obj);
                mono = obj.GetComponent<MightyArray>();
                // If the removed source was not the current one, curParms still holds the current
                // level. The current source is then kept unless a remaining source has a strictly
                // higher level.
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
            ResetCurSourceData(curSource, curSource.GetComponent<MightyArray>());
        }
        else
        {
            state = transform.parent.GetComponent<State>();
            // With no source left, both buffs leave the unit and the component destroys itself, so
            // the next AddSpecialPassivity starts a fresh one.
            state.DeleteSelectBuff(restoreBuff);
            state.DeleteSelectBuff(defBuff);
            mightyArray = null;
            Destroy(this);
        }
    }
}
