/*
 * Makes the buff's target invulnerable while the buff lasts. On start it records whether the
 * target already had IsUnrivaled. On removal it clears the flag only if it set it, so earlier
 * invulnerability is kept, and it removes the UnitUnrivaledMono that owns the buff.
 */
using UnityEngine;

public class UnitUnrivaledBuff : MonoBehaviour
{
	bool unrivaled                      = false;
	
	void Start ()
    {
		BuffInfo mInfo = GetComponent<BuffInfo>();
		
		//状态机开始函数体
		BuffStartTargetTrigger(mInfo);
		
		mInfo.AddRemoveTargetEvent("RemoveUnrivaledUnit");
	}
	
	private void BuffStartTargetTrigger(BuffInfo buffInfo)
	{
		State state = buffInfo.target.GetComponent<State>();
		unrivaled = state.IsUnrivaled;
		if(!unrivaled)
		{
			state.IsUnrivaled = true;
		}
	}
	
	//--------------------------------------------------------------------------
	private void RemoveUnrivaledUnitTrigger()
	{
		BuffInfo mInfo = GetComponent<BuffInfo>();
		State state = mInfo.target.GetComponent<State>();
		if(!unrivaled)
		{
			state.IsUnrivaled = false;
		}
		
		UnitUnrivaledMono mScript = state.triggerCtrl.GetComponent<UnitUnrivaledMono>();
		if(mScript)
		{
			Destroy(mScript);
		}
	}
}
