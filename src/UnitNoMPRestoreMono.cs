/*
 * Puts one buff prefab, loaded from Resources at fileType/buffType, on the unit whose State sits
 * on this object's parent, and registers it with State.AddUnitBuff. BuffTime builds it with a
 * UnitNoMPRestoreBuff component and, unless IsNoMagic was set, target magic, then lengthens its
 * timing. BuffEffect builds a bare copy without either, and DeleteBuff hands it to
 * State.DeleteSelectBuff. The buff field holds that one instance, so later calls reuse it.
 */
using UnityEngine;
public class UnitNoMPRestoreMono : MonoBehaviour {
	private GameObject speller = null;
	public GameObject Speller{
		get{ return speller; }
		set{ speller = value;}
	}

	private GameObject buff = null;
	private string fileType = "BuffType";
	private string buffType = "unitNoMPRestore";
	private bool isNoMagic = false;

	public string FileType { set{ fileType = value;}}
	public string BuffType { set{ buffType = value;}}
	public bool IsNoMagic{ set{ isNoMagic = value;}}

	public void BuffTime(float time){
		State owner = transform.parent.GetComponent<State>();
		if(!buff){
			buff = Instantiate(Resources.Load(fileType+"/"+buffType)) as GameObject;
			buff.transform.parent = transform;
			buff.AddComponent<UnitNoMPRestoreBuff>();
			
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
		// Timing only grows: with TimeValue 3, a call with 5 reaches DelayBuffTiming, while 2 or 3
		// leaves the buff as is.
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
