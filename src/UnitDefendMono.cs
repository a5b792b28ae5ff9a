/*
 * Stacks a defend buff on the parent unit. Each DefendDelayTime call adds a layer up to maxLay,
 * sets the buff data to minus def times the layers, and restarts the buff's timer.
 */
using UnityEngine;

public class UnitDefendMono : MonoBehaviour {	
	private int curLay;	
	private GameObject buff;
	
	private string fileType = "BuffType";
	private string buffType = "unitDefend";
	
	public void DefendDelayTime(float def, float time, int maxLay){			
		BuffInfo buffInfo;
		State state = transform.parent.GetComponent<State>();
		curLay++;
		
		// Example: with def 5 and maxLay 3, a fourth call keeps curLay at 3 and data at -15.
		if(curLay > maxLay){
			curLay = maxLay;
		}
		
		if(!buff){
			buff = Instantiate(Resources.Load(fileType+"/"+ buffType), transform.position, transform.rotation) as GameObject;
			buff.transform.parent = transform;
			buff.AddComponent<UnitDefendBuff>();
			SkillMagic buffMagic = buff.GetComponent<SkillMagic>();
			
			if(buffMagic){
				buffMagic.AddTargetMagic(state.gameObject);	
			}
			
			buffInfo = buff.GetComponent<BuffInfo>();
			buffInfo.data = -def * curLay;			
			state.AddUnitBuff(buff);
		}
		else{
			buffInfo = buff.GetComponent<BuffInfo>();
			buffInfo.data = -def * curLay;
			// The existing buff gets new data, so State is asked to re-apply it.
			state.ResetBuffEffect(buffInfo);
		}
		
		buffInfo = buff.GetComponent<BuffInfo>();
		buffInfo.DelayBuffTiming(buffInfo.target, time);
	}	
	
	public void RemoveDefendBuff(){
		Destroy(this);
	}
}
