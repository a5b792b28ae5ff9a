/*
 * Casts a decoy skill. The caster is stopped and cloaked, and a mirror summon takes over the
 * enemies that were attacking it. A PuzzleAttackMono object attached to the summon later builds an
 * area that damages and slows the units around the mirror. Per-level values sit in parallel
 * five-entry lists chosen by AssignSpeSkillParms, which each entry point calls first, so curParms
 * and the private copies are fresh before use. The same parent SkillInfo also receives the
 * targeting masks, icon, name and a formatted description.
 */
using UnityEngine;

public class PuzzleAttack : MonoBehaviour
{

    public string fileName = "HeroActive";
    public int desIndex = 51;

    public int addKey = 6;
    public int maxParms = 4;

    /// <summary>
    /// Every list is indexed by curParms, so each needs maxParms + 1 entries. For example, index 2
    /// gives range 450, data 135 and atkRate 60.
    /// </summary>
    public int[] rangeList = { 450, 450, 450, 450, 450 };
    public int dataKey = 1;
    public int[] dataList = { 75, 105, 135, 165, 195 };
    public int atkSpdKey = 2;
    public int[] atkSpdList = { 30, 30, 30, 30, 30 };
    public int movSpdKey = 3;
    public int[] movSpdList = { 25, 25, 25, 25, 25 };
    public int delayTimeKey = 4;
    public float[] delayTimeList = { 5f, 5f, 5f, 5f, 5f };
    public int atkRateKey = 5;
    public float[] atkRateist = { 30f, 45f, 60f, 75f, 90f };
    public int damRateKey = 6;
    public float[] damRateList = { 100f, 100f, 100f, 100f, 100f };
    public int lastTimeKey = 7;
    public float[] lastTimeList = { 15f, 15f, 15f, 15f, 15f };

    [HideInInspector]
    public int curParms;
    [HideInInspector]
    public bool isSubjoin;   
    [HideInInspector]
    public int subjoinParms = 0;

    //Assign special skill
    private int range;
    /// <summary>
    /// Slot of range in the description array. Left at 0, it does not collide with the other keys,
    /// which use 1 to 7.
    /// </summary>
    public int rangeKey;
    private int data;
    private int atkSpd;
    private int movSpd;
    private float delayTime;
    private float atkRate;
    private float damRate;
    private float lastTime;

    //Special skill start(start do something)
    public void SpellSpecialSkillEffect(GameObject unit)
    {
        
        State thisState = unit.GetComponent<State>();

        AssignSpeSkillParms();
        // The damage handed to the mirror starts from damRate and is lowered, not raised, by the
        // SkillAddition bonus; 100 minus a bonus of 30 gives 70.
        float damage = damRate;
        SkillAddition sa = GetComponent<SkillAddition>();
        if (sa)
        {
            damage -= sa.AddData(thisState, this.addKey);
        }
         
        // Floor of 10: a bonus of 95 would leave 5, which is raised to 10.
        if (damage < 10)
        {
            damage = 10;
        }

       

        // The caster stops before the mirror appears. The mirror gets atkRate, the reduced damage,
        // and lastTime as its duration.
        thisState.monoCtrl.Stop();
        GameObject spe = Unit.SummonMirror(unit, atkRate, damage, lastTime);
        GameObject speParm = new GameObject("message");
        speParm.transform.parent = Data.levelBase;
        PuzzleAttackMono pam = speParm.AddComponent<PuzzleAttackMono>();
        // Argument order matters here. delayTime lands in the mono's lastTime slot and becomes the
        // slow duration, while lastTime (15) drives the mirror and the cloak.
        pam.BaseData(this.gameObject, spe, range, delayTime, data, atkSpd, movSpd);
        UnitBuff.CloakingUnit(unit, this.gameObject, lastTime);


        // The summon's end and death events are enabled and the message object is attached to it.
        // PuzzleAttackMono answers both SummonOver and SummonDeath with the same area effect.
        SummonUnit suo = spe.GetComponent<SummonUnit>();
        suo.IsOverEvent();
        suo.IsDeathEvent();
        suo.Message = speParm;

        State targetState;
        // Enemies in the caster's search range that are attacking the caster are redirected to the
        // mirror. Destroyed entries are skipped, and allies or units attacking others keep their
        // target.
        foreach (GameObject target in thisState.search.rangeUnits)
        {
            if (!target)
                continue;
            targetState = target.GetComponent<State>();
            if (UnitBuff.RelationState(thisState.playerId, targetState.playerId) == UnitSpace.RelaType.enemy && targetState.IsAttack && targetState.target == unit)
            {
                targetState.target = spe;
                targetState.targetstate = spe.GetComponent<State>();
            }
        }
    }
    //Special skill init
    //Skill Info Assign
    void AddSpecialInitiative(GameObject unit)
    {
        // Copies the SpellTarget masks into the parent SkillInfo, then loads the level values.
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
        // From now on, AssignSpeSkillParms reads subjoinParms instead of the SkillInfo level.
        this.isSubjoin = true;
        this.curParms = level;
        this.subjoinParms = level;
    }
    void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        // Only the first skill to register claims skillActive. The icon is loaded only when none
        // is set and a resource named after this type exists.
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
        // Clamps from above only, so a level of 7 reads index 4 (data 195).
        if (this.curParms > this.maxParms)
        {
            this.curParms = this.maxParms;
        }
        this.range = this.rangeList[this.curParms];
        this.data = this.dataList[this.curParms];
        this.atkSpd = this.atkSpdList[this.curParms];
        this.movSpd = this.movSpdList[this.curParms];
        this.delayTime = this.delayTimeList[this.curParms];
        this.atkRate = this.atkRateist[this.curParms];
        this.damRate = this.damRateList[this.curParms];
        this.lastTime = this.lastTimeList[this.curParms];
    }
    //Create explanation
    void UploadSpeSkillIniDes()
    {
        //Choose the parameters
        AssignSpeSkillParms();
        // Each value goes into the slot its key names. Keys must be distinct and below 8, or a
        // later write overwrites an earlier one.
        string[] parms = new string[8];
        parms[this.rangeKey] = this.range.ToString();
        parms[this.dataKey] = this.data.ToString();
        parms[this.atkSpdKey] = this.atkSpd.ToString();
        parms[this.movSpdKey] = this.movSpd.ToString();
        parms[this.lastTimeKey] = this.lastTime.ToString();
        parms[this.atkRateKey] = this.atkRate.ToString();
        parms[this.damRateKey] = this.damRate.ToString();
        parms[this.delayTimeKey] = this.delayTime.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms sp = GetComponent<SpellParms>();
        if (sp)
        {
            skillInfo.currParms = sp.levelParms[this.curParms];
        }

        // Skills with a SkillOracle get a marker before their text. The result is appended to
        // skillActiveDes, so each call adds more text.
        string oracle = string.Empty;
        if (GetComponent<SkillOracle>())
        {
            oracle = "◆ ";
        }

        skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), parms, fileName, desIndex.ToString());
    }
}
