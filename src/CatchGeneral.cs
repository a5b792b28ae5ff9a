/*
 * Casts a spell that reads the current level's numbers from the five-entry lists, adds any
 * SkillAddition bonus to the magic value, and drops a sphere frame of the level's range at the
 * skill's spell point. The CatchGeneralUnits component added to that frame splits the magic value
 * and the duration evenly among the units it catches. It calls UnitBuff.NoMoveUnit on each unit
 * for its share of the duration, then passes both shares to a CatchGeneralUnit on the unit's
 * stateGroup. That per-unit component keeps a single magic-defence debuff and updates it on later
 * hits instead of adding new ones.
 */
using UnityEngine;

public class CatchGeneral : MonoBehaviour {

	public int curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;
	public string fileName = "HeroActive";
	public int desIndex = 54;
	
	public int maxParms = 4;
	
    public int addKey = 1;
    public int rangeKey = 0;
	private int range = 0;
	/// <summary>
	/// Every list is indexed by the clamped level, 0 to maxParms, so each needs at least maxParms +
	/// 1 entries or AssignSpeSkillParms throws.
	/// </summary>
	public int[] rangeList = new int[] {225, 225, 225, 225, 225};
	
	public int magicKey = 1;
	public int[] magicList = new int[] {15, 25, 35, 45, 55};
	private int magic = 0;
	
    public int delayTimeKey = 2;
	public float[] delayTimeList = new float[] {5f, 6f, 7f, 8f, 10f};
	private float delayTime = 0;
	
	[HideInInspector]
	public int distanceKey = 0;
	public int[] distanceList = new int[] {350, 350, 350, 350, 350};
	private int distance = 0;
	
	//法术施放特效
	public void SpellSpecialSkillEffect(GameObject unit)
	{
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        
		AssignSpeSkillParms();
		
		// addKey and magicKey are both 1, so the SkillAddition bonus raises the magic value; at
		// level 2 the value is 35 before the bonus.
		float magicData = this.magic;
        SkillAddition skillAddition = GetComponent<SkillAddition>();
        if (skillAddition)
        {
			magicData += skillAddition.AddData(unit.GetComponent<State>(), addKey);
        }

		// Magic and delay go to the frame as totals and are divided later by the number of units
		// the frame catches.
		GameObject unitRangeMono = UnitRange.FitUnitSphereFrame(unit, skillInfo.spellPoint, range, GetComponent<SpellTarget>());
		CatchGeneralUnits mono = unitRangeMono.AddComponent<CatchGeneralUnits>();
		mono.BaseData(unit, gameObject, magicData, delayTime);
	}

	//激活技能初效
	void AddSpecialInitiative(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		// Copies the target filters from SpellTarget into SkillInfo, then loads this level's
		// numbers.
		skillInfo.unitType = spellTarget.unitType;
		skillInfo.relaType = spellTarget.relaType;
		skillInfo.spellType = spellTarget.spellType;
		AssignSpeSkillParms();
	}
	
    //转生技能
    void SubjoinParms(int level)
    {
        // Pins the level: from now on AssignSpeSkillParms reads subjoinParms instead of
        // SkillInfo.parms.
        isSubjoin = true;
		curParms = level;
        subjoinParms = level;
    }
	
	//赋予技能
	void AssignSpeSkill()
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		// Claims the skill slot only if no other object holds it yet.
		if (!skillInfo.skillActive)
		{
			skillInfo.skillActive = gameObject;
			skillInfo.scriptName = GetType().Name;
		}

		if (!skillInfo.sprite)
		{
			// The first Load only tests whether the icon exists; the typed Load then fetches it as
			// a Sprite.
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
		// Only an upper clamp is applied, so level 7 becomes 4 and reads magicList[4] = 55, while
		// a negative level would throw.
		if (curParms > maxParms)
		{
			curParms = maxParms;
		}
		range = rangeList[curParms];
		magic = magicList[curParms];
		delayTime = delayTimeList[curParms];
		//以下为法术范围图像参数
		distance = distanceList[curParms];
		SpellParms spellParms = GetComponent<SpellParms>();
		// SpellParms must be present here, because the level's range and distance are written
		// straight into its levelParms entry.
		spellParms.levelParms[curParms].range = range;
		spellParms.levelParms[curParms].distance = distance;
	}

