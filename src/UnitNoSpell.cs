/*
 * Sets the target's State.IsNoSoul for a buff's lifetime. UnitNoSpellMono creates the prefab
 * (default path BuffType/unitNoAtk), attaches UnitNoSpellBuff, always adds target magic when a
 * SkillMagic is present, and registers it with the owner's State. The buff's remove trigger clears
 * IsNoSoul only if it set it, then destroys the UnitNoSpellMono.
 */
using UnityEngine;

public class UnitNoSpellBuff : MonoBehaviour{
	private void Start () {
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		BuffStartTargetTrigger(buffInfo);
		buffInfo.AddRemoveTargetEvent("RemoveNoSpellUnit");
	}

	#region - Buff Unit Dun Spell -
	private bool noSpell = false;
	private void BuffStartTargetTrigger(BuffInfo buffInfo){
		State info = buffInfo.target.GetComponent<State>();
		// Keeps the earlier value so removal never clears a flag this buff did not set.
		noSpell = info.IsNoSoul;
		if(!noSpell){
			info.IsNoSoul = true;
		}
	}
	private void RemoveNoSpellUnitTrigger(){
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		State target = buffInfo.target.GetComponent<State>();
		if(!noSpell){
			target.IsNoSoul = false;
		}
		UnitNoSpellMono info = target.triggerCtrl.GetComponent<UnitNoSpellMono>();
		if(info){
			Destroy(info);
		}
	}
	#endregion
}

public class UnitNoSpellMono : MonoBehaviour {
	private GameObject buff = null;
	private string fileType = "BuffType";
	private string buffType = "unitNoAtk";

	public string FileType { set{ fileType = value;}}
	public string BuffType { set{ buffType = value;}}

	public void NoSpellUnitTime(float time){
		State owner = transform.parent.GetComponent<State>();
		if(!buff){
			buff = Instantiate(Resources.Load(fileType+"/"+buffType)) as GameObject;
			buff.transform.parent = transform;
			buff.AddComponent<UnitNoSpellBuff>();

			SkillMagic magic = buff.GetComponent<SkillMagic>();
			if(magic){
				magic.AddTargetMagic(transform.parent.gameObject);
			}

			owner = transform.parent.GetComponent<State>();
			owner.AddUnitBuff(buff);
		}
		
		BuffInfo buffInfo = buff.GetComponent<BuffInfo>();
		// A repeat call with a time longer than TimeValue extends the existing buff instead of
		// creating another.
		if(time > buffInfo.TimeValue){
			buffInfo.DelayBuffTiming(transform.parent.gameObject, time);
		}
	}
}
