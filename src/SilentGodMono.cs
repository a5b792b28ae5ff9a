/*
 * Holds the two buffs of an active transformation on a unit's trigger controller, whose parent
 * carries the unit State. BaseData creates each buff on first use and afterwards only updates its
 * data and resets its effect. Only the attack-speed buff gets the timer and the SilentGodBuff
 * removal hook, so its expiry drives RemoveEffect, which restores the unit and deletes the HP
 * buff.
 */
using UnityEngine;
using UnitSpace;

public class SilentGodMono : MonoBehaviour
{
    //------效果作用游戏对象------
    GameObject atkSpdBuff;
    GameObject hpUpperBuff;

    //初始化基础参数
    public void BaseData(GameObject source, float atkSpd, float hpUpper, float delay)
    {
        State state = transform.parent.GetComponent<State>();
        if (!hpUpperBuff)
        {
            hpUpperBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/silentGod_hp"), transform.position, transform.rotation);
            hpUpperBuff.transform.parent = transform;

            BuffInfo hpBuffInfo = hpUpperBuff.GetComponent<BuffInfo>();
            hpBuffInfo.data = hpUpper;
            state.AddUnitBuff(hpUpperBuff);
        }
        else
        {
            BuffInfo hpBuffInfo = hpUpperBuff.GetComponent<BuffInfo>();
            hpBuffInfo.data = hpUpper;
            state.ResetBuffEffect(hpBuffInfo);
        }

        // This buff, not the HP one, gets the source data, the target magic and the SilentGodBuff
        // hook.
        if (!atkSpdBuff)
        {
            atkSpdBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/silentGod_atkSpd"), transform.position, transform.rotation);
            atkSpdBuff.transform.parent = transform;
            atkSpdBuff.AddComponent<SilentGodBuff>();

            BuffInfo atkBuffInfo = atkSpdBuff.GetComponent<BuffInfo>();
            atkBuffInfo.BaseData(state.gameObject, source);
            SkillMagic magicInfo = atkSpdBuff.GetComponent<SkillMagic>();
            if (magicInfo)
            {
                magicInfo.AddTargetMagic(state.gameObject);
            }
            atkBuffInfo.data = atkSpd;
            state.AddUnitBuff(atkSpdBuff);
        }
        else
        {
            BuffInfo atkBuffInfo = atkSpdBuff.GetComponent<BuffInfo>();
            atkBuffInfo.data = atkSpd;
            state.ResetBuffEffect(atkBuffInfo);
        }

        BuffInfo atkBuff = atkSpdBuff.GetComponent<BuffInfo>();
        // Restarts the timer on every call, so a refresh starts the full delay again.
        atkBuff.DelayBuffTiming(state.gameObject, delay);
    }

    //移除效果
    public void RemoveEffect()
    {
        State state = transform.parent.GetComponent<State>();
        // Clearing isNoSetWeapo lets SilentGod be cast again; the model is then rebuilt from the
        // unit's own stored action and weapon bones.
        state.isNoSetWeapo = false;
        state.isNoSetAnima = false;
        Unit.ResetHumanoidModel(state, state.action, state.weaponBone);
        state.DeleteSelectBuff(hpUpperBuff);
        Destroy(this);
    }
}
