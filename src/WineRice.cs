/*
 * Casts a timed HP and AP effect on the spell target. AssignSpeSkillParms picks the level's HP
 * percentage, AP amount and duration, and the cast scales these values before passing them to a
 * WineRiceMono on the target's trigger controller. It only creates that component when none
 * exists, so a repeated cast reuses the same one. The other methods register the skill, its icon
 * and its name in the parent SkillInfo, and append its description.
 */
using UnityEngine;

public class WineRice : MonoBehaviour {
	public int 	hpKey = 1;
	public int 	apKey = 2;
	public int	delayTimeKey;
	
	public int	curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;
	public string fileName = "HeroActive";
	public int	desIndex = 14;
	public int	addKey = 2;
	public int maxParms = 4;
	public int[] hpList = new int[]{30, 35, 40, 45, 50};
	private int hp;
	public float[] apList = new float[]{10.0f, 20.0f, 30.0f, 40.0f, 50.0f};
	private float ap;
	public float[]	delayTimeList = new float[]{10.0f, 10.0f, 10.0f, 10.0f, 10.0f};
	private float delayTime;
	
	public void	SpellSpecialSkillEffect(GameObject unit){
		SkillInfo 	info = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();
		float	ap_data = ap;
		SkillAddition	skill_addiction = GetComponent<SkillAddition>();
		if(skill_addiction){
			// The bonus is read from the skill owner's State, not from the unit argument.
			ap_data += skill_addiction.AddData(info.owner.GetComponent<State>(), addKey);
		}
		
		State 	state = info.spellTarget.GetComponent<State>();
		GameObject 	trigger_ctrl = state.triggerCtrl.gameObject;
		WineRiceMono 	play = trigger_ctrl.GetComponent<WineRiceMono>();
		if(!play){
			play = trigger_ctrl.AddComponent<WineRiceMono>();
		}
		// HP is hp percent of base plus magic HP, divided by 10; hp 30 with 1000 total HP gives
		// 30*0.01*1000/10 = 30. AP is a tenth of ap plus the bonus, so ap 10 gives 1.
		play.BaseData(gameObject, delayTime, 
		              (float)hp * 0.01f * (state.HPBase + state.HPMagic) / 10.0f,
		              ap_data * 0.1f);
	}
	
	void	AddSpecialInitiative(GameObject unit){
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
		
		// Levels above maxParms are clamped to the last list entry, index 4.
		if(curParms > maxParms){
			curParms = maxParms;
		}
		hp = hpList[curParms];
		ap = apList[curParms];
		delayTime = delayTimeList[curParms];
	}
	
	void	UploadSpeSkillIniDes(){
		AssignSpeSkillParms();
		string[] par = new string[3];
		par[hpKey] = hp.ToString();
		par[apKey] = ap.ToString();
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
