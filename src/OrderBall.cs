/*
 * Bouncing ball skill. The cast finds the nearest valid unit within the caster's attack range and
 * adds any SkillAddition bonus to the level damage. It passes the result to an OrderBallMono on
 * the caster's trigger object, which hits the target and starts a jump frame that carries the ball
 * on to further units. With a SpellMissile the hit waits for the missile to arrive; without one it
 * happens at once.
 */
using UnityEngine;
using UnitSpace;
using System.Xml.Serialization;

public class OrderBall : MonoBehaviour
{
	public string fileName = "HeroActive";
	public int desIndex = 93;
	public int addKey = 1;
	public int curParms;
	public bool isSubjoin;
	public int subjoinParms;
	
	public int maxParms = 4;
	
	public int timeKey;
	public int[] timeList = new int[]{3, 3, 3, 3, 3}; 
	private int time;	
	
	public int damageKey = 1;
	public int[] damageList = new int[]{20, 30, 40, 50, 60}; 
	private int damage;	
	
	public int rateKey = 2;
	public int[] rateList = new int[]{30, 30, 30, 30, 30}; 
	private int rate;
	
	public int distanceKey;
	public int[] distanceList = new int[]{400, 400, 400, 400, 400}; 	
	private int distance;
	
	// 法术结算
	public void SpellSpecialSkillEffect(GameObject unit)
	{
		State state = unit.GetComponent<State>();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		skillInfo.spellTarget = Unit.FindClosestFitUnit( unit.transform, state.atkRange, skillInfo.unitType, skillInfo.relaType );
		// No unit in range means the cast does nothing, and no parameters are assigned.
		if( !skillInfo.spellTarget )
		{
			return;
		}
		
		AssignSpeSkillParms();
		
		float tempDamage = damage;
		SkillAddition skArd = GetComponent<SkillAddition>();
		if( skArd )
		{
			// addKey 1 is the same slot as damageKey, so the bonus adds to damage.
			tempDamage += skArd.AddData(state, addKey);
		}
		
		// spellTarget must already be set here, because BaseData copies it as the ball's first
		// target.
		OrderBallMono orderBallMono = state.triggerCtrl.GetComponent<OrderBallMono>();
		if( !orderBallMono )
		{
			orderBallMono = state.triggerCtrl.gameObject.AddComponent<OrderBallMono>();
		}
		orderBallMono.BaseData( gameObject, time, tempDamage, rate );
		
		SpellMissile spellMissile = GetComponent<SpellMissile>();
		if( spellMissile )
		{
			// isTarget decides whether the missile is built from the target's State or the
			// caster's.
			if( spellMissile.sm.isTarget )
			{
				skillInfo.missile = spellMissile.MissileUnit( skillInfo.spellTarget.GetComponent<State>() );
			}
			else
			{
				skillInfo.missile = spellMissile.MissileUnit( unit.GetComponent<State>() );			
			}
			skillInfo.missile.AddComponent<MissileFly>();
			Missile missile = skillInfo.missile.GetComponent<Missile>();	
			// The missile gets the trigger object and the name OrderBallMissle, matching the
			// method on OrderBallMono.
			missile.SpellUnitMissile( skillInfo.owner, skillInfo.spellTarget, state.triggerCtrl.gameObject, "OrderBallMissle" );
		}
		else
		{
			orderBallMono.OrderBallEffect();
		}
	}
	
	// 特殊技能主动指令添加
	private void AddSpecialInitiative(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();		
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		skillInfo.unitType = spellTarget.unitType;
		skillInfo.relaType = spellTarget.relaType;
		skillInfo.spellType = spellTarget.spellType;
		
		AssignSpeSkillParms();
	}
	
	private void SubjoinParms(int level)
	{
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}
	
	// 分配技能信息
	private void AssignSpeSkill()
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		if( !skillInfo.skillActive )
		{
			skillInfo.skillActive = this.gameObject;
			skillInfo.scriptName = this.GetType().Name;
		}
		
		if( !skillInfo.sprite )
		{
			if( Resources.Load("skillIcon/"+this.GetType().Name) )
			{
				skillInfo.sprite = (Sprite)Resources.Load("skillIcon/"+this.GetType().Name, typeof(Sprite));
			}
		}
		
		if( skillInfo.skillType == SkillType.soul )
		{
			skillInfo.typeName = Data.LoadSkillName( fileName, desIndex.ToString() );
		}
	}
	
	// 分配技能参数
	private void AssignSpeSkillParms()
	{
		if( isSubjoin )
		{
			curParms = subjoinParms;
		}
		else
		{
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}		
		
		// Example: parms 7 is clamped to 4, giving damage 60.
		if( curParms > maxParms )
		{
			curParms = maxParms;
		}
		
		time = timeList[curParms];
		damage = damageList[curParms];
		rate = rateList[curParms];
		distance = distanceList[curParms];		
		
		SpellParms spellParms = GetComponent<SpellParms>();
		// Only distance is written back to SpellParms; the damage bonus is not stored.
		spellParms.levelParms[curParms].distance = distance;
	}
	
	// 简述说明
	private void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();
		
		// The three slots match keys 0 to 2.
		string[] sArray = new string[3];
		
		sArray[timeKey] = time.ToString();
		sArray[damageKey] = damage.ToString();
		sArray[rateKey] = rate.ToString();
		
		SkillInfo skInfo   = transform.parent.GetComponent<SkillInfo>();
		SpellParms spParms = GetComponent<SpellParms>();
		if( spParms )
		{
			skInfo.currParms = spParms.levelParms[curParms];
		}
		
		string hatchSign = string.Empty;
		if( GetComponent<SkillOracle>() )
		{
			hatchSign = "◆ ";
		}

		skInfo.skillActiveDes +=  hatchSign + Data.CommonDescribe( skInfo, GetComponent<SkillAddition>(), sArray, fileName, desIndex.ToString() );
	}
}
