/*
 * Restores a share of the caster's health and mana over a fixed time by handing per-time amounts
 * to a CornerPowerMono on the caster's triggerCtrl. AssignSpeSkillParms picks the level index and
 * fills lastTime, hp and mp from the lists before every cast or description update. The remaining
 * methods set up the parent SkillInfo the same way as the other skill classes.
 */
using UnityEngine;

//! 小强模式 技能类
public class CornerPower : MonoBehaviour
{
	public string fileName = "HeroActive";// 文本文件名  
    public int desIndex = 35;  // 技能编号
	
	public int maxParms = 4;
	public int addKey = 1;
	public int curParms = 0;
    public bool isSubjoin = false; //到直接定义的级数的话，代表技能不是继承的，而是独立的
    public int subjoinParms = 0; //指定级数，可以定义默认级数
	
	public int lastTimeKey = 0;
	public float[] lastTimeList = new float[ 5 ]  {10, 10, 10, 10, 10};   // 作用时间
	private float lastTime = 0;
	
	public int hpKey = 1;
	public int[] hpList = new int[ 5 ]  {15, 20, 25, 30, 35};   // 每秒恢复的生命值比例
	private int hp = 0;
	
	public int mpKey = 2;
	public int[] mpList = new int[ 5 ]  {10, 15, 20, 25, 30};   // 每秒恢复的法力值比例
	private int mp = 0;
	
    public void SpellSpecialSkillEffect(GameObject unit)
    {        
        AssignSpeSkillParms();
        // Only the health percentage takes the SkillAddition bonus; mana uses the plain level
        // value.
        float hpData = hp;
        SkillAddition sa = GetComponent<SkillAddition>();
        if (sa)
            hpData += sa.AddData(unit.GetComponent<State>(), addKey);
       
		State state = unit.GetComponent<State>();
		float hpMax = state.HPBase + state.HPMagic;
		float mpMax = state.MPBase + state.MPMagic;
		
		// The percentage is spread over lastTime: 2000 base plus magic health at level 2 (25%)
		// over 10 gives 2000 * 0.01 * 25 / 10 = 50. A lastTime of 0 would make both amounts
		// infinite.
		float hpRestore = hpMax * 0.01f * hpData / lastTime;
		float mpRestore = mpMax * 0.01f * mp / lastTime;
	
		CornerPowerMono soulMagic = state.triggerCtrl.GetComponent<CornerPowerMono>();
		// One CornerPowerMono is kept per triggerCtrl. It is added on the first cast and reused
		// after, so recasting refreshes the same buffs instead of stacking new ones.
		if (!soulMagic)
		{
			soulMagic = state.triggerCtrl.gameObject.AddComponent<CornerPowerMono>();
		}
		soulMagic.BaseData(gameObject, lastTime, hpRestore, mpRestore);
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
		
			// Level comes from the parent SkillInfo unless SubjoinParms fixed it. Values above
			// maxParms are cut to 4.
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		if (curParms > maxParms) {
			curParms = maxParms;
		}
		
		lastTime = lastTimeList[curParms];
		hp = hpList[curParms];
		mp = mpList[curParms];
	}

    //! 刷新技能说明
    void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();

        // Three slots for keys 0 to 2: duration, health percent and mana percent.
        string[] describes = new string[ 3 ];
		describes[ lastTimeKey ] = lastTime.ToString();
        describes[ hpKey ] = hp.ToString();
        describes[ mpKey ] = mp.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms spellParms = GetComponent<SpellParms>();
        if ( spellParms )
            skillInfo.currParms = spellParms.levelParms[curParms];
        
		string signSoul = string.Empty;
        if ( GetComponent<SkillOracle>() )
            signSoul = "◆ ";
                        
        // Appends to the existing description; the diamond prefix marks a skill that carries
        // SkillOracle.
        skillInfo.skillActiveDes += signSoul + Data.CommonDescribe( skillInfo, GetComponent<SkillAddition>(), describes , fileName, desIndex.ToString());
    }
}
