/*
 * Casts a level-scaled area skill that is triggered by attacks and applied to the skill owner.
 * AssignSpeSkillParms picks rate, range, damage and duration for the current level. The cast adds
 * the SkillAddition bonus to the damage and passes all four values to a WishesMachetesMono on the
 * owner's trigger controller, reusing one if it is already there. The other methods copy targeting
 * flags, the icon and the name into the parent SkillInfo, and append the description.
 */
using UnityEngine;

public class WishesMachetes : MonoBehaviour {
	public int 	rateKey;
	public int 	rangeKey = 1;
	public int 	dataKey = 2;
	public int 	delayTimeKey = 3;
	
	public int 	curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;
	public string fileName = "HeroActive";
	public int	desIndex = 16;
	public int	addKey = 2;
	public int maxParms = 4;
	public float[] rateList = new float [] {100, 100, 100, 100, 100};
	private float rate;
	public int[] rangeList = new int[] {225, 225, 225, 225, 225};
	private int range;
	public float[] dataList = new float[]{40.0f, 60.0f, 80.0f, 100.0f, 120.0f};
	private float data;
	public float[]	delayTimeList = new float[]{8.0f, 8.0f, 8.0f, 8.0f, 8.0f};
	private float delayTime;
	
	public void	SpellSpecialSkillEffect(GameObject unit){
		SkillInfo 	info = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();
		float	add_atk = data;
		SkillAddition	skill_addiction = GetComponent<SkillAddition>();
		if(skill_addiction){
			// The bonus is computed from the owner's State; at level index 2, damage is 80 plus
			// that bonus.
			add_atk += skill_addiction.AddData(info.owner.GetComponent<State>(), addKey);
		}
		
		State 	state = info.owner.GetComponent<State>();
		
		WishesMachetesMono 	play = state.triggerCtrl.GetComponent<WishesMachetesMono>();
		if(!play){
			play = state.triggerCtrl.gameObject.AddComponent<WishesMachetesMono>();
		}
		// rate becomes the miss buff's data in WishesMachetesMono, while range (225) and delayTime
		// (8 s) set the area and the lifetime.
		play.BaseData(gameObject, rate, range, add_atk, delayTime);
	}
	
	void	AddSpecialInitiative(GameObject unit){
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		SpellTarget target = GetComponent<SpellTarget>();
		info.unitType = target.unitType;
		info.relaType = target.relaType;
		info.spellType = target.spellType;
		AssignSpeSkillParms();
	}
	
	void SubjoinParms(int level){
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}
	
	void	AssignSpeSkill(){
		SkillInfo 	info = transform.parent.GetComponent<SkillInfo>();
		if(!info.skillActive){
			info.skillActive = gameObject;
			info.scriptName = GetType().Name;
		}
		
		if(!info.sprite && Resources.Load("skillIcon/" + GetType().Name)){
			info.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
		}
		
		if(info.skillType == UnitSpace.SkillType.soul){
			info.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}
	
	void	AssignSpeSkillParms(){
		if(isSubjoin){
			curParms = subjoinParms;
		}else{
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		
		// Levels above maxParms clamp to index 4.
		if(curParms > maxParms){
			curParms = maxParms;
		}
		rate = rateList[curParms];
		range = rangeList[curParms];
		data = dataList[curParms];
		delayTime = delayTimeList[curParms];
	}
	
	void	UploadSpeSkillIniDes(){
		AssignSpeSkillParms();
		string[] par = new string[4];
		// Each key picks the slot its value fills; with the defaults the order is rate, range,
		// damage, duration.
		par[rateKey] = rate.ToString();
		par[rangeKey] = range.ToString();
		par[dataKey] = data.ToString();
		par[delayTimeKey] = delayTime.ToString();
		
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		SpellParms sparm = GetComponent<SpellParms>();
		if(sparm){
			info.currParms = sparm.levelParms[curParms];
		}
		
		string oracle_st = string.Empty;
		if(GetComponent<SkillOracle>()){
			oracle_st = "◆ ";
		}
		// The text is appended to skillActiveDes and prefixed with a diamond when a SkillOracle
		// component is present.
		info.skillActiveDes += oracle_st + Data.CommonDescribe(info, GetComponent<SkillAddition>(), par, fileName, desIndex.ToString());
	}
}

public class	WishesMachetesMissile : MonoBehaviour{
	
}
