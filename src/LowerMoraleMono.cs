/*
 * Sits on a target's trigger controller object and owns one buff icon object for that target. The
 * first call creates the icon, registers it with the target's State and attaches the skill's magic
 * effect. Every call then adds another LowerMoraleBuff with the given values. RemoveEffect
 * destroys only this component, so a later cast builds a fresh icon.
 */
using UnityEngine;

public class LowerMoraleMono : MonoBehaviour
{
    GameObject skillBuff;

    public void BaseData(GameObject source, float interval, float range, float damage, float atkSpd, float movSpd, float delayTime, int timeData )
    {
        SkillInfo info = source.transform.parent.GetComponent<SkillInfo>();
        SpellTarget spell = source.GetComponent<SpellTarget>();
        // The target's State is on the parent of the trigger controller object.
        State state = transform.parent.GetComponent<State>();

        BuffInfo buff;
        if (!skillBuff)
        {
            skillBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/lowerMorale_icon"), transform.position, transform.rotation);
            skillBuff.name = "lowerMorale";
            skillBuff.transform.parent = transform;
            buff = skillBuff.GetComponent<BuffInfo>();
            buff.BaseData(info.owner, source);
            //*** Attach the skill to sourece of special effect
            SkillMagic magic = skillBuff.GetComponent<SkillMagic>();
            if (magic)
            {
                magic.AddTargetMagic(state.gameObject);
            }
            state.AddUnitBuff(skillBuff);
        }
        else
        {
            buff = skillBuff.GetComponent<BuffInfo>();
        }
        LowerMoraleBuff thorn = skillBuff.AddComponent<LowerMoraleBuff>();
        thorn.BaseData(interval, timeData, damage, range, atkSpd, movSpd, delayTime, spell, info.skillType );
    }

    public void RemoveEffect()
    {
        Destroy(this);
    }

}
