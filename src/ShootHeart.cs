/*
 * Casts an arrow volley. A shootHeart prefab is placed at the spell point, its FittingUnits
 * collects the units within range, and its ShootHeartUnit fires number arrows at random collected
 * units spread over delayTime seconds. Level values come from five-entry lists picked by
 * AssignSpeSkillParms, which also writes range and distance back into SpellParms. Each entry point
 * calls it first, and the remaining methods fill the parent SkillInfo with targeting masks, icon,
 * name and description.
 */
using UnityEngine;

[RequireComponent(typeof(SpellTarget), typeof(SpellDeploy), typeof(SpellParms))]
public class ShootHeart : MonoBehaviour
{
    public string fileName = "HeroActive";
    public int desIndex = 21;

    
    public int addKey = 3;
    public int maxParms = 4;

    public int delayTimeKey;
    public float[] delayTimeList = { 3f, 3f, 3f, 3f, 3f };

    public int numberKey = 1;
    /// <summary>
    /// Arrows per cast. With delayTime 3 and 10 arrows, one arrow is fired every 0.3 seconds.
    /// </summary>
    public int[] numberList = { 10, 12, 14, 16, 18 };

    public int rangeKey = 2;
    public int[] rangeList = { 150, 150, 150, 150, 150 };

    public int dataKey = 3;
    public int[] dataList = { 30, 30, 30, 30, 30 };

    public int distanceKey;
    /// <summary>
    /// Written into SpellParms each time values are assigned, not into the description.
    /// </summary>
    public int[] distanceList = { 350, 350, 350, 350, 350 };

    [HideInInspector]
    public int curParms;
    [HideInInspector]
    public bool isSubjoin;
    [HideInInspector]
    public int subjoinParms = 0;

    //Assign special skill
    private float delayTime;
    private int number;
    private int range;
    private int data;
    private int distance;

    //Special skill start(start do something)
    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

        AssignSpeSkillParms();

        // Per-arrow damage: base 30 plus the SkillAddition bonus read from the casting unit.
        float damage = this.data;
        SkillAddition sa = GetComponent<SkillAddition>();
        if (sa)
        {
            damage += sa.AddData(unit.GetComponent<State>(), this.addKey);
        }

        // The prefab is expected to carry both FittingUnits and ShootHeartUnit. Both are
        // configured right after instantiation, before ShootHeartUnit's Start turns delayTime into
        // an end time.
        GameObject searchCircle = (GameObject)Instantiate(Resources.Load("BuffMagic/shootHeart"), skillInfo.spellPoint, Quaternion.identity);
        FittingUnits fu = searchCircle.GetComponent<FittingUnits>();
        fu.BaseData(unit, this.range);
        ShootHeartUnit shu = searchCircle.GetComponent<ShootHeartUnit>();
        shu.InitShootHeartUnit(unit, this.delayTime, damage, this.number);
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
        // Later calls to AssignSpeSkillParms use this level in place of the SkillInfo one.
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
        // Upper clamp only: a level of 9 reads index 4, giving 18 arrows.
        if (this.curParms > this.maxParms)
        {
            this.curParms = this.maxParms;
        }
        this.data = this.dataList[this.curParms];
        this.range = this.rangeList[this.curParms];
        this.number = this.numberList[this.curParms];
        this.distance = this.distanceList[this.curParms];
        this.delayTime = this.delayTimeList[this.curParms];

        // Keeps this level's SpellParms entry in step with the skill's range and distance. The
        // RequireComponent attribute keeps SpellParms on the object.
        SpellParms sp = GetComponent<SpellParms>();
        sp.levelParms[this.curParms].range = this.range;
        sp.levelParms[this.curParms].distance = this.distance;
    }
    //Create explanation
    void UploadSpeSkillIniDes()
    {
        //Choose the parameters
        AssignSpeSkillParms();

        // delayTimeKey defaults to 0 and the other keys fill 1 to 3. Keys must stay distinct and
        // below 4.
        string[] parms = new string[4];
        parms[this.delayTimeKey] = this.delayTime.ToString();
        parms[this.numberKey] = this.number.ToString();
        parms[this.rangeKey] = this.range.ToString();
        parms[this.dataKey] = this.data.ToString();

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
        // The description is appended, with a marker in front for SkillOracle skills.
        skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), parms, fileName, desIndex.ToString());
    }
}
