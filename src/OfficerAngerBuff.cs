/*
 * Hooks the attack buff's removal so that OfficerAngerMono.RemoveEffect clears the whole effect.
 */
using UnityEngine;
using System.Xml.Serialization;

public class OfficerAngerBuff : MonoBehaviour
{
	void Start ()
	{
		BuffInfo curBuff = GetComponent<BuffInfo>();
		// The registered name is RemoveOfficerAngerTrigger without its Trigger suffix.
		curBuff.AddRemoveTargetEvent( "RemoveOfficerAnger" );
	}
	
	private void RemoveOfficerAngerTrigger()
	{
		BuffInfo curBuff = GetComponent<BuffInfo>();
		State tState = curBuff.target.GetComponent<State>();		
		OfficerAngerMono officerAngerMono = tState.triggerCtrl.GetComponent<OfficerAngerMono>();
		if( officerAngerMono )
		{
			officerAngerMono.RemoveEffect();
		}
	}
}
