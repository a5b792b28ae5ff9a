/*
 * Drops a healing box at the spell point. A sphere frame of the level's range collects units, and
 * a MedicalBoxUnit added to that frame sends a healing missile to the most injured unit inside
 * once per second for delayTime seconds. The heal per missile is the level's data plus any
 * SkillAddition bonus computed from the caster. Level values come from AssignSpeSkillParms, which
 * picks a subjoin level or SkillInfo.parms, caps it at maxParms and writes distance into
 * SpellParms.
 */
using UnityEngine;
using UnitSpace;

/// <summary>
/// The three listed components are added alongside this one when it is added.
/// </summary>
[RequireComponent(typeof(SpellTarget), typeof(SpellDeploy), typeof(SpellParms))]
public class MedicalBox : MonoBehaviour 
{
    public string fileName = "HeroActive";
    //*** specified params
    public int desIndex = 0;//corespond its instruction datas
    public int addKey = 1;
    public int curParms;
    public int maxParms = 4;
    private int data;
    public int dataKey = 1;
    /// <summary>
    /// Five entries per list cover level indexes 0 to 4. The keys place range in slot 0, data in
    /// slot 1 and delayTime in slot 2 of the description array.
    /// </summary>
    public int[] dataList = { 20, 40, 60, 80, 100 };
    private int range;
    public int rangeKey = 0;
    public int[] rangeList = { 350, 350, 350, 350, 350 };
    private int distance;
    public int distanceKey = 0;
    public int[] distanceList = { 350, 350, 350, 350, 350 };
    private float delayTime;
    public int delayTimeKey = 2;
    public float[] delayTimeList = { 10, 10, 10, 10, 10 };
    //*** skill parms
    public bool isSubjoin;
    public int subjoinParms;

    //******** SkillActive examplize ********
    ///<summary>
    ///the effective method for SkillAvtive.
    ///</summary>
    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();

        AssignSpeSkillParms();

        //*** cal. the number assignd by levelUp add parms
        float _data = data;
        SkillAddition skillAdd = GetComponent<SkillAddition>();
        if(skillAdd)
        {
            // addKey 1 equals dataKey, so the bonus raises the heal per missile; e.g. level index
            // 2 heals 60 plus the bonus.
            _data += skillAdd.AddData(unit.GetComponent<State>(), addKey);
        }
        
        GameObject fitUnits = UnitRange.FitUnitSphereFrame(unit, info.spellPoint, range, GetComponent<SpellTarget>());
        GameObject buff = Skill.EffectOnPoint(info.spellPoint, "medicalBox");

        // The unit component is added to the frame object so it can read that frame's
        // ColliderSphereFrame.
        MedicalBoxUnit medical = fitUnits.AddComponent<MedicalBoxUnit>();
        // delayTime here is the box's total lifetime, 10 seconds at every level.
        medical.BaseData(unit, buff, delayTime, _data);
    }
    ///<summary>
    ///skill initiative parms.
    ///</summary>
    private void AddSpecialInitiative(GameObject unit)
    {
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        SpellTarget spellData = GetComponent<SpellTarget>();
        // Targeting rules from SpellTarget are copied onto SkillInfo before the level values are
        // refreshed.
        info.unitType = spellData.unitType;
        info.relaType = spellData.relaType;
        info.spellType = spellData.spellType;

        AssignSpeSkillParms();
    }
    #region
    ////**** attach on differernt upgrade time
    private void SubjoinParms(int level)
    {
        // Pins the level so SkillInfo.parms is no longer read.
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }
    //**** INITIALIZE SKILL PARMS ****e
    /// <summary>
    /// assgin skill initiative data.
    /// </summary>
    private void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        //*** AssignSkillInfo
        if (!skillInfo.skillActive)
        {
            skillInfo.skillActive = gameObject;
            skillInfo.scriptName = GetType().Name;
        }
        if (!skillInfo.sprite && Resources.Load("skillIcon/" + GetType().Name))
        {
            skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
        }
        //*** load instruction
        if (skillInfo.skillType == SkillType.soul)
        {
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }
    /// <summary>
    /// parse parms in conmon.
    /// </summary>
    private void AssignSpeSkillParms()
    {
        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        // e.g. parms 5 is capped to 4, giving a heal of 100.
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }
        data = dataList[curParms];
        range = rangeList[curParms];
        distance = distanceList[curParms];
        delayTime = delayTimeList[curParms];

        SpellParms spell = GetComponent<SpellParms>();
        // Only distance is written back; range stays in this component.
        spell.levelParms[curParms].distance = distance;
    }
    /// <summary>
    /// upload initiative descript.
    /// </summary>
    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();
        string[] paramArray = new string[3];
        paramArray[dataKey] = data.ToString();
        paramArray[rangeKey] = range.ToString();
        paramArray[delayTimeKey] = delayTime.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        //*** assign persist
        SpellParms spellData = GetComponent<SpellParms>();
        if(spellData)
        {
            skillInfo.currParms = spellData.levelParms[curParms];
        }
        string oracle = string.Empty;
        if(GetComponent<SkillOracle>())
        {
            oracle = "◆ ";
        }
        // Appends to skillActiveDes, with a diamond prefix when a SkillOracle is present.
        skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), paramArray, fileName, desIndex.ToString());
    }
    #endregion
}
