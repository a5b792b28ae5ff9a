/*
 * Sets the target's State.IsNoWeapon for a buff's lifetime. UnitNoWeaponMono creates the prefab
 * (default path BuffType/unitNoAtk), attaches UnitNoWeaponBuff, adds target magic when a
 * SkillMagic exists and registers it with the owner's State; later calls only lengthen its timing.
 * The buff's remove trigger clears IsNoWeapon when it set it and destroys the UnitNoWeaponMono.
 */
using UnityEngine;

public class UnitNoWeaponBuff : MonoBehaviour{
	private void Start () {
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		BuffStartTargetTrigger(buffInfo);
		buffInfo.AddRemoveTargetEvent("RemoveNoWeaponUnit");
	}

	#region - Buff Unit Dun Attack -
	private bool noWeapon = false;
	private void BuffStartTargetTrigger(BuffInfo buffInfo){
		State info = buffInfo.target.GetComponent<State>();
		// Saved so removal leaves a flag that was already set untouched.
		noWeapon = info.IsNoWeapon;
		if(!noWeapon){
			info.IsNoWeapon = true;
		}
	}
	private void RemoveNoWeaponUnitTrigger(){
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		State target = buffInfo.target.GetComponent<State>();
		if(!noWeapon){
			// noWeapon is false inside this branch, so this writes false.
			target.IsNoWeapon = noWeapon;
		}
		UnitNoWeaponMono info = target.triggerCtrl.GetComponent<UnitNoWeaponMono>();
		if(info){
			Destroy(info);
		}
	}
	#endregion
}

public class UnitNoWeaponMono : MonoBehaviour {
	private GameObject buff = null;
	private string fileType = "BuffType";
	private string buffType = "unitNoAtk";
	
	public string FileType{ set{fileType = value;}}
	public string BuffType{set{ buffType = value;}}
	
	public void NoWeaponUnitTime(float time){
		State owner = transform.parent.GetComponent<State>();
		if(!buff){
			buff = Instantiate(Resources.Load(fileType+"/"+buffType)) as GameObject;
			buff.transform.parent = transform;
			buff.AddComponent<UnitNoWeaponBuff>();

			SkillMagic magic = buff.GetComponent<SkillMagic>();
			if(magic){
				magic.AddTargetMagic(transform.parent.gameObject);
			}

			owner = transform.parent.GetComponent<State>();
			owner.AddUnitBuff(buff);
		}
		
		BuffInfo buffInfo = buff.GetComponent<BuffInfo>();
		if(time > buffInfo.TimeValue){
			buffInfo.DelayBuffTiming(transform.parent.gameObject, time);
		}
	}
}
