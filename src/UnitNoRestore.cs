/*
 * Blocks HP, MP and AP restoring on a unit for a buff's lifetime. UnitNoRestoreMono, on the unit's
 * trigger object, creates the buff prefab with a UnitNoRestoreBuff and registers it with the
 * owner's State. The buff's Start saves the three restore flags and clears them, and its remove
 * trigger writes the saved values back and destroys the UnitNoRestoreMono. BuffTime only lengthens
 * timing, BuffEffect adds the prefab without the behaviour or magic, and DeleteBuff passes it to
 * State.DeleteSelectBuff.
 */
using UnityEngine;

public class UnitNoRestoreBuff : MonoBehaviour{
	private void Start () {
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		BuffStartTargetTrigger(buffInfo);
		// The registered name matches RemoveNoRestoreUnitTrigger below.
		buffInfo.AddRemoveTargetEvent("RemoveNoRestoreUnit");
	}
	
	#region - Buff Unit Dun Restore -
	private bool isHPRestore = false;
	private bool isMPRestore = false;
	private bool isAPRestore = false;
	private void BuffStartTargetTrigger(BuffInfo buffInfo){
		State info = buffInfo.target.GetComponent<State>();
		// The saved values, not true, are written back on removal, so a flag that was already off
		// stays off.
		isHPRestore = info.IsHPRestore;
		isMPRestore = info.IsMPRestore;
		isAPRestore = info.IsAPRestore;
		info.IsHPRestore = false;
		info.IsMPRestore = false;
		info.IsAPRestore = false;
	}
	private void RemoveNoRestoreUnitTrigger(){
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		State info = buffInfo.target.GetComponent<State>();
		info.IsHPRestore = isHPRestore;
		info.IsMPRestore = isMPRestore;
		info.IsAPRestore = isAPRestore;
		UnitNoRestoreMono unit = info.triggerCtrl.GetComponent<UnitNoRestoreMono>();
		if(unit){
			Destroy(unit);
		}
	}
	#endregion
}

public class UnitNoRestoreMono : MonoBehaviour {
	private GameObject speller = null;
	public GameObject Speller{
		get{ return speller; }
		set{ speller = value;}
	}
	
	private GameObject buff = null;
	private string fileType = "BuffType";
	private string buffType = "unitNoRestore";
	private bool isNoMagic = false;

	public string FileType { set{ fileType = value;}}
	public string BuffType { set{ buffType = value;}}
	public bool IsNoMagic{ set{ isNoMagic = value;}}

	public void BuffTime(float time){
		State owner = transform.parent.GetComponent<State>();
		if(!buff){
			buff = Instantiate(Resources.Load(fileType+"/"+buffType)) as GameObject;
			buff.transform.parent = transform;
			buff.AddComponent<UnitNoRestoreBuff>();
			
			SkillMagic magic = buff.GetComponent<SkillMagic>();
			if(magic){
				if(!isNoMagic){
					magic.AddTargetMagic(transform.parent.gameObject);
				}
				else{
					magic.isShowIcon = false;
					Destroy(magic);
				}
			}

			owner = transform.parent.GetComponent<State>();
			owner.AddUnitBuff(buff);
		}
		
		BuffInfo buffInfo = buff.GetComponent<BuffInfo>();
		// Only a time longer than TimeValue reaches DelayBuffTiming; shorter or equal times keep
		// the current timing.
		if(time > buffInfo.TimeValue){
			buffInfo.DelayBuffTiming(transform.parent.gameObject, time);
		}
	}
	
	public void BuffEffect(){
		State owner = transform.parent.GetComponent<State>();
		if(!buff){
			buff = Instantiate(Resources.Load(fileType+"/"+buffType)) as GameObject;
			buff.transform.parent = transform;
			
			owner = transform.parent.GetComponent<State>();
			owner.AddUnitBuff(buff);
		}
	}

	public void DeleteBuff(){
		if(buff){
			State owner = transform.parent.GetComponent<State>();
			owner.DeleteSelectBuff(buff);
		}
	}
}
