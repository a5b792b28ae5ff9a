/*
 * A sphere-shaped area slows the attack and movement speed of the units it catches and carries
 * damage data for them. WonderfulIdeaUnits stores the values passed to its BaseData. In
 * FitUnitsEffect, it adds or refreshes a WonderfulIdeaUnit on each caught unit's state group,
 * which holds the two slowing buffs on that unit's State.
 */
using UnityEngine;
using UnitSpace;
public class WonderfulIdeaUnit : MonoBehaviour
{
    State state;
    float damage;
    SkillType skillType;
    DamageType damageType;
    GameObject atkSpdBuff;
    GameObject movSpdBuff;
    /// <summary>
    /// Damage, SkillType and DamageType only hold values for other code; nothing here deals the
    /// damage.
    /// </summary>
    public float Damage
    {
        get
        {
            return damage;
        }
    }
    public SkillType SkillType
    {
        get
        {
            return skillType;
        }
    }
    public DamageType DamageType
    {
        get
        {
            return damageType;
        }
    }
    /// <summary>
    /// The first call creates both buffs with negated speeds, so a movSpd of 30 becomes -30; later
    /// calls overwrite the values on the existing buffs. Only the attack-speed buff gets BaseData,
    /// the purge, debuff and delete flags and a WonderfulIdeaBuff component. Every call delays that
    /// buff's timing by delayTime.
    /// </summary>
    public void BaseData(GameObject unit, GameObject source, float data, float atkSpd, float movSpd, float delayTime)
    {
        damage = data;
        skillType = source.transform.parent.GetComponent<SkillInfo>().skillType;
        damageType = source.GetComponent<SpellTarget>().damageType;
        state = transform.parent.GetComponent<State>();
        if (!movSpdBuff)
        {
            movSpdBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/wonderfulIdea_movSpd"));
            movSpdBuff.transform.parent = transform;
            BuffInfo movSpdBuffInfo;
            movSpdBuffInfo = movSpdBuff.GetComponent<BuffInfo>();
            movSpdBuffInfo.data = -movSpd;
            state.AddUnitBuff(movSpdBuff);
            atkSpdBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/wonderfulIdea_atkSpd"));
            atkSpdBuff.transform.parent = transform;
            atkSpdBuff.AddComponent<WonderfulIdeaBuff>();
            movSpdBuffInfo = atkSpdBuff.GetComponent<BuffInfo>();
            movSpdBuffInfo.BaseData(unit, source);
            SkillMagic skillMagic = atkSpdBuff.GetComponent<SkillMagic>();
            if (skillMagic)
            {
                skillMagic.AddSpellerMagic(transform.parent.gameObject);
            }
            movSpdBuffInfo.data = -atkSpd;
            movSpdBuffInfo.isPurge = true;
            movSpdBuffInfo.isDeBuff = true;
            movSpdBuffInfo.isDelete = true;
            state.AddUnitBuff(atkSpdBuff);
        }
        else
        {
            BuffInfo movSpdBuffInfo;
            movSpdBuffInfo = movSpdBuff.GetComponent<BuffInfo>();
            movSpdBuffInfo.data = -movSpd;
            state.ResetBuffEffect(movSpdBuffInfo);
            movSpdBuffInfo = atkSpdBuff.GetComponent<BuffInfo>();
            movSpdBuffInfo.data = -atkSpd;
            state.ResetBuffEffect(movSpdBuffInfo);
        }
        BuffInfo buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
        buffInfo.DelayBuffTiming(state.gameObject, delayTime);
    }
    /// <summary>
    /// Deletes only the movement-speed buff before removing this component.
    /// </summary>
    public void RemoveEffect()
    {
        state.DeleteSelectBuff(movSpdBuff);
        Destroy(this);
    }
}
public class WonderfulIdeaUnits : MonoBehaviour
{
    SkillType skillType;
    DamageType damageType;
    GameObject speller;
    GameObject source;
    float damage;
    float atkSpd;
    float movSpd;
    float delayTime;
    /// <summary>
    /// Null entries from the collider frame are skipped. A unit that is already slowed reuses its
    /// component, so overlapping casts refresh one pair of buffs instead of stacking new ones.
    /// </summary>
    void FitUnitsEffect()
    {
        State state;
        ColliderSphereFrame frame = GetComponent<ColliderSphereFrame>();
        foreach (GameObject unit in frame.FitUnits)
        {
            if (!unit)
            {
                continue;
            }
            state = unit.GetComponent<State>();
            WonderfulIdeaUnit wonderfulIdeaUnit = state.stateGroup.GetComponent<WonderfulIdeaUnit>();
            if (!wonderfulIdeaUnit)
            {
                wonderfulIdeaUnit = state.stateGroup.AddComponent<WonderfulIdeaUnit>();
            }
            wonderfulIdeaUnit.BaseData(speller, source, damage, atkSpd, movSpd, delayTime);
        }
        Skill.EffectOnPoint(transform.position, "wonderfulIdea");
    }
    /// <summary>
    /// Destroys the whole area object, not just this component.
    /// </summary>
    void FitUnitsOver()
    {
        Destroy(gameObject);
    }
    public void BaseData(GameObject unit, GameObject skill, float data, float atk, float mov, float delay)
    {
        speller = unit;
        source = skill;
        damage = data;
        atkSpd = atk;
        movSpd = mov;
        delayTime = delay;
    }
}
