/*
 * Holds one WineRice effect on a unit's trigger controller. Each frame it adds ap AP per second
 * until its timer runs out, then removes itself. A single child HP buff is created on first use,
 * and each BaseData call re-arms it with new data and duration.
 */
using UnityEngine;

public class WineRiceMono : MonoBehaviour {
	private float 	ap;
	private GameObject	hpBuff;
	private float	delayTime = 8.0f;
	private State state;
	
	void Update () {
		delayTime -= Time.deltaTime;
		state.AddAP(ap * Time.deltaTime);
		
		if(delayTime < 0){
			Destroy(this);
		}
	}
	
	public void BaseData(GameObject source, float time, float hpData, float apData){
		delayTime = time;
		ap = apData;
		
		state = transform.parent.GetComponent<State>();
		if(!hpBuff){
			hpBuff = Instantiate(Resources.Load("BuffMagic/wineRice_hp")) as GameObject;
			hpBuff.name = "wineRice_hp";
			hpBuff.transform.parent = transform;
			SkillMagic 	magic = hpBuff.GetComponent<SkillMagic>();
			if(magic){
				magic.AddSpellerMagic(transform.parent.gameObject);
			}
			state = transform.parent.GetComponent<State>();
			state.AddUnitBuff(hpBuff);
		}
		
		BuffInfo 	info	= hpBuff.GetComponent<BuffInfo>();
		info.isDelete = true;
		info.data = hpData;
		info.BaseData(state.gameObject, source);
		info.DelayBuffTiming(transform.parent.gameObject, delayTime);
		state.ResetBuffEffect(info);
	}
}
