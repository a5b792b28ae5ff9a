/*
 * Runs the armed net. Once any unit is inside the sphere frame, it waits delayTime longer, then
 * sends a snare missile to every unit still listed and destroys itself. If no unit arrives before
 * lastTime runs out, it just vanishes.
 */
using UnityEngine;
using System.Xml.Serialization;

public class NetPitfallUnit : MonoBehaviour
{
	private ColliderSphereFrame fitUnits;
	
	private bool isLaunch;
	private GameObject speller;
	private float lastTime;
	private float delayTime;
	private float trapTime;
	private float runTime;	
	
	private void Start ()
	{
		fitUnits = GetComponent<ColliderSphereFrame>();
	}
	
	public void BaseData(GameObject unit, float lTime, float dTime, float tTime)
	{
		speller = unit;
		lastTime = lTime;
		delayTime = dTime;
		trapTime = tTime;
	}
		
	private void Update ()
	{
		lastTime -= Time.deltaTime;
		if( !isLaunch )
		{
			if( fitUnits.FitUnits.Length > 0 )
			{
				isLaunch = true;
				// Example: with lastTime 40 and delay 2, a first unit seen at 30 left gives
				// runTime 28, so the net fires once lastTime drops below 28.
				runTime = lastTime - delayTime;
			}
			
			if( lastTime < 0.0f )
			{
				Destroy( this.gameObject );
			}
		}
		else
		{
			// The lastTime < 0 test fires the net at expiry even if the delay has not run out.
			if( lastTime < runTime || lastTime < 0.0f )
			{
				TrapFitUnits();
				Destroy( this.gameObject );
			}
		}
	}
	
	private void TrapFitUnits()
	{
		foreach( GameObject unit in fitUnits.FitUnits )
		{
			if( unit )
			{
				GameObject missile = Unit.CreateMissile( "uensnare", 6.0f, 0.0f );
				NetPitfallFly netMissile = missile.AddComponent<NetPitfallFly>();
				netMissile.TrapTime = trapTime;
				Unit.MissileFlyToUnit( speller, unit, missile, missile, transform.position, "TrapTarget");
			}
		}
	}
}
