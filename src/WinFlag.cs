/*
 * Casts a level-scaled flag skill. The per-level tables hold range, attack, restore and duration,
 * and AssignSpeSkillParms picks one column from either the SkillInfo level or a subjoined level. A
 * cast spawns a flag prefab at the spell point, gives a BuffHalo the range and an attack/restore
 * pair, and attaches WinFlagTimer so the flag is later removed. The other methods copy targeting
 * flags, the icon and the name into the parent SkillInfo, and append the skill's description text.
 */
using UnityEngine;

public class WinFlag : MonoBehaviour {
	
	/// <summary>
	/// Each key is a slot in the description array that UploadSpeSkillIniDes builds; rangeKey
	/// defaults to slot 0.
	/// </summary>
	public int 	rangeKey;
	public int 	atkKey = 1;
	public int 	restoreKey = 2;
	public int	delayTimeKey = 3;
	public int	distanceKey;
	
	public int 	curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;
	public string fileName = "HeroActive";
	public int	desIndex = 25;
	public int	addKey = 2;
	public int maxParms = 4;
	public int[] rangeList = new int[] {350, 350, 350, 350, 350};
	private int range;
	public int[] atkList = new int[] {10, 20, 30, 40, 50};
	private int atk;
	public int[] restoreList = new int[]{10, 15, 20, 25, 30};
	private int restore;
	public float[]	delayTimeList = new float[]{10.0f, 10.0f, 10.0f, 10.0f, 10.0f};
	private float delayTime;
	public int[]	distanceList = new int[]{350, 350, 350, 350, 350};
	private int distance;
	
	public void	SpellSpecialSkillEffect(GameObject unit){
		SkillInfo 	info = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();
		// The halo's second value starts from restore, not atk, and then adds the SkillAddition
		// bonus read from unit's State; at level index 3 that is 25 plus the bonus.
		float	atk_data = restore;
		SkillAddition	skill_addiction = GetComponent<SkillAddition>();
		if(skill_addiction){
			atk_data += skill_addiction.AddData(unit.GetComponent<State>(), addKey);
		}
		
		GameObject 	buff = Object.Instantiate(Resources.Load("BuffMagic/winFlag"), info.spellPoint, Quaternion.identity) as GameObject;
		BuffHalo	halo = buff.GetComponent<BuffHalo>();
		halo.BaseData(unit, gameObject, range, new float[]{atk, atk_data});
		// The flag object lives for delayTime seconds, 10 at every level by default, before
		// WinFlagTimer destroys it.
		WinFlagTimer 	timer = buff.AddComponent<WinFlagTimer>();
		timer.DelayTime(delayTime);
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
		
		// Levels above maxParms fall back to the last column, so parms 7 reads index 4, the last
		// entry of each five-entry list.
		if(curParms > maxParms){
			curParms = maxParms;
		}
		range = rangeList[curParms];
		atk = atkList[curParms];
		restore = restoreList[curParms];
		distance = distanceList[curParms];
		delayTime = delayTimeList[curParms];
		
		SpellParms par = GetComponent<SpellParms>();
		par.levelParms[curParms].distance = distance;
	}
	
	void	UploadSpeSkillIniDes(){
		AssignSpeSkillParms();
		string[] par = new string[4];
		par[rangeKey] = range.ToString();
		par[atkKey] = atk.ToString();
		par[restoreKey] = restore.ToString();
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
		info.skillActiveDes += oracle_st + Data.CommonDescribe(info, GetComponent<SkillAddition>(), par, fileName, desIndex.ToString());
	}
}
