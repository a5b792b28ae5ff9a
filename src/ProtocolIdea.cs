/*
 * Fires a missile from the caster and applies UnitBuff.NoAtkUnit and Unit.UnitRateDamaged to units
 * it hits. SpellSpecialSkillEffect first recomputes the spell point from the caster, the chosen
 * point and distance, then launches the missile at it. A sphere-hit detector is parented to the
 * missile, and the ProtocolIdeaUnit on that detector applies both effects to the latest unit the
 * detector reports. The remaining methods set up SkillInfo and the description from the per-level
 * tables.
 */
using UnityEngine;

/// <summary>
/// RequireComponent makes Unity add these components, so the GetComponent calls below for them find
/// one.
/// </summary>
[RequireComponent(typeof(SpellMissile))]
[RequireComponent(typeof(SpellTarget), typeof(SpellDeploy), typeof(SpellParms))]

public class ProtocolIdea : MonoBehaviour
{
    public string fileName = "HeroActive";
    public int desIndex = 85;
    public int addKey = 1;
    public int maxParms = 4;
    
    /// <summary>
    /// One entry per level, 0 to 4. The tables are floats, so values such as 2.5 appear with a
    /// decimal in the description.
    /// </summary>
    public float[] rangeList = {150, 175, 200, 225, 250};
    public float[] rateList = {15, 20, 25, 30, 35};
    public float[] delayTimeList = {2, 2.5f, 3, 3.5f, 4};
    public float[] distanceList = {600, 600, 600, 600, 600};

    public int curParms = 0;
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    public int rangeKey = 0;
    public int rateKey = 1;
    public int delayTimeKey = 2;
    public int distanceKey = 0;

    private  float range;
    private float rate;
    private float delayTime;
    private float distance;

    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        
        SpellMissile spellMissile = GetComponent<SpellMissile>();
        State state = unit.GetComponent<State>();
        // The spell point is replaced before the missile is aimed, so the missile heads for the
        // recomputed point, which uses distance 600 at every level.
        skillInfo.spellPoint = Unit.PointsDirectionDistance(unit.transform.position, skillInfo.spellPoint, distance);
        skillInfo.missile = spellMissile.MissilePoint(unit.transform.position);
        skillInfo.missile.AddComponent<MissileMove>();
        Missile missile = skillInfo.missile.GetComponent<Missile>();
        missile.SpellPointMissile(skillInfo.owner, skillInfo.spellPoint, gameObject, "null");

        //addition
        float curDelayTime = delayTime;
        SkillAddition skillAddition = GetComponent<SkillAddition>();
        if (skillAddition){
            // addKey 1 extends how long the effects last: level 2's delay of 3 plus an addition of
            // 0.5 gives 3.5.
            curDelayTime += skillAddition.AddData(state, addKey);
        }
        SpellTarget spellTarget = GetComponent<SpellTarget>();
        //Unit
        GameObject curAttUnits = UnitRange.FitUnitSphereHit(unit, 
                                                             missile.transform.position, 
                                                             range*0.5f,
                                                             spellTarget);
        // The radius is half the table value, so 200 gives 100. Parenting the detector to the
        // missile makes it move with the missile.
        curAttUnits.transform.parent = skillInfo.missile.transform;
        ProtocolIdeaUnit unitEffect = curAttUnits.AddComponent<ProtocolIdeaUnit>();
        // rate is passed as a percent; ProtocolIdeaUnit adds 100 to it.
        unitEffect.BaseData(rate, curDelayTime);
    }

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

    private void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        if (!skillInfo.skillActive){
            skillInfo.skillActive = gameObject;
            skillInfo.scriptName = GetType().Name;
        }
        if (!skillInfo.sprite && Resources.Load("skillIcon/" + GetType().Name)){
            skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
        }
        if (skillInfo.skillType == UnitSpace.SkillType.soul){
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }

    /// <summary>
    /// Like the other abilities this level is clamped to maxParms, so it stays within the
    /// tables.
    /// </summary>
    private void AssignSpeSkillParms()
    {
        if (isSubjoin){
            curParms = subjoinParms;
        }else{
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        if (curParms > maxParms){
            curParms = maxParms;
        }
        range = rangeList[curParms];
        rate = rateList[curParms];
        delayTime = delayTimeList[curParms];
        distance = distanceList[curParms];

        SpellParms spellParms;
        spellParms = GetComponent<SpellParms>();
        // Writes range and distance into this level's SpellParms entry, which UploadSpeSkillIniDes
        // then copies to SkillInfo.currParms.
        spellParms.levelParms[curParms].range = range;
        spellParms.levelParms[curParms].distance = distance;
    }

    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();

        string[] changeKeyValue = new string [3];
        changeKeyValue[rangeKey] = range.ToString();
        changeKeyValue[rateKey] = rate.ToString();
        changeKeyValue[delayTimeKey] = delayTime.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms spellParmsData = GetComponent<SpellParms>();
        if (spellParmsData){
            skillInfo.currParms = spellParmsData.levelParms[curParms];
        }


        string oracle = string.Empty;
        if (GetComponent<SkillOracle>()){
            oracle = "◆ ";
        }

        // Appends rather than replaces, so repeated calls add more text; the diamond marks
        // abilities that have a SkillOracle.
        skillInfo.skillActiveDes = skillInfo.skillActiveDes 
                                + oracle 
                                + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>() ,changeKeyValue, fileName, desIndex.ToString());
    }
}

public class ProtocolIdeaUnit : MonoBehaviour
{
    private float rate;
    private float lastTime;
    private ColliderSphereHit hitUnits;

    void Start()
    {
        // Cached in Start. SphereHitEffect reads LastUnit from it, so it must not run before
        // Start.
        hitUnits = GetComponent<ColliderSphereHit>();
    }

    private void SphereHitEffect()
    {
        // Both effects go to the most recent unit the detector hit and last lastTime.
        UnitBuff.NoAtkUnit(hitUnits.LastUnit, lastTime);
        Unit.UnitRateDamaged(hitUnits.LastUnit, rate, lastTime);
    }

    public void BaseData(float rateData, float lastData)
    {
        // Stored as 100 plus the percent, so level 0's 15 becomes 115.
        rate = rateData + 100;
        lastTime = lastData;
    }
}
