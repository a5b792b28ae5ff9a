/*
 * Runs the shield on a unit's trigger controller. Each damaged event spends one charge and zeroes
 * that hit's damage, and once a second for the delay it deletes one purgeable debuff. BaseData
 * sets the charges and duration and creates the icon buff once. When the charges reach zero the
 * buff is ended. ImmuneShieldBuff calls RemoveEffect from its removal handler, which clears the
 * border UI, unregisters the damaged handler and destroys this component.
 */
using UnityEngine;

public class ImmuneShieldMono : MonoBehaviour {
    private State state;
    private int time;
    private float delayTime, runTime;
    private GameObject skillBuff;
    private int border, curCount;
    private SkillInfo skillInfo;

    void Start()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        // Registers "ImmuneShield" once per component. The handler below carries that name with
        // Trigger appended, and RemoveEffect unregisters the same string.
        triggerCtrl.AddEventString(ref triggerCtrl.damagedEvent, "ImmuneShield");
    }

    private void ImmuneShieldTrigger()
    {
        time--;
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.lastFloat = 0;
        state.lastDamage = 0;
        skillInfo.BorderUISet(border, time.ToString());
        // Fires once, when the count passes from 1 to 0.
        if (time == 0)
        {
            BuffInfo buffInfo = skillBuff.GetComponent<BuffInfo>();
            buffInfo.BuffIsOver();
        }
    }

    void Update()
    {
        // Ticks slightly more than a second apart. delayTime drops by 1 per tick, so delay 10
        // allows purges on nine ticks (9 down to 1).
        if (Time.time > runTime + 1)
        {
            runTime = Time.time;
            delayTime--;
            if (delayTime > 0)
            {
                if (state.IsDead)
                    return;
                BuffInfo buffInfo;
                // Scans from the last slot down and deletes at most one purgeable debuff per tick.
                for (int i = state.buffList.Length- 1; i >= 0; i--)
                {
                    if (state.buffList[i])
                    {
                        buffInfo = state.buffList[i].GetComponent<BuffInfo>();
                        if (buffInfo.isDeBuff && buffInfo.isPurge)
                        {
                            state.DeleteSelectBuff(i);
                            break;
                        }
                    }
                }
            }
        }
    }

    public void RemoveEffect()
    {
        skillInfo.BorderUISet(border, string.Empty);
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.RemoveEventString(ref triggerCtrl.damagedEvent, "ImmuneShield");
        Destroy(this);
    }

    public void BaseData(GameObject unit, GameObject source, int count, float delay)
    {
        skillInfo = source.transform.parent.GetComponent<SkillInfo>();
        border = skillInfo.BorderIndex(source);
        skillInfo.BorderUISet(border, count.ToString());
        state = transform.parent.GetComponent<State>();
        time = count;
        runTime = Time.time;
        delayTime = delay;
        BuffInfo buffInfo;
        if (!skillBuff)
        {
            skillBuff = Instantiate(Resources.Load("BuffMagic/immuneShield_icon")) as GameObject;
            skillBuff.name = "immuneShield";
            skillBuff.transform.parent = transform;
            skillBuff.AddComponent<ImmuneShieldBuff>();
            buffInfo = skillBuff.GetComponent<BuffInfo>();
            buffInfo.BaseData(unit, source);
            SkillMagic skillMagic = skillBuff.GetComponent<SkillMagic>();
            if (skillMagic)
                skillMagic.AddTargetMagic(transform.parent.gameObject);
            state.AddUnitBuff(skillBuff);
            buffInfo.isDelete = true;
            buffInfo.isPurge = true;
        }
        else
        {
            buffInfo = skillBuff.GetComponent<BuffInfo>();
        }
        buffInfo.DelayBuffTiming(unit, delay);
    }
}
