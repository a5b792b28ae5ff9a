/*
 * Casts a level-scaled area skill. AssignSpeSkillParms picks range, attack speed, move speed,
 * coefficient, duration and distance for the level, and also writes range and distance into that
 * level's SpellParms entry. The cast adds the SkillAddition bonus to the coefficient, gets an
 * object from UnitRange.FitUnitSphereFrame for the spell point and range, and passes the values to
 * a new WonderfulIdeaUnits component on that object. The other methods fill in the parent
 * SkillInfo and append the description.
 */
using UnityEngine;

public class WonderfulIdea : MonoBehaviour {
	
	public int 	rangeKey;
	public int 	atkSpdKey = 1;
	public int 	movSpdKey = 2;
	public int	dataKey = 3;
	public int	lastTimeKey = 4;
	public int	distanceKey;
	
	public int 	curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;
	public string fileName = "HeroActive";
	public int	desIndex = 46;
	public int	addKey = 3;
	public int maxParms = 4;
	public float[] rangeList = new float[] {250, 250, 250, 250, 250};
	private float range;
	public int[] atkSpdList = new int[] {20, 25, 30, 35, 40};
	private int atkSpd;
	public int[] movSpdList = new int[] {20, 24, 28, 32, 36};
	private int movSpd;
	public int[] dataList = new int[] {15, 20, 25, 30, 35};
	private int data;
	public float[]	lastTimeList = new float[]{5.0f, 5.0f, 5.0f, 5.0f, 5.0f};
	private float lastTime;
	public int[]	distanceList = new int[]{350, 350, 350, 350, 350};
	private int distance;
	
	public void	SpellSpecialSkillEffect(GameObject unit){
		SkillInfo 	info = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();
		float	coe_data = data;
		SkillAddition	skill_addiction = GetComponent<SkillAddition>();
		if(skill_addiction){
			// The bonus uses unit's State; at level index 2 the coefficient is 25 plus the bonus,
			// with attack speed 30 and move speed 28.
			coe_data += skill_addiction.AddData(unit.GetComponent<State>(), addKey);
		}
		
		GameObject 	caster = UnitRange.FitUnitSphereFrame(unit, info.spellPoint, range, GetComponent<SpellTarget>());
		// A new component is added on every cast rather than reused.
		WonderfulIdeaUnits 	play = caster.AddComponent<WonderfulIdeaUnits>();
		play.BaseData(unit, gameObject, coe_data, atkSpd, movSpd, lastTime);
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
		range = rangeList[curParms];
		atkSpd = atkSpdList[curParms];
		movSpd = movSpdList[curParms];
		data = dataList[curParms];
		lastTime = lastTimeList[curParms];
		distance = distanceList[curParms];
		
		// Writing range and distance here keeps this level's SpellParms entry in step with the
		// lists, so UploadSpeSkillIniDes copies the current values into info.currParms.
		SpellParms par = GetComponent<SpellParms>();
		par.levelParms[curParms].range = range;
		par.levelParms[curParms].distance = distance;
	}
	
	void	UploadSpeSkillIniDes(){
		AssignSpeSkillParms();
		// There are five slots for five keys, 0 to 4 by default; lastTime is 5 s at every level.
		string[] par = new string[5];
		par[rangeKey] = range.ToString();
		par[atkSpdKey] = atkSpd.ToString();
		par[movSpdKey] = movSpd.ToString();
		par[dataKey] = data.ToString();
		par[lastTimeKey] = lastTime.ToString();
		
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		SpellParms sparm = GetComponent<SpellParms>();
		if(sparm){
			info.currParms = sparm.levelParms[curParms];
		}
		
		string oracle_st = string.Empty;
		if(GetComponent<SkillOracle>()){
			oracle_st = "◆ ";
		}
		info.skillActiveDes += oracle_st + Data.CommonDescribe(info, GetComponent<SkillAddition>(), par, fileName, desIndex.ToString());
	}
}
