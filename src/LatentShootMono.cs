/*
 * Keeps the latent-shoot empowerment on one unit, whose State sits on this object's parent. Start
 * hooks "LatentShoot" into this object's attack-end events, except on a MirrorImage unit. BaseData
 * plays the hit effect, then creates or refreshes the bloor and attack buffs. LatentShootTrigger
 * removes the hook and deletes both buffs. RemoveEffect, reached when the attack buff is removed,
 * unhooks, deletes the bloor buff and destroys this component.
 */
using UnityEngine;

public class LatentShootMono : MonoBehaviour
{
    private GameObject lastTime;

    private GameObject atkBuff;
    private GameObject bloorBuff;

    private void Start()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        MirrorImage mirror = transform.parent.GetComponent<MirrorImage>();
        // On a unit with a MirrorImage parent the hook is removed instead of added, so such a unit
        // never keeps it.
        if (!mirror)
        {
            triggerCtrl.AddEventString(ref triggerCtrl.atkEndEvent, "LatentShoot");
        }
        else
        {
            triggerCtrl.RemoveEventString(ref triggerCtrl.atkEndEvent, "LatentShoot");
        }
    }

    public void LatentShootTrigger()
    {
        
        State state = transform.parent.GetComponent<State>();
        // Unhooking first keeps later attack ends from calling this again once the buffs are gone.
        state.triggerCtrl.RemoveEventString(ref state.triggerCtrl.atkEndEvent, "LatentShoot");
        // Either buff may already be destroyed, so each one is deleted only if it still exists.
        if (atkBuff)
        {
            state.DeleteSelectBuff(atkBuff);
        }
        if (bloorBuff)
        {
            state.DeleteSelectBuff(bloorBuff);
        }
    }

    public void BaseData(GameObject source, float delayTime, float atk, float bloor)
    {
        State state = transform.parent.GetComponent<State>();
        GameObject onUnitEffect = Skill.SkillAudioOnUnit(state.gameObject, "skill_hit_latentShoot");
        // When an effect is returned, it is parented here so that it follows the unit.
        if (onUnitEffect)
        {
            onUnitEffect.transform.parent = transform;
        }
        BuffInfo buffInfo;
        // atkBuff serves as the set-up flag, and bloorBuff is always created alongside it.
        if (!atkBuff)
        {
            bloorBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/latentShoot_suckBloor"));
            bloorBuff.transform.parent = transform;
            buffInfo = bloorBuff.GetComponent<BuffInfo>();
            buffInfo.data = bloor;
            state.AddUnitBuff(bloorBuff);

            atkBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/latentShoot_atk"));
            atkBuff.transform.parent = transform;
            atkBuff.AddComponent<LatentShootBuff>();
            buffInfo = atkBuff.GetComponent<BuffInfo>();
            // The buff's first BaseData argument is this unit itself, not the skill owner.
            buffInfo.BaseData(state.gameObject, source);
            SkillMagic skillMagic = atkBuff.GetComponent<SkillMagic>();
            if (skillMagic)
            {
                skillMagic.AddTargetMagic(state.gameObject);
            }
            buffInfo.data = atk;
            buffInfo.isDelete = true;
            state.AddUnitBuff(atkBuff);
        }
        else
        {
            buffInfo = bloorBuff.GetComponent<BuffInfo>();
            buffInfo.data = bloor;
            state.ResetBuffEffect(buffInfo);

            buffInfo = atkBuff.GetComponent<BuffInfo>();
            buffInfo.data = atk;
            state.ResetBuffEffect(buffInfo);
        }
        // In both branches buffInfo now holds the attack buff, so only that buff gets the
        // duration.
        buffInfo.DelayBuffTiming(state.gameObject, delayTime);
    }

    public void RemoveEffect()
    {

        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.RemoveEventString(ref triggerCtrl.atkEndEvent, "LatentShoot");
        State state = transform.parent.GetComponent<State>();
        // The attack buff is the one being removed, so only the bloor buff is deleted here.
        state.DeleteSelectBuff(bloorBuff);
        Destroy(this);
    }
}
