/*
 * Manages the no-AP-restore buff on the parent unit. BuffTime creates it once with
 * UnitNoAPRestoreBuff, attaching its SkillMagic to the unit, or removing it when IsNoMagic is set.
 * Later calls only lengthen the timer.
 */
using UnityEngine;

public class UnitNoAPRestoreMono : MonoBehaviour {	
	private GameObject speller;
	private GameObject buff;	
	private bool isNoMagic;
	
	private string fileType = "BuffType";
	private string buffType = "unitNoAPRestore";
	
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
			buff.AddComponent<UnitNoAPRestoreBuff>();
			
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
		// Example: TimeValue 5 and time 3 leaves the timer at 5.
		if(time > buffInfo.TimeValue){
			buffInfo.DelayBuffTiming(transform.parent.gameObject, time);
		}
	}
	
	/// <summary>
	/// Creates the buff without UnitNoAPRestoreBuff or a timer, so no restore flag is touched.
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
