/*
 * Hits every unit of the chosen type and relation within range of the skill target. Before damage,
 * each unit may be stunned or slowed according to its health share. After damage, any unit left at
 * or below a health threshold is killed. AssignSpeSkillParms fills the six level values. The
 * RequireComponent attributes keep SpellTarget, SpellDeploy and SpellParms on the object, which
 * the cast and setup methods read.
 */
using UnityEngine;
using UnitSpace;

//! 决胜点卡 技能类
[RequireComponent(typeof(SpellTarget))]
[RequireComponent(typeof(SpellDeploy))]
[RequireComponent(typeof(SpellParms))]
public class DecisiveChoose : MonoBehaviour
{
	public string fileName = "HeroActive";// 文本文件名  
    public int desIndex = 41;  // 技能编号
	
	public int maxParms = 4;
	public int addKey = 1;
	public int curParms = 0;
    public bool isSubjoin = false; //到直接定义的级数的话，代表技能不是继承的，而是独立的
    public int subjoinParms = 0; //指定级数，可以定义默认级数
	
	public int rangeKey = 0;
	public float[] rangeList = new float[ 5 ] {450, 450, 450, 450, 450};  // 作用范围
	private float range = 0;
	
	public int damageKey = 1;
	public float[] damageList = new float[5] {75, 100, 125,150, 175};  // 基础伤害
	private float damage = 0;
	
	public int stuneKey = 2;
	public float[] stuneList = new float[5] {2.5F, 2.5F, 2.5F, 2.5F, 2.5F};  // 眩晕时间 
	private float stune = 0;
	
	public int slowKey = 3;
	public float[] slowList = new float[5] {15, 20, 25, 30, 35};  // 减速百分比
	private float slow = 0;
	
	public int delayKey = 4;
	public float[] delayList = new float[5] {8, 8, 8, 8, 8}; //延迟时间基值   
	private float delay = 0;
	
	public int rateKey = 5;
	public float[] rateList = new float[5] {10, 12, 14,16, 18};  //绞杀血量百分比基值   
	private float rate = 0;
	
    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        AssignSpeSkillParms();
        float damageData = damage; // 请将伤害数值录入改变量
        SkillAddition sa = GetComponent<SkillAddition>();
        // The SkillAddition bonus chosen by addKey raises the base damage.
        if (sa)
            damageData += sa.AddData(unit.GetComponent<State>(), addKey);

		State state;
		SpellTarget spellTarget = GetComponent<SpellTarget>();	
		// Targets are gathered around the skill's spell target, not the caster. The search uses
		// the unit and relation types that AddSpecialInitiative copied into SkillInfo.
		GameObject[] targetUnits = Unit.GetRangeUnits(unit, skillInfo.spellTarget.transform, range, skillInfo.unitType, skillInfo.relaType);
		foreach ( GameObject obj in targetUnits )
        {
			state = obj.GetComponent<State>();
			
			// Share of health left, measured against HPBase plus HPMagic before the hit. Above 0.9
			// stuns, strictly between 0.4 and 0.6 slows, and anything else gets neither.
			float tmpHp = state.HP / (state.HPBase + state.HPMagic);
			
			// Example with 1000 base plus magic health: 950 HP stuns, 500 HP slows, and 200 HP
			// gets no extra effect.
			if (tmpHp > 0.9) {	
				
				UnitBuff.StuneUnit(unit, obj, stune);
				
			} else if (tmpHp > 0.4 && tmpHp < 0.6) {
				
				// The slow percentage is passed for both of RetardUnit's slow arguments and lasts
				// delay.
				UnitBuff.RetardUnit(obj, slow, slow, delay);
			}
			state.SkillDamage( unit, damageData, spellTarget.damageType, skillInfo.skillType);
			
			// Checked after damage. At level 1, a unit at 200 of 1000 takes 100 and is left at
			// 0.1, within 12%, so it is killed.
			if (state.HP / (state.HPBase + state.HPMagic) <= rate*0.01f) {
				
				Unit.KillUnit(unit, obj);
			} 
        }
        
        // One effect plays on the spell target's chest for 2, whatever the number of units hit.
        Skill.EffectUnitPoint(skillInfo.spellTarget, "decisiveChoose", "chest", 2f);
    }

    //! 添加技能
    void AddSpecialInitiative(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

        SpellTarget spellTarget = GetComponent<SpellTarget>();
        skillInfo.unitType = spellTarget.unitType;
        skillInfo.relaType = spellTarget.relaType;
        skillInfo.spellType = spellTarget.spellType;
		
		AssignSpeSkillParms();
    }

    //! 提升技能等级，可修改位置级数  
    void SubjoinParms( int level)
    {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    void AssignSpeSkill()
    {        
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        if ( !skillInfo.skillActive )
        {
            skillInfo.skillActive = gameObject;
            skillInfo.scriptName = GetType().Name;
        }

		// 赋予图片资源
		if (!skillInfo.sprite)
		{
			if (Resources.Load("skillIcon/" + GetType().Name)) {
				skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof (Sprite));	
			}
		}
		
        // 灵魂技能名称
        if (skillInfo.skillType == SkillType.soul)
        {
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }
	
	//! 赋予技能级数
	void AssignSpeSkillParms() {
		if (isSubjoin) {
		
			curParms = subjoinParms;
			
		} else {
		
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		// Only the upper bound is clamped, so parms above 4 use the last list entries.
		if (curParms > maxParms) {
			curParms = maxParms;
		}
		
		range = rangeList[curParms];
		damage = damageList[curParms];
		stune = stuneList[curParms];
		slow = slowList[curParms];
		delay = delayList[curParms];
		rate = rateList[curParms];
	}

    //! 刷新技能说明
    void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();

        // Six slots matching keys 0 to 5.
        string[] describes = new string[ 6 ];
        describes[ rangeKey ] = range.ToString();
        describes[ damageKey ] = damage.ToString();
        describes[ stuneKey ] = stune.ToString();
        describes[ slowKey ] = slow.ToString();
		describes[ delayKey ] = delay.ToString();
        describes[ rateKey ] = rate.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms spellParms = GetComponent<SpellParms>();
        if ( spellParms )
            skillInfo.currParms = spellParms.levelParms[curParms];
        
		string signSoul = string.Empty;
        if ( GetComponent<SkillOracle>() )
            signSoul = "◆ ";
                        
        skillInfo.skillActiveDes += signSoul + Data.CommonDescribe( skillInfo, GetComponent<SkillAddition>(), describes , fileName, desIndex.ToString());
    }
}
