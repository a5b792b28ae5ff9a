/*
 * Applies a timed no-item buff, loaded by default from BuffType/buff, to the parent unit. The
 * first call creates it with UnitNoItemBuff and attaches its SkillMagic to the unit. Later calls
 * only lengthen the timer.
 */
using UnityEngine;

public class UnitNoItemMono : MonoBehaviour {
	private GameObject buff;
	
	private string fileType = "BuffType";
	private string buffType = "buff";

	public string FileType{
		set{ fileType = value; }
	}		
	
	public string BuffType{
		set{ buffType = value; }
	}	
	
	public void NoItemUnitTime(float time){
		State state = transform.parent.GetComponent<State>();
		
		if(!buff){
			buff = Instantiate(Resources.Load(fileType+"/"+ buffType)) as GameObject;			
			buff.transform.parent = transform;
			buff.AddComponent<UnitNoItemBuff>();
			
			SkillMagic buffMagic = buff.GetComponent<SkillMagic>();
			
			if(buffMagic){
				buffMagic.AddTargetMagic(transform.parent.gameObject);
			}
			
			state = transform.parent.GetComponent<State>();
			state.AddUnitBuff(buff);
		}
		
		BuffInfo info = buff.GetComponent<BuffInfo>();
		// Example: TimeValue 3 and time 7 re-time to 7; time 2 leaves 3.
		if(time > info.TimeValue){
			info.DelayBuffTiming(transform.parent.gameObject, time);
		}		
	}
}
