/*
 * Keeps a single attack-speed buff on the unit whose State sits on this object's parent. The buff
 * is created on the first BaseData call and its value is rewritten on later ones. Every call
 * restarts the buff's timing with delay.
 */
using UnityEngine;
using UnitSpace;

public class CrisisSenseMono : MonoBehaviour {
    private GameObject atkSpdBuff;
	
	public void BaseData(GameObject unit, GameObject skill, float atkSpd, float delay) {
        BuffInfo buffInfo;
        State targetState = transform.parent.GetComponent<State>();
        if (!atkSpdBuff)
        {
            atkSpdBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/crisisSense_atkSpd"));
            atkSpdBuff.transform.parent = transform;
            buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
            buffInfo.BaseData(unit, skill);
            SkillMagic skillMagic = atkSpdBuff.GetComponent<SkillMagic>();
            if (skillMagic)
            {
                skillMagic.AddTargetMagic(targetState.gameObject);
            }
            buffInfo.data = atkSpd;
            targetState.AddUnitBuff(atkSpdBuff);
        }
        else
        {
            buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
            buffInfo.data = atkSpd;
            targetState.ResetBuffEffect(buffInfo);
        }
        // DelayBuffTiming receives the buffed unit rather than the caster.
        buffInfo.DelayBuffTiming(targetState.gameObject, delay);
	}

	// Deleting the buff takes its attack speed off the unit; the next cast makes a new one.
	public void RemoveCrisisSense() {
		transform.parent.GetComponent<State>().DeleteSelectBuff(atkSpdBuff);
	}
}
