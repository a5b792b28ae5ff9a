/*
 * Turns one finished attack into a stun. BaseData stores the caster and stun time and creates or
 * refreshes the timed attack buff, and Start hooks SnakeLanceTrigger to the attack-end event. The
 * first attack end then stuns the unit's target and removes the buff, the hook and this component.
 * If the buff is removed first, RemoveEffect drops the hook instead.
 */
using UnityEngine;
using UnitSpace;

public class SnakeLanceMono : MonoBehaviour
{
    //------技能相关参数------
    private float stune;

    //------技能buff效果参数------
    private GameObject atkBuff;

    //施法者
    private GameObject speller;

    private void Start()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        // Start runs after the BaseData call that follows AddComponent, so the hook is registered
        // once per component.
        triggerCtrl.AddEventString(ref triggerCtrl.atkEndEvent, "SnakeLance");
    }

    private void SnakeLanceTrigger()
    {
        State state = transform.parent.GetComponent<State>();
        // The stun uses the attack buff's SpellTarget for its targeting rules.
        SpellTarget target = atkBuff.GetComponent<SpellTarget>();
        UnitBuff.StuneUnit(speller, state.target, stune, target);

        state.triggerCtrl.RemoveEventString(ref state.triggerCtrl.atkEndEvent, "SnakeLance");
        state.DeleteSelectBuff(atkBuff);
        Destroy(this);
    }

    //初始化基础参数
    public void BaseData(GameObject source, float delayTime, float atkData, float stuneData)
    {
        SkillInfo info = source.transform.parent.GetComponent<SkillInfo>();
        speller = info.owner;
        stune = stuneData;

        State state = transform.parent.GetComponent<State>();
        GameObject skillAudio = Skill.SkillAudioOnUnit(state.gameObject, "skill_hit_latentShoot");
        if (skillAudio)
        {
            skillAudio.transform.parent = transform;
        }
        
        if (!atkBuff)
        {
            atkBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/snakeLance_atk"));
            atkBuff.transform.parent = transform;
            atkBuff.AddComponent<SnakeLanceBuff>();

            BuffInfo atkBuffInfo = atkBuff.GetComponent<BuffInfo>();
            atkBuffInfo.BaseData(speller, source);
            SkillMagic magicInfo = atkBuff.GetComponent<SkillMagic>();
            if (magicInfo)
            {
                magicInfo.AddTargetMagic(state.gameObject);
            }
            atkBuffInfo.data = atkData;
            atkBuffInfo.isDelete = true;
            state.AddUnitBuff(atkBuff);
        }
        else
        {
            BuffInfo atkBuffInfo = atkBuff.GetComponent<BuffInfo>();
            atkBuffInfo.data = atkData;
            state.ResetBuffEffect(atkBuffInfo);
        }

        BuffInfo buffInfo = atkBuff.GetComponent<BuffInfo>();
        // The timer runs from the speller and restarts on every cast.
        buffInfo.DelayBuffTiming(speller, delayTime);
    }

    //移除效果
    public void RemoveEffect()
    {
        // Leaves atkBuff in place; the caller shown is that buff's own removal trigger.
        TriggerCtrl triggerCtrl = transform.GetComponent<TriggerCtrl>();
        triggerCtrl.RemoveEventString(ref triggerCtrl.atkEndEvent, "SnakeLance");
        Destroy(this);
    }
}
