/*
 * Casts the force idea skill. It moves the spell point by the skill distance and fires a moving
 * missile from the caster. It then attaches a hit sphere to that missile, carrying a ForceIdeaUnit
 * with the rate and duration. AssignSpeSkillParms resolves the level from SubjoinParms or the
 * parent SkillInfo, clamps it to maxParms, copies the tables and writes range and distance into
 * SpellParms. SpellSpecialSkillEffect does not call it, so it uses the values left by an earlier
 * AddSpecialInitiative or UploadSpeSkillIniDes call.
 */
using UnityEngine;
using UnitSpace;

[RequireComponent(typeof(SpellTarget))]
[RequireComponent(typeof(SpellDeploy))]
[RequireComponent(typeof(SpellParms))]
[RequireComponent(typeof(SpellMissile))]
public class ForceIdea : MonoBehaviour
{
	#region initiative skill common parameter
	public int curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;
	public string fileName = "HeroActive";
	public int desIndex = 86;
	public int addKey = 2;
	public int maxParms = 4;
	#endregion

	#region special skill parameter
	public int rangeKey = 0;	
	float range = 0;
	public float[] rangeList = new float[] {150,150,150,150,150};
	public int rateKey = 1;
	float rate = 0;
	/// <summary>
	/// Rate per level as a whole number, for example 30 at level 0.
	/// </summary>
	public float[] rateList = new float[] {30,40,50,60,70};
	public int delayTimeKey = 2;
	float delayTime = 0;
	public float[] delayTimeList = new float[]{2.0f,2.5f,3.0f,3.5f,4.0f};
	public int distanceKey = 0;
	float distance = 0;
	public float[] distanceList = new float[] {600,600,600,600,600};
	#endregion
	

    public void SpellSpecialSkillEffect(GameObject unit)
    {
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		SpellMissile spellMissile = GetComponent<SpellMissile> ();
		State unitsTate = unit.GetComponent<State>();

        // The stored spell point is replaced using the caster position, the aimed point and
        // distance (600 at every level), and the missile is then aimed at the new point.
        info.spellPoint = Unit.PointsDirectionDistance(unit.transform.position, info.spellPoint, distance);
		info.missile = spellMissile.MissilePoint(unit.transform.position);
		info.missile.AddComponent<MissileMove>();
		
		Missile missile = info.missile.GetComponent<Missile>();
		// FlameBombMono passes its FlameBombMissle method name here; this passes null, and this
		// class has no method by that name.
		missile.SpellPointMissile (info.owner, info.spellPoint, this.gameObject, "null");
		
		// The skill addition lengthens the duration: level 0 gives 2.0 seconds, and an addition of
		// 0.5 makes 2.5.
		float lastTime = delayTime;
		SkillAddition addition = GetComponent<SkillAddition>();
		if (addition)
			lastTime += addition.AddData(unitsTate, addKey);
		
		SpellTarget target = GetComponent<SpellTarget>();
		// The hit radius is half the table range, 150 / 2 = 75, and parenting the sphere to the
		// missile makes it move with the missile.
		GameObject colli = UnitRange.FitUnitSphereHit(unit, missile.transform.position,
				range / 2, target);
        colli.transform.parent = info.missile.transform;
		
		ForceIdeaUnit mono = colli.AddComponent<ForceIdeaUnit>();
		mono.BaseData(unit, rate, lastTime);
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
		// Only the upper bound is clamped, so levels above 4 use the last entries.
		if (curParms > maxParms)
			curParms = maxParms;

		range = rangeList[curParms];
		rate = rateList[curParms];
		delayTime = delayTimeList[curParms];
		distance = distanceList[curParms];
		
		SpellParms sp = GetComponent<SpellParms>();
		sp.levelParms[curParms].range = range;
		sp.levelParms[curParms].distance = distance;
	}
	
	void UploadSpeSkillIniDes()
    {
		AssignSpeSkillParms();

		// Three slots for keys 0 to 2; distance has key 0, the same as range, but is not written.
		string[] desData = new string[3];
		desData[rangeKey] = range.ToString();
		desData[rateKey] = rate.ToString();
		desData[delayTimeKey] = delayTime.ToString();
		
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

        SpellParms spellParms = GetComponent<SpellParms>();
        if (spellParms)
           skillInfo.currParms = spellParms.levelParms[curParms];

        string oracle = string.Empty;
        if (GetComponent<SkillOracle>())
            oracle = "◆ ";

        // Appends, so repeated calls stack description text; the diamond marks a SkillOracle.
        skillInfo.skillActiveDes += (oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), desData, fileName, desIndex.ToString()));
	}
}
