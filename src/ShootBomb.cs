/*
 * Arms a one-shot attack bonus on the skill owner. A ShootBombMono on the owner's trigger object
 * multiplies the next attack's damage, with a chance to double the bonus, and lapses after
 * delayTime seconds. Level values come from three five-entry lists picked by AssignSpeSkillParms,
 * which each entry point calls first. The remaining methods fill the parent SkillInfo with
 * targeting masks, icon, name and description.
 */
using UnityEngine;

public class ShootBomb : MonoBehaviour
{
    public int addKey;

    public string fileName = "HeroActive";
    public int desIndex = 31;

    
    public int maxParms = 4;

    public int atkKey;
    /// <summary>
    /// Percent bonus on the next attack, so index 1 adds 60 percent.
    /// </summary>
    public float[] atkList = { 40, 60, 80, 100, 120 };

    public int rateKey = 1;
    /// <summary>
    /// Chance, in percent, of getting the doubled bonus.
    /// </summary>
    public float[] rateList = { 25, 25, 25, 25, 25 };

    public int delayTimeKey = 2;
    public float[] delayTimeList = { 8f, 8f, 8f, 8f, 8f };

    [HideInInspector]
    public int curParms;
    [HideInInspector]
    public bool isSubjoin;
    [HideInInspector]
    public int subjoinParms = 0;

    //Assign special skill
    private float atk;
    private float rate;
    private float delayTime;

    //Special skill start(start do something)
    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

        AssignSpeSkillParms();

        // The bonus is read from the owner's State, not from the unit argument, which this method
        // does not use.
        float slashData = this.atk;
        SkillAddition sa = GetComponent<SkillAddition>();
        if (sa)
        {
            slashData += sa.AddData(skillInfo.owner.GetComponent<State>(), this.addKey);
        }

        State state = skillInfo.owner.GetComponent<State>();
        // An existing ShootBombMono is reused, so recasting before it fires only refreshes its
        // values and timer.
        ShootBombMono sm = state.triggerCtrl.GetComponent<ShootBombMono>();
        if (!sm)
            sm = state.triggerCtrl.gameObject.AddComponent<ShootBombMono>();

        sm.DelayTime(slashData, rate, delayTime);

    }
    //Special skill init
    //Skill Info Assign
    void AddSpecialInitiative(GameObject unit)
    {
        // Copies the SpellTarget masks into the parent SkillInfo before loading the level values.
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
        // Switches AssignSpeSkillParms to this fixed level.
        this.isSubjoin = true;
        this.curParms = level;
        this.subjoinParms = level;
    }
    void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        // Only the first skill registers as skillActive. The icon loads only if none is set and a
        // matching resource exists.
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
        // Upper clamp only: levels above 4 use the last entries.
        if (this.curParms > this.maxParms)
        {
            this.curParms = this.maxParms;
        }
        this.atk = this.atkList[this.curParms];
        this.rate = this.rateList[this.curParms];
        this.delayTime = this.delayTimeList[this.curParms];
    }
    //Create explanation
    void UploadSpeSkillIniDes()
    {
        //Choose the parameters
        AssignSpeSkillParms();
        // atkKey defaults to 0. The three keys must stay distinct and below 3.
        string[] parms = new string[3];
        parms[this.atkKey] = this.atk.ToString();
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
        // Appends to skillActiveDes, with a marker in front when a SkillOracle is present.
        skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), parms, fileName, desIndex.ToString());
    }
}
