/*
 * Tracks the MultipleArrow skill objects attached to a unit and picks the extra arrow targets for
 * that unit. AddSource and RemoveSource maintain the skillSource array and make the source with
 * the highest curParms current. ResetCurSourceData then copies that source's unitType/relaType
 * filters and Count into fields. ArrowAttackUnits uses those fields to pick up to count enemies
 * besides the attacked one, preferring the units it returned last time. Start registers
 * "MultipleArrow" on the TriggerCtrl attack-end event; RemoveSource unregisters it and destroys
 * the component once no source is left.
 */
using UnityEngine;

public class MultipleArrowMono : MonoBehaviour {
	
	/// <summary>
	/// Targets returned by the previous ArrowAttackUnits call. They are tried first on the next
	/// call, so extra arrows stay on the same units while those units remain valid.
	/// </summary>
	private Transform[] fitUnits = new Transform[0];
	private float rate;
	private float range;
	
	private bool[] unitType;
	private bool[] relaType;
	
	private int count;
	private State state;
	private TriggerCtrl triggerCtrl;
	
	private GameObject[] skillSource = new GameObject[0]; 
	private GameObject curSource;
	private int curParms;
	void Start () {
		state = transform.parent.GetComponent<State>();
		triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.AddEventString(ref triggerCtrl.atkEndEvent, "MultipleArrow");
	}
	
	void MultipleArrowTrigger () {
	}
	
	void ResetCurSourceData (GameObject source, MultipleArrow mono) {
		SpellTarget spellTarget = source.GetComponent<SpellTarget>();
		unitType = spellTarget.unitType;
		relaType = spellTarget.relaType;
		count = mono.Count;
	}
	
	public Transform[] ArrowAttackUnits (Transform attacked) {
		// Candidates come from state.search.RangeEnemy. Null entries, the attacked unit itself and
		// units failing the attack or unitType/relaType checks are skipped.
		Transform[] range = state.search.RangeEnemy;
		System.Collections.Generic.List<Transform> multipleTargets = new System.Collections.Generic.List<Transform>();
		foreach (Transform transform in range) {
			if (transform && transform != attacked && UnitBase.IsCanAttackTarget(state, transform.gameObject) && 
					UnitBuff.AllowTarget(state, transform.gameObject, unitType, relaType))
				multipleTargets.Add(transform);
		}
		// 不同箭头数量的组合
		System.Collections.Generic.List<Transform> multipleList = new System.Collections.Generic.List<Transform>();
		multipleList = System.Linq.Enumerable.ToList<Transform>(fitUnits);
		// Keeps the previous targets that are still candidates, in their previous order. Example:
		// count 2, old fitUnits {A, B, C}, candidates {B, C, D}; the intersection {B, C} already
		// reaches count.
		multipleList = System.Linq.Enumerable.ToList<Transform>(System.Linq.Enumerable.Intersect<Transform>(multipleList, multipleTargets));
		if (multipleList.Count >= count) {
			// Trims to exactly count; with count 0 the list ends up empty.
			multipleList.RemoveRange(count, multipleList.Count - count);
			fitUnits = new Transform[multipleList.Count];
			multipleList.CopyTo(fitUnits);
			return fitUnits;
		}
		// 不足补齐
		System.Collections.Generic.List<Transform> fillList = System.Linq.Enumerable.ToList<Transform>(System.Linq.Enumerable.Except<Transform>(multipleTargets, multipleList));
		// Otherwise new candidates are added in RangeEnemy order until count is reached. Example:
		// count 3, kept {B}, new {D, E, F} gives {B, D, E}.
		foreach (Transform transform in fillList) {
			multipleList.Add(transform);
			if (multipleList.Count == count) {
				fitUnits = new Transform[multipleList.Count];
				multipleList.CopyTo(fitUnits);
				return fitUnits;
			}
		}
		// Fewer candidates than count: all of them are returned, possibly as an empty array.
		fitUnits = new Transform[multipleList.Count];
		multipleList.CopyTo(fitUnits);
		return fitUnits;
	}
	
	public void AddSource (GameObject source, MultipleArrow mono) {
		// The source with the higher curParms becomes current; on a tie the existing current
		// source stays.
		if (!curSource || mono.curParms > curParms) {
			curSource = source;
			curParms = mono.curParms;
			ResetCurSourceData(curSource, mono);
		}
		// A source that is already listed is not added a second time.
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
		// Clearing curSource and setting curParms to -1 lets the loop below choose the
		// highest-level remaining source.
		if (source == curSource) {
			curSource = null;
			curParms = -1;
		}
		foreach (GameObject skill in skillSource) {
			if (skill && skill != source) {
				reList.Add(skill);
				MultipleArrow mono = skill.GetComponent<MultipleArrow>();
				if (mono.curParms > curParms) {
					curSource  = skill;
					curParms = mono.curParms;
				}
			}
		}
		if (reList.Count > 0) {
			skillSource = new GameObject[reList.Count];
			reList.CopyTo(skillSource);
			ResetCurSourceData(curSource, curSource.GetComponent<MultipleArrow>());
		} else {
			TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
			triggerCtrl.RemoveEventString(ref triggerCtrl.atkEndEvent, "MultipleArrow");
			Destroy(this);
		}
	}
}
