/*
 * Passive armor skill whose parms select a defense bonus, an attack speed, a move speed and a
 * delay from four parallel tables. When granted, it registers with an IceArmorMono on the owner's
 * trigger object, which applies the defense buff and slows attackers. A later change in parms
 * re-pushes the new values through AddSource. Delay adds any SkillAddition bonus each time it is
 * read.
 */
using UnityEngine;

/// <summary>
/// IceArmorMono reads the SpellTarget on this object to decide which attackers may be slowed.
/// </summary>
[RequireComponent(typeof(SpellTarget))]
public class IceArmor : MonoBehaviour {

	public	string fileName = "UnitPassive";
	public	int desIndex = 3;

	/// <summary>
	/// Passed to SkillAddition.AddData when Delay computes its bonus.
	/// </summary>
	public	int addKey = 3;
	
	public	int curParms;
	private	int maxParms = 4;
	
	public	int defKey;
	/// <summary>
	/// Every table is indexed by curParms, so atkSpdList, movSpdList and delayList need at least as
	/// many entries as defList.
	/// </summary>
	public	float[] defList = new float[]{5, 7, 9, 11, 13};
	private	float def;
	
	public	int atkSpdKey = 1;
	public	float[] atkSpdList = new float[]{25, 30, 35, 40, 45};
	private	float atkSpd;
	
	public	int movSpdKey = 2;
	public	float[] movSpdList = new float[]{25, 30, 35, 40, 45};
	private	float movSpd;
	
	public	int delayKey = 3;
	public	float[] delayList = new float[]{5, 5, 5, 5, 5};
	private	float delay;

	public bool isSubjoin;
	public int subjoinParms;
	private void AddSpecialPassivity(GameObject unit){
		AssignSpeSkillParms();
		
		//Info process
		State state = unit.GetComponent<State>();
		IceArmorMono iceArmorMono = state.triggerCtrl.GetComponent<IceArmorMono>();
		
		if(!iceArmorMono){
			iceArmorMono = state.triggerCtrl.gameObject.AddComponent<IceArmorMono>();//传出地点
		}
		iceArmorMono.AddSource(gameObject, this);
		
	}
	
	private void RemoveSpecialPassivity(GameObject unit){
		State state = unit.GetComponent<State>();
		IceArmorMono iceArmorMono = state.triggerCtrl.GetComponent<IceArmorMono>();
		if(iceArmorMono){
			iceArmorMono.RemoveSource(gameObject);
		}
	}
	
	private void SubjoinParms(int level){//level is 1--4
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}

	private void AssignSpeSkill(){
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		info.AddPassivitySpeSkill(gameObject);	
		if(!info.sprite && Resources.Load("skillIcon/" + GetType().Name)){
			info.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
		}
		if(info.skillType == UnitSpace.SkillType.soul){
			info.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}
	
	private void AssignSpeSkillParms(){
	
		// The cap follows defList, giving 4 with five entries. Example: parms 2 yields def 9,
		// atkSpd 35, movSpd 35 and delay 5.
		maxParms = defList.Length - 1;
		int parmsPre = curParms;
		if(isSubjoin){
			curParms = subjoinParms;
		}else{
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		if(curParms > maxParms){
			curParms = maxParms;
		}

		def = defList[curParms];
		atkSpd = atkSpdList[curParms];
		movSpd = movSpdList[curParms];
		delay = delayList[curParms];
		// The mono is re-notified only on a change in parms, and only when the skill already has
		// an owner.
		if(parmsPre != curParms){
			SkillInfo skill = transform.parent.GetComponent<SkillInfo>();
			IceArmorMono iceMono = skill.owner != null ? skill.owner.GetComponent<State>().triggerCtrl.GetComponent<IceArmorMono>() : null;
			if(iceMono){
				iceMono.AddSource(gameObject, this);
			}
		}
	}
	
	private void UploadSpeSkillPasDes(){
		AssignSpeSkillParms();
		// There are four slots for keys 0 to 3, and the default keys fill each slot once.
		string[] DesParm = new string[4];
		DesParm[defKey] = def.ToString();
		DesParm[atkSpdKey] = atkSpd.ToString();
		DesParm[movSpdKey] = movSpd.ToString();
		DesParm[delayKey] = delay.ToString();
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();		

		string keyPre = string.Empty;
		if(GetComponent<SkillOracle>()){
			keyPre = "◆ ";
		}
		info.skillPassiveDes = info.skillPassiveDes + keyPre + Data.CommonDescribe(info, GetComponent<SkillAddition>(),
                DesParm, fileName, desIndex.ToString());
	}
	
	public float Def{
		get{
			return def;
		}
	}
	
	public float AtkSpd{
		get{
			return atkSpd;
		}
	}
	
	public float MovSpd{
		get{
			return movSpd;
		}
	}

	public float Delay(){
		float delayData = delay;

		SkillAddition info = GetComponent<SkillAddition>();
		if(info){

			SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
			// Requires an owner with a State whenever a SkillAddition is attached.
			delayData += info.AddData(skillInfo.owner.GetComponent<State>(), addKey);
		}
		return delayData;
	}
}
