using UnityEngine;

/// <summary>
/// Sits on the attack speed debuff of WonderfulIdeaUnit. When that debuff's time runs out the idea
/// bursts: the unit takes the stored damage from the caster, and the movement debuff goes too.
/// </summary>
public class WonderfulIdeaBuff : MonoBehaviour
{
    private void Awake()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        buffInfo.AddRemoveTargetEvent("RemoveWonderfulIdea");
    }

    private void RemoveWonderfulIdeaTrigger()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        State state = buffInfo.target.GetComponent<State>();
        WonderfulIdeaUnit unit = state.stateGroup.GetComponent<WonderfulIdeaUnit>();
        if (!unit)
        {
            return;
        }
        if (!state.IsDead)
        {
            state.SkillDamage(buffInfo.speller, unit.Damage, unit.DamageType, unit.SkillType);
        }
        unit.RemoveEffect();
    }
}
