/*
 * Casts a level-scaled skill that puts a defence buff on a unit and poisons what that unit
 * attacks. AssignSpeSkillParms picks defence, poison, attack and move speed values, overlay and
 * duration for the level. The cast adds the SkillAddition bonus to defence and passes everything
 * to a WolfSpearMono on the unit's trigger controller, reusing an existing one. The other methods
 * copy targeting flags, the icon and the name into the parent SkillInfo, and append the
 * description.
 */
using UnityEngine;

public class WolfSpear : MonoBehaviour {
	/// <summary>
	/// addKey and defKey both default to 0: addKey selects the SkillAddition bonus, while defKey
	/// selects the description slot.
	/// </summary>
	public int 	addKey;	
	public int 	defKey;
	public int 	atkSpdKey = 1;
	public int	movSpdKey = 2;
	public int	poisonKey = 3;
	public int	overlayKey = 4;
	public int 	delayTimeKey = 5;
	
	public int 	curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;
	public string fileName = "HeroActive";
	public int	desIndex = 33;
	public int maxParms = 4;
	public float[] defList = new float [] {4f, 8, 12, 16, 20};
	private float def;
	public float[] atkSpdList = new float [] {15, 20, 25, 30, 35};
	private float atkSpd;
	public float[] movSpdList = new float [] {25, 25, 25, 25, 25};
	private float movSpd;
	public int[] poisonList = new int [] {8, 12, 16, 20, 24};
	private int poison;
	public int[] overlayList = new int [] {4, 5, 6, 7, 8};
	private int overlay;
	public float[]	delayTimeList = new float[]{8.0f, 8.0f, 8.0f, 8.0f, 8.0f};
	private float delayTime;
	
	public void	SpellSpecialSkillEffect(GameObject unit){
		AssignSpeSkillParms();
		float	def_data = def;
		SkillAddition	skill_addiction = GetComponent<SkillAddition>();
		if(skill_addiction){
			// The bonus comes from the target unit's State; level index 0 gives 4 defence plus the
			// bonus.
			def_data += skill_addiction.AddData(unit.GetComponent<State>(), addKey);
		}

		State 	state = unit.GetComponent<State>();
		GameObject 	ctrlObj = state.triggerCtrl.gameObject;
		WolfSpearMono	play = ctrlObj.GetComponent<WolfSpearMono>();
		if(!play){
			play = ctrlObj.AddComponent<WolfSpearMono>();
		}
		// Only defence carries the bonus; movSpd is 25 at every level by default.
		play.BaseData(gameObject, def_data, atkSpd, movSpd, poison, overlay, delayTime);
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
		
		// Levels above maxParms clamp to index 4, for example defence 20, poison 24, overlay 8.
		if(curParms > maxParms){
			curParms = maxParms;
		}
		def = defList[curParms];
		atkSpd = atkSpdList[curParms];
		movSpd = movSpdList[curParms];
		poison = poisonList[curParms];
		overlay = overlayList[curParms];
		delayTime = delayTimeList[curParms];
	}
	
	void	UploadSpeSkillIniDes(){
		AssignSpeSkillParms();
		// The six slots match the six keys from defKey through delayTimeKey, 0 to 5 by default.
		string[] par = new string[6];
		par[defKey] = def.ToString();
		par[atkSpdKey] = atkSpd.ToString();
		par[movSpdKey] = movSpd.ToString();
		par[poisonKey] = poison.ToString();
		par[overlayKey] = overlay.ToString();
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
		// The text is appended, not replaced, and prefixed with a diamond when SkillOracle is
		// present.
		info.skillActiveDes += oracle_st + Data.CommonDescribe(info, GetComponent<SkillAddition>(), par, fileName, desIndex.ToString());
	}
}