	void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();
		// Slots are filled by key, so every key must lie in 0..3; distance is written after range,
		// and because distanceKey and rangeKey are both 0, slot 0 ends up holding the distance.
		string[] keyData = new string[4];
		keyData[rangeKey] = range.ToString();
		keyData[magicKey] = magic.ToString();
		keyData[distanceKey] = distance.ToString();
		keyData[delayTimeKey] = delayTime.ToString();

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
		// Appends rather than replaces, so each call adds to skillActiveDes; the diamond prefix is
		// added when a SkillOracle is attached.
		skillInfo.skillActiveDes += extraInfo + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), keyData, fileName, desIndex.ToString());
	}
}

public class CatchGeneralUnit : MonoBehaviour
{
	private GameObject source;
	private GameObject magicDefBuff;

	/// <summary>
	/// The first hit creates the debuff under this object; later hits overwrite its value with the
	/// newest share and reset its effect. Every hit restarts its timer through DelayBuffTiming.
	/// </summary>
	public void BaseData(GameObject unit, GameObject skill, float magicData, float delayData)
	{
		source = skill;

        BuffInfo buffInfo;
        // State comes from the parent, because this component is added to the unit's stateGroup.
        State state = transform.parent.GetComponent<State>();
		if (!magicDefBuff)
		{
			magicDefBuff = (GameObject)Instantiate(Resources.Load("BuffType/buff_magicDef"));

			magicDefBuff.transform.parent = transform;
            buffInfo = magicDefBuff.GetComponent<BuffInfo>();
			buffInfo.BaseData(unit, source);
			buffInfo.isDelete = true;
			buffInfo.isPurge = true;
			buffInfo.isDeBuff = true;
			// Stored as a negative value, e.g. -17.5 for a 17.5 share.
			buffInfo.data = -magicData;

            state.AddUnitBuff(magicDefBuff);
		}
		else
		{
            buffInfo = magicDefBuff.GetComponent<BuffInfo>();
			buffInfo.data = -magicData;
            state.ResetBuffEffect(buffInfo);
		}
		buffInfo.DelayBuffTiming(state.gameObject, delayData);
	}
}

public class CatchGeneralUnits : MonoBehaviour
{

    float magic = 0;
    float delay = 0;
    GameObject speller;
    GameObject source;

    void FitUnitsEffect()
    {
        State state;
        // The first pass counts only non-null entries so destroyed units don't take a share; e.g.
        // magic 35 and delay 7 over two units give each 17.5 and 3.5 seconds.
        int count = 0;
        ColliderSphereFrame mono = GetComponent<ColliderSphereFrame>();
        foreach (GameObject fitUnit in mono.FitUnits)
        {
            if (!fitUnit)
            {
                continue;
            }
            count++;
        }

        foreach (GameObject fitUnit in mono.FitUnits)
        {
            if (!fitUnit)
            {
                continue;
            }
            state = fitUnit.GetComponent<State>();
            UnitBuff.NoMoveUnit(fitUnit, delay / count);
            // Reuses an existing CatchGeneralUnit so repeated casts update one debuff per unit.
            CatchGeneralUnit catchGeneralUnit = state.stateGroup.GetComponent<CatchGeneralUnit>();
            if (!catchGeneralUnit)
            {
                catchGeneralUnit = state.stateGroup.AddComponent<CatchGeneralUnit>();
            }
            catchGeneralUnit.BaseData(speller, source, magic / count, delay / count);
        }
    }

    void FitUnitsOver()
    {
        // Destroys the whole frame object this component was added to.
        Destroy(gameObject);
    }

    public void BaseData(GameObject unit, GameObject skill, float magicData, float delayData)
    {
        speller = unit;
        source = skill;
        magic = magicData;
        delay = delayData;
    }
}
