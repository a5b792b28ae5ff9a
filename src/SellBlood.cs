/*
 * Turns the clamped skill level into attack-speed, move-speed and duration values, adds them to
 * the skill's description, and on cast hands itself to a SellBloodMono kept on the caster's
 * trigger controller, which applies the two buffs. AssignSpeSkillParms reads the level, clamps it
 * and looks up the tables, and AddSpecialInitiative and UploadSpeSkillIniDes both call it. The
 * cast path only reads the cached fields, so one of those methods must have run first.
 */
using UnityEngine;
using UnitSpace;

//缉命
public class SellBlood : MonoBehaviour {

	public string fileName = "UnitActive";
	public int desIndex = 4;
	/// <summary>
	/// Key passed to SkillAddition.AddData when the Timing property extends the duration.
	/// </summary>
	public int addKey = 2;

	public int maxParms = 4;
    public int curParms = 0;
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    public int atkSpdKey = 0;
    /// <summary>
    /// Five entries, indexed by the clamped level from 0 to maxParms; the other two lists use the
    /// same indexing.
    /// </summary>
    public int[] atkSpdList = { 30, 45, 60, 75, 90 };

    public int movSpdKey = 1;
    public int[] movSpdList = { 15, 20, 25, 30, 35 };

    public int timingKey = 2;
    public int[] timingList = { 8, 8, 8, 8, 8 };


    private int atkSpd;
    private int movSpd;
    private int timing;

	public void SpellSpecialSkillEffect( GameObject unit )
	{
		State state = unit.GetComponent<State>();
        // The SellBloodMono is created on the first cast and reused afterwards, so repeated casts
        // refresh the same buffs instead of adding new ones.
        SellBloodMono sellBloodMono = state.triggerCtrl.GetComponent<SellBloodMono>();
        if (!sellBloodMono)
        {
            sellBloodMono = state.triggerCtrl.gameObject.AddComponent<SellBloodMono>();
        }
        sellBloodMono.SellBoolrTiming(unit, this);
	}

	void AddSpecialInitiative( GameObject unit )
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		skillInfo.unitType = spellTarget.unitType;
		skillInfo.relaType = spellTarget.relaType;
		skillInfo.spellType = spellTarget.spellType;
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
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		if ( !skillInfo.skillActive )
		{
			skillInfo.skillActive = gameObject ;
			skillInfo.scriptName = GetType().Name;
		}
		if (!skillInfo.sprite)
		{
			if (Resources.Load("skillIcon/" + GetType().Name))
			{ 
				skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
			}
		}
		if ( skillInfo.skillType == SkillType.soul )
		{
			skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}

	void AssignSpeSkillParms()
	{
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        // A level set through SubjoinParms takes priority over the level stored on the parent
        // SkillInfo.
        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = skillInfo.parms;
        }
        // Only the upper bound is clamped, so the level must not be negative; for example, a
        // stored level of 7 becomes 4 and selects atkSpd 90, movSpd 35 and timing 8.
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }
        SpellParms spellParms = GetComponent<SpellParms>();
        if (spellParms)
        {
            spellParms.curParms = curParms;
        }
		atkSpd = atkSpdList[curParms];
		movSpd = movSpdList[curParms];
		timing = timingList[curParms];
	}

	void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();
		// Slots are filled by key, so attack speed goes to slot 0, move speed to 1 and duration to
		// 2, giving {30, 15, 8} at level 0.
		string[] iniDes = new string[3];
		iniDes[atkSpdKey] = atkSpd.ToString();
		iniDes[movSpdKey] = movSpd.ToString();
		iniDes[timingKey] = timing.ToString();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms spellParms = GetComponent<SpellParms>();
		if (spellParms) {
			skillInfo.currParms = spellParms.levelParms[curParms];
		}
		// A SkillOracle component puts a diamond marker in front of the appended description.
		string oracle = string.Empty;
		if (GetComponent<SkillOracle>()) {
			oracle = "◆ ";
		}
		skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), iniDes, fileName, desIndex.ToString());
	}

    public float AtkSpd
    {
        get
        {
            return atkSpd;
        }
    }

    public float MovSpd
    {
        get
        {
            return movSpd;
        }
    }

    public float Timing
    {
        get
        {
            // Duration is the table value plus the SkillAddition bonus for addKey, computed from
            // the owner's State on each read.
            float timing = this.timing;
            SkillAddition skillAddition = GetComponent<SkillAddition>();
            if (skillAddition)
            {
                SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
                timing += skillAddition.AddData(skillInfo.owner.GetComponent<State>(), addKey);
            }
            return timing;
        }
    }
    
}
