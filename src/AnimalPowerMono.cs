/*
 * Counts attacks for every AnimalPower source on one unit. On each Nth qualifying attack it
 * damages the attacked unit using the damage of the strongest source. AddSource keeps the
 * highest-level source as curSource and copies its count, targeting rules, damage type and owner.
 * RemoveSource picks the next highest source, and the component destroys itself when none remain.
 * The running count is shared across sources and shown on the current source's skill border.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnitSpace;

public class AnimalPowerMono : MonoBehaviour
{
    private int count;
    private float damage;
    private DamageType damageType;

    private GameObject speller;
    private bool[] unitType;
    private bool[] relaType;

    private int border;
    private int curCount;
    private SkillInfo skillInfo;

    public GameObject[] skillSource = new GameObject[0];
    private GameObject curSource;
    private int curParms;

    void Start()
    {
        TriggerCtrl tc = GetComponent<TriggerCtrl>();
        // A mirror image's attack-end list gets no 'AnimalPower' entry, so only the real unit's
        // attacks count here.
        if (!UnitBase.IsMirrorImage(transform.parent.gameObject))
        {
            tc.AddEventString(ref tc.atkEndEvent, "AnimalPower");
        }
        else
        {
            tc.RemoveEventString(ref tc.atkEndEvent, "AnimalPower");
        }
    }

    void AnimalPowerTrigger()
    {
        TriggerCtrl tc = GetComponent<TriggerCtrl>();
        if (IsCanDone(tc.attacked))
        {
            EffectDone(tc.attacked);
        }
    }

    public void EffectDone(GameObject target)
    {
        // Example with count 5: the first four calls raise curCount, and the fifth resets it to 0
        // and deals damage. The border shows the new value after every call.
        curCount += 1;
        if (curCount >= count)
        {
            curCount = 0;
            State state = target.GetComponent<State>();
            // Damage is read from the current source on every proc, so its SkillAddition bonus is
            // current.
            AnimalPower mono = curSource.GetComponent<AnimalPower>();
            state.DamageTarget(speller, mono.Damage, damageType);
        }
        skillInfo.BorderUISet(border, curCount.ToString());
    }

    public bool IsCanDone(GameObject target)
    {
        if (UnitBuff.AllowTarget(speller, target, unitType, relaType))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The caller must assign curSource first. speller is the owner of the current source's skill,
    /// not this object's parent.
    /// </summary>
    private void ResetCurSourceData(GameObject source, AnimalPower mono)
    {
        skillInfo = curSource.transform.parent.GetComponent<SkillInfo>();
        skillInfo.BorderUISet(border, curCount.ToString());

        SpellTarget spell = source.GetComponent<SpellTarget>();
        unitType = spell.unitType;
        relaType = spell.relaType;
        damageType = spell.damageType;

        speller = skillInfo.owner;
        count = mono.Count;
    }


    public void AddSource(GameObject source, AnimalPower mono)
    {
        // A source replaces the current one only when it is the first or has a strictly higher
        // level, so on a tie the earlier one stays. The old border label is cleared so that only
        // one skill shows the counter.
        if (!curSource || mono.curParms > curParms)
        {
            if (curSource)
            {
                skillInfo.BorderUISet(border, string.Empty);
            }
            skillInfo = source.transform.parent.GetComponent<SkillInfo>();
            border = skillInfo.BorderIndex(source);

            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData(curSource, mono);
        }
        // Duplicates end the call here. Offering a source again after a level change therefore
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

        // A curParms of -1 lets any remaining source, even one at level 0, win the scan below.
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
                AnimalPower mono = skill.GetComponent<AnimalPower>();
                if (mono.curParms > curParms)
                {
                    curSource = skill;
                    curParms = mono.curParms;
                    skillInfo = skill.transform.parent.GetComponent<SkillInfo>();
                    border = skillInfo.BorderIndex(skill);
                }
            }
        }


        // With no sources left, the attack-end entry is dropped and the component is destroyed.
        // AnimalPower.AddSpecialPassivity creates a new one when it is needed.
        if (skillList.Count > 0)
        {
            skillSource = new GameObject[skillList.Count];
            skillList.CopyTo(skillSource);
            ResetCurSourceData(curSource, curSource.GetComponent<AnimalPower>());
        }
        else
        {
            TriggerCtrl tc = GetComponent<TriggerCtrl>();
            tc.RemoveEventString(ref tc.atkEndEvent, "AnimalPower");
            Destroy(this);
        }
    }
}
