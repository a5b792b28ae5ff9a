/*
 * Hooks a buff's removal so that the OutwitWayUnit on the buffed unit's trigger object, if one is
 * there, ends its effect.
 */
using UnityEngine;
using System.Xml.Serialization;

public class OutwitWayBuff : MonoBehaviour
{
	void Start ()
	{
		BuffInfo curBuff = GetComponent<BuffInfo>();
		curBuff.AddRemoveTargetEvent( "RemoveOutwitWay" );
	}
	
	private void RemoveOutwitWayTrigger()
	{
		BuffInfo curBuff = GetComponent<BuffInfo>();
		State tState = curBuff.target.GetComponent<State>();		
		OutwitWayUnit outwitWayUnit = tState.triggerCtrl.GetComponent<OutwitWayUnit>();
		if( outwitWayUnit )
		{
			outwitWayUnit.RemoveEffect();
		}
	}
}
