/*
 * Manages the no-HP-restore buff on the parent unit. BuffTime creates it once with
 * UnitNoHPRestoreBuff, attaching its SkillMagic to the unit, or removing it when IsNoMagic is set.
 * Later calls only lengthen the timer.
 */
using UnityEngine;

public class UnitNoHPRestoreMono : MonoBehaviour {	
	private GameObject speller;
	private GameObject buff;	
	private bool isNoMagic;
	
	private string fileType = "BuffType";
	private string buffType = "unitNoHPRestore";
	
	public GameObject Speller{
		set{speller = value;}
		get{return speller;}
	}	
	
	public string FileType{
		set{fileType = value;}
	}
	
	public string BuffType{
		set{buffType = value;}
	}
	
	public bool IsNoMagic{
		set{isNoMagic = value;}
	}
	
	public void BuffTime(float time){
		State state = transform.parent.GetComponent<State>();
		
		if(!buff){
			buff = Instantiate(Resources.Load(fileType+"/"+ buffType)) as GameObject;
			buff.transform.parent = transform;
			buff.AddComponent<UnitNoHPRestoreBuff>();
			SkillMagic buffMagic = buff.GetComponent<SkillMagic>();
			
			if(buffMagic){
				if(!isNoMagic){
					buffMagic.AddTargetMagic(transform.parent.gameObject);	
				}
				else{
					buffMagic.isShowIcon = false;
					Destroy(buffMagic);
				}
			}
			
			state = transform.parent.GetComponent<State>();
			state.AddUnitBuff(buff);
		}
		
		BuffInfo buffInfo = buff.GetComponent<BuffInfo>();
		// Example: TimeValue 1 and time 4 re-time to 4; a shorter time is ignored.
		if(time > buffInfo.TimeValue){
			buffInfo.DelayBuffTiming(transform.parent.gameObject, time);
		}		
	}
	
	/// <summary>
	/// Creates the buff without UnitNoHPRestoreBuff or a timer, so IsHPRestore stays unchanged.
	/// </summary>
	public void BuffEffect(){
		State state = transform.parent.GetComponent<State>();
		
		if(!buff){
			buff = Instantiate(Resources.Load(fileType+"/"+ buffType)) as GameObject;
			buff.transform.parent = transform;
			
			state = transform.parent.GetComponent<State>();			
			state.AddUnitBuff(buff);
		}
	}
	
	/// <summary>
	/// Does nothing if no buff has been created.
	/// </summary>
	public void DeleteBuff(){
		if(buff){
			State state = transform.parent.GetComponent<State>();
			state.DeleteSelectBuff(buff);
		}
	}
}
