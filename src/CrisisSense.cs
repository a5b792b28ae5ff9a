/*
 * Raises attack speed for a while, with a base bonus plus an extra per nearby enemy, by handing
 * the total to a CrisisSenseMono on the caster's stateGroup. AssignSpeSkillParms fills the level
 * values that the cast and the description read. CancelSpecialSkillEffect, also reached through
 * RemoveSpecialInitiative, resets the skill stage and deletes the buff.
 */
using UnityEngine;
using UnitSpace;

//! 危机感应 技能类
public class CrisisSense : MonoBehaviour
{
    public string fileName = "HeroActive";// 文本文件名  
    public int desIndex = 97;  // 技能编号

    public int maxParms = 4;
    public int addKey = 0;
    public int curParms = 0;
    public bool isSubjoin = false; //到直接定义的级数的话，代表技能不是继承的，而是独立的
    public int subjoinParms = 0; //指定级数，可以定义默认级数

    public int atkSpdKey = 0;
    public int[] atkSpdList = new int[5] { 15, 25, 35, 45, 55 };    // 免疫一次技能伤害后的增加的攻速百分比基值
    private int atkSpd = 0;

    public int atkSpdExKey = 1;
    public int[] atkSpdExList = new int[5] { 4, 8, 12, 16, 20 };    // 免疫一次技能每多一个敌人后的增加的攻速百分比加成基值
    private int atkSpdEx = 0;

    public int countKey = 2;
    public int[] countList = new int[5] { 5, 5, 5, 5, 5 }; // 多一个附近少一个敌人
    private int count = 0;

    public int delayKey = 3;
    public float[] delayList = new float[5] { 8, 8, 8, 8, 8 };  // 免疫一次技能伤害后的作用时间
    private float delay = 0;

    void SpellSpecialSkillEffect(GameObject unit)
    {
        AssignSpeSkillParms();
        State state = unit.GetComponent<State>();
        // rate starts at 0 and holds only the SkillAddition bonus; the level base is added at the
        // BaseData call.
        float rate = 0;
        SkillAddition sa = GetComponent<SkillAddition>();
        if (sa)
            rate += sa.AddData(state, addKey);
        
        // Enemy count is capped at count. Example at level 2: seven enemies become 5, giving 35 +
        // 12 * 5 = 95 plus rate.
        int tmpCount = UnitRange.SearchLockEnemyCount(unit, GetComponent<SpellTarget>());
		if (tmpCount > count) {
			tmpCount = count;
		}
		
		// The CrisisSenseMono is created once per stateGroup and reused, so a recast refreshes its
		// single buff.
		CrisisSenseMono soulMagic = state.stateGroup.GetComponent<CrisisSenseMono>();
		if (!soulMagic)
		{
            soulMagic = state.stateGroup.AddComponent<CrisisSenseMono>();		
		}
		soulMagic.BaseData(unit, gameObject, rate + atkSpd + atkSpdEx * tmpCount, delay);
    }
	
    public void CancelSpecialSkillEffect(GameObject unit)
	{
		// 取消启动点响应技能效果3
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        // Puts the skill back into the Initiativing stage before the buff is dropped.
        skillInfo.skillStage = (int)SkillStage.Initiativing;
		
        GameObject soulCore = unit.GetComponent<State>().stateGroup;
		CrisisSenseMono soulMagic = soulCore.GetComponent<CrisisSenseMono>();
		if (soulMagic) {
			soulMagic.RemoveCrisisSense();
		}	
	}

    //! 添加技能
    void AddSpecialInitiative(GameObject unit)
    {
        // Unlike the other skills, no targeting is copied into SkillInfo here; only the level
        // values are cached.
        AssignSpeSkillParms();
    }
    
	void RemoveSpecialInitiative(GameObject unit)
	{
        CancelSpecialSkillEffect(unit);
	}
	
	//! 提升技能等级，可修改位置级数  
    void SubjoinParms(int level)
    {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        if (!skillInfo.skillActive)
        {
            skillInfo.skillActive = gameObject;
            skillInfo.scriptName = GetType().Name;
        }

        // 赋予图片资源
        if (!skillInfo.sprite)
        {
            if (Resources.Load("skillIcon/" + GetType().Name))
            {
                skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
            }
        }

        // 灵魂技能名称
        if (skillInfo.skillType == SkillType.soul)
        {
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }
	
	//! 指定技能的技能等级上限，为继承直升而准备
	void AssignSubjoinParms( int level ){
		// Stores a capped level without setting isSubjoin. A level of 2 stays 2, while 4 or 6
		// become maxParms - 1 = 3.
		if (level < maxParms) {
			subjoinParms = level;	
		} else {
			subjoinParms = maxParms - 1;
		}
	}
	
	//! 赋予技能级数
	void AssignSpeSkillParms() {
		if (isSubjoin) {
			
			curParms = subjoinParms;
			
		} else {
			
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		// Only the upper bound is clamped; the index picks one entry from each list.
		if (curParms > maxParms) {
			curParms = maxParms;
		}

        atkSpd = atkSpdList[curParms]; 
        atkSpdEx = atkSpdExList[curParms]; 
        count = countList[curParms]; 
        delay = delayList[curParms]; 
    }

    //! 刷新技能说明
    void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();

        // Five slots for keys 0 to 3, so the last slot stays null. The count slot shows the
        // largest extra bonus, count * atkSpdEx, e.g. 5 * 12 = 60 at level 2.
        string[] describes = new string[5];
        describes[atkSpdKey] = atkSpd.ToString();
        describes[atkSpdExKey] = atkSpdEx.ToString();
		describes[countKey] = (count * atkSpdEx).ToString();
		describes[delayKey] = delay.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms spellParms = GetComponent<SpellParms>();
        if (spellParms)
            skillInfo.currParms = spellParms.levelParms[curParms];
        
        string signSoul = string.Empty;
        if (GetComponent<SkillOracle>())
            signSoul = "◆ ";

        // Appends this skill's text to skillActiveDes.
        skillInfo.skillActiveDes += signSoul + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), describes, fileName, desIndex.ToString());
    }
}
