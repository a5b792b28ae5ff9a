/*
 * Sets up a rebound buff on the casting unit. A ReboundMono on the unit's trigger object turns
 * arriving attack missiles back at their sender a limited number of times, with splash damage that
 * shrinks per hit. Level values come from three five-entry lists picked by AssignSpeSkillParms,
 * which each entry point calls first. The remaining methods fill the parent SkillInfo with
 * targeting masks, icon, name and description.
 */
using UnityEngine;

[RequireComponent(typeof(SpellTarget), typeof(SpellDeploy), typeof(SpellParms))]
public class Rebound : MonoBehaviour
{
    public string fileName = "HeroActive";
    public int desIndex = 19;

    
    public int addKey = 1;
    public int maxParms = 4;


    /// <summary>
    /// time is the number of rebounds, not seconds; index 0 allows 5.
    /// </summary>
    public int[] timeList = { 5, 6, 7, 8, 9 };
    public int timeKey;

    /// <summary>
    /// Percent of damage lost per splash hit, passed on as a whole number. The falling values mean
    /// higher levels keep more damage per hit.
    /// </summary>
    public int[] rateList = {30, 25, 20, 15, 10};
    public int rateKey = 1;

    public int delayTimeKey = 2;
    public float[] delayTimeList = { 5f, 5f, 5f, 5f, 5f };

    [HideInInspector]
    public int curParms;
    [HideInInspector]
    public bool isSubjoin;
    [HideInInspector]
    public int subjoinParms = 0;

    //Assign special skill
    private int time;
    private int rate;
    private float delayTime;

    //Special skill start(start do something)
    public void SpellSpecialSkillEffect(GameObject unit)
    {
        AssignSpeSkillParms();

        // The bonus is added as a float and then truncated by the int cast, so 20 plus 7.6 becomes
        // 27.
        float rateData = this.rate;
        SkillAddition sa = GetComponent<SkillAddition>();
        if (sa)
        {
            rateData += sa.AddData(unit.GetComponent<State>(), this.addKey);
        }

        // An existing ReboundMono is reused, so casting again resets its count and rate and
        // extends the buff instead of adding a second handler.
        GameObject bufferTrigger = unit.GetComponent<State>().triggerCtrl.gameObject;
        ReboundMono rm = bufferTrigger.GetComponent<ReboundMono>();
        if (!rm)
        {
            rm = bufferTrigger.AddComponent<ReboundMono>();
        }

        rm.BaseData(this.gameObject, time, (int)rateData, delayTime);
    }
    //Special skill init
    //Skill Info Assign
    void AddSpecialInitiative(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellTarget st = GetComponent<SpellTarget>();
        skillInfo.unitType = st.unitType;
        skillInfo.relaType = st.relaType;
        skillInfo.spellType = st.spellType;

        AssignSpeSkillParms();

    }
    //Time skill interface
    void SubjoinParms(int level)
    {
        // From now on, AssignSpeSkillParms uses this level rather than the SkillInfo one.
        this.isSubjoin = true;
        this.curParms = level;
        this.subjoinParms = level;
    }
    void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        if (!skillInfo.skillActive)
        {
            skillInfo.skillActive = this.gameObject;
            skillInfo.scriptName = GetType().Name;
        }
        if (!skillInfo.sprite && (Resources.Load("skillIcon/" + GetType().Name)))
        {
            skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
        }
        if (skillInfo.skillType == UnitSpace.SkillType.soul)
        {
            skillInfo.typeName = Data.LoadSkillName(this.fileName, this.desIndex.ToString());
        }
    }
    void AssignSpeSkillParms()
    {
        if (this.isSubjoin)
        {
            this.curParms = this.subjoinParms;
        }
        else
        {
            this.curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        // Upper clamp only: a level above 4 reads the last list entry.
        if (this.curParms > this.maxParms)
        {
            this.curParms = this.maxParms;
        }
        this.time = this.timeList[this.curParms];
        this.rate = this.rateList[this.curParms];
        this.delayTime = this.delayTimeList[this.curParms];
    }
    //Create explanation
    void UploadSpeSkillIniDes()
    {
        //Choose the parameters
        AssignSpeSkillParms();
        // The three keys fill slots 0, 1 and 2, with timeKey defaulting to 0. They must stay
        // distinct and below 3.
        string[] parms = new string[3];
        parms[this.timeKey] = this.time.ToString();
        parms[this.rateKey] = this.rate.ToString();
        parms[this.delayTimeKey] = this.delayTime.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms sp = GetComponent<SpellParms>();
        if (sp)
        {
            skillInfo.currParms = sp.levelParms[this.curParms];
        }

        string oracle = string.Empty;
        if (GetComponent<SkillOracle>())
        {
            oracle = "◆ ";
        }
        // Appended, not replaced, so repeated calls add more text.
        skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), parms, fileName, desIndex.ToString());
    }
}
