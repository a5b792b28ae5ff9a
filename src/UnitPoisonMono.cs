using UnityEngine;

/// <summary>
/// Applies a stacking poison plus attack- and move-speed slows to the parent unit. PoisonDelayTime
/// creates the poison buff once with a UnitPoisonBuff and passes it the caster, damage, stack count
/// and time. It also keeps one attack-speed and one move-speed debuff whose data is the negated
/// slow. RemovePoisonBuff deletes the two speed debuffs and removes this component.
/// </summary>
public class UnitPoisonMono : MonoBehaviour {
	private int overLay = 0;
	private int curCount = 0;

	private float atkSpd = 0;
	private float movSpd = 0;

	private GameObject buff = null;
	private GameObject atkSpdBuff = null;
	private GameObject movSpdBuff = null;

	private GameObject speller = null;
	private string fileType = "BuffType";
	private string buffType = "unitPoison";

	public void PoisonDelayTime(GameObject unit, float damData, float atkSpdData, 
	                            float movSpdData, int number, float time){
		// Stacks count per caster: with number 3, the same unit gives 1, 2, 3, 3 on successive
		// calls, and a different unit starts again at 1.
		if(!speller || speller != unit){
			curCount = 0;
		}
		speller = unit;
		overLay = number;
		curCount ++;
		if(curCount > overLay){
			curCount = overLay;
		}
		State client = transform.parent.GetComponent<State>();
		if(!buff){
			buff = Instantiate(Resources.Load(fileType+"/"+buffType), 
                   transform.position, transform.rotation) as GameObject;

			buff.transform.parent = transform;
			buff.AddComponent<UnitPoisonBuff>();

			SkillMagic magic = buff.GetComponent<SkillMagic>();
			if(magic){
				magic.AddTargetMagic(client.gameObject);
			}

			client.AddUnitBuff(buff);
		}

		UnitPoisonBuff info = buff.GetComponent<UnitPoisonBuff>();
		info.DelayTime(speller, damData, curCount, time);

		BuffInfo bufInfo;
		// Only a changed value touches the debuff; since atkSpd starts at 0, a slow of 0 never
		// creates it. A later change rewrites data and asks State.ResetBuffEffect to reapply it.
		if(atkSpd != atkSpdData){
			atkSpd = atkSpdData;
			if(!atkSpdBuff){
				atkSpdBuff = Instantiate(Resources.Load("BuffType/buff_atkSpd"), 
                          transform.position, transform.rotation) as GameObject;
				
				bufInfo = atkSpdBuff.GetComponent<BuffInfo>();
				bufInfo.isDeBuff = true;
				bufInfo.data = -atkSpd;
				
				client.AddUnitBuff(atkSpdBuff);
				atkSpdBuff.transform.parent = transform;
			}
			else{
				bufInfo = atkSpdBuff.GetComponent<BuffInfo>();
				bufInfo.data = -atkSpd;
				client.ResetBuffEffect(bufInfo);
			}
		}

		if(movSpd != movSpdData){
			movSpd = movSpdData;
			if(!movSpdBuff){
				movSpdBuff = Instantiate(Resources.Load("BuffType/buff_movSpd"), 
                          transform.position, transform.rotation) as GameObject;

				bufInfo = movSpdBuff.GetComponent<BuffInfo>();
				bufInfo.isDeBuff = true;
				bufInfo.data = -movSpd;
				
				client.AddUnitBuff(movSpdBuff);
				movSpdBuff.transform.parent = transform;
			}
			else{
				bufInfo = movSpdBuff.GetComponent<BuffInfo>();
				bufInfo.data = -movSpd;
				client.ResetBuffEffect(bufInfo);
			}
		}
	}

	public void RemovePoisonBuff(){
		State target = transform.parent.GetComponent<State>();

		if(atkSpdBuff){
			target.DeleteSelectBuff(atkSpdBuff);
		}
		if(movSpdBuff){
			target.DeleteSelectBuff(movSpdBuff);
		}
		Destroy(this);
	}
}
