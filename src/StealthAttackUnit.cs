/*
 * Holds one pending cloaked-attack slow for a caster. BaseData copies the targeting flags and the
 * caster from the skill's SkillInfo, along with the range and slow values. The melee and ranged
 * handlers then check that the caster is still cloaked by this skill. If it is, they slow the
 * struck unit and the enemies that GetTargetRangeLockedEnemys returns around it.
 */
using UnityEngine;
using UnitSpace;

public class StealthAttackUnit : MonoBehaviour
{
    //------伤害效果目标范围------
    //范围
    private float range;

    //降低攻速比率
    private float atkSpd;

    //降低移速比率
    private float movSpd;

    //减速持续时间
    private float lastTime;

    private GameObject source;

    //施法者
    private GameObject speller;

    //攻击国别
    private bool[] unitType;
    //攻击关系
    private bool[] relaType;

    //兵种类型攻击
    private void StealthAttackMelee()
    {
        State state = speller.GetComponent<State>();
        // Not cloaked: the method returns and keeps the component, so a later attack can still use
        // it.
        if (!state.IsCloaking)
        {
            return;
        }
        UnitCloakingMono cloaking = state.triggerCtrl.GetComponent<UnitCloakingMono>();
        // Cloaked by another source: the slow is skipped, but the component is still destroyed
        // below.
        if (cloaking && cloaking.Source == source)
        {
            GameObject skillAudio = Skill.SkillAudioOnUnit(state.gameObject, "skill_hit_manBorn");
            if (skillAudio)
            {
                // The audio is parented to this component's object, which survives Destroy(this).
                skillAudio.transform.parent = transform;
            }

            GameObject[] units = Unit.GetTargetRangeLockedEnemys(speller, state.triggerCtrl.attacked, range, unitType, relaType);
            UnitBuff.RetardUnit(state.triggerCtrl.attacked, atkSpd, movSpd, lastTime);
            foreach (GameObject unit in units)
            {
                UnitBuff.RetardUnit(unit, atkSpd, movSpd, lastTime);
            }
        }
        Destroy(this);
    }

    //士兵类型遥攻
    private void StealthAttackRemote(Missile missile)
    {
        State state = speller.GetComponent<State>();
        if (!state.IsCloaking)
        {
            return;
        }
        UnitCloakingMono cloaking = state.triggerCtrl.GetComponent<UnitCloakingMono>();
        if (cloaking && cloaking.Source == source)
        {
            GameObject skillAudio = Skill.SkillAudioOnUnit(state.gameObject, "skill_hit_manBorn");
            if (skillAudio)
            {
                skillAudio.transform.parent = transform;
            }

            // Works the same as the melee path, but the struck unit comes from the missile's
            // target.
            GameObject[] units = Unit.GetTargetRangeLockedEnemys(speller, missile.target, range, unitType, relaType);
            UnitBuff.RetardUnit(missile.target, atkSpd, movSpd, lastTime);
            foreach (GameObject unit in units)
            {
                UnitBuff.RetardUnit(unit, atkSpd, movSpd, lastTime);
            }
        }
        Destroy(this);
    }

    public void BaseData(GameObject skill, float rangeData, float atkSpdData, float movSpdData, float lastData)
    {
        SkillInfo info = skill.transform.parent.GetComponent<SkillInfo>();
        unitType = info.unitType;
        relaType = info.relaType;
        speller = info.owner;

        // Stored to match UnitCloakingMono.Source, which the cast that passed this skill object
        // set.
        source = skill;
        range = rangeData;
        atkSpd = atkSpdData;
        movSpd = movSpdData;
        lastTime = lastData;
    }
}
