/*
 * Holds the force cooperate effect on one enemy's trigger controller. Each time that enemy's
 * attack-spell event fires, it sends a treatment missile carrying data as HpData between this unit
 * and the caster, and counts the use. The debuff is deleted after time uses or when either unit
 * dies. BaseData must run right after AddComponent, because Start drops the component when no
 * speller is set. RemoveEffect unregisters the event, resets the unit's order and attack flags and
 * destroys the component.
 */
using UnityEngine;
using UnitSpace;

public class ForceCooperateMono : MonoBehaviour
{
    int time;
    int curTime;
    float data;

    State state;
	State unitState;
    GameObject speller;
	GameObject skillBuff;
	
	void Start()
    {
        if (!speller)
			Destroy(this);
		
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.AddEventString(ref triggerCtrl.atkSpellEvent, "ForceCooperate");
		
		state = transform.parent.GetComponent<State>();
	}
	
	void ForceCooperateTrigger()
    {		
		curTime ++;

		GameObject missile = Unit.CreateMissile("treatment", 3f, 0);
		MedicalBoxFly fly = missile.AddComponent<MedicalBoxFly>();
		fly.HpData = data;
		Unit.MissileFlyToUnit(state.gameObject, speller, missile, missile, state.damagePoint.position,
			"RestroeLife");
			
		// An equality test, so with time 3 the buff is deleted on the third trigger.
		if (curTime == time)
			state.DeleteSelectBuff(skillBuff);
	}
	
	void Update()
    {
        // Checked every frame, so the buff is deleted as soon as either the target or the caster
        // dies.
        if (state.IsDead || unitState.IsDead)
		{
			state.DeleteSelectBuff(skillBuff);
        }	
	}
	
	public void RemoveEffect()
    {
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.RemoveEventString(ref triggerCtrl.atkSpellEvent, "ForceCooperate");
		
		state.IsNoOrder = false;
		state.monoCtrl.attackAI.IsRelation = true;
		state.monoCtrl.attackAI.IsForce = false;
		
		Destroy(this);
	}

    public void BaseData(GameObject unit, int timeData, float dataData)
    {
        speller = unit;
		unitState = speller.GetComponent<State>();
        time = timeData;
        data = dataData;
		
		// The icon buff is built only once; later BaseData calls update only speller, time and
		// data.
		if (!skillBuff)
		{		
			skillBuff = (GameObject)GameObject.Instantiate(Resources.Load("BuffMagic/forceCooperate_icon"),
                transform.position, Quaternion.identity);
			skillBuff.transform.parent = transform;
			skillBuff.AddComponent<ForceCooperateBuff>();
			
			BuffInfo info = skillBuff.GetComponent<BuffInfo>();
			SkillMagic magic = skillBuff.GetComponent<SkillMagic>();
			if (magic)
				magic.AddTargetMagic(transform.parent.gameObject);
			
			State targetState = transform.parent.GetComponent<State>();
			targetState.AddUnitBuff(skillBuff);
			
			info.isDeBuff = true;
		    info.isDelete = true;
		    info.isPurge = true;
		}
    }
}
