/*
 * Stuns the buff's target when the buff starts and lifts the stun on removal. Start halts the
 * target's orders and path, sets IsStunned, and registers the removal trigger. On removal the
 * target is unstunned, UnitStuneMono clears its effect, and the target is sent back into the
 * fight.
 */
using UnityEngine;

public class UnitStuneBuff : MonoBehaviour
{
	void Start ()
    {
		BuffInfo mInfo = GetComponent<BuffInfo>();

        //状态机开始函数体
		BuffStartTargetTrigger(mInfo);
        
		mInfo.AddRemoveTargetEvent("RemoveStuneUnit");
	}
	
	private void BuffStartTargetTrigger(BuffInfo buffInfo)
	{
		State state = buffInfo.target.GetComponent<State>();
		state.monoCtrl.Stop();
		Unit.ResetAgentPath(buffInfo.target);
		state.IsStunned = true;
	}
	
	//--------------------------------------------------------------------------
	private void RemoveStuneUnitTrigger()
	{
		BuffInfo mInfo = GetComponent<BuffInfo>();
		State state = mInfo.target.GetComponent<State>();
		state.IsStunned = false;

		UnitStuneMono uStune = state.triggerCtrl.GetComponent<UnitStuneMono>();
		uStune.RemoveBuff();

		// A living hero-controlled unit still within damRangeData of its stunner, measured to the
		// stunner's edge, attacks it. A hero out of that range gets no order. Any other unit, or a
		// hero without a stunner, move-attacks to TrackPoint, which is Vector3.zero if no stunner
		// was ever given.
		if(uStune.Speller && state.ctrlType == UnitSpace.CtrlType.hero_ctrl )
		{
			if(Vector3.Distance(state.transform.position, uStune.Speller.transform.position) 
				- uStune.Speller.GetComponent<State>().radius <= state.damRangeData)
			{
				if(!state.IsDead)
				{
                    state.monoCtrl.AttackUnit(uStune.Speller);
				}
			}
		}
		else if(!state.IsDead)
		{
			state.monoCtrl.MoveAttackToLoc(uStune.TrackPoint);
		}
	}
}
