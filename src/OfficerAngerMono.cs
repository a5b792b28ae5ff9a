/*
 * Holds the active effect on a unit's trigger object. It owns the two buff objects, and after each
 * of the unit's attacks it drains a share of the unit's HP and heals it from soul-core stats. This
 * continues until RemoveEffect unhooks the handler and removes the component.
 */
using UnityEngine;
using UnitSpace;
using System.Xml.Serialization;

public class OfficerAngerMono : MonoBehaviour
{
	private float lost;
	private float restore;		
	
	private GameObject atkBuff;
	private GameObject atkSpdBuff;
	private GameObject speller;
	
	private State state;
	
	private void Start ()
	{
		TriggerCtrl tc = GetComponent<TriggerCtrl>();
		// The string matches OfficerAngerTrigger without its Trigger suffix.
		tc.AddEventString( ref tc.atkEndEvent, "OfficerAnger" );
	}
	
	private void OfficerAngerTrigger()
	{
		// Example: HPBase 1000 plus HPMagic 200 at lost 5 drains 60. HP is floored at 1, so this
		// drain cannot kill.
		float lostData = (state.HPMagic + state.HPBase) * lost * 0.01f;
		state.HP -= lostData;
		if( state.HP < 1.0f ) state.HP = 1.0f;
		state.UpdateDamageUI( lostData );
		
		if( state.soulCore )
		{
			// Example: commandSum 80 plus intellectSum 40 at restore 50 heals 60.
			float restoreData = (state.soulCore.commandSum + state.soulCore.intellectSum) * restore * 0.01f;
			state.AddHP( restoreData );
		}
		
		state.UpdateStateUI(PropertyType.HP);
	}	
	
	public void BaseData(GameObject source, float atkData, float atkSpdData, float lostData, float restoreData, float lastData)
	{
		SkillInfo skillInf = source.transform.parent.GetComponent<SkillInfo>();
		speller = skillInf.owner;
		lost = lostData;
		restore = restoreData;
		
		state   = transform.parent.GetComponent<State>();
		GameObject skillAudio = Skill.SkillAudioOnUnit( state.gameObject, "skill_hit_latentShoot" );
		if( skillAudio )
		{
			skillAudio.transform.parent = transform;
		}
		
		BuffInfo buffInfo;
		// The first call builds both buffs; later calls only change their data and reset them.
		if( !atkBuff )
		{
			atkSpdBuff = (GameObject)Instantiate( Resources.Load("BuffMagic/officerAnger_atkSpd") );
			atkSpdBuff.transform.parent = transform;
			buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
			buffInfo.data = atkSpdData;
			state.AddUnitBuff( atkSpdBuff );
			
			atkBuff = (GameObject)Instantiate( Resources.Load("BuffMagic/officerAnger_atk") );			
			atkBuff.transform.parent = transform;
			atkBuff.AddComponent<OfficerAngerBuff>();
			buffInfo = atkBuff.GetComponent<BuffInfo>();
			buffInfo.BaseData( speller, source );
			
			SkillMagic skillMagic = atkBuff.GetComponent<SkillMagic>();
			if( skillMagic )
			{
				skillMagic.AddTargetMagic( state.gameObject );
			}
			
			buffInfo.data = atkData;
			buffInfo.isDelete = true;
			state.AddUnitBuff( atkBuff );
		}
		else
		{
			buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
			buffInfo.data = atkSpdData;
			state.ResetBuffEffect( buffInfo );
			
			buffInfo = atkBuff.GetComponent<BuffInfo>();
			buffInfo.data = atkData;
			state.ResetBuffEffect( buffInfo );
		}
		
		// buffInfo holds the attack buff's BuffInfo after either branch, so only that buff's timer
		// is set to lastData.
		buffInfo.DelayBuffTiming( state.gameObject, lastData );		
	}
	
	public void RemoveEffect()
	{
		TriggerCtrl tc = GetComponent<TriggerCtrl>();
		tc.RemoveEventString( ref tc.atkEndEvent, "OfficerAnger" );

		state = transform.parent.GetComponent<State>();
		if( atkSpdBuff )
		{
			state.DeleteSelectBuff( atkSpdBuff );
		}

		// Destroys only this component, so the next cast adds a fresh one.
		Destroy( this );
	}
}
