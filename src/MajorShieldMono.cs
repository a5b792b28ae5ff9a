/*
 * Applies the shield on a unit. Start hooks the damaged event, and each hit is scaled by rate
 * while MP pays for it. Once MP cannot cover a hit, the shield ends and its buff is removed.
 */
using UnityEngine;

public class MajorShieldMono : MonoBehaviour
{
    float offset;
    float rate;
    GameObject shieldBuff;
    TriggerCtrl triggerCtrl;
    State state;
    GameObject source;
    GameObject speller;

    void Start()
    {
        state = transform.parent.GetComponent<State>();
        speller = transform.parent.gameObject;
        triggerCtrl = state.triggerCtrl;
        //*** deal suffer effect
        triggerCtrl.AddEventString(ref triggerCtrl.damagedEvent, "MajorShield");
    }

    private void MajorShieldTrigger()
    {
        // Example: lastDamage 100, rate 0.5, offset 2, MP 80. damage 50 is below value 160, so the
        // hit becomes 50 and 25 MP is spent. With MP 20, value 40 is not above 50, so MP goes to
        // 0, the hit becomes 60 and the shield is cancelled.
        float damage = state.lastDamage * rate;
        float value = offset * state.MP;// skill define parms by the offset
        if (damage < value)
        {
            state.lastDamage *= rate;
            state.ConsumeMP(damage / offset);
        }
        else
        {
            state.MP = 0;
            state.lastDamage -= value;
            MajorShield skill = source.GetComponent<MajorShield>();
            skill.CancelSpecialSkillEffect(speller);
            state.DeleteSelectBuff(shieldBuff);
        }
    }

    public void AddMajorShield(GameObject mono)
    {
        // source is switched before the old skill is cancelled. The old skill's cancel therefore
        // finds a different source and leaves the shield buff in place.
        GameObject oldSource = source;
        source = mono;
        MajorShield skill;
        if (oldSource)
        {
            skill = oldSource.GetComponent<MajorShield>();
            skill.CancelSpecialSkillEffect(speller);
        }
        skill = source.GetComponent<MajorShield>();
        offset = skill.Offset();
        rate = skill.Rate * 0.01f;

        // A local State is read because Start has not yet run on the first call, which comes right
        // after AddComponent.
        State state = transform.parent.GetComponent<State>();
        if (!shieldBuff)
        {
            shieldBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/majorShield_icon"));
            shieldBuff.transform.parent = transform;
            shieldBuff.AddComponent<MajorShieldBuff>();
            BuffInfo buff = shieldBuff.GetComponent<BuffInfo>();
            buff.BaseData(state.gameObject, source);

            //*** Attach the skill to sourece of special effect
            SkillMagic magic = shieldBuff.GetComponent<SkillMagic>();
            if (magic)
            {
                magic.AddTargetMagic(state.gameObject);
            }

            state.AddUnitBuff(shieldBuff);
        }
    }
    ////**** remove the shield trigger and this component.
    public void RemoveShieldBuff()
    {
        triggerCtrl.RemoveEventString(ref triggerCtrl.damagedEvent, "MajorShield");
        Destroy(this);
    }
    public void RemoveShieldBuff(GameObject remove)
    {
        // Only the current source may delete the buff.
        if (remove != source)
        {
            return;
        }
        state.DeleteSelectBuff(shieldBuff);
    }
}
