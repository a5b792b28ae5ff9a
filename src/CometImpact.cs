/*
 * Casts a comet whose level numbers set impact damage, stun time, a lasting duration and a
 * per-second damage rate. On each cast it reloads those numbers and adds any SkillAddition bonus
 * to the impact damage. It then gets or adds a CometImpactMono on the caster's triggerCtrl object
 * and passes it these values together with this skill object. That component then either launches
 * a missile or resolves the impact directly.
 */
using UnityEngine;

//陨星冲击
[RequireComponent(typeof(SpellTarget))]
[RequireComponent(typeof(SpellDeploy))]
[RequireComponent(typeof(SpellParms))]
public class CometImpact : MonoBehaviour
{

    public int curParms = 0;
    /// <summary>
    /// The last index of the five-entry lists; AssignSpeSkillParms clamps the level against it.
    /// </summary>
    public int maxParms = 4;
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    public string fileName = "HeroActive";
    public int desIndex = 59;

    /// <summary>
    /// addKey matches dataKey, so the bonus raises the impact damage only, not the per-second rate.
    /// </summary>
    public int addKey = 1;
    public int rangeKey = 0;
    public int[] rangeList = new int[] { 225, 225, 225, 225, 225 };
    private int range = 0;

    public int dataKey = 1;
    public int[] dataList = new int[] { 150, 200, 250, 300, 350 };
    private int data = 0;

    public int stuneTimeKey = 2;
    public int[] stuneTimeList = new int[] { 3, 3, 3, 3, 3 };
    private int stuneTime = 0;

    public int lastTimeKey = 3;
    public int[] lastTimeList = new int[] { 8, 8, 8, 8, 8 };
    private int lastTime = 0;

    public int rateKey = 4;
    public int[] rateList = new int[] { 20, 30, 40, 50, 60 };
    private int rate = 0;

    [HideInInspector]
    public int distanceKey = 0;
    public int[] distanceList = new int[] { 500, 500, 500, 500, 500 };
    private int distance = 0;

    public void SpellSpecialSkillEffect(GameObject unit)
    {
        State state = unit.GetComponent<State>();
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        
        AssignSpeSkillParms();
        
        float dam = data;
        SkillAddition skillAddition = GetComponent<SkillAddition>();
        if (skillAddition)
        {
            dam += skillAddition.AddData(state, addKey);
        }

        // Reuses an existing CometImpactMono on triggerCtrl, whose BaseData then overwrites the
        // stored values.
        CometImpactMono mono = state.triggerCtrl.GetComponent<CometImpactMono>();
        if (!mono)
        {
            mono = state.triggerCtrl.gameObject.AddComponent<CometImpactMono>();
        }
        mono.BaseData(gameObject, skillInfo.spellPoint, range, dam, stuneTime, lastTime, rate);
    }

	void AddSpecialInitiative(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		skillInfo.unitType = spellTarget.unitType;
		skillInfo.relaType = spellTarget.relaType;
		skillInfo.spellType = spellTarget.spellType;
		// Loads the level numbers once the target filters have been copied from SpellTarget.
		AssignSpeSkillParms();
	}

    void SubjoinParms(int level)
    {
        // Pins the level so later lookups use subjoinParms.
        isSubjoin = true;
		curParms = level;
        subjoinParms = level;
    }

    void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        if (!skillInfo.skillActive)
        {
            skillInfo.skillActive = gameObject;
            skillInfo.scriptName = GetType().Name;
        }

        if (!skillInfo.sprite)
        {
            // The first Load only tests that the icon exists before the typed Load fetches it.
            if (Resources.Load("skillIcon/" + GetType().Name))
            {
                skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
            }
        }
        if (skillInfo.skillType == UnitSpace.SkillType.soul)
        {
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }

    void AssignSpeSkillParms()
    {
        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        // Upper clamp only: level 5 becomes 4, giving data 350, rate 60, stun 3 and duration 8,
        // while a negative level would throw.
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }

        range = rangeList[curParms];
        data = dataList[curParms];
        stuneTime = stuneTimeList[curParms];
        lastTime = lastTimeList[curParms];
        rate = rateList[curParms];

        //以下为法术范围图像参数
        distance = distanceList[curParms];
        SpellParms spellParms = GetComponent<SpellParms>();
        spellParms.levelParms[curParms].range = range;
        spellParms.levelParms[curParms].distance = distance;
    }

    void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();
        // Five distinct keys 0..4; distance isn't put into keyData, so slot 0 holds the range.
        string[] keyData = new string[5];
        keyData[rangeKey] = range.ToString();
        keyData[dataKey] = data.ToString();
        keyData[stuneTimeKey] = stuneTime.ToString();
        keyData[lastTimeKey] = lastTime.ToString();
        keyData[rateKey] = rate.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms spellParms = GetComponent<SpellParms>();
        if (spellParms)
        {
            skillInfo.currParms = spellParms.levelParms[curParms];
        }

        string extraInfo = string.Empty;
        if (GetComponent<SkillOracle>())
        {
            extraInfo = "◆ ";
        }
        // Appends to skillActiveDes rather than replacing it.
        skillInfo.skillActiveDes += extraInfo + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), keyData, fileName, desIndex.ToString());
    }
}
