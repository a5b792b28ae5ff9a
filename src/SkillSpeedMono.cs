/*
 * Counts spell-skill events on a unit and grants an attack-speed buff every count events, using
 * the values of the highest-level SkillSpeed source. Start registers "SkillSpeed" on the
 * TriggerCtrl spell-skill event. Each SkillSpeedTrigger advances curCount, shows it in the current
 * source's SkillInfo border slot, and on reaching count creates or refreshes a single buff.
 * AddSource and RemoveSource manage skillSource and the current source; when the last source goes,
 * the event is removed and the component destroys itself.
 */
using UnityEngine;

public class SkillSpeedMono : MonoBehaviour {
	
	private float atkSpd;
	private float delay;
	
	/// <summary>
	/// A single buff object reused by later triggers; its data is overwritten rather than a new
	/// buff being stacked.
	/// </summary>
	private GameObject atkSpdBuff;
	
	private int count;
	private int curCount;
	
	private int border;
	private SkillInfo skillInfo;
	
	private GameObject curSource;
	private int curParms;
	public GameObject[] skillSource = new GameObject[0]; 
	
	void Start () {
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.AddEventString(ref triggerCtrl.spellSkillEvent, "SkillSpeed");
	}
	
	void SkillSpeedTrigger () {
		curCount ++;
		// Example: with count 5, the buff fires on the fifth, tenth and later multiples, and the
		// border shows 1 to 4 and then 0.
		if (curCount >= count) {
			curCount = 0;
			State state = transform.parent.GetComponent<State>();
			SkillSpeed mono = curSource.GetComponent<SkillSpeed>();
			// Read from the source at trigger time, so SkillAddition bonuses use the owner's
			// current state.
			atkSpd = mono.AtkSpd;
			if (!atkSpdBuff) {
				atkSpdBuff = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BuffType/buff_atkSpd"), transform.position, transform.rotation);
				BuffInfo buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
				buffInfo.isDelete = true;
				buffInfo.isPurge = true;
				buffInfo.data = atkSpd;
				state.AddUnitBuff(atkSpdBuff);
				atkSpdBuff.transform.parent = transform;
			} else {
				BuffInfo buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
				buffInfo.data = atkSpd;
				state.ResetBuffEffect(buffInfo);
			}
			BuffInfo buff = atkSpdBuff.GetComponent<BuffInfo>();
			// Both the new and the reused buff get delay passed to DelayBuffTiming on every grant.
			buff.DelayBuffTiming(buff.target, delay);
		}
		skillInfo.BorderUISet(border, curCount.ToString());
	}
	
	void ResetCurSourceData (GameObject source, SkillSpeed mono) {
		skillInfo = curSource.transform.parent.GetComponent<SkillInfo>();
		skillInfo.BorderUISet(border, curCount.ToString());
		count = mono.Count;
		delay = mono.Delay;
	}
	
	public void AddSource (GameObject source, SkillSpeed mono) {
		if (!curSource || mono.curParms > curParms) {
			// Clears the previous source's border text before the display moves to the new
			// source's SkillInfo slot.
			if (curSource) skillInfo.BorderUISet(border, string.Empty);
			skillInfo = source.transform.parent.GetComponent<SkillInfo>();
			border = skillInfo.BorderIndex(source);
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
		if (source == curSource) {
			skillInfo.BorderUISet(border, string.Empty);
			curSource = null;
			curParms = -1;
		}
		foreach (GameObject skill in skillSource) {
			if (skill && skill != source){
				reList.Add(skill);
				SkillSpeed mono = skill.GetComponent<SkillSpeed>();
				if (mono.curParms > curParms) {
					curSource  = skill;
					curParms = mono.curParms;
					// skillInfo and border follow the best source found so far, so the counter
					// display moves with the current source.
					skillInfo = skill.transform.parent.GetComponent<SkillInfo>();
					border = skillInfo.BorderIndex(skill);
				}
			}
		}
		if (reList.Count > 0) {
			skillSource = new GameObject[reList.Count];
			reList.CopyTo(skillSource);
			ResetCurSourceData(curSource, curSource.GetComponent<SkillSpeed>());
		} else {
			TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
			triggerCtrl.RemoveEventString(ref triggerCtrl.spellSkillEvent, "SkillSpeed");
			Destroy(this);
		}
	}
}
