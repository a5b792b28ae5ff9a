/*
 * Summons the soldier types in typesName near the caster and strengthens them from the caster's
 * stats. Every number comes from per-level lists. Each entry point first calls
 * AssignSpeSkillParms, which picks a level index from subjoinParms or the parent SkillInfo and
 * copies the matching list entries into the private fields the other methods read.
 * AddSpecialInitiative and AssignSpeSkill fill the parent SkillInfo's targeting, slot, icon and
 * name. UploadSpeSkillIniDes appends the description text.
 */
using UnityEngine;
using UnitSpace;

//! 募兵 技能类
public class Conscription : MonoBehaviour
{
	public string fileName = "HeroActive";// 文本文件名  
    public int desIndex = 49;  // 技能编号
	
    //! 召唤怪物分类
	public string[] typesName = new string[2] {"剑兵", "剑兵"};
		
	/// <summary>
	/// Highest level index. Every list holds five entries, so indices 0 to 4 are valid.
	/// </summary>
	public int maxParms = 4;
	public int addKey = 0;
	public int curParms = 0;
    public bool isSubjoin = false; //到直接定义的级数的话，代表技能不是继承的，而是独立的
    public int subjoinParms = 0; //指定级数，可以定义默认级数
    
	public int hpRateKey = 0;
	public int[] hpRateList = new int[5] {0, 15, 20, 25, 30};   // 招募兵的生命值加成百分比基数
	private int hpRate = 0;
	
	public int atkRateKey = 1;
	public int[] atkRateList = new int[5] {0, 10, 15, 20, 25};  //  招募兵的攻击力加成百分比基数
	private int atkRate = 0;
	
	public int defRateKey = 2;
	public int[] defRateList = new int[5] {0, 10, 15, 20, 25};  //  招募兵的防御力加成百分比基数
	private int defRate = 0;
	
	public int delayTimeKey = 3;
	public float[] delayTimeList = new float[5] {20, 20, 20, 20, 20};   //  招募兵的存在时间个
	private float delayTime = 0;
	
	public int rangeKey = 0;
	public int[] rangeList = new int[5] {125, 125, 125, 125, 125};  // 随机召唤的范围距离
	private int range = 0;  // 随机召唤的范围距离
	
    public void SpellSpecialSkillEffect(GameObject unit)
    {
        State state = unit.GetComponent<State>();
        AssignSpeSkillParms();

        // Health percentage is the level's hpRate plus the SkillAddition bonus chosen by addKey.
        // It is the only source of the summons' extra health.
        float hpData = hpRate;
        SkillAddition skillAddition = GetComponent<SkillAddition>();
        if (skillAddition)
            hpData += skillAddition.AddData(state, addKey);
       
		// Worked example: level 2 gives hpRate 20. With HPBase plus HPMagic of 1000 and no
		// addition, hp is 200, so each summon later receives 250 + 200 = 450.
		int hp = (int)((state.HPBase + state.HPMagic) * hpData * 0.01f);
		
		float atk = 0;
		float def = 0;
		// Attack and defence bonuses exist only when the caster has a soulCore; otherwise both
		// stay 0 and the summons get only the flat 15 and 2. Example: intellectSum 80 at atkRate
		// 15 adds 12 attack.
		if (state.soulCore) {
			atk = state.soulCore.intellectSum * atkRate * 0.01f;
			def = state.soulCore.politicsSum * defRate * 0.01f;
		}
		
		//随机位置召唤type1，以技能释放者为目标一定范围随机位置召唤1个type2
		Vector3 summonPoint = Data.UnitForwardPoint(unit, range);
		Skill.EffectOnPoint(new Vector3(summonPoint.x, state.damagePoint.position.y, summonPoint.z), "summonBirth");
		// Two spawn points are asked for around summonPoint. If the call returns any other count,
		// both summons share summonPoint, so the indexing below stays within two entries.
		Vector3[] summonPoints = Data.ApplyForPoints(summonPoint, 1, 2);
		if (summonPoints.Length != 2) {
			summonPoints = new Vector3[2]{summonPoint, summonPoint};
		}		
		// summonPoints holds two entries, so each name in typesName takes the point of the same
		// index. Each summon belongs to the caster's player, faces the caster's heading and lasts
		// delayTime.
		for (int i = 0; i < typesName.Length; i++) {
			GameObject summonMonster = Unit.SummonNormal(typesName[i], state.playerId, summonPoints[i], state.transform.eulerAngles.y, delayTime);
			Unit.SummonedAddFixed(summonMonster, 250 + hp, 15 + (int)atk, 2 + (int)def);
			Action_Follow actionFollow = summonMonster.GetComponent<Action_Follow>();
			// Action_Follow is read without a check, so every summoned prefab must carry it.
			// Pointing it at the caster keeps the summons with the hero.
			actionFollow.Target = unit.transform;
		}
    }

    //! 添加技能
    void AddSpecialInitiative(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

        SpellTarget spellTarget = GetComponent<SpellTarget>();
        // Copies the targeting rules from SpellTarget into SkillInfo, then caches the level values
        // so the skill is ready before its first cast.
        skillInfo.unitType = spellTarget.unitType;
        skillInfo.relaType = spellTarget.relaType;
        skillInfo.spellType = spellTarget.spellType;
		
		AssignSpeSkillParms();
    }

    //! 提升技能等级，可修改位置级数  
    void SubjoinParms( int level)
    {
        // Setting isSubjoin makes every later AssignSpeSkillParms use subjoinParms instead of the
        // level stored on the parent SkillInfo.
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    void AssignSpeSkill()
    {        
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        // Claims the active-skill slot only if it is empty, so an earlier skill keeps it.
        if ( !skillInfo.skillActive )
        {
            skillInfo.skillActive = gameObject;
            skillInfo.scriptName = GetType().Name;
        }

		// 赋予图片资源
		if (!skillInfo.sprite)
		{
			// The icon is looked up by class name under skillIcon. With no such resource the
			// sprite stays unset.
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
		// Only the upper bound is clamped, e.g. a parms of 6 becomes 4. The result picks one entry
		// from every list below.
		if (curParms > maxParms) {
			curParms = maxParms;
		}

        hpRate = hpRateList[curParms];
        atkRate = atkRateList[curParms];
        defRate = defRateList[curParms];
		delayTime = delayTimeList[curParms];
		range = rangeList[curParms];
	}

    //! 刷新技能说明
    void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();

        // Each key is the slot of its value in the text, so the four keys 0 to 3 must stay
        // distinct and below 4. range is not shown.
        string[] describes = new string[ 4 ];
        describes[ atkRateKey ] = atkRate.ToString();
        describes[ hpRateKey ] = hpRate.ToString();
        describes[ defRateKey ] = defRate.ToString();
		describes[ delayTimeKey ] = delayTime.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms spellParms = GetComponent<SpellParms>();
        if ( spellParms )
            skillInfo.currParms = spellParms.levelParms[curParms];
        
		string signSoul = string.Empty;
        if ( GetComponent<SkillOracle>() )
            signSoul = "◆ ";
                        
        // += appends, so each call adds another description. A SkillOracle component marks the
        // text with a diamond.
        skillInfo.skillActiveDes += signSoul + Data.CommonDescribe( skillInfo, GetComponent<SkillAddition>(), describes , fileName, desIndex.ToString());
    }
}
