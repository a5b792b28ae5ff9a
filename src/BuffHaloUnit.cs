/*
 * Sits on each buff child of a halo and records the units the buff reaches as HaloUnits entries,
 * each pairing a target with a pending removal timer (mono). AddToUnit records a unit and hands
 * the buff to that unit's BuffHaloManage; for a unit already recorded, it only cancels the pending
 * timer. RemoveFromUnit does not remove at once but starts a BuffHaloTimer, which later calls
 * BuffsTargetToNull to free the entry. Freed entries are reused, and every ninth RemoveFromUnit
 * call compacts the array.
 */
using UnityEngine;

public class BuffHaloUnit : MonoBehaviour
{
    private int compress = 0;
    private string buffKey;
    private float deleteTime = 0f;

    /// <summary>
    /// Free entries have a null target; HaloUnits and Targets return only live entries, each time
    /// as a new array.
    /// </summary>
    private UnitSpace.HaloUnits[] haloUnits = new UnitSpace.HaloUnits[0];

    public string BuffKey
    {
        get { return buffKey; }
        set { buffKey = value; }
    }

    public float DeleteTime
    {
        set { deleteTime = value; }
    }

    public UnitSpace.HaloUnits[] HaloUnits
    {
        get
        {
            System.Collections.Generic.List<UnitSpace.HaloUnits> list = new System.Collections.Generic.List<UnitSpace.HaloUnits>();
            foreach (UnitSpace.HaloUnits halos in haloUnits)
            {
                if (halos.target)
                {
                    list.Add(halos);
                }
            }
            UnitSpace.HaloUnits[] array = new UnitSpace.HaloUnits[list.Count];
            list.CopyTo(array);
            return array;
        }
    }

    public GameObject[] Targets()
    {
        System.Collections.Generic.List<GameObject> list = new System.Collections.Generic.List<GameObject>();
        foreach (UnitSpace.HaloUnits halos in haloUnits)
        {
            if (halos.target)
            {
                list.Add(halos.target);
            }
        }
        GameObject[] array = new GameObject[list.Count];
        list.CopyTo(array);
        return array;
    }

    /// <summary>
    /// Detaches the speller magic, then takes the buff off every recorded target and destroys the
    /// pending timers so none of them fires later; the entries themselves stay in the array.
    /// </summary>
    public void ClearAllUnitBuff()
    {
        SkillMagic skillMagic = GetComponent<SkillMagic>();
        if (skillMagic)
        {
            skillMagic.RemoveSpellerMagic();
        }
        foreach (UnitSpace.HaloUnits halos in haloUnits)
        {
            if (halos.target)
            {
                BuffHaloManage bhm = halos.target.GetComponent<BuffHaloManage>();
                bhm.RemoveHaloBuff(gameObject);
                if (halos.mono)
                {
                    Destroy(halos.mono);
                }
            }
        }
    }

    /// <summary>
    /// Recomputes the effect on each target from the buff's current BuffInfo, as ResetHaloData
    /// needs after it changes data.
    /// </summary>
    public void ResetAllUnitBuff()
    {
        foreach (UnitSpace.HaloUnits halos in haloUnits)
        {
            if (halos.target)
            {
                State state = halos.target.GetComponent<State>();
                state.ResetBuffEffect(gameObject.GetComponent<BuffInfo>());
            }
        }
    }

    /// <summary>
    /// Each entry for the target is replaced by an empty one, which frees the slot for reuse.
    /// </summary>
    public void BuffsTargetToNull(GameObject target)
    {
        for (int i = 0; i < haloUnits.Length; i++)
        {
            if (haloUnits[i].target == target)
            {
                haloUnits[i] = new UnitSpace.HaloUnits();
            }
        }
    }

    public void AddToUnit(GameObject target)
    {
        int count = 0;
        int add = -1;
        // If the unit is already recorded, it came back before its timer fired: the timer is
        // destroyed and the buff, still active, is not handed over again. Otherwise the first free
        // slot is remembered, e.g. entries [A, free, B] put a new C into slot 1.
        foreach (UnitSpace.HaloUnits halos in haloUnits)
        {
            if (halos.target)
            {
                if (halos.target == target)
                {
                    if (halos.mono)
                    {
                        Destroy(halos.mono);
                    }
                    return;
                }
            }
            else if (add == -1)
            {
                add = count;
            }
            count++;
        }

        // With no free slot, the array grows by one entry.
        if (add == -1)
        {
            System.Collections.Generic.List<UnitSpace.HaloUnits> list = new System.Collections.Generic.List<UnitSpace.HaloUnits>();
            list = System.Linq.Enumerable.ToList(haloUnits);
            UnitSpace.HaloUnits haloUnit = new UnitSpace.HaloUnits();
            haloUnit.target = target;
            haloUnit.mono = null;
            list.Add(haloUnit);

            haloUnits = new UnitSpace.HaloUnits[list.Count];
            list.CopyTo(haloUnits);
        }
        else
        {
            haloUnits[add].target = target;
            haloUnits[add].mono = null;
        }

        // A unit gets its BuffHaloManage when its first halo buff arrives.
        BuffHaloManage bhm = target.GetComponent<BuffHaloManage>();
        if (!bhm)
        {
            bhm = target.AddComponent<BuffHaloManage>();
        }
        bhm.AddHaloBuff(gameObject);
    }

    public void RemoveFromUnit(GameObject target)
    {
        foreach (UnitSpace.HaloUnits halos in haloUnits)
        {
            // The foreach assigns halos.mono, so HaloUnits must be a class and the timer is stored
            // in the array's own entry, where AddToUnit or ClearAllUnitBuff can destroy it.
            if ((halos.target) && (halos.target == target))
            {                
                halos.mono = new GameObject("Timer_" + target.GetInstanceID());
                BuffHaloTimer bht = halos.mono.AddComponent<BuffHaloTimer>();
                if (deleteTime != 0)
                {
                    bht.DeleteTime = deleteTime;
                }
                bht.ClearUnitBuff(target, gameObject);
                halos.mono.transform.parent = Data.levelBase;
            }
        }
        // Every call is counted, even one that matched no entry; after the ninth, compress is 9
        // and the array is compacted.
        compress++;
        if (compress > 8)
        {
            CompressBuffs();
        }
    }

    /// <summary>
    /// Drops only the free entries; targets that still wait on a timer keep their entries.
    /// </summary>
    private void CompressBuffs()
    {
        compress = 0;
        System.Collections.Generic.List<UnitSpace.HaloUnits> list = new System.Collections.Generic.List<UnitSpace.HaloUnits>();
        foreach (UnitSpace.HaloUnits halos in haloUnits)
        {
            if (halos.target)
            {
                list.Add(halos);
            }
        }
        haloUnits = new UnitSpace.HaloUnits[list.Count];
        list.CopyTo(haloUnits);
    }
}
