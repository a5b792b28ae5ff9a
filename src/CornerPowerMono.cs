/*
 * Holds the health and mana regeneration buffs for one unit and removes them when the timed effect
 * ends or the skill's owner is gone. BaseData must run right after the component is added, because
 * Update reads skillInfo and state on the next frame.
 */
using UnityEngine;
using UnitSpace;

public class CornerPowerMono : MonoBehaviour {
    public GameObject hpBuff;
    public GameObject mpBuff;

    private SkillInfo skillInfo;
    private State state;
    public void BaseData(GameObject source, float lTime, float hpData, float mpData)
    {
        skillInfo = source.transform.parent.GetComponent<SkillInfo>();
        state = transform.parent.GetComponent<State>();
		
		// hpBuff decides both branches. On the first call both buffs are built; later calls only
		// rewrite their data and reapply them.
		if (!hpBuff) {
			mpBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/cornerPower_mpRestore"));
			mpBuff.transform.parent = transform;
			BuffInfo mpInfo = mpBuff.GetComponent<BuffInfo>();		
			mpInfo.data = mpData;			
			state.AddUnitBuff(mpBuff);
		
			hpBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/cornerPower_hpRestore"));
			hpBuff.transform.parent = transform;
            // Only the health buff gets CornerPowerBuff, owner data and isDelete. The mana buff
            // just carries its amount.
            hpBuff.AddComponent<CornerPowerBuff>();   // 挂载脚本
			BuffInfo buffInfo = hpBuff.GetComponent<BuffInfo>();
			buffInfo.BaseData(skillInfo.owner, source);
			SkillMagic skillMagic = hpBuff.GetComponent<SkillMagic>();
			if (skillMagic) {
				skillMagic.AddTargetMagic(state.gameObject);
			}
			buffInfo.data = hpData;
            buffInfo.isDelete = true;
			state.AddUnitBuff(hpBuff);

		} else {
			BuffInfo mpInfo = mpBuff.GetComponent<BuffInfo>();
			mpInfo.data = mpData;
			state.ResetBuffEffect(mpInfo);
			
			BuffInfo buffInfo = hpBuff.GetComponent<BuffInfo>();
			buffInfo.data = hpData;
			state.ResetBuffEffect(buffInfo);
		}		
		
		// Only the health buff's timer is extended by lTime.
		BuffInfo buffTime = hpBuff.GetComponent<BuffInfo>();
		buffTime.DelayBuffTiming(skillInfo.owner, lTime);
    }	

	void Update() {
        if (skillInfo.owner)
        {
            // Once IsDelaySpell is false the timed effect is over, so both buffs go and this
            // component removes itself.
            if (!state.IsDelaySpell)
            {
                // 非技能自增作用时间期间的删除可直接调用方法。
                state.DeleteSelectBuff(hpBuff);
                state.DeleteSelectBuff(mpBuff);
                Destroy(this);
            }
        }
        else
        {
            // 技能作用时间期间的删除需要停止自增。
            state.monoCtrl.Stop();
            state.DeleteSelectBuff(hpBuff);
            state.DeleteSelectBuff(mpBuff);
            Destroy(this);
        }
	}

    public void RemoveEffect()
    {
        State state = transform.parent.GetComponent<State>();
        // Outside the timed effect Update does the cleanup, so nothing is done here.
        if (!state.IsDelaySpell)
        {
            return;
        }
        // Only the mana buff is deleted here, because the call comes from the health buff's own
        // CornerPowerBuff handler.
        state.DeleteSelectBuff(mpBuff);
        state.monoCtrl.Stop();
        Destroy(this);
    }
}
