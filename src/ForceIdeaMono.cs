/*
 * Turns damage taken by a unit into healing for the unit that dealt it, while the attached buff
 * lasts. Start registers ForceIdea on the trigger controller's damage-taken event. BaseData sets
 * the rate and either creates the buff or extends it. RemoveEffect unregisters the event and
 * destroys the component.
 */
using UnityEngine;
using UnitSpace;

public class ForceIdeaMono : MonoBehaviour
{
    float rate;

    TriggerCtrl triggerCtrl;
    GameObject skillBuff;
	
	void Start()
    {
        triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.AddEventString(ref triggerCtrl.atkedDamagEvent, "ForceIdea");
	}
	
	void ForceIdeaTrigger()
    {		
		// Only a living attacker is healed.
		if (triggerCtrl.attacker)
        {
			State attackerState = triggerCtrl.attacker.GetComponent<State>();
			if (attackerState.HP > 0)
            {
				// rate is a fraction: with lastFloat 100 and a table rate of 30 (0.3), the
				// attacker gains 30 HP and +30 is shown.
				float changeLifeData = triggerCtrl.lastFloat * rate;

				attackerState.AddHP(changeLifeData);
				Data.CreateFloat3DText("+" + Mathf.FloorToInt(changeLifeData), 
					attackerState.damagePoint.position, new Vector3(0, 8, 3), Color.green, 0.4f, transform.position.y);
			}
		}		
	}

    public void BaseData(float rateData, float lastTime)
    {
        // Converts the whole-number rate to a fraction, so 30 becomes 0.3.
        rate = rateData * 0.01f;

		BuffInfo info;
        // The first call builds the buff; later calls keep it, overwrite rate and extend its
        // timing through DelayBuffTiming.
        if (!skillBuff)
		{		
			skillBuff = (GameObject)GameObject.Instantiate(Resources.Load("BuffMagic/forceIdea_icon"),
                transform.position, Quaternion.identity);
			skillBuff.transform.parent = transform;
			skillBuff.AddComponent<ForceIdeaBuff>();

            info = skillBuff.GetComponent<BuffInfo>();

			SkillMagic magic = skillBuff.GetComponent<SkillMagic>();
			if (magic)
				magic.AddTargetMagic(transform.parent.gameObject);
			
	       	State targetState = transform.parent.GetComponent<State>();
            info.data = 0;
			info.isDeBuff = true;
		    info.isDelete = true;
		    info.isPurge = true;		
			targetState.AddUnitBuff(skillBuff);
		}
		else
           info = skillBuff.GetComponent<BuffInfo>();

        info.DelayBuffTiming(transform.parent.gameObject, lastTime);
    }
	
	public void RemoveEffect()
    {
		triggerCtrl.RemoveEventString(ref triggerCtrl.atkedDamagEvent, "ForceIdea");
		Destroy(this);
	}
}
