/*
 * Casts a horse charge that strikes the units in an area one at a time. On each cast it reloads
 * the level's numbers, adds any SkillAddition bonus to the damage, and drops a sphere frame of the
 * level's range at the spell point. A ChargeHorseUnit added to that frame receives the caster's
 * State, the spell point, the damage, the AP gain and the unconverted range, and performs the
 * strikes. The level lookup also writes range and distance into SpellParms.
 */
using UnityEngine;

//马术
public class ChargeHorse : MonoBehaviour {

    public int curParms = 0;
    public bool isSubjoin = false;
    public int subjoinParms = 0;
	public string fileName = "HeroActive";
	public int desIndex = 20;
	
	public int maxParms = 4;
	public GameObject[] fitUnits;
	
    public int addKey = 1;
    public int rangeKey = 0;
    public int[] rangeList = new int[] { 250, 250, 250, 250, 250 };
    private int range = 0;
    
    /// <summary>
    /// damageKey equals addKey, so the SkillAddition bonus raises the damage.
    /// </summary>
    public int damageKey = 1;
    public float[] damageList = new float[] { 20, 30, 40, 50, 60 };
    private float damage = 0;
    
    public int apKey = 2;
    public float[] apList = new float[] { 2f, 2f, 2f, 2f, 2f };
    private float ap = 0;

    [HideInInspector]
    public int distanceKey = 3;
    public float[] distanceList = new float[] { 400, 400, 400, 400, 400 };
    private float distance = 0;


    //法术施放效果
    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        State state = unit.GetComponent<State>();

        AssignSpeSkillParms();

        // E.g. level 1 gives 30 plus the bonus.
        float damageData = this.damage;
        SkillAddition skillAddition = GetComponent<SkillAddition>();
        if (skillAddition)
        {
			damageData += skillAddition.AddData(state, addKey);
        }

		GameObject unitRangeMono = UnitRange.FitUnitSphereFrame(unit, skillInfo.spellPoint, range, GetComponent<SpellTarget>());
		ChargeHorseUnit mono = unitRangeMono.AddComponent<ChargeHorseUnit>();
		// Range is passed unconverted; ChargeHorseUnit converts it with Data.YardToRange.
		mono.BaseData(state, skillInfo.spellPoint, damageData, ap, range);
    }

    //激活技能初效
    void AddSpecialInitiative(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellTarget spellTarget = GetComponent<SpellTarget>();
        skillInfo.unitType = spellTarget.unitType;
        skillInfo.relaType = spellTarget.relaType;
        skillInfo.spellType = spellTarget.spellType;
        AssignSpeSkillParms();
    }

    //转生技能
    void SubjoinParms(int level)
    {
        // Fixes the level so AssignSpeSkillParms reads subjoinParms from now on.
        isSubjoin = true;
		curParms = level;
        subjoinParms = level;
    }

    //赋予技能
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
            // This Load only tests that the icon exists; the typed Load below fetches the Sprite.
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

    //技能参数分配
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
        // Upper clamp only: level 9 becomes 4 and gives damage 60 and ap 2, while a negative level
        // would throw.
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }
        range = rangeList[curParms];
        damage = damageList[curParms];
        ap = apList[curParms];
        //以下为法术范围图像参数
        distance = distanceList[curParms];
        // SpellParms has no RequireComponent here, yet it is dereferenced without a check, so it
        // must be attached.
        SpellParms spellParms = GetComponent<SpellParms>();
        spellParms.levelParms[curParms].range = range;
        spellParms.levelParms[curParms].distance = distance;
    }

    void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();
        // Four distinct keys 0..3 fill every slot once.
        string[] keyData = new string[4];
        keyData[rangeKey] = range.ToString();
        keyData[damageKey] = damage.ToString();
        keyData[apKey] = ap.ToString();
        keyData[distanceKey] = distance.ToString();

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
        // Appends, so each call adds another description to skillActiveDes.
        skillInfo.skillActiveDes += extraInfo + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), keyData, fileName, desIndex.ToString());
    }
}
