/*
 * Casts the force cooperate skill. It finds enemies within range of the caster and narrows them
 * with GetRandomLockedEnemys using count. It rewires each chosen enemy's attack target into a
 * ring, then attaches or refreshes a ForceCooperateMono on each one's trigger controller.
 * AssignSpeSkillParms resolves the level from SubjoinParms or the parent SkillInfo, clamps it to
 * maxParms and copies the tables into the private fields. Unlike the other casting classes here,
 * it writes nothing into SpellParms.
 */
using UnityEngine;
using UnitSpace;

public class ForceCooperate : MonoBehaviour
{
	#region initiative skill common parameter
	public int curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;
	public string fileName = "HeroActive";
	public int desIndex = 89;
	public int addKey = 3;
	public int maxParms = 4;
	#endregion

	#region special skill parameter
	public int rangeKey = 0;
	int range = 0;
	public int[] rangeList = new int[]{250,275,300,325,350};
	public int countKey = 1;
	int count = 0;
	public int[] countList = new int[] {5,5,5,5,5};
	public int timeKey = 2;
	int time = 0;
	public int[] timeList = new int[] {3,4,5,6,7};
	public int dataKey = 3;
	int data = 0;
	public int[] dataList = new int[] {25,30,35,40,45};
	#endregion

	public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();

        float damageData = data;
        SkillAddition skillAdd = GetComponent<SkillAddition>();
        if (skillAdd)
			damageData += skillAdd.AddData(unit.GetComponent<State>(), addKey);

		// The search uses the unit and relation types in SkillInfo, which AddSpecialInitiative
		// copies there from SpellTarget.
		GameObject[] enemys = Unit.GetRangeLockedEnemys(unit, range, info.unitType, info.relaType);
		enemys = Unit.GetRandomLockedEnemys(enemys, count);
		
        State targetState;
		for (int i=0; i< enemys.Length; i++)
		{
			// 对敌方单位的攻击链条进行更改
			targetState = enemys[i].GetComponent<State>();
			// Each enemy is sent at the next one and the last wraps to the first: with A, B and C,
			// A attacks B, B attacks C and C attacks A. A single enemy is sent at itself, and with
			// no enemies the loop does nothing.
			if (i < enemys.Length - 1)
            {
				targetState.monoCtrl.AttackForceUnit(enemys[i+1]);
			}
            else{
				
				targetState.monoCtrl.AttackForceUnit(enemys[0]);
			}
			
			// 添加BUFF，添加怪物攻击动作对象的怪物攻击扳机
            ForceCooperateMono mono = targetState.triggerCtrl.GetComponent<ForceCooperateMono>();
            // An existing mono is reused, so a later cast updates its speller, use count and heal
            // value instead of adding a second one.
            if (!mono)
				mono = targetState.triggerCtrl.gameObject.AddComponent<ForceCooperateMono>();
			// The table value plus the skill addition computed above goes in.
			mono.BaseData(unit, time, damageData);
		}
	}

	void AddSpecialInitiative(GameObject unit)
    {
        // Load Skill Common Parameter
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        SpellTarget target = this.GetComponent<SpellTarget>();
        info.unitType = target.unitType;
        info.relaType = target.relaType;
        info.spellType = target.spellType;

        AssignSpeSkillParms();
	}
	
	void SubjoinParms(int level)
    {
        isSubjoin = true;
	   	curParms = level;
	   	subjoinParms = level;
	}
	
	void AssignSpeSkill()
    {
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
	    if (!info.skillActive)
        {
		   	info.skillActive = this.gameObject;
		   	info.scriptName = this.GetType().Name;
		}
        	
		if (!info.sprite && Resources.Load("skillIcon/" + this.GetType().Name))	
			info.sprite = (Sprite)Resources.Load("skillIcon/" + this.GetType().Name, typeof(Sprite));

		if (info.skillType == SkillType.soul)
			info.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
	}

	void AssignSpeSkillParms()
    {
		if (isSubjoin)
            curParms = subjoinParms;
		else
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
			
        // Only the upper bound is clamped, so levels above 4 read the last entries.
        if (curParms > maxParms)
            curParms = maxParms;

		range = rangeList[curParms];
		count = countList[curParms];
		time = timeList[curParms];
		data = dataList[curParms];
	}
	
	void UploadSpeSkillIniDes()
    {
		AssignSpeSkillParms();

		// Four slots matching keys 0 to 3.
		string[] desData = new string[4];
		desData[rangeKey] = range.ToString();
		desData[countKey] = count.ToString();
		desData[timeKey] = time.ToString();
		desData[dataKey] = data.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

        SpellParms spellParms = GetComponent<SpellParms>();
        if (spellParms)
           skillInfo.currParms = spellParms.levelParms[curParms];

        string oracle = string.Empty;
        if (GetComponent<SkillOracle>())
            oracle = "◆ ";

        // Appends to the description, so each call adds text; the diamond marks a SkillOracle.
        skillInfo.skillActiveDes += (oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), desData, fileName, desIndex.ToString()));
	}
}
