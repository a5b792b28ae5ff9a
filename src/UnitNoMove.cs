/*
 * Keeps a unit from moving for a buff's lifetime. UnitNoMoveMono, on the unit's trigger object,
 * creates the buff prefab, attaches UnitNoMoveBuff and registers it with the owner's State. The
 * buff's Start sets State.IsNoMove, and its remove trigger puts the flag back and destroys the
 * UnitNoMoveMono. The mono also listens on the death event, so a buff whose timing was not
 * lengthened is deleted then.
 */
using UnityEngine;

public class UnitNoMoveBuff : MonoBehaviour{
	private void Start () {
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		BuffStartTargetTrigger(buffInfo);
		buffInfo.AddRemoveTargetEvent("RemoveNoMoveUnit");
	}

	#region - Buff Unit Dun Move -
	private bool noMove = false;
	private void BuffStartTargetTrigger(BuffInfo buffInfo){
		State info = buffInfo.target.GetComponent<State>();
		// Remembers whether the unit was already held, so removal only clears the flag this buff
		// set and leaves an earlier hold in place.
		noMove = info.IsNoMove;
		if(!noMove){
			info.IsNoMove = true;
		}
	}
	private void RemoveNoMoveUnitTrigger(){
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		State target = buffInfo.target.GetComponent<State>();
		if(!noMove){
			target.IsNoMove = false;
		}
		UnitNoMoveMono info = target.triggerCtrl.GetComponent<UnitNoMoveMono>();
		if(info){
			Destroy(info);
		}
	}
	#endregion
}

public class UnitNoMoveMono : MonoBehaviour {
	private GameObject speller = null;
	public GameObject Speller{
		get{ return speller; }
		set{ speller = value;}
	}
	
	private GameObject buff = null;
	private GameObject effect = null;
	private string fileType = "BuffType";
	private string buffType = "unitNoMove";
	private bool isNoMagic = false;
	private bool isForever = false;

	public string FileType { set{ fileType = value;}}
	public string BuffType { set{ buffType = value;}}
	public bool IsNoMagic{ set{ isNoMagic = value;}}

	void Start () {
		TriggerCtrl threader = GetComponent<TriggerCtrl>();
		threader.AddEventString(ref threader.deathEvent, "UnitNoMove");
	}

	private void UnitNoMoveTrigger(){
		if(!isForever)
			return;
		DeleteBuff();
	}

	public void BuffTime(float time){
		State owner = transform.parent.GetComponent<State>();
		if(!buff){
			buff = Instantiate(Resources.Load(fileType+"/"+buffType)) as GameObject;
			// Parented to Data.levelBase, not this object, so the buff is not a child of the
			// trigger object; the target effects below are moved under the buff so they follow it.
			buff.transform.parent = Data.levelBase;
			buff.AddComponent<UnitNoMoveBuff>();

			SkillMagic magic = buff.GetComponent<SkillMagic>();
			if(magic){
				if(!isNoMagic){
					magic.AddTargetMagic(transform.parent.gameObject);
					GameObject[] effects = magic.GetTargetEffect();
					foreach(GameObject info in effects){
						info.transform.parent = buff.transform;
					}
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
		if(time > buffInfo.TimeValue){
			buffInfo.DelayBuffTiming(transform.parent.gameObject, time);
		}
		else{
			isForever = true;
		}
	}
	
	public void DeleteBuff(){
		if(buff){
			State owner = transform.parent.GetComponent<State>();
			owner.DeleteSelectBuff(buff);
		}
	}
}
