/*
 * Manages the no-attack buff on the parent unit. The first BuffTime call creates it with
 * UnitNoAtkBuff, then shows or strips its SkillMagic according to IsNoMagic. DeleteBuff hands it
 * to State.
 */
using UnityEngine;

public class UnitNoAtkMono : MonoBehaviour {	
	private GameObject speller;
	private GameObject buff;
	
	private bool isNoMagic;
	
	private string fileType = "BuffType";
	private string buffType = "unitNoAtk";
	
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
			buff.AddComponent<UnitNoAtkBuff>();
			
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
		// Only a longer time re-times the buff. Example: TimeValue 2 and time 6 re-time to 6.
		if(time > buffInfo.TimeValue){
			buffInfo.DelayBuffTiming(transform.parent.gameObject, time);
		}
	}
	
	/// <summary>
	/// Does nothing if no buff exists.
	/// </summary>
	public void DeleteBuff(){
		if(buff){
			State state = transform.parent.GetComponent<State>();
			state.DeleteSelectBuff(buff);
		}
	}
}
