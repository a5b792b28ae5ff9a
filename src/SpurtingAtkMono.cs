/*
 * Turns each attack end of a non-remote unit into splash damage around the attacked unit, using
 * the highest-level SpurtingAtk source. Start registers "SpurtingAtk" on the TriggerCtrl
 * attack-end event. SpurtingAtkTrigger builds a sphere frame at the target with
 * UnitRange.FitUnitSphereFrame and attaches SpurtingAtkUnits carrying the damage. AddSource,
 * RemoveSource and ResetCurSourceData keep the source list and copy the current source's filters,
 * owner, rate and range into fields.
 */
using UnityEngine;

public class SpurtingAtkMono : MonoBehaviour {
	private float rate;
	private float range;
	private UnitSpace.DamageType damageType;
	private UnitSpace.SkillType skillType;
	
	private GameObject speller;
	private bool[] unitType;
	private bool[] relaType;
	
	private State state;
	private TriggerCtrl triggerCtrl;
	
	private GameObject[] skillSource = new GameObject[0]; 
	private GameObject curSource;
	private int curParms;
	void Start () {
		state = transform.parent.GetComponent<State>();
		triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.AddEventString(ref triggerCtrl.atkEndEvent, "SpurtingAtk");
	}
	
	void SpurtingAtkTrigger () {
		// Units whose State has isRemote set produce no splash.
		if (state.isRemote) return;
		Vector3 fitPos = triggerCtrl.attacked.transform.position;
		GameObject coneration = UnitRange.FitUnitSphereFrame(speller, fitPos, range, unitType, relaType);
		SpurtingAtkUnits unitEffect = coneration.AddComponent<SpurtingAtkUnits>();
		// Splash damage is triggerCtrl.lastFloat scaled by rate. Example: lastFloat 200 with Rate
		// 20 gives 200 * 0.2 = 40.
		unitEffect.BaseData(speller, triggerCtrl.attacked, triggerCtrl.lastFloat * rate, damageType);
	}
	
	void ResetCurSourceData (GameObject source, SpurtingAtk mono) {
		SkillInfo skillInfo = curSource.transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = source.GetComponent<SpellTarget>();
		unitType = spellTarget.unitType;
		relaType = spellTarget.relaType;
		damageType = spellTarget.damageType;
		// speller is the owner recorded in the SkillInfo that holds the current source.
		speller = skillInfo.owner;
		// Converts the percent from the table to a factor, for example 25 to 0.25.
		rate = mono.Rate * 0.01f;
		range = mono.Range;
	}
	
	public void AddSource (GameObject source, SpurtingAtk mono) {
		if (!curSource || mono.curParms > curParms) {
			curSource = source;
			curParms = mono.curParms;
			ResetCurSourceData(curSource, mono);
		}
		foreach (GameObject skill in skillSource)
			if (skill && skill == source)
				return;
		System.Collections.Generic.List<GameObject> addList = new System.Collections.Generic.List<GameObject>();
		addList = System.Linq.Enumerable.ToList(skillSource);
		addList.Add(source);
		skillSource = new GameObject[addList.Count];
		addList.CopyTo(skillSource);
		
	}
	
	public void RemoveSource (GameObject source) {
		System.Collections.Generic.List<GameObject> reList = new System.Collections.Generic.List<GameObject>();
		// Resetting curParms to -1 lets any remaining source win the comparison in the loop below.
		if (source == curSource) {
			curSource = null;
			curParms = -1;
		}
		foreach (GameObject skill in skillSource) {
			if (skill && skill != source) {
				reList.Add(skill);
				SpurtingAtk mono = skill.GetComponent<SpurtingAtk>();
				if (mono.curParms > curParms) {
					curSource  = skill;
					curParms = mono.curParms;
				}
			}
		}
		if (reList.Count > 0) {
			skillSource = new GameObject[reList.Count];
			reList.CopyTo(skillSource);
			ResetCurSourceData(curSource, curSource.GetComponent<SpurtingAtk>());
		} else {
			TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
			triggerCtrl.RemoveEventString(ref triggerCtrl.atkEndEvent, "SpurtingAtk");
			Destroy(this);
		}
	}
}
