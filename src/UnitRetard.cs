/*
 * Slows a unit's attack and move speed under a purgeable, timed buff. UnitRetardMono creates two
 * speed debuffs with negated data and a main buff carrying UnitRetardBuff. When that buff is
 * removed, its trigger calls RemoveBuff, which deletes the speed debuffs and removes the mono.
 */
using UnityEngine;
public class UnitRetardBuff : MonoBehaviour{
	private void Start () {
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		buffInfo.AddRemoveTargetEvent("RemoveUnitRetard");
	}

	private void RemoveUnitRetardTrigger(){
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		State target = buffInfo.target.GetComponent<State>();
		UnitRetardMono retard = target.triggerCtrl.GetComponent<UnitRetardMono>();
		if(retard){
			retard.RemoveBuff();
		}
	}
}

public class UnitRetardMono : MonoBehaviour {
	private GameObject buff = null;
	private GameObject atkSpdBuff = null;
	private GameObject movSpdBuff = null;
	private string fileType = "BuffType";
	private string buffType = "unitRetard";

	public void RetardDelayTime(float atkSpd, float movSpd, float time){
		State owner = transform.parent.GetComponent<State>();
		// Both speed debuffs are created only together with the main buff, so later calls can
		// assume they exist.
		if(!buff){
			atkSpdBuff = Instantiate(Resources.Load("BuffType/buff_atkSpd"), 
				transform.position, transform.rotation) as GameObject;
		
			atkSpdBuff.transform.parent = transform;			
			BuffInfo info = atkSpdBuff.GetComponent<BuffInfo>();
			info.data = -atkSpd;

			owner.AddUnitBuff(atkSpdBuff);


			movSpdBuff = Instantiate(Resources.Load("BuffType/buff_movSpd"), 
				transform.position, transform.rotation) as GameObject;

			movSpdBuff.transform.parent = transform;	
			info = movSpdBuff.GetComponent<BuffInfo>();
			info.data = -movSpd;

			owner.AddUnitBuff(movSpdBuff);



			buff = Instantiate(Resources.Load(fileType+"/"+buffType), 
				transform.position, transform.rotation) as GameObject;
			buff.transform.parent = transform;
			buff.AddComponent<UnitRetardBuff>();

			SkillMagic magic = buff.GetComponent<SkillMagic>();
			if(magic){
				magic.AddTargetMagic(owner.gameObject);
			}

			owner.AddUnitBuff(buff);
		}
		else{
			// Later calls rewrite both slows and reapply them through ResetBuffEffect instead of
			// adding copies.
			BuffInfo info = atkSpdBuff.GetComponent<BuffInfo>();
			info.data = -atkSpd;
			owner.ResetBuffEffect(info);
			
			info = movSpdBuff.GetComponent<BuffInfo>();
			info.data = -movSpd;
			owner.ResetBuffEffect(info);
		}

		BuffInfo buffInfo = buff.GetComponent<BuffInfo>();
		// Unlike the other timed buffs here, timing is reset on every call, whether the new time
		// is shorter or longer, and the buff is marked purgeable.
		buffInfo.isPurge = true;
		buffInfo.DelayBuffTiming(buffInfo.target, time);
	}

	public void RemoveBuff(){
		State owner = transform.parent.GetComponent<State>();
		if(atkSpdBuff){
			owner.DeleteSelectBuff(atkSpdBuff);
		}
		if(movSpdBuff){
			owner.DeleteSelectBuff(movSpdBuff);
		}
		Destroy(this);
	}
}
