/*
 * Missile-side part of the net. NetPitfallUnit sets TrapTime and names TrapTarget on arrival,
 * which stops a living target from attacking and moving for that long.
 */
using UnityEngine;
using System.Xml.Serialization;

public class NetPitfallFly : MonoBehaviour
{
	private float trapTime = 40.0f;
	
	public float TrapTime
	{
		set{ trapTime = value; }
	}
	
	private void TrapTarget()
	{
		Missile missile = GetComponent<Missile>();
		if( missile.target )
		{
			State targetState = missile.target.GetComponent<State>();
			if( !targetState.IsDead )
			{
				UnitBuff.NoAtkUnit(missile.target, trapTime);
				UnitBuff.NoMoveUnit(missile.target, trapTime);
			}
		}
	}
}
