/*
 * Deals damage once per second to units around the skill owner, using the MagicStar source with
 * the highest curParms. ResetCurSourceData copies the target filters and damage type from the
 * source's SpellTarget and the owner and skill type from its SkillInfo. It also takes a snapshot
 * of range and damage. AddSource and RemoveSource keep skillSource and the current source in step,
 * and the component destroys itself when no source remains.
 */
using UnityEngine;
using System.Linq; //toList

public class MagicStarMono : MonoBehaviour {
	private float interval = 1.0f;
	
	private float range;
	private float damage;	
	
	private float runtTime;
	
	private UnitSpace.DamageType damageType;
    private UnitSpace.SkillType skillType;
    private GameObject speller;
    
    private bool[] unitType;
    private bool[] relaType;
    
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		runtTime += Time.deltaTime;
		// Time accumulates across frames; once it reaches the interval it resets to 0, so any
		// excess is dropped rather than carried over.
		if(runtTime < interval){
			return ;
		}
		runtTime = 0;			
		
		// Every unit found in range takes the same damage from the owner.
		GameObject[] units = Unit.GetRangeUnits(speller, range, unitType, relaType);
		foreach(GameObject unit in units){
			State state = unit.GetComponent<State>();
			state.SkillDamage(speller, damage, damageType, skillType);
		}
	}
	
	private GameObject curSource;
	private int curParms;
	
    public GameObject[] skillSource = new GameObject[0];
    
    private void ResetCurSourceData(GameObject source, MagicStar mono){

		// This reads curSource, which AddSource and RemoveSource set before calling.
		SkillInfo info = curSource.transform.parent.GetComponent<SkillInfo>();
		SpellTarget starTarget = source.GetComponent<SpellTarget>();
		unitType = starTarget.unitType;
    	relaType = starTarget.relaType;

		damageType = starTarget.damageType;
		speller = info.owner;
		skillType = info.skillType;
    
		range = mono.Range;
		// Damage, including any SkillAddition bonus, is fixed here and changes only on the next
		// reset.
		damage = mono.Damage;
		State state = speller.GetComponent<State>();
		// Range is capped by the owner's attack range. Example: 250 against an atkRange of 180
		// becomes 180.
		if(range > state.atkRange){
			range = state.atkRange;
		}

	}
    
	public void AddSource(GameObject source, MagicStar mono){
		if(!curSource || mono.curParms > curParms){
			curSource = source;
			curParms = mono.curParms;
			ResetCurSourceData(curSource, mono);
		}
		foreach(GameObject unit in skillSource){
			if(unit && unit == source){
				return ;
			}
		}
        System.Collections.Generic.List<GameObject> sourceList = new System.Collections.Generic.List<GameObject>();
		sourceList = skillSource.ToList();
		sourceList.Add(source);
		skillSource = new GameObject[sourceList.Count];
		sourceList.CopyTo(skillSource);
	}

	public void RemoveSource(GameObject source){
		System.Collections.Generic.List<GameObject> sourceList = new System.Collections.Generic.List<GameObject>();
		// A destroyed current source also counts as gone, so the scan below picks a new one.
		if(source == curSource || !curSource){
			curSource = null;
			curParms = -1;
		}
		MagicStar unit = null;
		foreach(GameObject sourceUnit in skillSource){
			if(sourceUnit && sourceUnit != source){
				sourceList.Add(sourceUnit);
				unit = sourceUnit.GetComponent<MagicStar>();
				if(unit.curParms > curParms){
					curSource = sourceUnit;
					curParms = unit.curParms;
				}
			}
		}
		if(sourceList.Count > 0){
			skillSource = new GameObject[sourceList.Count];
			sourceList.CopyTo(skillSource);
			ResetCurSourceData(curSource, curSource.GetComponent<MagicStar>());
		}else{
			Destroy(this);
		}
	}

}
