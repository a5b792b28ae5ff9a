/*
 * Stuns the skill target and attaches a DespairAreaMono to its triggerCtrl. The area lasts
 * delayTime plus any SkillAddition bonus and covers range. AssignSpeSkillParms fills the level
 * values and also writes range and distance into the matching SpellParms entry, so the targeting
 * data follows the level.
 */
using UnityEngine;
using UnitSpace;

//! 绝望领域 技能类
public class DespairArea : MonoBehaviour
{
	public string fileName = "HeroActive";// 文本文件名  
    public int desIndex = 53;  // 技能编号
	
	public int maxParms = 4;
	public int addKey = 2;
	public int curParms = 0;
    public bool isSubjoin = false; //到直接定义的级数的话，代表技能不是继承的，而是独立的
    public int subjoinParms = 0; //指定级数，可以定义默认级数
	
	public int stuneTimeKey = 0;
	public float[] stuneTimeList = new float[ 5 ]  {2, 2, 2, 2, 2};
	private float stuneTime = 0;
	
	public int rangeKey = 1;
	public float[] rangeList = new float[ 5 ]  {225, 250, 275, 300, 325};
	private float range = 0;
	
	public int delayTimeKey = 2;
	public float[] delayTimeList = new float[ 5 ]  {5, 5, 5, 5, 5};
	private float delayTime = 0;
	
	public int distanceKey = 0;
	public float[] distanceList = new float[ 5 ]  {350, 350, 350, 350, 350};
	private float distance = 0;
	
    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        AssignSpeSkillParms();
        // The stun uses stuneTime from the level lists and is applied before the area component.
        UnitBuff.StuneUnit(unit, skillInfo.spellTarget, stuneTime);

        // Here the SkillAddition bonus lengthens the area's duration rather than a damage or heal
        // value.
        float delayData = delayTime;
        SkillAddition sa = GetComponent<SkillAddition>();
        if (sa)
            delayData += sa.AddData(unit.GetComponent<State>(), addKey);

        State state = skillInfo.spellTarget.GetComponent<State>();
		// A new DespairAreaMono is added on every cast; no existing one is looked up or reused.
		DespairAreaMono sufferMagic = state.triggerCtrl.gameObject.AddComponent<DespairAreaMono>();	
		sufferMagic.BaseData(gameObject, delayData, range);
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
        if (skillInfo.skillType == UnitSpace.SkillType.soul)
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
		// Only the upper bound is clamped before the lists are indexed.
		if (curParms > maxParms) {
			curParms = maxParms;
		}
		
		stuneTime = stuneTimeList[curParms];
		range = rangeList[curParms];
		delayTime = delayTimeList[curParms];
		distance = distanceList[curParms];
		
		// SpellParms is read without a check, so it must be on this object. Each level's entry
		// gets the current range and distance, e.g. level 3 writes 300 and 350.
		SpellParms parms = GetComponent<SpellParms>();
		(parms.levelParms[curParms]).range = range;
		(parms.levelParms[curParms]).distance = distance;
	}

    //! 刷新技能说明
    void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();

        // Three slots for keys 0 to 2; distance is not shown in the text.
        string[] describes = new string[ 3 ];
        describes[ stuneTimeKey ] = stuneTime.ToString();
        describes[ rangeKey ] = range.ToString();
        describes[ delayTimeKey ] = delayTime.ToString();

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
