/*
 * Runs on a target unit and decides which halo buffs take effect on it. Every halo buff that
 * reaches the unit is cached in buffsHalo, but State.buffList keeps only one active buff per
 * BuffKey. A stronger buff that arrives replaces the active one; a weaker one only waits in the
 * cache. When the active buff is removed, the strongest cached buff with the same key is added to
 * State in its place. BuffHaloUnit.AddToUnit calls AddHaloBuff, and BuffHaloTimer and
 * BuffHaloUnit.ClearAllUnitBuff call RemoveHaloBuff.
 */
using UnityEngine;

public class BuffHaloManage : MonoBehaviour
{
    /// <summary>
    /// Every halo buff now on this unit, active or waiting; it can hold null slots left by
    /// destroyed objects.
    /// </summary>
    public System.Collections.Generic.List<GameObject> buffsHalo = new System.Collections.Generic.List<GameObject>();

    public void AddHaloBuff(GameObject newBuff)
    {
        //缓存Buff
        int index = buffsHalo.IndexOf(null);
        // The first null slot is reused, which includes destroyed objects because of Unity's null
        // comparison; if there is none, the buff is appended.
        if (index == -1)
        {
            buffsHalo.Add(newBuff);
        }
        else
        {
            buffsHalo[index] = newBuff;
        }

        //叠加处理
        BuffHaloUnit bhu;
        // Set when a buff with the same key is already active, in which case the new buff is not
        // added to State a second time.
        bool add = false;
        State state = GetComponent<State>();
        string newKey = newBuff.GetComponent<BuffHaloUnit>().BuffKey;
        for (int i = 0; i < state.buffList.Length; i++)
        {
            if (!state.buffList[i])
            {
                continue;
            }
            bhu = state.buffList[i].GetComponent<BuffHaloUnit>();
            if ((bhu) && (bhu.BuffKey == newKey))
            {
                add = true;
                BuffInfo newBuffInfo = newBuff.GetComponent<BuffInfo>();
                // Only a strictly greater value replaces the active buff: with 10 active, a new 15
                // takes the slot and the effect is recomputed, while a new 10 or 5 stays cached
                // only.
                if (newBuffInfo.data > state.buffList[i].GetComponent<BuffInfo>().data)
                {
                    state.buffList[i] = newBuff;
                    state.ResetBuffEffect(newBuffInfo);
                }
                break;
            }
        }

        //非叠加加载
        if (!add)
        {
            // The first buff for this key goes into State, attaches its target magic and applies
            // the halo effect of its parent halo.
            state.AddUnitBuff(newBuff);
            SkillMagic skillMagic = newBuff.GetComponent<SkillMagic>();
            if (skillMagic)
            {
                skillMagic.AddTargetMagic(gameObject);
            }

            AddHaloEffect(state, newBuff.transform.parent.GetComponent<BuffHalo>().HaloEffect);
        }
    }

    public void RemoveHaloBuff(GameObject removeBuff)
    {
        State state = GetComponent<State>();
        int index = System.Array.IndexOf(state.buffList, removeBuff);

        // If the removed buff is active, it runs its remove events if it has any, detaches its
        // magic, frees its State slot, recomputes the effect and refreshes the buff UI.
        if (index != -1)
        {
            BuffInfo removeBuffInfo = removeBuff.GetComponent<BuffInfo>();
            if (removeBuffInfo.removeEvents.Length > 0)
            {
                removeBuffInfo.BuffRemoveTargetTrigger();
            }
            
            SkillMagic skillMagic = removeBuff.GetComponent<SkillMagic>();
            if (skillMagic)
            {
                skillMagic.RemoveTargetMagic(gameObject);
            }
            state.buffList[index] = null;
            state.ResetBuffEffect(removeBuffInfo);
            state.BuffListUI(null);
        }

        // The buff was only cached, so another buff with the same key is still active and no
        // replacement is searched for.
        bool haveOver = false;
        if (index == -1)
        {
            haveOver = true;
        }
        BuffHaloUnit removeBuffHalo = removeBuff.GetComponent<BuffHaloUnit>();
        GameObject strongest = null;
        System.Collections.Generic.List<GameObject> list = new System.Collections.Generic.List<GameObject>();
        // Rebuilds the cache without the removed buff and without null or destroyed entries, and
        // on the same pass looks for the replacement.
        foreach (GameObject halo in buffsHalo)
        {
            if ((halo) && (halo != removeBuff))
            {
                list.Add(halo);
                if (!haveOver)
                {
                    BuffHaloUnit newBuffHalo = halo.GetComponent<BuffHaloUnit>();
                    // The strongest remaining buff with the same key takes over; on equal
                    // values the first in list order is kept.
                    if ((newBuffHalo.BuffKey == removeBuffHalo.BuffKey) &&
                        (!strongest || halo.GetComponent<BuffInfo>().data > strongest.GetComponent<BuffInfo>().data))
                    {
                        strongest = halo;
                    }
                }
            }
        }
        // Example: active A (10) is removed while B (8) and C (12) share its key, so C is added to
        // State and attaches its magic.
        if (strongest)
        {
            state.AddUnitBuff(strongest);
            SkillMagic skillMagic = strongest.GetComponent<SkillMagic>();
            if (skillMagic)
            {
                skillMagic.AddTargetMagic(gameObject);
            }
        }
        buffsHalo = list;
    }

    /// <summary>
    /// Adds a component whose type name is effect to the TriggerCtrl object, at most once; an empty
    /// name does nothing.
    /// </summary>
    private void AddHaloEffect(State state, string effect)
    {
        if (effect.Length == 0)
        {
            return;
        }
        Component result = state.triggerCtrl.GetComponent(effect);
        if (!result)
        {
            state.triggerCtrl.gameObject.AddComponent(effect);
        }
    }
}
