/*
 * Holds the per-level interval, count, damage and rate values for a passive and registers this
 * skill object with a per-unit AutoMissileMono. As in the other passives here, AssignSpeSkillParms
 * picks the level from SkillInfo.parms or the subjoin level, caps it at maxParms, reloads every
 * value and pushes a changed level to an existing mono. Damage adds any SkillAddition bonus for
 * addKey 2 on each read. Interval, Count and Rate return the plain table values.
 */
using UnityEngine;
using UnitSpace;

public class AutoMissile : MonoBehaviour {

	public string fileName = "HeroPassive";
	public int desIndex = 21;
	
	public int addKey = 2;
	public int maxParms = 4;
	public int curParms = 0, subjoinParms;
	public bool isSubjoin;
	//间隔
	public int intervalKey = 0;
	public float[] intervalList = new float[]{2,2,2,2,2};
	private float interval;
	//数量
	public int countKey = 1;
	/// <summary>
	/// count is the only integer table; the other tables hold floats.
	/// </summary>
	public int[] countList = new int[]{1,2,3,4,5};
	private int count;
	//伤害（物攻）
	public int damageKey = 2;
	public float[] damageList = new float[]{50,75,100,125,150};
	private float damage;
	//公共数据区
	public int rateKey = 3;
	/// <summary>
	/// The rate is the same at every level.
	/// </summary>
	public float[] rateList = new float[]{25,25,25,25,25};
	private float rate;
	
	//被动效果
	void AddSpecialPassivity(GameObject unit) {
		
		// Refreshes the level first so that AddSource compares against the current curParms.
		AssignSpeSkillParms ();
		GameObject target = unit.GetComponent<State> ().triggerCtrl.gameObject;
		AutoMissileMono mono= target.GetComponent<AutoMissileMono>();
		if (!mono) {
			mono=target.AddComponent<AutoMissileMono>();
		}
		
		mono.AddSource(gameObject,this);
	}
	void RemoveSpecialPassivity(GameObject unit) {
		
		AutoMissileMono mono= unit.GetComponent<State> ().triggerCtrl.GetComponent<AutoMissileMono>();
		mono.RemoveSource (gameObject);
		
		
		
	}
	void SubjoinParms(int level){
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
		
	}
	
	void AssignSpeSkill() {

		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		skillInfo.AddPassivitySpeSkill(gameObject);
		if(!skillInfo.sprite&&Resources.Load("skillIcon/"+GetType().Name)){
			skillInfo.sprite=(Sprite)Resources.Load("skillIcon/"+GetType().Name,typeof(Sprite));
		}
		//随机库的灵魂技能
		if(skillInfo.skillType==SkillType.soul){
			skillInfo.typeName=Data.LoadSkillName(fileName,desIndex.ToString());
		}

		
	}
	
	void AssignSubjoinParms(int level) {
			if (level < maxParms) {
				subjoinParms = level; 
			} else {
				// Capped one below maxParms, so a level of 4 or more gives 3.
				subjoinParms = maxParms - 1;
			}

	}
	

	void AssignSpeSkillParms() {
		int curParmsTemp = curParms;
		//附加属性赋值
		if (isSubjoin) {
			curParms = subjoinParms;
		} else {
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		// For example, parms 2 gives interval 2, count 3, damage 100 and rate 25, and parms 6 is
		// read as 4, which gives count 5 and damage 150.
		if (curParms > maxParms) {
			curParms = maxParms;
		}
		interval = intervalList[curParms];
		count = countList[curParms];
		damage = damageList[curParms];
		rate = rateList[curParms];

		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		if (skillInfo.owner && curParmsTemp != curParms) {
			AutoMissileMono mono = skillInfo.owner.GetComponent<State> ().triggerCtrl.GetComponent<AutoMissileMono>();
			if(mono){
				mono.AddSource(gameObject,this);
			}
			
		}
	}
	
	void UploadSpeSkillPasDes() {

		AssignSpeSkillParms ();
		// Four slots indexed by the key fields, so intervalKey, countKey, damageKey and rateKey
		// must be distinct values from 0 to 3.
		string[] pas=new string[4];
		pas[intervalKey]=interval.ToString();
		pas[countKey]=count.ToString();
		pas[damageKey]=damage.ToString();
		pas[rateKey]=rate.ToString();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		
		skillInfo.skillPassiveDes+=Data.CommonDescribe(skillInfo,GetComponent<SkillAddition>(),pas,fileName,desIndex.ToString());
		
		
	}
	//文件读取
	public float Interval {
		get{
			return interval;
		}
		
	}
	public int Count {
		get{
			return count;
		}
		
	}
	//附加属性
	public float Damage {
		get{
			float temDamage=damage;
			SkillAddition skillAddition=gameObject.GetComponent<SkillAddition>();
			if(skillAddition){
				SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
				// Needs SkillInfo.owner to be set whenever a SkillAddition is present.
				temDamage+=skillAddition.AddData(skillInfo.owner.GetComponent<State>(),addKey);
				
			}
			return temDamage;
		}
		
	}
	//文件读取
	public float Rate {
		get{
			return rate;
		}
		
	}
}
